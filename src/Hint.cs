/*
 * Holds one quest hint: a question key and one hint key per character, each resolved through
 * LocalizationManager to the inner XML of its "text" item. HintController filters these by
 * objective, applicable object and which character keys are non-empty.
 */
using UnityEngine;

public class Hint : MonoBehaviour
{
	public QuestObjective relatedObjective;
	public ObjectInteraction applicableObject;
	public string question;
	public string HintAmy = string.Empty;
	public string HintFather = string.Empty;
	public string HintMother = string.Empty;
	public string HintGrandpa = string.Empty;

	public string getQuestion ()
	{
		string text = string.Empty;
		// A key that resolves to nothing yields an empty question instead of an exception.
		if (LocalizationManager.Instance.GetLocalizedText (question) != null) {
			text = LocalizationManager.Instance.GetLocalizedText (question).GetNamedItem ("text").InnerXml;
		}
		return text;
	}

	public string getHint (GameController.Characters person)
	{
		// Kept only when person matches none of the four cases below.
		string text = "...";
		switch (person) {
		case GameController.Characters.Amy:
			text = LocalizationManager.Instance.GetLocalizedText (HintAmy).GetNamedItem ("text").InnerXml;
			break;
		case GameController.Characters.GrandPa:
			text = LocalizationManager.Instance.GetLocalizedText (HintGrandpa).GetNamedItem ("text").InnerXml;
			break;
		case GameController.Characters.Father:
			text = LocalizationManager.Instance.GetLocalizedText (HintFather).GetNamedItem ("text").InnerXml;
			break;
		case GameController.Characters.Mother:
			text = LocalizationManager.Instance.GetLocalizedText (HintMother).GetNamedItem ("text").InnerXml;
			break;
		}
		return text;
	}
}
