/*
 * When unlocked, the first Interact starts the base interaction and the next one ends it through
 * the back handler; when locked, it only shows Amy's hint.
 */
using UnityEngine;

public class PictureInteraction : ObjectInteraction {
    public override void Interact() {
		if (!locked) {
			if (!isInteracting){
				base.Interact();
			} else {
				BackButtonPressEvent();
			}
		} else {
			HintController.Instance.ShowHint(GameController.Characters.Amy, this);
		}
    }

}
