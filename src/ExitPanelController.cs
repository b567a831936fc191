/*
 * Binds the Home key to a return to the start screen, which happens only after EnableExitPanel has
 * been called and before DisableExitPanel.
 */
using UnityEngine;

public class ExitPanelController : MonoBehaviour {

	private static ExitPanelController _instance;
	private bool _enable;

	public static ExitPanelController Instance{
		get{ 
			return _instance;
		}
	}
	
	public void Start(){
		_instance = this;
		KeyboardInteractionHandler.Instance.SetKeyBinding (KeyCode.Home, ReturnToHome);
	}

	public void ReturnToHome(){
		if (_enable) {
			Application.LoadLevel ("StartScreen");
			// Removes the Home binding so the keyboard handler stops calling this component once
			// the scene is replaced.
			KeyboardInteractionHandler.Instance.DeleteKeyBinding (KeyCode.Home, ReturnToHome);
		}
	}

	public void EnableExitPanel(){
		_enable = true;
	}
	public void DisableExitPanel(){
		_enable = false;
	}
	
}
