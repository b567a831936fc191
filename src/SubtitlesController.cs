/*
 * Reveals subtitle text one character every 0.03 seconds, and any keyboard interaction skips to
 * the full line; either way the next button then appears. Pressing it, or Return while activated,
 * raises goToNextLine for a listener to supply the next line.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SubtitlesController: MonoBehaviour {

	private static SubtitlesController _instance;

	private string _targetText = string.Empty;
	private int _currentCharacter = 0;
	private float _updateTextTime = 0.03f;
	
	public Text textComponent;
	public Button nextButton;
	
	public delegate void GoToNextLineDelegate();
 	public event GoToNextLineDelegate goToNextLine;

	public static SubtitlesController Instance{
		get { 
			return _instance;
		}
	}

	void Awake(){
		enabled = true;
		_instance = this;
		// The panel starts hidden, but Awake has already set Instance for other scripts.
		gameObject.SetActive (false);
	}
	
	public void SetText(string newText, int pSize = 14) {
		textComponent.text = newText;
		textComponent.fontSize = pSize;
	}

	public void SetAnimatedText(string newText, int pSize = 14){

		// Passing the text already shown skips the animation and only reveals the next button.
		if (newText != textComponent.text) {
			textComponent.fontSize = pSize;
			_targetText = newText;
			_currentCharacter = 0;
			textComponent.text = string.Empty;
			// Both are started by name because StopCoroutine with a string only stops coroutines
			// started that way.
			StartCoroutine ("UpdateText");
			StartCoroutine ("CheckUserInteraction");
		} else {
			ActivateNextButton();
		}

	}

	IEnumerator UpdateText(){
		// The +1 lets Substring reach the full length: "Hi" shows "", "H", then "Hi" over three
		// steps.
		while (_currentCharacter < _targetText.Length + 1 && _targetText != string.Empty) {
			textComponent.text = _targetText.Substring(0, _currentCharacter);
			_currentCharacter++;
			yield return new WaitForSeconds(_updateTextTime);
		}

		StopCoroutine ("CheckUserInteraction");
		ActivateNextButton ();
	}

	IEnumerator CheckUserInteraction(){
		while (true) {
			if (KeyboardInteractionHandler.Instance.anyInteraction){
				StopCoroutine ("UpdateText");
				textComponent.text = _targetText;
				_currentCharacter = _targetText.Length + 1;
				ActivateNextButton();
				break;
			}
			yield return null;
		}
	}

	public void Activate(){
		gameObject.SetActive (true);
		KeyboardInteractionHandler.Instance.SetKeyBinding (KeyCode.Return, NextButtonPressed);
	}

	public void Deactivate(){
		gameObject.SetActive (false);
		KeyboardInteractionHandler.Instance.DeleteKeyBinding (KeyCode.Return, NextButtonPressed);
	}

	public void SetColor(Color newColor){
		textComponent.color = newColor;
	}

	public void ActivateNextButton(){
		nextButton.gameObject.SetActive (true);
	}

	public void NextButtonPressed()
	{
		// Return does nothing until the button is shown, so a key press mid-animation cannot skip
		// a line.
		if (nextButton.gameObject.activeInHierarchy && nextButton.interactable) {
			nextButton.gameObject.SetActive (false);
			if (goToNextLine != null)
				goToNextLine ();
			else
				Debug.Log("next pressed but next line is null");
		}
	}


}
