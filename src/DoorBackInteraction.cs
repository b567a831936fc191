/*
 * Opens the linked front door from its back side by passing front=false and this object's zone; a
 * locked door shows Amy's hint and plays the locked sound instead.
 */
using UnityEngine;

public class DoorBackInteraction : DoorInteraction {
	public DoorInteraction _doorInteractionScript;


	public override void Interact() {
		if (!locked) {
			_front = false;
			InteractionStart();
			_doorInteractionScript.OpenDoor(_front, zoneToActivate);
		} else {
			HintController.Instance.ShowHint(GameController.Characters.Amy, this);
			AudioManager.Instance.PlayAudio(AudioManager.AudioTracks.Door_Locked);
		}
	}

}
