/*
 * A door that plays "isOpen", moves the player to the marker on the far side and activates the
 * next camera zone. When unlocked, Interact opens it from the front. When locked but halfOpen, it
 * starts and at once finishes the interaction. Otherwise it gives a hint and the locked sound.
 * OpenDoor stores the side and the zone that DoorOpened later reads, so OpenDoor must run first.
 * The lock and halfOpen come from the current behavior.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class DoorInteraction : ObjectInteraction {
	private Animator _animatorComponent;
	private GameObject _player;
	private CameraTriggerZone _nextZone;
	protected bool _open;
	protected bool _front;
	public Transform playerPositionBack;
	public Transform playerPositionFront;
	public CameraTriggerZone zoneToActivate;
	public bool halfOpen;

	public delegate void DoorAnimationDelegate();
	public static event DoorAnimationDelegate OnAnimationEnded;
	public static event DoorAnimationDelegate OnAnimationStarted;

	protected override void Start() {
		base.Start();
		_open = false;
		_front = true;

		_animatorComponent = GetComponent<Animator>();
	}

	public override void Interact() {
		if (!locked) {
			base.Interact();
			_front = true;
			OpenDoor(_front, zoneToActivate);
		} else if(halfOpen){
			base.Interact();
			InteractionFinish();
		} else {
			HintController.Instance.ShowHint(GameController.Characters.Amy, this);
			AudioManager.Instance.PlayAudio(AudioManager.AudioTracks.Door_Locked);
		}
	}

	public void OpenDoor(bool isFront, CameraTriggerZone nextZone) {
		_open = true;
		_front = isFront;
		_nextZone = nextZone;
		// Click input is turned off only when OnAnimationStarted has listeners, and AnimationEnded
		// turns it back on only when OnAnimationEnded has listeners.
		if (OnAnimationStarted != null) {
			ClickManager.Instance.enabled = false;
			ClickManager.Instance.interacting = true;
			OnAnimationStarted();
		}
		_animatorComponent.SetBool("isOpen",_open);
		AudioManager.Instance.PlayAudio(AudioManager.AudioTracks.Door_Open);
	}

	public void AnimationEnded() {
		if( OnAnimationEnded != null ) {
			ClickManager.Instance.enabled = true;
			ClickManager.Instance.interacting = false;
			OnAnimationEnded();
		}
		_open = false;
		InteractionFinish();
	}

	public void DoorOpened() {
	    _player = ClickManager.Player;
		_nextZone.ActivateZone();
		// Entering from the front places the player at the back marker, and the reverse.
		if(_front) {
			_player.transform.position = playerPositionBack.position;
		} else {
			_player.transform.position = playerPositionFront.position;
		}
		_open = false;
		// Clearing the bool lets the animator leave the open state.
		_animatorComponent.SetBool("isOpen",_open);
	}

	public void playCloseDoorSound(){
		AudioManager.Instance.PlayAudio(AudioManager.AudioTracks.Door_Close);
	}

	public override void UpdateState(GameController.GameStates newState) {
		base.UpdateState(newState);

		if (currentBehavior != null) {
			locked = currentBehavior.locked;
			halfOpen = currentBehavior.halfOpen;
		}
	}

	public override void DependencyCompleted(QuestObjective objectiveCompleted) {
		base.DependencyCompleted(objectiveCompleted);

		if (currentBehavior != null) {
			locked = currentBehavior.locked;
			halfOpen = currentBehavior.halfOpen;
		}
	}

}
