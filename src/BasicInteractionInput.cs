using UnityEngine;

public class BasicInteractionInput : MonoBehaviour {

	/// <summary>
	/// True only on the frame the left mouse button goes down.
	/// </summary>
	public static bool FirstInteraction(){
		bool result = false;
		result = Input.GetMouseButtonDown (0);
		return result;
	}

	/// <summary>
	/// Always false.
	/// </summary>
	public static bool SecondInteraction(){
		bool result = false;
		return result;
	}
}
