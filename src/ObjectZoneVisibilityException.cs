using UnityEngine;

/// <summary>
/// If you turn-off a camera zone in the ZoneVisibility script, you always hide the game object
/// This class allows you to make an exception for that game objetc (not disable when the camera is off) 
/// </summary>
public class ObjectZoneVisibilityException : MonoBehaviour {

    /// <summary>
    /// Zones in which the object WONT be visible anymore.
    /// </summary>
    public int zoneVisibility;
    public int value;
    private int _mask;

    private int _activeZone;

    void Start() {

    }

    void Awake () {
        _mask = int.MaxValue;
        // int.MaxValue clears the sign bit, so value never goes negative and the > 0 test below
        // works. For example, -1 becomes int.MaxValue.
        value = zoneVisibility & _mask;
	}

    private void OnDestroy() {

    }

    void OnEnable() {
        this.DeactivateObject();
    }

    private void SetActiveZone(int zone) {
        _activeZone = zone;
        DeactivateObject();
    }

    private void DeactivateObject() {
        int result = _activeZone & value;
        // Any zone bit shared between the active zone and value hides this object.
        if (result > 0) {
            this.gameObject.SetActive(false);
        }

    }
}
