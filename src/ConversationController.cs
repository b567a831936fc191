/*
 * Exposes a scene-wide instance that maps each of four characters to a dialog color set in the
 * inspector. It also holds their transforms and a static conversation-end event that other code
 * can subscribe to.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

public class ConversationController : MonoBehaviour {

	private static ConversationController _instance;
	public delegate void ConversationEndedDelegate();
	public static event ConversationEndedDelegate OnConversationEnd;
	public Transform amyTransform;
	public Color amyDialogColor;
	public Transform grandpaTransform;
	public Color grandpaDialogColor;
	public Transform fatherTransform;
	public Color fatherDialogColor;
	public Transform motherTransform;
	public Color motherDialogColor;
	private float _dialogDuration;
	private bool _hasNextDialog;
	private XmlDocument _document;
	private XmlElement _conversation;
	private XmlNode _currentDialog;
	private int _dialogIndex;
	private float _dialogStartTime;
	private Button _dialogButton;

	public static ConversationController Instance{
		get{
			return _instance;
		}
	}

	void Awake(){
		// Set in Awake so other scripts can read Instance from their Start; a second instance in
		// the scene would replace it.
		_instance = this;
	}

	public Color GetCharacterColor(GameController.Characters character){
		// Falls back to white for any character not handled by a case below.
		Color dialogColor = Color.white;
		switch (character) {
		case GameController.Characters.Amy: 
			dialogColor = amyDialogColor;
			break;
		case GameController.Characters.Mother: 
			dialogColor = motherDialogColor;
			break;
		case GameController.Characters.Father: 
			dialogColor = fatherDialogColor;
			break;
		case GameController.Characters.GrandPa: 
			dialogColor = grandpaDialogColor;
			break;
		default:
			break;
		}
		return dialogColor;
	}
}
