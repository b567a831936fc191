/*
 * Credits back button: plays this object's own AudioSource, then loads the scene at build index 0.
 */
using UnityEngine;

public class Credits : MonoBehaviour {
	public void BackButtonPressed () {
		this.gameObject.GetComponent<AudioSource> ().Play ();
		Application.LoadLevel (0);
	}
}
