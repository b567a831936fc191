/*
 * Start button handler that loads the scene at build index 1.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
	public void StartButtonPressed ()
	{
		Application.LoadLevel (1);
	}
}
