/*
 * Static input checks: the first interaction is a left-button press; the second never fires.
 */
using UnityEngine;

public class BasicInteractionInput : MonoBehaviour {

	public static bool FirstInteraction(){
		return Input.GetMouseButtonDown (0);
	}

	public static bool SecondInteraction(){
		return false;
	}
}
