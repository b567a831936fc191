using UnityEngine;

/// <summary>
/// A conversational state holding the camera and character positions.
/// </summary>
public class DialogState : MonoBehaviour
{
    /// <summary>
    /// The name of the conversational state.
    /// </summary>
    public string stateName;

    /// <summary>
    /// The character camera position.
    /// </summary>
    public Transform cameraPosition;

    /// <summary>
    /// Any position left unset keeps that character where it is when this state is entered.
    /// </summary>
    [Header("Character Position:")]
    /// <summary>
    /// Amy's position.
    /// </summary>
    public Transform amyPosition;

    /// <summary>
    /// Grandpa's position.
    /// </summary>
    public Transform grandpaPosition;

    /// <summary>
    /// Father's position.
    /// </summary>
    public Transform fatherPosition;

    /// <summary>
    /// Mother's position.
    /// </summary>
    public Transform motherPosition;

    private Transform _amyOriginalPosition;
    private Transform _fatherOriginalPosition;
    private Transform _motherOriginalPosition;
    private Transform _grandpaOriginalPosition;
    private bool _active;

    /// <summary>
    /// Unity event cycle. Start this instance.
    /// </summary>
    public void Start()
    {
        _active = false;
    }

    /// <summary>
    /// Just for testing puposes.
    /// </summary>
    public void ActivateTest()
    {
        // GetComponentInChildren is called twice, so cameraPosition must have a Camera child or
        // this throws.
        if (!cameraPosition.GetComponentInChildren<Camera> ().enabled) {
            cameraPosition.GetComponentInChildren<Camera> ().enabled = true;
        }

        // Where the characters stood is copied once, before the first state moves them.
        if (_amyOriginalPosition == null) {
            _amyOriginalPosition = CopyOf (GameObject.Find ("Player").transform);
            _fatherOriginalPosition = CopyOf (GameObject.Find ("ccg_character_father").transform);
            _motherOriginalPosition = CopyOf (GameObject.Find ("ccg_character_mother").transform);
            _grandpaOriginalPosition = CopyOf (GameObject.Find ("ccg_character_GrandPa").transform);
        }

        if (amyPosition != null) {
            GameObject.Find ("Player").transform.position = amyPosition.position;
            GameObject.Find ("Player").transform.rotation = amyPosition.rotation;
        }

        if (grandpaPosition != null) {
            GameObject.Find ("ccg_character_GrandPa").transform.position = grandpaPosition.position;
            GameObject.Find ("ccg_character_GrandPa").transform.rotation = grandpaPosition.rotation;
        }

        if (fatherPosition != null) {
            GameObject.Find ("ccg_character_father").transform.position = fatherPosition.position;
            GameObject.Find ("ccg_character_father").transform.rotation = fatherPosition.rotation;
        }
            
        if (motherPosition != null) {
            GameObject.Find ("ccg_character_mother").transform.position = motherPosition.position;
            GameObject.Find ("ccg_character_mother").transform.rotation = motherPosition.rotation;
        }
        _active = true;
    }

    /// <summary>
    /// Just for testing purposes.
    /// </summary>
    public void DeactivateTest()
    {
        _active = false;

        if (cameraPosition != null) {
            // cameraPosition may be null here, but if it is set it must still have a Camera child.
            cameraPosition.GetComponentInChildren<Camera>().enabled = false;
        }

        if (_amyOriginalPosition != null) {
            GameObject.Find ("Player").transform.position = _amyOriginalPosition.position;
            GameObject.Find ("Player").transform.rotation = _amyOriginalPosition.rotation;
        }

        if (_motherOriginalPosition != null) {
            GameObject.Find ("ccg_character_mother").transform.position = _motherOriginalPosition.position;
            GameObject.Find ("ccg_character_mother").transform.rotation = _motherOriginalPosition.rotation;
        }

        if (_fatherOriginalPosition != null) {
            GameObject.Find ("ccg_character_father").transform.position = _fatherOriginalPosition.position;
            GameObject.Find ("ccg_character_father").transform.rotation = _fatherOriginalPosition.rotation;
        }

        if (_grandpaOriginalPosition != null) {
            GameObject.Find ("ccg_character_GrandPa").transform.position = _grandpaOriginalPosition.position;
            GameObject.Find ("ccg_character_GrandPa").transform.rotation = _grandpaOriginalPosition.rotation;
        }
    }

    /// <summary>
    /// A transform of its own that keeps where the given one stands now.
    /// </summary>
    private static Transform CopyOf(Transform live)
    {
        Transform copy = new GameObject (live.name + "OriginalPosition").transform;
        copy.position = live.position;
        copy.rotation = live.rotation;
        return copy;
    }
}
