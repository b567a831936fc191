/*
 * Makes a rigidbody object that can be picked up and inspected. The first interaction tweens it to
 * a point in front of the main camera, scales it up, focuses depth of field on it and turns on the
 * preview camera. A second interaction either tweens a plain object back to where it was, or
 * stores a photo in the album; inventory items are stored through the pickup button or Return.
 * Storing hides the object, marks it for deletion, ends the interaction and re-triggers the
 * parent's interaction. iTween calls AnimationToCameraComplete and EndInteraction by name when the
 * tweens finish.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

[RequireComponent(typeof(Rigidbody))]
public class PickUpObjectInteraction : ObjectInteraction
{
	public delegate void PickUpObjectDelegate();
	/// <summary>
	/// Raised at the end of every store, to inventory or album; a Collect objective in
	/// QuestObjective listens for it.
	/// </summary>
	public event PickUpObjectDelegate OnStoreItem;
	public delegate void HoldingObjectDelegate(bool isHolding);
	/// <summary>
	/// Sent true when the object starts moving to the camera and false from EndInteraction.
	/// </summary>
	public static event HoldingObjectDelegate HoldingObject;
	public delegate void PickUpPhotoDelegate(PhotoAlbumController.PhotoTypes photoNumber);
	/// <summary>
	/// Static, so one subscriber such as PhotoAlbumController hears every photo; it carries this
	/// object's photoType.
	/// </summary>
	public static event PickUpPhotoDelegate OnStorePhoto;

	//------------------ Pickup Tween Settings-------------------------
	private const float SCALE_FACTOR = 3f;
	/// <summary>
	/// World units in front of the camera along its forward axis.
	/// </summary>
	public float DISTANCE_FROM_CAMERA = 1.5f;
	/// <summary>
	/// Seconds for the move and rotate tweens; the scale tweens always take 0.2 seconds.
	/// </summary>
	public float MOVEMENT_DURATION = 1f;
	/// <summary>
	/// When false, Start overwrites scaleFactor with the constant 3.
	/// </summary>
	public bool overrideScaleFactor = false;
	/// <summary>
	/// The pickup multiplies scale by this and the return multiplies by its inverse, so 3 gives ×3
	/// and then ×1/3; an overridden value must be nonzero.
	/// </summary>
	public float scaleFactor = 0f;
	[HideInInspector]
	public bool holdingObject = false;
	/// <summary>
	/// Gates Interact: it is false while the return tween runs and after the object is stored.
	/// </summary>
	[HideInInspector]
	public bool _interactable = false;
	// Icon to change the pictor on the hot spot when this item is picked up.
	public Sprite icon;
	/// <summary>
	/// Start forces this false for photos, so a photo never takes the inventory path.
	/// </summary>
	public bool goesInInventory = false;
	/// <summary>
	/// When left empty, Start uses the GameObject name; it is lowercased to look up the localized
	/// text.
	/// </summary>
	public string itemName = "";
	// Indicate wether this a photo or not.
	public bool isPhoto = false;
	// Photo type.
	public PhotoAlbumController.PhotoTypes photoType;
	// Bool to know if it needs to lock the pickup pursuit camera rotation.
	public bool useLookRotation = false;
	// Rotation to lock on a the pursuit camera.
	public Vector3 lookRotation = Vector3.zero;
	//-----------------------------------------------------------------
	private Vector3 originalPosition;
	/// <summary>
	/// Captured together with originalPosition on each fresh pickup, to be restored by
	/// ReturnToOriginTween.
	/// </summary>
	private Quaternion originalRotation;
	/// <summary>
	/// Fetched from the main camera on each pickup and may be null, which every use checks.
	/// </summary>
	private DepthOfFieldDeprecated _depthOfFieldScript;
	/// <summary>
	/// Decides which branch Interact takes: pick up, return, or store a photo.
	/// </summary>
	private bool _beingHeld = false;
	/// <summary>
	/// Set last in Start; waitForReady holds a pickup back until then.
	/// </summary>
	private bool _ready = false;
	private List<ObservableSection> _observableSections = null;

	protected override void Start()
	{
		// The base Start runs first so inherited setup exists before this class adds to it.
		base.Start();
		if (isPhoto) {
			goesInInventory = false;
		}

		_observableSections = new List<ObservableSection> ();
		tag = "PickUpObject";
		_interactable = true;
		if (itemName.Equals(string.Empty)) {
			itemName = this.gameObject.name;
		}

		// Only direct children of a child named "Sections" are scanned; children without an
		// ObservableSection are skipped.
		Transform observableSections = transform.FindChild ("Sections");
		if (observableSections != null) {
			for (int i = 0; i < observableSections.childCount; i++) {
				ObservableSection tempObservableSection = observableSections.GetChild (i).GetComponent<ObservableSection> ();
				if (tempObservableSection != null) {
					_observableSections.Add(tempObservableSection);
				}
			}
		}

		if (!overrideScaleFactor) {
			scaleFactor = SCALE_FACTOR;
		}

		_ready = true;
	}

	public override void Interact ()
	{
		if (!locked) {
			if (_interactable) {
				base.Interact ();
				if(!_beingHeld)
				{
					originalPosition = transform.position;
					originalRotation = transform.rotation;
					// The pickup waits inside a coroutine, so an Interact that arrives before
					// Start has finished still takes effect later.
					StartCoroutine(waitForReady(delegate(bool ready) {
						if(ready)
						{
							MoveToCameraTween ();
						}
					}));
				}
				else if(_beingHeld && !isPhoto)
				{
					// A non-photo is put back, while a held photo is stored at once.
					ReturnToOriginTween ();
				}
				else if(_beingHeld && isPhoto)
				{
					StoreInAlbum();
				}
			}
		} else {
			HintController.Instance.ShowHint (GameController.Characters.Amy, this);
		}
	}



	//------------------ Moving Preview Function for Objects ---------------------------
	IEnumerator waitForReady(Action<bool> ready)
	{
		// Polls once per frame until Start sets _ready; the callback is only ever given true.
		while(!_ready)
		{
			yield return null;
		}
		ready (true);
	}

	void MoveToCameraTween()
	{
		Rigidbody tempRigidBody = GetComponent<Rigidbody> ();
		// Marked held before the tween starts, so an interaction during the flight takes the
		// return or store branch.
		_beingHeld = true;
		HoldingObject.Invoke (true);
		tag = "CurrentlyHeldObject";
		_depthOfFieldScript = Camera.main.GetComponent<DepthOfFieldDeprecated> ();
		if (tempRigidBody != null) {
			// Gravity and collisions are switched off so physics does not move the object while it
			// is tweened or held.
			tempRigidBody.useGravity = false;
			tempRigidBody.detectCollisions = false;
		}
		if (_depthOfFieldScript != null) {
			_depthOfFieldScript.enabled = true;
			_depthOfFieldScript.objectFocus = this.transform;
		}

		// Photos get the album button and inventory items get the store button plus their name;
		// any other object gets neither.
		if (isPhoto) {
			AudioManager.Instance.PlayAudio (AudioManager.AudioTracks.Photo_Received);
			setStoreInAlbumButtonContext ();
			InteractableObjectPreviewController.Instance.pickupButton.gameObject.SetActive (true);
		} else if (goesInInventory) {
			AudioManager.Instance.PlayAudio (AudioManager.AudioTracks.Item_Found);
			setStoreButtonContext ();
			InteractableObjectPreviewController.Instance.pickupButton.gameObject.SetActive (true);
			// Reads the "text" entry of the localized node found by the lowercased itemName.
			InteractableObjectPreviewController.Instance.interactableName.text = LocalizationManager.Instance.GetLocalizedText (itemName.ToLower()).GetNamedItem("text").InnerXml;
			InteractableObjectPreviewController.Instance.interactableName.gameObject.SetActive (true);
		}

		Transform mainCameraTransform = Camera.main.transform;
		PreviewCameraController.Instance.ActivatePreviewCamera ();
		// With the camera at (0,1,0) facing +z and a distance of 1.5, the target is (0,1,2.5).
		Vector3 target = mainCameraTransform.position + (mainCameraTransform.forward * DISTANCE_FROM_CAMERA);

		Hashtable iTweenParameters = new Hashtable ();
		iTweenParameters.Add ("position", target);
		// Without a fixed rotation the object turns to face the camera while moving; otherwise
		// RotateTo below applies lookRotation.
		if (!useLookRotation) {
			iTweenParameters.Add ("looktarget", mainCameraTransform);
			iTweenParameters.Add("looktime", MOVEMENT_DURATION);
		}
		iTweenParameters.Add("time", MOVEMENT_DURATION);
		// When the move ends, iTween calls AnimationToCameraComplete by name on this object.
		iTweenParameters.Add("oncomplete", "AnimationToCameraComplete");
		iTween.MoveTo (this.gameObject, iTweenParameters);

		iTweenParameters = new Hashtable ();
		iTweenParameters.Add ("amount", new Vector3 (scaleFactor, scaleFactor, scaleFactor));
		iTweenParameters.Add("time", 0.2f);
		iTween.ScaleBy (this.gameObject, iTweenParameters);

		if (useLookRotation) {
			iTweenParameters = new Hashtable ();
			iTweenParameters.Add ("rotation", lookRotation);
			iTweenParameters.Add ("time", MOVEMENT_DURATION);
			iTween.RotateTo (this.gameObject, iTweenParameters);
		}
	}

	void AnimationToCameraComplete()
	{
		// Sections are activated only once the object has arrived in front of the camera.
		for (int i = 0; i < _observableSections.Count; i++) {
			_observableSections [i].Activate ();
		}
	}

	void ReturnToOriginTween()
	{
		// Blocks interaction until the rotate tween's oncomplete runs EndInteraction.
		_interactable = false;
		for (int i = 0; i < _observableSections.Count; i++) {
			_observableSections [i].Deactivate ();
		}
		PreviewCameraController.Instance.DeactivatePreviewCamera ();
		// Removes the Return binding that setStoreButtonContext may have added.
		KeyboardInteractionHandler.Instance.DeleteKeyBinding (KeyCode.Return,StoreInInventory);
		InteractableObjectPreviewController.Instance.pickupButton.gameObject.SetActive (false);
		InteractableObjectPreviewController.Instance.interactableName.gameObject.SetActive (false);

		if (_depthOfFieldScript != null) {
			_depthOfFieldScript.enabled = false;
			_depthOfFieldScript.objectFocus = null;
		}

		Hashtable iTweenParameters = new Hashtable ();
		iTweenParameters.Add ("position", originalPosition);
		iTweenParameters.Add("time", MOVEMENT_DURATION);
		iTween.MoveTo (this.gameObject, iTweenParameters);

		iTweenParameters = new Hashtable ();
		iTweenParameters.Add ("rotation", originalRotation.eulerAngles);
		iTweenParameters.Add("time", MOVEMENT_DURATION);
		// The rotate tween lasts as long as the move, so its completion marks the end of the whole
		// return.
		iTweenParameters.Add("oncomplete", "EndInteraction");
		iTween.RotateTo (this.gameObject, iTweenParameters);

		iTweenParameters = new Hashtable ();
		// With scaleFactor 3 the amount is 1/3, which undoes the pickup scaling.
		iTweenParameters.Add ("amount", new Vector3 (1f/scaleFactor, 1f/scaleFactor, 1f/scaleFactor));
		iTweenParameters.Add("time", 0.2f);
		iTween.ScaleBy (this.gameObject, iTweenParameters);
	}
	//-------------------------------------------------------------------------------

	public void setStoreButtonContext(){
		// The button's listeners are cleared first, so a click runs only this object's store
		// action.
		InteractableObjectPreviewController.Instance.pickupButton.onClick.RemoveAllListeners();
		InteractableObjectPreviewController.Instance.pickupButton.onClick.AddListener(() => {
			StoreInInventory();
		});

		KeyboardInteractionHandler.Instance.SetKeyBinding(KeyCode.Return,StoreInInventory);
	}

	/// <summary>
	/// Binds both Return and Escape to storing, so either key puts the photo away.
	/// </summary>
	public void setStoreInAlbumButtonContext()
	{
		InteractableObjectPreviewController.Instance.pickupButton.onClick.RemoveAllListeners();
		InteractableObjectPreviewController.Instance.pickupButton.onClick.AddListener(() => {
			StoreInAlbum();
		});

		KeyboardInteractionHandler.Instance.SetKeyBinding(KeyCode.Return,StoreInAlbum);
		KeyboardInteractionHandler.Instance.SetKeyBinding(KeyCode.Escape,StoreInAlbum);
	}

	public void StoreInInventory(){
		PreviewCameraController.Instance.DeactivatePreviewCamera ();
		KeyboardInteractionHandler.Instance.DeleteKeyBinding (KeyCode.Return,StoreInInventory);
		// Adds the localized name and the icon to ItemList.
		ItemList.NewItem(LocalizationManager.Instance.GetLocalizedText (itemName.ToLower()).GetNamedItem("text").InnerXml,icon);
		InteractableObjectPreviewController.Instance.pickupButton.gameObject.SetActive (false);
		InteractableObjectPreviewController.Instance.interactableName.gameObject.SetActive (false);
		AudioManager.Instance.PlayAudio (AudioManager.AudioTracks.Store_Inventory);
		EndStorageFunction ();
	}

	public void StoreInAlbum()
	{
		PreviewCameraController.Instance.DeactivatePreviewCamera ();
		KeyboardInteractionHandler.Instance.DeleteKeyBinding (KeyCode.Return,StoreInAlbum);
		KeyboardInteractionHandler.Instance.DeleteKeyBinding (KeyCode.Escape,StoreInAlbum);
		// The album is enabled before OnStorePhoto fires, so PhotoAlbumController's open check
		// passes.
		PhotoAlbumController.Instance.EnablePhotoAlbum ();
		InteractableObjectPreviewController.Instance.pickupButton.gameObject.SetActive (false);
		EndStorageFunction ();
		// Fired once the photo is put away, so that the parent's back action, which rebinds
		// Escape, does not take the keys of the album that opens.
		if (OnStorePhoto != null) {
			OnStorePhoto (photoType);
		}
	}

	/// <summary>
	/// Shared ending for both store paths; the object is deactivated and cannot be interacted with
	/// again.
	/// </summary>
	private void EndStorageFunction(){
		for (int i = 0; i < _observableSections.Count; i++) {
			_observableSections [i].Deactivate ();
		}
		if (_depthOfFieldScript != null) {
			_depthOfFieldScript.enabled = false;
			_depthOfFieldScript.objectFocus = null;
		}
		// Destroys the inherited sprite object shown on the hot spot.
		Destroy (_spriteGameObject);
		this.gameObject.SetActive (false);
		readyToDelete = true;
		isActivable = false;
		// EndInteraction releases the held state and runs the back-button event before the
		// parent's interaction is replayed.
		EndInteraction ();
		if (_parentInteractionScript != null) {
			_parentInteractionScript.Interact();
		}
		// Set after EndInteraction, which sets it true, so a stored object stays non-interactable.
		_interactable = false;
		if (OnStoreItem != null) {
			// Raised last, once every cleanup step is done.
			OnStoreItem ();
		}
	}

	/// <summary>
	/// Serves both as the return tween's oncomplete callback and as the final step of storing.
	/// </summary>
	private void EndInteraction(){
		_beingHeld = false;
		HoldingObject.Invoke (false);
		BackButtonPressEvent ();
		_interactable = true;
	}
}
