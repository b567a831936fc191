/*
 * Singleton that swaps the main camera for a camera on its own object, aimed at a target, and
 * later hands the MainCamera tag back to the camera it replaced. Activate must precede Deactivate,
 * since Deactivate restores the camera Activate stored.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FirstPersonCamera : MonoBehaviour {
    private static FirstPersonCamera _instance;
    private Camera _camera;
    private Camera _previousCamera;

    public static FirstPersonCamera Instance
    {
        get
        {
            return _instance;
        }
    }

    // Use this for initialization
    void Awake () {
        _instance = this;
        _camera = this.gameObject.GetComponent<Camera>();
        // An added camera starts disabled so it does not render until Activate.
        if (_camera == null)
        {
            _camera = this.gameObject.AddComponent<Camera>();
            _camera.enabled = false;
        }
    }

    public void Activate(Transform target)
    {
        Debug.Log("Activating fpc");
        _previousCamera = Camera.main;
        _previousCamera.tag = "Untagged";
        _previousCamera.enabled = false;
        _camera.tag = "MainCamera";
        _camera.enabled = true;

        this.transform.LookAt(target.position);
    }

    public void Deactivate()
    {
        Debug.Log("Deactivating fpc");
        _camera.tag = "Untagged";
        _camera.enabled = false;
        _previousCamera.tag = "MainCamera";
        _previousCamera.enabled = true;
    }
}
