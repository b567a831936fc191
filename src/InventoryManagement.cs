using UnityEngine;

public class InventoryManagement : MonoBehaviour {

	private static InventoryManagement _instance;

	public GameObject album;
	public GameObject home;
	public Animator animatorComponent;
	private bool _isOpen;
	private bool _enable;

	public static InventoryManagement Instance{
		get { 
			return _instance;
		}
	}

	// Use this for initialization
	public void Start () {
		// Instance is assigned in Start, so other scripts reading it in their own Start may find
		// it unset.
		_instance = this;
		KeyboardInteractionHandler.Instance.SetKeyBinding (KeyCode.I, ChangeOpenStatus);
	}
	
	public void ChangeOpenStatus(){
		// Key presses are ignored until EnableInventory is called, because _enable starts false.
		if (_enable) {
			AudioManager.Instance.PlayAudio (AudioManager.AudioTracks.Click, false, false, 0.5f);
			_isOpen = !_isOpen;
			animatorComponent.SetBool ("isOpen", _isOpen);
		}
	}

	public void HideOtherUI(){
		album.SetActive (!_isOpen);
		home.SetActive (!_isOpen);
	}

	public void EnableInventory(){
		_enable = true;
	}

	public void DisableInventory(){
		_enable = false;
	}
}
