/*
 * Each public method loads one fixed scene by name through Application.LoadLevel, which replaces
 * the current scene; the class holds no state.
 */
using UnityEngine;


public class ChangeScene : MonoBehaviour
{
	//-------- Scene Load Functions ------------------
	public void TestCaseScene()
	{
		Application.LoadLevel ("TestCaseScene");
	}

	public void NavMeshScene()
	{
		Application.LoadLevel ("NavMeshNavigation");
	}

	public void PickObjectScene()
	{
		Application.LoadLevel ("PickingObjectsScene");
	}

	public void MainMenuScene()
	{
		Application.LoadLevel ("MainMenu");
	}

	public void PrototypeScene()
	{
		Application.LoadLevel("Prototype");
	}

	//------------------------------------------------
}
