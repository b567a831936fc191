/*
 * Static front for a single dialog panel with two text fields. Start copies the inspector
 * references into static fields and hides the panel, so the static methods work only after it has
 * run. Amy's text takes Amy's character color from ConversationController each time it is set.
 * Deactivate hides the panel and then empties both texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class 	DialogPanelController : MonoBehaviour {
	
	static private DialogPanelController current;
	public static Text _AmyText;
	public static Text _HintText;
	
	public 	Text amy;
	public 	Text hint;
	
	public static DialogPanelController Current{
		get{return current;}
	}
	
	// Use this for initialization
	void Start () {
		current = this;
		_AmyText = amy;
		_HintText = hint;
		current.gameObject.SetActive (false);
	}

	//Activates the object

	public static void Activate(){
		current.gameObject.SetActive(true);
	}

	public static void SetAmyText(string newText)
	{
		_AmyText.text = newText;
		_AmyText.color = ConversationController.Instance.GetCharacterColor (GameController.Characters.Amy);
	}

	public static void SetHintText(string newText, Color color)
	{
		_HintText.text = newText;
		_HintText.color = color;
	}
	//Cleans the text inside the panel
	public static void Clear(){
		_HintText.text = string.Empty;
		_AmyText.text = string.Empty;
	}
	//Deactivates and calls clear method
	public static void Deactivate(){
		// Clear runs after hiding, so the panel never shows stale text when reactivated.
		current.gameObject.SetActive (false);
		Clear ();
	}
}
