using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Picks and shows a hint that fits the current character and the object that was clicked.
/// </summary>
public class HintController : MonoBehaviour
{
	private static HintController _instance;
	public List<Hint> hints;
	[HideInInspector]
	public bool active;
	public string genericHint;
	private string _question;
	private GameController.Characters _currentCharacter;

	public static HintController Instance {
		get {
			return HintController._instance;
		}
	}

	private void Awake ()
	{
		// An empty generic hint falls back to "Humm...", and ShowHint compares against it to spot
		// "no hint found".
		if (genericHint.Equals (string.Empty)) {
			genericHint = "Humm...";
		}
		HintController._instance = this;
		this.active = false;
		// Replaces any hint list set in the inspector with the Hint components on this object.
		this.hints = new List<Hint> (this.gameObject.GetComponents<Hint> ());
	}

	public void ShowHint (GameController.Characters character, ObjectInteraction caller)
	{
		this._currentCharacter = character;
		if (this._currentCharacter == GameController.Characters.Amy) {
			// Only Amy's hint can be closed from the keyboard; other characters' hints close
			// another way.
			KeyboardInteractionHandler.Instance.SetKeyBinding (KeyCode.Escape, this.HideHint);
			KeyboardInteractionHandler.Instance.SetKeyBinding (KeyCode.Return, this.HideHint);
		}
		this.active = true;
		string hint = this.ReturnHint (caller);
		if (!hint.Equals (this.genericHint)) {
			if (this._currentCharacter != GameController.Characters.Amy) {
				DialogPanelController.SetHintText (hint, ConversationController.Instance.GetCharacterColor (this._currentCharacter));
				// _question was filled by ReturnHint just before; it is cleared once the panel is
				// shown.
				DialogPanelController.SetAmyText (this._question);
			} else {
				DialogPanelController.SetAmyText (hint);
			}
		} else {
			DialogPanelController.SetAmyText (hint);
		}
		DialogPanelController.Activate ();
		this._question = string.Empty;
	}

	public void HideHint ()
	{
		if (this._currentCharacter == GameController.Characters.Amy) {
			KeyboardInteractionHandler.Instance.DeleteKeyBinding (KeyCode.Escape, this.HideHint);
			KeyboardInteractionHandler.Instance.DeleteKeyBinding (KeyCode.Return, this.HideHint);
		}
		this.active = false;
		DialogPanelController.Deactivate ();
		// Resets to Amy so a later call that reads the character sees the default.
		this._currentCharacter = GameController.Characters.Amy;
	}

	public string ReturnHint (ObjectInteraction caller)
	{
		string text = this.genericHint;
		if (this.hints.Count > 0) {
			// Keeps only hints whose objective is ready to be completed and whose quest is active.
			List<Hint> availableHints = this.hints.FindAll (x => {
				if (x.relatedObjective != null &&
				   x.relatedObjective.readyToBeCompleted) {
					return x.relatedObjective.quest.isActive;
				} else {
					return false;
				}
			});
			if (availableHints != null) {
				List<Hint> matchingHints = new List<Hint> ();
				foreach (Hint hint in availableHints) {
					// Compares exact types, so a subclass of Person takes the object branches
					// below.
					if (caller.GetType ().Equals (typeof(Person))) {
						Person person = (Person)caller;
						if (person.character.Equals (GameController.Characters.Father) && !hint.HintFather.Equals (string.Empty)) {
							matchingHints.Add (hint);
						} else if (person.character.Equals (GameController.Characters.GrandPa) && !hint.HintGrandpa.Equals (string.Empty)) {
							matchingHints.Add (hint);
						} else if (person.character.Equals (GameController.Characters.Mother) && !hint.HintMother.Equals (string.Empty)) {
							matchingHints.Add (hint);
						} else if (person.character.Equals (GameController.Characters.Amy) && !hint.HintAmy.Equals (string.Empty)) {
							matchingHints.Add (hint);
						}
					} else if (hint.applicableObject == null || this._currentCharacter != GameController.Characters.Amy) {
						//similar a los anteriores si es NO/muestra al agregar item entonces no le asigno un caracter por eso muestra siempre como amy y si me sale null
						//el item al que le asigne entonces el if de adentro me salta y entra el de null
						if (!hint.HintAmy.Equals (string.Empty))
							matchingHints.Add (hint);
					} else if (hint.applicableObject.Equals (caller) && !hint.HintAmy.Equals (string.Empty)) {
						//caso muestra-siempre-- si me esta mostrando como su caracter si me sale si esta null entonces no le asignaron un caracter a ese hint
						//entonces me sale amy
						matchingHints.Add (hint);
					}
				}
				if (matchingHints.Count > 0) {
					// The int overload of Random.Range excludes the maximum, so the index is
					// always a valid position.
					int index = UnityEngine.Random.Range (0, matchingHints.Count);
					// Reads the line of the character that was checked when filtering: a person's
					// own, or else Amy's.
					text = matchingHints [index].getHint (caller.GetType ().Equals (typeof(Person)) ? this._currentCharacter : GameController.Characters.Amy);
					this._question = matchingHints [index].getQuestion ();
				}
			}
		}
		return text;
	}
}
