/*
 * Records collected photos as PlayerPrefs keys named after PhotoTypes values and opens or closes
 * the album UI. A stored photo is recorded and then opens the album; the A key opens it; while it
 * is open, Escape and Return close it. Both actions do nothing unless the album has been enabled,
 * which BlackBars switches off while its bars show and back on when they hide.
 */
using UnityEngine;

public class PhotoAlbumController : MonoBehaviour
{
	private static PhotoAlbumController _instance;
	public GameObject album;
	public GameObject openButton;
	public GameObject closeButton;
	public GameObject background;
	/// <summary>
	/// Stays false until EnablePhotoAlbum is called, so OpenAlbum and CloseAlbum are inert until
	/// then.
	/// </summary>
	private bool _enable;
	private bool _isOpen;

	public static PhotoAlbumController Instance
	{
		get
		{
			return _instance;
		}
	}

	public enum PhotoTypes{
		A,
		B,
		C,
		D,
		E,
		F,
		G,
		H,
		I
	}


	void Start () {
		_instance = this;
		// Wipes every stored PlayerPrefs key, so each run starts with no photos recorded.
		PlayerPrefs.DeleteAll ();
		PickUpObjectInteraction.OnStorePhoto += EnablePhoto;
		KeyboardInteractionHandler.Instance.SetKeyBinding (KeyCode.A, OpenAlbum);
	}

	void OnDestroy () {
		// The static event outlives the scene, so a destroyed album must not stay subscribed.
		PickUpObjectInteraction.OnStorePhoto -= EnablePhoto;
	}

	void EnablePhoto(PhotoTypes photo){
		if (!PlayerPrefs.HasKey (photo.ToString ())) {
			// The value 1 marks a photo as new; PhotoImage raises it to 2 the first time it shows
			// the photo.
			PlayerPrefs.SetInt(photo.ToString(),1);
		} else {
			Debug.Log("the photo already exists");
		}
		OpenAlbum ();
	}

	public void OpenAlbum(){
		// Checking _isOpen makes a second open call a no-op and keeps the key bindings from being
		// added twice.
		if (_enable && !_isOpen) {
			_isOpen=true;
			if(album!=null){
				album.SetActive(true);
			}
			if(closeButton!=null){
				closeButton.SetActive(true);
			}
			if(openButton!=null){
				openButton.SetActive(false);
			}
			if(background!=null)
			{
				background.SetActive(true);
			}
			KeyboardInteractionHandler.Instance.SetKeyBinding(KeyCode.Escape,CloseAlbum);
			KeyboardInteractionHandler.Instance.SetKeyBinding(KeyCode.Return,CloseAlbum);
		}
	}

	public void CloseAlbum(){
		if (_enable && _isOpen) {
			_isOpen=false;
			if(album!=null){
				album.SetActive(false);
			}
			if(closeButton!=null){
				closeButton.SetActive(false);
			}
			if(openButton!=null){
				openButton.SetActive(true);
			}
			if(background!=null)
			{
				background.SetActive(false);
			}
			// Removes the same delegate that OpenAlbum bound, leaving other bindings on these keys
			// untouched.
			KeyboardInteractionHandler.Instance.DeleteKeyBinding(KeyCode.Escape,CloseAlbum);
			KeyboardInteractionHandler.Instance.DeleteKeyBinding(KeyCode.Return,CloseAlbum);
		}
	}

	public void EnablePhotoAlbum()
	{
		_enable = true;
	}

	public void DisablePhotoAlbum()
	{
		_enable = false;
	}
}
