using UnityEngine;
using UnityEngine.UI;

public class InteractableObjectPreviewController : MonoBehaviour {
	
	private static InteractableObjectPreviewController _instance;
	
	public Button pickupButton;
	public Text interactableName;
	
	public static InteractableObjectPreviewController Instance{
		get{
			return _instance;
		}
	}
	
	/// <summary>
	/// Set in Awake so that other scripts can already read Instance in their Start.
	/// </summary>
	private void Awake(){
		_instance = this;
	}
	
}
