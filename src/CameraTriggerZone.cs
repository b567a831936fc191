/*
 * Switches the active room camera when the player stays inside this trigger collider, and
 * deactivates whichever zone was active before. Zones coordinate through the static OnNewZoneEnter
 * event: a newly entered zone raises it, and the previously active zone, which subscribed when it
 * entered, responds by restoring hidden objects, deactivating its interactable children and
 * sounds, and unsubscribing. A shared static flag set by door animation and cinematic events
 * suspends zone changes while they run. Activation enables the zone's sounds, makes its camera the
 * main one and hides listed objects; children are activated separately, once per activation.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraTriggerZone : GameElement {
    /// <summary>
    /// Static, so one door or cinematic start blocks entry checks in every zone until its matching
    /// end event.
    /// </summary>
    private static bool _inAnimation;
    public RoomController.CameraZones zoneIdentification;
    public Camera roomCamera;
    public List<GameObject> objectsToHide;
     public List<ObjectInteraction> interactableObjects;
    private Transform _mainCameraTransform;
    private int _timesContained;
    /// <summary>
    /// True while this zone is subscribed to OnNewZoneEnter, so OnDisable knows to restore objects
    /// and unsubscribe.
    /// </summary>
    private bool _listeningToNewZones;
    /// <summary>
    /// Keeps ActivateChildren to one call per activation although OnTriggerStay fires every physics
    /// step; DeactivateZone and the cinematic start clear it.
    /// </summary>
    private bool _childActivated;
    [HideInInspector]
    public bool _active;
    public List<GameObject> soundsForThisAreaOnly;

    void OnEnable()
    {
        // Starts inactive so the next trigger stay performs a full activation; clearing the static
        // flag here also ends any suspension left over from another zone.
        _active = false;
        _inAnimation = false;
        foreach(GameObject sound in soundsForThisAreaOnly)
        {
            sound.SetActive(false);
        }
        if (OnZoneStatusChange != null)
        {
            OnZoneStatusChange(true);
        }
        DoorInteraction.OnAnimationStarted += AnimationStartListener;
        DoorInteraction.OnAnimationEnded += AnimationEndedListener;
        CinematicZone.CinematicStartStatic += CinematicStartListener;
        CinematicZone.CinematicEndStatic += CinematicEndListener;
    }

    void OnDisable()
    {
        if(OnZoneStatusChange != null)
        {
            OnZoneStatusChange(false);
        }
       
        DoorInteraction.OnAnimationStarted -= AnimationStartListener;
        DoorInteraction.OnAnimationEnded -= AnimationEndedListener;
        CinematicZone.CinematicStartStatic -= CinematicStartListener;
        CinematicZone.CinematicEndStatic -= CinematicEndListener;
        // A zone disabled while active shows its hidden objects again and stops listening for zone
        // changes.
        if (_listeningToNewZones)
        {
            ShowObjects();
            if(OnNewZoneEnter != null)
            {
                OnNewZoneEnter -= EnteredNewZone;
                _listeningToNewZones = false;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        //Triggers when an object with a collider attached to it enters and waits within the trigger collider.
        if (other.tag == "Player" && !_inAnimation)
        {
            // Only the first stay after becoming inactive runs the full entry sequence; later
            // stays only check the children.
            if (!_active)
            {
                _active = true;
                // Announce before subscribing so the previously active zone deactivates, but this
                // zone does not receive its own announcement, even when a door animation cleared
                // _active while it was still subscribed.
                OnNewZoneEnter -= EnteredNewZone;
                if (OnNewZoneEnter != null)
                {
                    OnNewZoneEnter();
                }
                OnNewZoneEnter += EnteredNewZone;
                _listeningToNewZones = true;
                if (OnZoneEnter != null)
                {
                    OnZoneEnter();
                }
                ActivateZone();
            }
            if (_active && !_childActivated)
            {
                _childActivated = true;
                ActivateChildren();
            }
        }
    }
    private void HideObjects()
    {
        if (HideOtherObjects != null)
        {
            // Lets other listeners hide their own objects for this zone's identifier.
            HideOtherObjects(this.zoneIdentification);
        }
        if (this.objectsToHide.Count > 0)
        {
            for (int i = 0; i < this.objectsToHide.Count; i++)
            {
                if (this.objectsToHide[i] != null)
                {
                    this.objectsToHide[i].SetActive(false);
                }
            }
        }
    }
    public void ShowObjects()
    {
        if (this.objectsToHide.Count > 0)
        {
            for (int i = 0; i < this.objectsToHide.Count; i++)
            {
                if (this.objectsToHide[i] != null)
                {
                    this.objectsToHide[i].SetActive(true);
                }
            }
        }
    }
    public void ActivateZone()
    {
        foreach (GameObject sound in soundsForThisAreaOnly)
        {
            sound.SetActive(true);
        }
        ChangeMainCamera();
        HideObjects();
    }
    private void ChangeMainCamera()
    {
        // Disables and untags whatever camera currently holds the MainCamera tag, so Camera.main
        // resolves to roomCamera afterwards.
        Camera mainCamera = Camera.main;
        if (mainCamera != null)
        {
            mainCamera.enabled = false;
            mainCamera.tag = "Untagged";
        }
        this.roomCamera.enabled = true;
        this.roomCamera.tag = "MainCamera";
        if (OnCameraChange != null)
        {
            OnCameraChange();
        }
    }
    public void DeactivateZone()
    {
        foreach (GameObject sound in soundsForThisAreaOnly)
        {
            sound.SetActive(false);
        }
        _childActivated = false;
        _active = false;
        DeactivateChildren();
    }
    public void ActivateChildren()
    {
        if (this.interactableObjects.Count > 0)
        {
            for (int i = 0; i < interactableObjects.Count; i++)
            {
                if (interactableObjects[i] != null)
                {
                    // Items flagged readyToDelete are removed from the list and their game objects
                    // destroyed instead of being activated.
                    if (interactableObjects[i].readyToDelete)
                    {
                        ObjectInteraction oi = interactableObjects[i];
                        interactableObjects.Remove(oi);
                        Destroy(oi.gameObject);
                        // Removing shifts later items down one index, so the counter steps back to
                        // visit the item now at i.
                        i--;
                    }
                    else
                    {
                        interactableObjects[i].Activate(this);
                    }
                }
            }
        }
    }
    public void DeactivateChildren()
    {
        if (this.interactableObjects.Count >= 0)
        {
            for (int i = 0; i < interactableObjects.Count; i++)
            {
                if (interactableObjects[i] != null)
                {
                    if (interactableObjects[i].readyToDelete)
                    {
                        ObjectInteraction oi = interactableObjects[i];
                        interactableObjects.Remove(oi);
                        Destroy(oi.gameObject);
                        i--;
                    }
                    else
                    {
                        interactableObjects[i].Deactivate();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Runs on the previously active zone when another zone raises OnNewZoneEnter; it unsubscribes
    /// itself so it responds only once per activation.
    /// </summary>
    void EnteredNewZone()
    {
        DeactivateChildren();
        ShowObjects();
        OnNewZoneEnter -= EnteredNewZone;
        _listeningToNewZones = false;
        DeactivateZone();
    }
    void AnimationEndedListener()
    {
        _inAnimation = false;
    }
    /// <summary>
    /// A door animation deactivates this zone entirely, so after it ends the player's next stay
    /// re-runs the full entry, including the zone-change announcement.
    /// </summary>
    void AnimationStartListener()
    {
        _inAnimation = true;
        DeactivateZone();
        DeactivateChildren();
    }
    void CinematicStartListener()
    {

        // Cleared as in DeactivateZone, so the children come back once the cinematic ends.
        _childActivated = false;
        DeactivateChildren();
        _inAnimation = true;
    }
    void CinematicEndListener()
    {

        _inAnimation = false;
    }
    //EVENTS
    public delegate void CameraChangeDelegate();
    public static event CameraChangeDelegate OnCameraChange;

    public delegate void EnteredNewZoneDelegate();
    public static event EnteredNewZoneDelegate OnNewZoneEnter;

    public delegate void HideOtherObjectsDelegate(RoomController.CameraZones zone);
    public static event HideOtherObjectsDelegate HideOtherObjects;

    public delegate void OnZoneStatusChangeDelegate(bool status);
    /// <summary>
    /// Per-instance event: true when this zone is enabled, false when it is disabled.
    /// </summary>
    public event OnZoneStatusChangeDelegate OnZoneStatusChange;


    /// <summary>
    /// Per-instance event raised on each full entry, after the zone-change announcement and before
    /// activation.
    /// </summary>
    public event EnteredNewZoneDelegate OnZoneEnter;
}
