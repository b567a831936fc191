/*
 * Gives callers two actions: deactivating its own GameObject and playing the Interaction audio
 * track.
 */
using UnityEngine;

public class HintSpriteController : MonoBehaviour {
	
	public void DisableObject(){
 		gameObject.SetActive (false);
	}

	public void PlayHighlightedSound(){
		AudioManager.Instance.PlayAudio (AudioManager.AudioTracks.Interaction, false, false, 0.1f);
	}
}
