/*
 * Plays the door-open track once through AudioManager when StartSound is called.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {
	public void StartSound() {
		AudioManager.Instance.PlayAudio (AudioManager.AudioTracks.Door_Open, false, false, 0.5f);
	}
}
