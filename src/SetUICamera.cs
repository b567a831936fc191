/*
 * Publishes the game object it sits on as a static reference, set in Awake.
 */
using UnityEngine;

public class SetUICamera : MonoBehaviour {
    private static GameObject _UI_Camera;

    public static GameObject UI_Camera
    {
        get
        {
            return _UI_Camera;
        }
    }
	// Use this for initialization
	void Awake () {
        _UI_Camera = this.gameObject;
    }
}
