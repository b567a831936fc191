/*
 * Each frame copies the target's local X and Z onto this object while keeping its own height, and
 * does nothing while no target is set.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour {
	public GameObject target;
	
	// Update is called once per frame
	void Update () {
		if(target!=null)
			this.gameObject.transform.localPosition = new Vector3(target.transform.localPosition.x, this.gameObject.transform.localPosition.y, target.transform.localPosition.z);
	}
}
