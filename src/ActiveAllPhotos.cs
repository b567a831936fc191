/*
 * On enable, plays the album-open sound and activates every direct child of this object.
 */
using UnityEngine;

public class ActiveAllPhotos : MonoBehaviour {

	void OnEnable(){
		AudioManager.Instance.PlayAudio (AudioManager.AudioTracks.Album_Open);
		for (int i=0; i<transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}

	void OnDisable(){
	}
}
