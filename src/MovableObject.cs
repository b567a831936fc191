/*
 * Furniture the player can move to set poses. Interacting spawns translucent clones (ghosts) at
 * the candidate poses. ChangePosition, given a chosen ghost, drives the object there with its
 * NavMeshAgent, then rotates it with iTween and ends through the back handler. The candidates are
 * the starting transform plus each child of positions, captured in Awake. The object is a
 * NavMeshObstacle at rest and becomes an agent only while moving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(NavMeshAgent))]
public class MovableObject : ObjectInteraction {
	private List<Vector3> _possiblePositions;
	private List<Quaternion> _possibleRotations;
	public Color _ghostColor = Color.blue;
	private List<Transform> _positionObjects;
	private bool [] _positionState;
	private Material _possiblePositionMaterial;
	public Transform positions;
	private bool _moving;
	private NavMeshAgent _navMeshAgent;
	private NavMeshObstacle _navMeshObstacle;
	public Quaternion _targetRotation;
	public Vector3 _targetPosition;

	protected override void Awake() {
		base.Awake ();

		_navMeshAgent = GetComponent<NavMeshAgent>();
		_navMeshObstacle = GetComponent<NavMeshObstacle>();
	
		_possiblePositions = new List<Vector3>();
		_possibleRotations = new List<Quaternion>();
		_positionObjects =  new List<Transform>();

		Transform parent = transform.parent;

		// Index 0 is always the starting pose.
		_possiblePositions.Add(transform.position);
		_possibleRotations.Add(transform.rotation);

		// positions is only read when the object has a parent, and then it must be set.
		if(parent!= null){
			if(positions != null){
				foreach(Transform item in positions) {
					if (item!=null){
						_possiblePositions.Add(item.position);
						_possibleRotations.Add(item.rotation);
					}
				}
			} else {
				throw new System.ArgumentException("positions cant be null");
			}

		} 

		_positionState = new bool[_possiblePositions.Count];
		for (int i=0; _positionState.Length > i; i++){
			_positionState[i] = false;
		}
		_positionState[0] = true;

		// One material is shared by every ghost: the ghost color at alpha 0.5.
		_possiblePositionMaterial = new Material (Shader.Find ("Transparent/Diffuse"));
		_possiblePositionMaterial.color = _ghostColor;
		_possiblePositionMaterial.SetAlpha (0.5f);

		_targetPosition = transform.position;

		// At rest the object acts as an obstacle, so other agents path around it.
		_navMeshAgent.enabled = false;
		_navMeshObstacle.enabled = true;

	}

	public override void Interact() {
		if (!isInteracting) {
			base.Interact();
			ShowPositions();
			setBackButtonContext();
		}else if (isInteracting || (_navMeshObstacle.enabled)){
			HidePositions();
			BackButtonPressEvent();
		}  
	}

	public override void setBackButtonContext() {
		// The back button and Escape are routed through Interact, so ghosts are hidden before the
		// interaction ends.
		_backButton.onClick.RemoveAllListeners();
		_backButton.onClick.AddListener(() => {Interact();});
		KeyboardInteractionHandler.Instance.SetKeyBinding(KeyCode.Escape, Interact);
	}

	private void ShowPositions() {
		for (int i = 0; i < _possiblePositions.Count; i++) {
			Vector3 position = _possiblePositions[i];
			Quaternion rotation = _possibleRotations[i];

			// Clones the whole object with its children, then removes the movement script and
			// agent from the clone.
			GameObject go = Instantiate(gameObject) as GameObject;
			Destroy(go.GetComponent(typeof(MovableObject)));

			Destroy(go.GetComponent(typeof(NavMeshAgent)));

			go.tag = "Position";
			if (go.transform.FindChild("Visuals") != null){
				IList<Renderer> renders = go.transform.FindChild("Visuals").GetComponentsInChildren<Renderer>();
				foreach(Renderer visualComponents in renders){
					visualComponents.material = _possiblePositionMaterial;
				}
			}else {
				throw new System.ArgumentNullException("The movable component needs all his visual parts inside a child gameobject call 'Visuals'");
			}
			Transform ghostTransform = go.transform;
			ghostTransform.position = position;
			ghostTransform.rotation = rotation;


			// A ghost within 0.8 units of the current position is dropped, so the occupied pose
			// gets none; after a move to another pose, that pose's ghost (distance 0) is destroyed
			// and the start pose reappears.
			if(Vector3.Distance(this.transform.position,ghostTransform.position) < 0.8f) {
				Destroy(go);
			}else {
				_positionObjects.Add(ghostTransform);
			}
		}
	}

	private void HidePositions() {
		KeyboardInteractionHandler.Instance.DeleteKeyBinding(KeyCode.Escape, Interact);

		// Takes the first entry until the list is empty, destroying each ghost.
		while (_positionObjects.Count > 0) {
			Transform ghostTransform = _positionObjects[0];
			_positionObjects.Remove(ghostTransform);
			Destroy(ghostTransform.gameObject);
		}
	}

	public void ChangePosition(GameObject target) {

		_navMeshObstacle.enabled = false;
		_navMeshAgent.enabled = true;

		_targetRotation = target.transform.rotation;

		// Fix to destroy ghost and move movable object
		_targetPosition = target.transform.position;
		// Keeps the object's own height: a ghost at y 0.3 for an object at y 0 gives a target at y
		// 0.
		_targetPosition.y = transform.position.y;


		HidePositions();
		_navMeshAgent.SetDestination(_targetPosition);
		_navMeshAgent.Resume();

		AudioManager.Instance.PlayAudio(AudioManager.AudioTracks.Chair_Move, true, false, 0.2f);

		StartCoroutine(TrackMovementProgress());
	}

	private IEnumerator TrackMovementProgress() {

		bool reachTargetLocation = false;

		while(!reachTargetLocation) {
			// Polls once per frame. Within stoppingDistance it snaps to the target and rotates
			// over 0.9 s; iTween then calls EndMovement by name.
			if( Vector3.Distance( transform.position, _targetPosition ) < _navMeshAgent.stoppingDistance ) {
				reachTargetLocation = true;
				transform.position = _targetPosition;

				Hashtable args = new Hashtable();
				args.Add("rotation", _targetRotation.eulerAngles);
				args.Add("time",  0.9f);
				args.Add("oncomplete", "EndMovement");

				iTween.RotateTo(gameObject, args);

				// The looping move sound stops 0.3 s after arrival.
				StartCoroutine(stopSoundHack());

				// Back to obstacle mode until the next ChangePosition.
				_navMeshAgent.enabled = false;

				_navMeshObstacle.enabled = true;
			}
			yield return null;
		}
	}

	private void EndMovement() {
		BackButtonPressEvent();
	}


	private IEnumerator stopSoundHack(){
		yield return new WaitForSeconds(0.3f);
		AudioManager.Instance.StopAudio(AudioManager.AudioTracks.Chair_Move);
	}
		
					
}
