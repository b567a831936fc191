using UnityEngine;

/// <summary>
/// This gives the ability to keep the same rotation around a parent
/// </summary>
public class ObserveRotation : MonoBehaviour {
    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    public Vector3 baseRotation;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
