/*
 * Shows or hides the assigned photo object when these methods are called.
 */
using UnityEngine;

public class PhotoSetActive : MonoBehaviour
{
	public GameObject photo;

	public void TurnPhotoOff ()
	{
		this.photo.SetActive (false);
	}

	public void TurnPhotoOn ()
	{
		this.photo.SetActive (true);
	}
}
