/*
 * Hides its own GameObject at start and exposes its Button through the static Current property.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePhotoScript : MonoBehaviour {

	static private Button current;

	public static Button Current{
		get{return current;}
	}

	void Start () {
		this.gameObject.SetActive (false);
		current = this.gameObject.GetComponent<Button> ();
	}
}
