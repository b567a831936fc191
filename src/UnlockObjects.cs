/*
 * Trigger that unlocks the listed GameElements while the key object is inside it and relocks them
 * when the key leaves. Its own locked flag, taken from the current behavior on each state change
 * or completed objective, decides whether entering unlocks anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnlockObjects : GameElement
{
	public List<GameElement> objectsToUnlock;
	public GameObject keyObject;

	void OnTriggerEnter (Collider other)
	{
		// A locked trigger ignores the key on entry, but exit below relocks the elements whatever
		// this flag is.
		if (!this.locked && other.gameObject.Equals (this.keyObject) && this.objectsToUnlock != null) {
			foreach (GameElement gameElement in this.objectsToUnlock)
				gameElement.locked = false;
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (other.gameObject.Equals (this.keyObject) && this.objectsToUnlock != null) {
			foreach (GameElement gameElement in this.objectsToUnlock)
				gameElement.locked = true;
		}
	}

	public override void UpdateState (GameController.GameStates newState)
	{
		base.UpdateState (newState);
		// With no matching behavior, locked keeps its previous value.
		if (this.currentBehavior != null)
			this.locked = this.currentBehavior.locked;
	}

	public override void DependencyCompleted (QuestObjective objectiveCompleted)
	{
		base.DependencyCompleted (objectiveCompleted);
		if (this.currentBehavior != null)
			this.locked = this.currentBehavior.locked;
	}
}
