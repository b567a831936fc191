/*
 * Drives a nested point-and-click interaction. A zone or parent object activates this object,
 * which makes a hidden button sprite on the scene canvas; Update shows that sprite when the player
 * is near on the ground plane. Clicking the sprite hands the object to ClickManager, and objects
 * that don't need closeness also call Interact at once. Interact swaps to this object's camera,
 * hides the inventory and photo album, sets up the back button and Escape key, and turns off
 * sibling or parent objects while its own children come on. BackButtonPressEvent undoes those
 * steps toward the parent or zone, restores the earlier camera and raises OnInteractionFinish.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// States in which an object can interact with the player.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(Collider))]
public class ObjectInteraction : GameElement {
    public delegate void InteractionDelegate();
    /// <summary>
    /// Default show radius for the sprite, used unless _overrideDistance selects
    /// distanceToActivateSprite instead.
    /// </summary>
    const float DISTANCE_TO_DISPLAY = 3f;
    public event InteractionDelegate OnInteractionFinish;
    public string tooltip;
    public Camera newCamera;
    public Transform playerInteractionPosition;
    public Transform spritePosition;
    public List<ObjectInteraction> childInteractableObjects;//This means that when going inside this item, all the objects in the children have to enable
    public bool rootObject;//If this is true, means that this is the first object to enable and will enable all his <tt>childInteractableObjects</tt>.
    public bool hasBackButton;
    public bool requiresBeingClose;
    public bool isInteracting;
    public bool isActivable;
    public float distanceToActivateSprite;
    /// <summary>
    /// When set, the parent's next ActivateChildren removes this object from its list and destroys
    /// it instead of activating it.
    /// </summary>
    [HideInInspector]
    public bool readyToDelete;
    /// <summary>
    /// Set by Activate(ObjectInteraction); used to step back up a level and to pick the camera to
    /// return to.
    /// </summary>
    [HideInInspector]
    public ObjectInteraction _parentInteractionScript;
    protected Transform _mainCameraTransform;
    protected Collider _objectCollider;
    protected CameraTriggerZone _containerZoneScript;
    protected GameObject _spriteGameObject;
    protected SpriteController _spriteController;
    protected Button _spriteButton;
    protected Button _backButton;
    /// <summary>
    /// Captured only on the first ChangeMainCamera call and re-enabled by RestorePreviousCamera.
    /// </summary>
    [HideInInspector]
    Camera _previousCamera;
    float _distance;
    /// <summary>
    /// True after Activate or a parent's ActivateChildren, false after Deactivate; Update shows the
    /// sprite only while it is true.
    /// </summary>
    bool _needsToBeVisible;
    public bool _overrideDistance;


    void Update() {
        // Distance on the XZ plane only, so height is ignored: a player offset of (3, 10, 4) gives
        // 5.
        _distance = Mathf.Sqrt(Mathf.Pow(ClickManager.Player.transform.position.x - transform.position.x, 2) + Mathf.Pow(ClickManager.Player.transform.position.z - transform.position.z, 2));
        float distance = DISTANCE_TO_DISPLAY;
        if(_overrideDistance) {
            distance = distanceToActivateSprite;
        }
        // Root objects show their sprite only while no interaction is running and their zone is
        // active; child objects need only _needsToBeVisible. Both also need an active scene
        // canvas, an existing sprite and a distance under the radius.
        if(CanvasScript.SceneCanvas.activeInHierarchy && _distance < distance && _spriteGameObject != null && (
                (!ClickManager.Instance.interacting && rootObject && _needsToBeVisible && (_containerZoneScript != null && _containerZoneScript._active)) ||
                (!rootObject && _needsToBeVisible))) {
            _spriteGameObject.SetActive(true);
            _spriteController.animator.SetBool("Hide", false);
        } else if(_spriteGameObject != null && _spriteGameObject.activeInHierarchy && _spriteController != null) {
            // Hiding goes through the animator's Hide flag, so the sprite object itself stays
            // active here.
            _spriteController.animator.SetBool("Hide", true);
        }
    }

    protected virtual void Start() {
        gameObject.tag = "InteractableObject";
        if(tooltip.Equals(string.Empty)) {
            tooltip = "???";
        }

        Camera mainCamera = Camera.main;
        if(mainCamera != null) {
            _mainCameraTransform = Camera.main.transform;
        }

        isInteracting = false;

        _objectCollider = GetComponent<Collider>();
        // Zero counts as unset and becomes 2.5; the value takes effect only when _overrideDistance
        // is set.
        if(distanceToActivateSprite == 0) {
            distanceToActivateSprite = 2.5f;
        }
    }

    /// <summary>
    /// This method have to run at the start when the object is clicked, because it is general.
    /// </summary>
    protected virtual void InteractionStart() {

        PhotoAlbumController.Instance.DisablePhotoAlbum();
        InventoryManagement.Instance.DisableInventory();

        // The camera swap comes first, then ClickManager is marked as interacting, which Update
        // reads to hide root sprites.
        ChangeMainCamera();
        ClickManager.Instance.interacting = true;

        // Both branches fetch the shared back button and bind Escape; they differ only in whether
        // the button is shown.
        if(hasBackButton) {
            _backButton = BackButtonScript.GetBackButton();
            _backButton.gameObject.SetActive(true);
            setBackButtonContext();    
        } else {
            _backButton = BackButtonScript.GetBackButton();
            _backButton.gameObject.SetActive(false);
            setBackButtonContext();    
        }
        
        // A root object turns off the rest of its zone and then turns its own collider back on. A
        // child turns off its parent and siblings; re-enabling its collider after
        // DeactivateChildren undoes that call's Deactivate on this object when it is in the
        // parent's list.
        if(rootObject) {
            if(_containerZoneScript != null) {
                _containerZoneScript.DeactivateChildren();
                if(_objectCollider != null) {
                    _objectCollider.enabled = true;
                }
            } else {
                Debug.Log("No container script", gameObject);
            }
            ActivateChildren();
        } else if(_parentInteractionScript != null) {
            _parentInteractionScript.Deactivate();
            _parentInteractionScript.DeactivateChildren();
            if(_objectCollider != null) {
                _objectCollider.enabled = true;
            }
        }
    }

    public virtual void Interact() {
        isInteracting = true;
        InteractionStart();
    }

    /// <summary>
    /// Requires a camera tagged MainCamera. The camera to return to is stored only once: a root
    /// keeps the current main camera, a child keeps its parent's camera. Moving the MainCamera tag
    /// makes Camera.main resolve to newCamera from then on.
    /// </summary>
    public virtual void ChangeMainCamera() {
        if(newCamera != null) {
            if(_previousCamera == null) {
                if(rootObject) {
                    _previousCamera = Camera.main;
                } else if(_parentInteractionScript != null) {
                    _previousCamera = _parentInteractionScript.newCamera;
                }
            }

            Camera oldCamera = Camera.main;
            oldCamera.tag = "Untagged";
            oldCamera.enabled = false;

            newCamera.tag = "MainCamera";
            newCamera.enabled = true;

        }
    }

    /// <summary>
    /// Undoes ChangeMainCamera and depends on _previousCamera having been set there; it does
    /// nothing for objects without a camera of their own.
    /// </summary>
    public virtual void RestorePreviousCamera() {
        if(newCamera != null) {
            Camera oldCamera = Camera.main;
            oldCamera.tag = "Untagged";
            oldCamera.enabled = false;

            _previousCamera.enabled = true;
            _previousCamera.tag = "MainCamera";
        }
    }

    /// <summary>
    /// This method activates all the children of this item in case it had any.
    /// </summary>
    public void ActivateChildren() {

        // Flagged children are removed and destroyed, and i-- keeps the shifted element from being
        // skipped: in [A, B flagged, C], removing B at i = 1 moves C to index 1, and i-- followed
        // by the loop's ++ lands on C. _needsToBeVisible is set even for children that are not
        // activable.
        if(childInteractableObjects.Count > 0) {
            for(int i = 0; i < childInteractableObjects.Count; i++) {
                if(childInteractableObjects[i] != null) {
                    if(childInteractableObjects[i].readyToDelete) {
                        ObjectInteraction objectToDestroy = childInteractableObjects[i];
                        childInteractableObjects.Remove(objectToDestroy);
                        Destroy(objectToDestroy.gameObject);
                        i--;
                    } else {
                        childInteractableObjects[i].Activate(this);
                        childInteractableObjects[i]._needsToBeVisible = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// This method deactivates all the children of this item in case it had any.
    /// </summary>
    public void DeactivateChildren() {
        if(childInteractableObjects.Count > 0) {
            for(int i = 0; i < childInteractableObjects.Count; i++) {
                childInteractableObjects[i].Deactivate();
            }
        }
    }

    /// <summary>
    /// This item creates the <seealso cref="SpriteController"/> item
    /// </summary>
    /// <param name="parent">The current parent of this item, if any.</param>
    public void Activate(ObjectInteraction parent) {

        // A null parent leaves any earlier parent in place; nothing else changes for objects that
        // are not activable.
        if(parent != null) {
            _parentInteractionScript = parent;
        }

        if(isActivable) {
            tag = "InteractableObject";

            if(_objectCollider != null) {
                _objectCollider.enabled = true;
            }

            // The sprite is made once and reused; without a scene canvas none is made, and Update
            // never shows one.
            if(_spriteGameObject == null && CanvasScript.SceneCanvas != null) {
                _spriteGameObject = Instantiate(Resources.Load("InteractionSprite"), Vector3.zero, Quaternion.identity) as GameObject;
                _spriteGameObject.transform.SetParent(CanvasScript.SceneCanvas.transform);
                // As first sibling on the canvas, it is drawn beneath the canvas's other elements.
                _spriteGameObject.transform.SetAsFirstSibling();
                _spriteGameObject.transform.localScale = Vector3.one;
                _spriteController = _spriteGameObject.GetComponent<SpriteController>();
                _spriteController.linkedObjectTransform = spritePosition;
                _spriteButton = _spriteController.button;
                // Clearing old listeners first leaves the click routed only to
                // SpriteInteractionEvent.
                _spriteButton.onClick.RemoveAllListeners();
                _spriteButton.onClick.AddListener(() => {
                    SpriteInteractionEvent();
                });
                _spriteGameObject.SetActive(false);

            }

            _needsToBeVisible = true;

        }

    }

    /// <summary>
    /// Same steps as the parent overload, but records the containing zone instead; root objects use
    /// it to reset and reshow the zone's objects.
    /// </summary>
    public virtual void Activate(CameraTriggerZone container) {

        if(container != null) {
            _containerZoneScript = container;
        }

        if(isActivable) {
            tag = "InteractableObject";

            if(_objectCollider != null) {
                _objectCollider.enabled = true;
            }

            if(_spriteGameObject == null) {
                Vector3 overlayPosition = Vector3.zero;
                if(spritePosition != null) {
                    overlayPosition = spritePosition.position;
                } else {
                    overlayPosition = transform.position;
                }
                if(CanvasScript.SceneCanvas) {
                    _spriteGameObject = Instantiate(Resources.Load("InteractionSprite"), Vector3.zero, Quaternion.identity) as GameObject;
                    _spriteGameObject.transform.SetParent(CanvasScript.SceneCanvas.transform);
                    _spriteGameObject.transform.SetAsFirstSibling();
                    _spriteGameObject.transform.localScale = Vector3.one;
                    _spriteController = _spriteGameObject.GetComponent<SpriteController>();
                    _spriteController.linkedObjectTransform = spritePosition;
                    _spriteButton = _spriteController.button;
                    _spriteButton.onClick.RemoveAllListeners();
                    _spriteButton.onClick.AddListener(() => {
                        SpriteInteractionEvent();
                    });
                    _spriteGameObject.SetActive(false);
                }


            }

            _needsToBeVisible = true;
        }
    }

    /// <summary>
    /// Leaves the sprite in place for the next Activate, while untagging the object and disabling
    /// its collider.
    /// </summary>
    public virtual void Deactivate() {
        if(_spriteGameObject != null && _spriteGameObject.activeInHierarchy) {
            _spriteGameObject.SetActive(false);
        }
        _needsToBeVisible = false;

        tag = "Untagged";

        if(_objectCollider != null) {
            _objectCollider.enabled = false;
        }
    }

    /// <summary>
    /// With a back button, both its click and Escape lead to BackButtonPressEvent; without one,
    /// Escape calls Interact instead.
    /// </summary>
    public virtual void setBackButtonContext() {
        if(hasBackButton) {
            _backButton.onClick.RemoveAllListeners();
            _backButton.onClick.AddListener(() => {
                BackButtonPressEvent();
            });
            KeyboardInteractionHandler.Instance.SetKeyBinding(KeyCode.Escape, BackButtonPressEvent);
        } else {
            KeyboardInteractionHandler.Instance.SetKeyBinding(KeyCode.Escape, Interact);
        }
    }

    /// <summary>
    /// Walks one level back. A root object hides its children and back button, clears the
    /// interacting state and reactivates its zone, which must be set. A child reactivates its
    /// parent and siblings, restores the parent's back button bindings and points ClickManager at
    /// the parent. A non-root object without a parent throws ArgumentException. Both paths then
    /// restore the earlier camera and raise OnInteractionFinish.
    /// </summary>
    protected virtual void BackButtonPressEvent() {
        KeyboardInteractionHandler.Instance.DeleteKeyBinding(KeyCode.Escape, BackButtonPressEvent);
        tag = "InteractableObject";

        if(rootObject) {
            DeactivateChildren();
            if(hasBackButton) {
                _backButton.gameObject.SetActive(false);
            }
            if(ClickManager.Instance != null) {
                ClickManager.Instance.ChangeInteractingValue(false);
            }
            _containerZoneScript.ActivateChildren();
        } else if(_parentInteractionScript != null) {
            _parentInteractionScript.Activate(_containerZoneScript);
            _parentInteractionScript.ActivateChildren();
            if(_parentInteractionScript.hasBackButton) {
                _parentInteractionScript.setBackButtonContext();
                _backButton.gameObject.SetActive(true);
            }
            if(ClickManager.Instance != null) {
                if(requiresBeingClose) {
                    // As on a click, a missing stand position falls back to the object's own
                    // transform.
                    ClickManager.Instance.SetInteractionTarget(_parentInteractionScript, playerInteractionPosition != null ? playerInteractionPosition : transform);
                } else {
                    ClickManager.Instance.SetInteractionTarget(_parentInteractionScript);
                }
            }
        } else {
            throw new ArgumentException("Not root object must to have a parent");
        }

        isInteracting = false;

        RestorePreviousCamera();
        InteractionFinish();
    }

    /// <summary>
    /// An object that needs closeness is only handed to ClickManager, with its stand position or,
    /// lacking one, its own transform; an object that doesn't need closeness is handed over and
    /// interacted with right away.
    /// </summary>
    public void SpriteInteractionEvent() {
        AudioManager.Instance.PlayAudio(AudioManager.AudioTracks.Interaction, false, false, 0.1f);
        if(requiresBeingClose && playerInteractionPosition != null) {
            ClickManager.Instance.SetInteractionTarget(this, playerInteractionPosition);
        } else if(!requiresBeingClose) {
            ClickManager.Instance.SetInteractionTarget(this);
            Interact();
        } else {
            ClickManager.Instance.SetInteractionTarget(this, gameObject.transform);
        }
    }

    /// <summary>
    /// Reverses the album and inventory hiding done in InteractionStart, then notifies subscribers
    /// if there are any.
    /// </summary>
    public void InteractionFinish() {
        PhotoAlbumController.Instance.EnablePhotoAlbum();
        InventoryManagement.Instance.EnableInventory();
        if(OnInteractionFinish != null) {
            OnInteractionFinish.Invoke();
        }
    }

    /// <summary>
    /// After the base update, currentBehavior's lock state is copied onto this object; with no
    /// behavior, locked keeps its value.
    /// </summary>
    public override void UpdateState(GameController.GameStates newState) {
        base.UpdateState(newState);

        if(currentBehavior != null) {
            locked = currentBehavior.locked;
        }
    }

    /// <summary>
    /// The same lock copy as UpdateState, run when a quest dependency completes.
    /// </summary>
    public override void DependencyCompleted(QuestObjective objectiveCompleted) {
        base.DependencyCompleted(objectiveCompleted);
        if(currentBehavior != null) {
            locked = currentBehavior.locked;
        }
    }
}
