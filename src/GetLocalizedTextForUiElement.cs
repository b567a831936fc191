/*
 * Fills a UI Text from the localized entry under key, taking its text attribute and an optional
 * font_size. It re-applies both whenever the LocalizationManager raises LanguageChanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetLocalizedTextForUiElement : MonoBehaviour {
	
	public string key;
	public Text text;

	// Use this for initialization
	public void Start () {
		var tempAttributes = LocalizationManager.Instance.GetLocalizedText (key);
		text.text = tempAttributes.GetNamedItem ("text").InnerXml;
		// font_size is optional; when present it must parse as an integer, or int.Parse throws.
		if (tempAttributes.GetNamedItem ("font_size") != null)
			text.fontSize = int.Parse (tempAttributes.GetNamedItem ("font_size").InnerXml);
		LocalizationManager.Instance.LanguageChanged += updateText;
	}

	public void updateText(){
		var tempAttributes = LocalizationManager.Instance.GetLocalizedText (key);
		text.text = tempAttributes.GetNamedItem ("text").InnerXml;
		if (tempAttributes.GetNamedItem ("font_size") != null)
			text.fontSize = int.Parse (tempAttributes.GetNamedItem ("font_size").InnerXml);
	}
}
