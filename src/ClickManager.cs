using UnityEngine;

/// <summary>
/// Turns the player's clicks into walking, moving furniture and turning a held object, and walks
/// the player to an object before interacting with it.
/// </summary>
public class ClickManager : MonoBehaviour {

	/// <summary>
	/// How close, on the floor, the player must get to an interaction position.
	/// </summary>
	private const float ARRIVAL_DISTANCE = 0.2f;
	private static ClickManager _instance;
	private static GameObject _player;
	public bool interacting;
	public bool active = true;
	private ObjectInteraction _interactionTarget;
	private Transform _interactionPosition;
	private bool _holdingObject;
	private RotateHeldObject _rotateHeldObject;

	public static ClickManager Instance{
		get{
			return _instance;
		}
	}

	public static GameObject Player{
		get{
			return _player;
		}
	}

	void Awake(){
		_instance = this;
		_player = gameObject;
		_rotateHeldObject = GetComponent<RotateHeldObject> ();
		PickUpObjectInteraction.HoldingObject += HoldingObjectListener;
	}

	void OnDestroy(){
		PickUpObjectInteraction.HoldingObject -= HoldingObjectListener;
	}

	void Update(){
		if (_interactionPosition != null) {
			Vector3 distance = _interactionPosition.position - transform.position;
			distance.y = 0;
			if (distance.magnitude < ARRIVAL_DISTANCE) {
				_interactionPosition = null;
				if (!_interactionTarget.isInteracting) {
					_interactionTarget.Interact ();
				}
			}
		}
		if (active && BasicInteractionInput.FirstInteraction ()) {
			RaycastHit hit;
			if (Camera.main != null && Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit)) {
				if (hit.collider.tag == "Position" && _interactionTarget is MovableObject) {
					((MovableObject)_interactionTarget).ChangePosition (hit.collider.gameObject);
				} else if (hit.collider.tag == "CurrentlyHeldObject" && _holdingObject) {
					_rotateHeldObject.StartRotating (hit.collider.gameObject);
				} else if (!interacting) {
					_interactionPosition = null;
					NavMeshNavigation.Instance.Move (hit.point);
				}
			}
		}
	}

	public void ChangeInteractingValue(bool value){
		interacting = value;
	}

	public void SetInteractionTarget(ObjectInteraction target){
		_interactionTarget = target;
		_interactionPosition = null;
	}

	/// <summary>
	/// Walks the player to the position; once there, the target's Interact runs unless it is
	/// interacting already.
	/// </summary>
	public void SetInteractionTarget(ObjectInteraction target, Transform position){
		_interactionTarget = target;
		_interactionPosition = position;
		NavMeshNavigation.Instance.Move (position.position);
	}

	/// <summary>
	/// Putting the object down stops its rotation.
	/// </summary>
	private void HoldingObjectListener(bool isHolding){
		_holdingObject = isHolding;
		if (!isHolding && _rotateHeldObject != null) {
			_rotateHeldObject.StartCoroutine (_rotateHeldObject.StopRotating ());
		}
	}
}
