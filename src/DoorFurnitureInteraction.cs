/*
 * Animates a hinged piece of furniture through the Animator bool "Open". The first interaction
 * opens it and binds Return to Interact. An interaction while open goes to the overridden back
 * handler, which deactivates children and closes it. AnimationEnded raises the static event and
 * then finishes with the base back handling.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class DoorFurnitureInteraction : ObjectInteraction {
	public static event DoorFurnitureAnimationEndedDelegate OnAnimationEnded;
	private Animator _animatorComponent;

	protected override void Start() {
		base.Start();
		_animatorComponent = GetComponent<Animator>();
		hasBackButton = true;
	}

	public override void Interact() {
		if ( !locked && !isInteracting) {
			base.Interact();
			OpenDoor();
		}else if (isInteracting){ // and isInteracting for better control
			BackButtonPressEvent();
		} else {
			HintController.Instance.ShowHint(GameController.Characters.Amy, this);
			AudioManager.Instance.PlayAudio(AudioManager.AudioTracks.Door_Locked);
		}
	}

	public void OpenDoor() {
		_animatorComponent.SetBool("Open",true);
		AudioManager.Instance.PlayAudio(AudioManager.AudioTracks.Drawer_Open);
		KeyboardInteractionHandler.Instance.SetKeyBinding(KeyCode.Return, Interact);
	}

	public void CloseDoor() {
		_animatorComponent.SetBool("Open",false);
		KeyboardInteractionHandler.Instance.DeleteKeyBinding(KeyCode.Return, Interact);
	}

	public void playCloseDoorSound(){
		AudioManager.Instance.PlayAudio(AudioManager.AudioTracks.Drawer_Close);
	}

	/// <summary>
	/// Runs the base back-button handling that the override below skips, so the interaction ends
	/// only here.
	/// </summary>
	public void AnimationEnded() {
		if( OnAnimationEnded != null ) {
			OnAnimationEnded();
		}
		base.BackButtonPressEvent();
	}


	protected override void BackButtonPressEvent(){
		DeactivateChildren();
		CloseDoor();
	}
	public delegate void DoorFurnitureAnimationEndedDelegate();

}
