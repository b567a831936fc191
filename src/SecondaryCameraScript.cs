/*
 * Exposes its Camera statically and copies the current main camera's position and rotation every
 * frame, logging an error when no camera is tagged MainCamera.
 */
using UnityEngine;

public class SecondaryCameraScript : MonoBehaviour {
	private static Camera _instance;

    public static Camera Instance{
        get{
            return _instance;
        }
    }

	void Start () {
	
	}

    void Awake()
    {
        // Set in Awake so other scripts can read Instance in their Start.
        _instance = this.GetComponent<Camera>();
    }
	
	// Update is called once per frame
	void Update () {
        if (Camera.main != null)
        {
            Transform newTransform = Camera.main.transform;
            this.transform.position = newTransform.position;
            this.transform.rotation = newTransform.rotation;
        }
        else
        {
            Debug.LogError("No main camera asigned");
        }
	}
}
