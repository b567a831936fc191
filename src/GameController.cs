/*
 * Holds the game's progress state and broadcasts it through static events. Awake publishes the end
 * screen, resets the completed-objective list and subscribes to quest completion and the end-game
 * event. Start then restores the state saved under the GameState player preference, or saves
 * Introduction on a first run, and broadcasts it. Quest completion calls UpdateGameState directly,
 * so every ChangeGameState subscriber sees each new state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GameController : MonoBehaviour
{
	//Enums
	public enum Characters
	{
		Amy,
		GrandPa,
		Father,
		Mother
	}

	public enum GameStates
	{
		Introduction,
		Stage_1,
		Stage_2,
		Stage_3,
		Stage_4,
		Stage_5,
		Stage_6
	}

	//Events
	public delegate void ChangeGameStateDelegate (GameStates newState);

	public static event ChangeGameStateDelegate ChangeGameState;
	//Events
	public delegate void EndGameDelegate ();

	public static event EndGameDelegate EndGame;

	//Instance variables
	public static List<QuestObjective> CompletedObjectives;
	public List<GameObject> QuestInGame;
	public GameStates current;
	public GameObject endScreen;
	public static GameObject EndScreen;

	/// <summary>
	/// Runs in the editor, refilling QuestInGame from every object tagged Quest in the open scene.
	/// </summary>
	void OnValidate ()
	{
		QuestInGame = new List<GameObject> (GameObject.FindGameObjectsWithTag ("Quest"));
	}

	void Awake ()
	{
		// Copied to a static so that the static EndGameHandler can reach the scene's end screen.
		EndScreen = endScreen;
		CompletedObjectives = new List<QuestObjective> ();
		Quest.OnQuestComplete += this.UpdateGameState;
		EndGame += EndGameHandler;
	}

	void OnDestroy ()
	{
		// The static events outlive the scene, so a reloaded controller doesn't add a second
		// handler.
		Quest.OnQuestComplete -= this.UpdateGameState;
		EndGame -= EndGameHandler;
	}

	void Start ()
	{
		if (PlayerPrefs.HasKey ("GameState")) {
			// The saved value is the state's integer position in GameStates, so the enum's order
			// must stay fixed for saved progress to resume correctly.
			current = (GameStates)PlayerPrefs.GetInt ("GameState");
		} else {
			current = GameStates.Introduction;
			PlayerPrefs.SetInt ("GameState", (int)current);
		}
		UpdateGameState (current);
	}

	//Update the current game state & notify the game pieces
	public void UpdateGameState (GameStates newState)
	{
		current = newState;
		// Raising the event with no subscribers would throw, hence the null check.
		if (ChangeGameState != null) {
			ChangeGameState (current);
		}
	}

	public static void EndGameHandler ()
	{
		// The end screen is turned on before the credits scene is requested.
		EndScreen.SetActive (true);
		Application.LoadLevel ("CreditsScreen");
	}
}
