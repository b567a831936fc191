using UnityEngine;

/// <summary>
/// Settings for one GameElement in one stage; several can sit on the same object.
/// </summary>
[RequireComponent (typeof(GameElement))]
public class GameStateBehavior : MonoBehaviour
{
	//game controller states
	public GameController.GameStates gameState = GameController.GameStates.Introduction;

	//if this objetive completion is needed to activate the behavior
	public QuestObjective objectiveNeeded;
	//gameobject script behavior
	public GameElement gameElement;
	//main camera position&rotation
	public Transform position;
	//main camera zone list script
	public CameraTriggerZone currentZone;
	//flag to verify if the gameobject is locked or not
	public bool locked;
	//flag to set change the anmation state to half opened
	public bool halfOpen;
	//cinematic prefab variables
	public bool startCinematic;
	public GameObject cinematicPrefab;
	public string animationName;
}
