/*
 * A door variant that parents the player to the interaction position while the Animator plays the
 * "isFront" and "isOpen" bools. CloseDoor unparents the player only while open. Interact does
 * nothing when locked. The static events are never raised here; whether they have listeners only
 * decides if click input is turned off and back on.
 */
using UnityEngine;
[RequireComponent(typeof(Animator))]
public class DoorInteraction_Backup : ObjectInteraction {
	public delegate void DoorAnimationEndedDelegate();
	public static event DoorAnimationEndedDelegate OnAnimationEnded;
	public static event DoorAnimationEndedDelegate OnAnimationStarted;
	private Animator _animatorComponent;
	protected bool _open;
	protected bool _front;
	private GameObject _player;

	protected override void Start() {
		base.Start();
		_open = false;
		_front = true;

		_animatorComponent = GetComponent<Animator>();
	}

	public override void Interact() {
		if (!locked) {
			base.Interact();
			OpenDoor(_front, playerInteractionPosition);
		}
	}
	public void CloseDoor() {
		// _player is assigned only by OpenDoor, which also sets _open, so this guard also ensures
		// _player exists.
		if(_open) {
			_player.transform.parent = null;
			_animatorComponent.SetBool("isOpen",false);
		}
	}
	public void OpenDoor(bool isFront,Transform position) {
		_open = true; 
		_player = ClickManager.Player;
		_player.transform.SetParent(position);
		if (OnAnimationStarted != null) {
			ClickManager.Instance.enabled = false;
			ClickManager.Instance.interacting = true;
		}
		_animatorComponent.SetBool("isFront",isFront);
		_animatorComponent.SetBool("isOpen",_open);
	}

	public void AnimationEnded() {
		if( OnAnimationEnded != null ) {
			ClickManager.Instance.enabled = true;
			ClickManager.Instance.interacting = false;
		}
		_open = false;
		InteractionFinish();
	}

}
