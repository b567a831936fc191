/*
 * Hides its GameObject on Start and records its Button as the static Current.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreItemScript : MonoBehaviour {
	private static Button current;
	public static Button Current { 
		get { 
			return current;
		}
	}

	void Start(){
		gameObject.SetActive (false);
		current = gameObject.GetComponent<Button> ();
	}
}
