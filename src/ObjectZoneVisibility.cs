/*
 * Offers helpers that set every direct child active or inactive, and builds a mask in Start.
 */
using UnityEngine;

public class ObjectZoneVisibility : MonoBehaviour {

	/// <summary>
	/// Zones in which the object will be visible
	/// </summary>
	[HideInInspector]
	public int zoneVisibility;

	private int mask;

	void Start () {
		mask = int.MaxValue;
		// Inverting int.MaxValue leaves only the sign bit set, so mask ends as int.MinValue.
		mask = ~mask;
	}
	
	void Update () {
	
	}

	void OnEnable () {
	
	}

	void OnDisable () {
	
	}

	void ShowChildren () {
		foreach (Transform child in transform) {
			child.gameObject.SetActive (true);
		}
	}
	
	void HideChildren () {
		foreach (Transform child in transform) {
			child.gameObject.SetActive (false);
		}
	}
}
