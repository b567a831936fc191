/*
 * Makes the pickup object on this GameObject activatable and interactable, starts its pickup at
 * once and re-enables ClickManager; it does nothing when none is found.
 */
using UnityEngine;

public class QuestReward : MonoBehaviour {

	public void Activate(){
		// Only the first ObjectInteraction on the object is checked, and it counts only if it is a
		// PickUpObjectInteraction.
		PickUpObjectInteraction pickUpObject = this.gameObject.GetComponent<ObjectInteraction> () as PickUpObjectInteraction;
		if (pickUpObject != null) {
			pickUpObject.isActivable = true;
			pickUpObject._interactable = true;
			pickUpObject.Interact ();
			ClickManager.Instance.active = true;
		}
	}

}
