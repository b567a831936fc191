using UnityEngine;

public class InitialCamera : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Makes Camera.main resolve to this camera before any zone switches cameras.
        this.gameObject.tag = "MainCamera";
        this.gameObject.SetActive(true);
        this.gameObject.GetComponent<Camera>().enabled = true;
    }

	// Update is called once per frame
	void Update () {
    }
}
