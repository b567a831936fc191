using UnityEngine;
using System.Xml;

/// <summary>
/// Holds the texts of the current language, read from Resources/Localization/[language], an entry
/// an element with key, text and an optional font_size.
/// </summary>
public class LocalizationManager : MonoBehaviour {

	private const string LOCALIZATION_PATH = "Localization/";
	private static LocalizationManager _instance;
	public string language = "English";
	private XmlDocument _document;

	public delegate void LanguageChangedDelegate();
	public event LanguageChangedDelegate LanguageChanged;

	public static LocalizationManager Instance{
		get{
			return _instance;
		}
	}

	/// <summary>
	/// Loaded in Awake, because labels read their texts in Start.
	/// </summary>
	void Awake(){
		_instance = this;
		LoadTexts ();
	}

	/// <summary>
	/// The attributes of the entry with that key, or null when there is none.
	/// </summary>
	public XmlAttributeCollection GetLocalizedText(string key){
		foreach (XmlNode entry in _document.DocumentElement.ChildNodes) {
			if (entry.Attributes != null && entry.Attributes.GetNamedItem ("key") != null && entry.Attributes.GetNamedItem ("key").Value == key) {
				return entry.Attributes;
			}
		}
		return null;
	}

	/// <summary>
	/// Reloads the texts in the new language and tells the listeners.
	/// </summary>
	public void ChangeLanguage(string newLanguage){
		language = newLanguage;
		LoadTexts ();
		if (LanguageChanged != null) {
			LanguageChanged ();
		}
	}

	private void LoadTexts(){
		_document = new XmlDocument ();
		_document.XmlResolver = null;
		_document.LoadXml (Resources.Load<TextAsset> (LOCALIZATION_PATH + language).text);
	}
}
