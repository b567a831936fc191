/*
 * The most recently enabled instance becomes Current; Activate shows the button, sets its label to
 * "Next" and returns its Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogButtonController : MonoBehaviour {

	static private DialogButtonController current;

	public static DialogButtonController Current{
		get{return current;}
	}

	private Text _text;
	private Button _button;

	void OnEnable () {
		current = this;
		// The Text and Button are looked up again on every enable.
		_text = GetComponentInChildren<Text> ();
		_button= this.gameObject.GetComponent<Button> ();
	}

	public Button Activate(){
		this.gameObject.SetActive (true);
		if (_text != null) {
			_text.text = "Next";
		}
		return _button;
	}
}
