using UnityEngine;

/// <summary>
/// Holds two inspector points and has no behaviour of its own.
/// </summary>
public class CameraRoute : MonoBehaviour {
	public Vector3 point0;
	public Vector3 point1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
