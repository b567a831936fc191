/*
 * Hides its own GameObject at start and keeps its Button in a static field, so GetBackButton can
 * return it from anywhere; before Start runs it logs and returns null.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackButtonScript : MonoBehaviour
{
	private static Button _backButton;

	void Start()
	{
		this.gameObject.SetActive(false);
		_backButton = this.gameObject.GetComponent<Button>();
	}

	public static Button GetBackButton()
	{
		if (_backButton != null)
		{
			return _backButton;
		}
		else
		{
			Debug.Log("No back button");
			return null;
		}
	}
}
