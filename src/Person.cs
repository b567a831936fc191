/*
 * An interactable character whose active state follows the zone it is registered with: the zone's
 * status event turns the whole object on or off, and entering another zone's trigger moves the
 * registration there. Interact toggles between starting an interaction with a hint and leaving it.
 * When quest state changes or a dependency completes, the current behavior can move the character,
 * switch its zone and start an animation; if the object is inactive, the animation waits until it
 * is next enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.EventSystems;

public class Person : ObjectInteraction {

    public GameController.Characters character;

    public CameraTriggerZone currentPosition;
    private bool _interactable;
    private bool _isHintActive = false;
    /// <summary>
    /// Empty means no animation is pending.
    /// </summary>
    private string _animationToPlayOnEnable = string.Empty;
    

    protected override void Start() {
        base.Start();
        locked = false;
        _isHintActive = false;
    }

    private void OnEnable() {
        // Plays an animation that arrived while the object was inactive, then clears it so it runs
        // only once.
        if(!_animationToPlayOnEnable.Equals(string.Empty)) {
            gameObject.GetComponent<AnimatorControllerMask>().StartAnimation(_animationToPlayOnEnable);
            _animationToPlayOnEnable = string.Empty;
        }
    }

    /// <summary>
    /// Drops the event subscription and the zone's list entry so the zone no longer reaches this
    /// destroyed object.
    /// </summary>
    protected override void OnDestroy() {
        base.OnDestroy();
        if(currentPosition != null) {
            currentPosition.OnZoneStatusChange -= changeState;
            currentPosition.interactableObjects.Remove(this);
        }
    }

    public override void Interact() {
        // _isHintActive lets the closing call through even after Deactivate has cleared
        // _interactable. The first call starts the interaction, shows the hint and binds Return to
        // Interact; the next call leaves through BackButtonPressEvent and removes that binding.
        if(_interactable || _isHintActive) {
            if(!isInteracting) {
                _isHintActive = true;
                base.Interact();
                HintController.Instance.ShowHint(character, this);
                KeyboardInteractionHandler.Instance.SetKeyBinding(KeyCode.Return, Interact);
            } else {
                _isHintActive = false;
                BackButtonPressEvent();
                HintController.Instance.HideHint();
                KeyboardInteractionHandler.Instance.DeleteKeyBinding(KeyCode.Return, Interact);
            }
        }
    }

    public override void Activate(CameraTriggerZone container) {
        _interactable = true;
        base.Activate(container);
    }

    public override void Deactivate() {
        _interactable = false;
        base.Deactivate();
    }

    /// <summary>
    /// Leaves the old zone's list and event before joining the new zone, then matches this object's
    /// active state to the new zone right away.
    /// </summary>
    public void ChangeZoneStatusListener(CameraTriggerZone newZone) {
        if(currentPosition != null) {
            currentPosition.OnZoneStatusChange -= changeState;
            currentPosition.interactableObjects.Remove(this);
        }
        currentPosition = newZone;
        currentPosition.interactableObjects.Add(this);
        currentPosition.OnZoneStatusChange += changeState;
        if(currentPosition != null) {
            changeState(currentPosition.gameObject.activeInHierarchy);
        }
    }

	/// <summary>
	/// Moves the character to the behavior's position, registers it with the behavior's zone and
	/// plays its animation; an empty animation name plays nothing.
	/// </summary>
	public override void UpdateState(GameController.GameStates newState) {
		base.UpdateState(newState);

		if(currentBehavior != null) {
            if(currentBehavior.position != null) {
                transform.position = currentBehavior.position.position;
                transform.rotation = currentBehavior.position.rotation;
            }

            if(currentBehavior.currentZone != null) {
                ChangeZoneStatusListener(currentBehavior.currentZone);
            }

            if(!currentBehavior.animationName.Equals(string.Empty)) {
                if(gameObject.activeInHierarchy) {
                    gameObject.GetComponent<AnimatorControllerMask>().StartAnimation(currentBehavior.animationName);
                } else {
                    _animationToPlayOnEnable = currentBehavior.animationName;
                }
            }
		}
	}

    /// <summary>
    /// Runs the same move, zone switch and animation steps as UpdateState when a quest dependency
    /// completes.
    /// </summary>
    public override void DependencyCompleted(QuestObjective objectiveCompleted) {
        base.DependencyCompleted(objectiveCompleted);
        if(currentBehavior != null) {
            if(currentBehavior.position != null) {
                transform.position = currentBehavior.position.position;
                transform.rotation = currentBehavior.position.rotation;
            }

            if(currentBehavior.currentZone != null) {
                ChangeZoneStatusListener(currentBehavior.currentZone);
            }

            if(!currentBehavior.animationName.Equals(string.Empty)) {
                if(gameObject.activeInHierarchy) {
                    gameObject.GetComponent<AnimatorControllerMask>().StartAnimation(currentBehavior.animationName);
                } else {
                    _animationToPlayOnEnable = currentBehavior.animationName;
                }
            }
        }
    }

    public void changeState(bool status) {
        if(gameObject != null) {
            gameObject.SetActive(status);
        }
    }

    public void OnTriggerEnter(Collider other) {
        CameraTriggerZone zone = (other.transform.gameObject.GetComponent<CameraTriggerZone>());
        // Re-registers only for a different zone, so touching the current zone's trigger doesn't
        // repeat the state sync.
        if(zone != null && zone != currentPosition) {
            ChangeZoneStatusListener(zone);
        }
    }
}
