/*
 * A photo slot that shows only if its type's key is stored. The first time it shows with value 1,
 * it plays a sticker sound and sets the value to 2, so the sound plays only once.
 */
using UnityEngine;

public class PhotoImage : MonoBehaviour {

	public PhotoAlbumController.PhotoTypes _type;

	void OnEnable(){
		if (PlayerPrefs.HasKey (_type.ToString ())) {
			if(PlayerPrefs.GetInt(_type.ToString())==1){
				AudioManager.Instance.PlayAudio (AudioManager.AudioTracks.Album_Stick,false,false,0.6f);
				PlayerPrefs.SetInt(_type.ToString(),2);
			}
			this.gameObject.SetActive(true);
		} else {
			this.gameObject.SetActive(false);
		}
	}
}
