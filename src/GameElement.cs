/*
 * Base for scene objects whose behaviour depends on game state. While alive it listens to
 * ChangeGameState. On a state change it picks, among its GameStateBehavior components, the one for
 * the current state that needs no objective. On a completed objective it picks the one for the
 * current state that needs exactly that objective.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameElement : MonoBehaviour
{
	public GameController.GameStates currentState = GameController.GameStates.Introduction;
	public GameStateBehavior currentBehavior;
	public bool locked;

	protected virtual void Awake ()
	{
		GameController.ChangeGameState += this.UpdateState;
	}

	protected virtual void OnDestroy ()
	{
		GameController.ChangeGameState -= this.UpdateState;
	}

	public virtual void UpdateState (GameController.GameStates newState)
	{
		currentState = newState;
		List<GameStateBehavior> scripts = new List<GameStateBehavior> (gameObject.GetComponents<GameStateBehavior> ());
		if (scripts.Count > 0) {
			// Find returns null when nothing matches, so currentBehavior can become null and
			// subclasses must check it.
			currentBehavior = scripts.Find (x => x.gameState.Equals (currentState) && x.objectiveNeeded == null);
		}
	}

	public virtual void DependencyCompleted (QuestObjective objectiveCompleted)
	{
		List<GameStateBehavior> scripts = new List<GameStateBehavior> (this.gameObject.GetComponents<GameStateBehavior> ());
		if (scripts != null) {
			// Unlike UpdateState, this leaves currentState unchanged and only swaps the behavior.
			this.currentBehavior = scripts.Find (x => x.gameState.Equals (this.currentState) && x.objectiveNeeded == objectiveCompleted);
		}
	}
}
