/*
 * Runs a cutscene when the player is inside the zone and it is unlocked: it stops navigation,
 * spawns the dialog prefab and plays it between black bars, then clears everything when the
 * conversation ends. The collider starts disabled. It is enabled by the container zone's enter
 * event or by the current behavior, which also sets the lock and the prefab on state updates and
 * completed dependencies. The steps run in this order: StartCinematic, bars shown, StartDialog,
 * dialog finish, HideBars, bars hidden, ConversationEnd. Each handler unsubscribes itself, so it
 * fires once per cinematic. Static start and end events and an instance finish event report the
 * cinematic to listeners.
 */
using UnityEngine;

public class CinematicZone : GameElement {
	public CameraTriggerZone _containerZoneScript;
	protected Collider _objectCollider;
	protected GameObject cinematicPrefab;
	private GameObject _dialogObject;
	private Dialog _currentDialog;
	/// <summary>
	/// Kept by trigger enter and exit so that a dependency completing while the player already
	/// stands inside can start the cinematic at once.
	/// </summary>
	private bool _amyInTheZone;

	public delegate void CinematicZoneDelegate();
	public event CinematicZoneDelegate CinematicFinish;

	public static event CinematicZoneDelegate CinematicStartStatic;
	public static event CinematicZoneDelegate CinematicEndStatic;

	public void Start() {
		_objectCollider = gameObject.GetComponent<Collider>();
		// No trigger callbacks arrive until Activate, a state update or a completed dependency
		// enables the collider again.
		_objectCollider.enabled = false;

		if (_containerZoneScript) {
			_containerZoneScript.OnZoneEnter += Activate;
		}
	}

	void OnEnable() {
		// The conversation end event is global and reaches every enabled zone, so ConversationEnd
		// filters on _currentDialog.
		ConversationController.OnConversationEnd += ConversationEnd;
	}

	void OnDisable() {
		ConversationController.OnConversationEnd -= ConversationEnd;
	}

	void Activate() {
		_objectCollider.enabled = true;
	}

	public void StartCinematic() {
		_objectCollider.enabled = false;
		locked = true;

		if( CinematicStartStatic != null ) {
			CinematicStartStatic();
		}

		if (ClickManager.Instance != null) {
			ClickManager.Instance.interacting = true;
		}

		_dialogObject = Instantiate(cinematicPrefab) as GameObject;

		// Only a start with no dialog in progress binds and force-starts the new object's Dialog;
		// ConversationEnd clears the reference for the next run.
		if(_currentDialog == null) {
			_currentDialog = _dialogObject.GetComponent<Dialog>();
			_currentDialog.DialogForcedStart();
			_currentDialog.OnDialogFinish += HideBars;
		}

		BlackBars.Instance.Show();

		// The dialog waits for the bars' show animation to finish before it starts.
		BlackBars.Instance.OnAnimationShowingFinish += StartDialog;

	}

	public override void UpdateState(GameController.GameStates newState) {
		base.UpdateState(newState);

		if (currentBehavior != null) {
			// The lock is the inverse of startCinematic, so OnTriggerStay can only fire for
			// behaviors that ask for a cinematic.
			locked = !currentBehavior.startCinematic;
			if (_objectCollider != null) {
				_objectCollider.enabled = currentBehavior.startCinematic;
			}
			cinematicPrefab = currentBehavior.cinematicPrefab;
		}
	}

	public override void DependencyCompleted(QuestObjective objectiveCompleted) {
		base.DependencyCompleted(objectiveCompleted);

		if (currentBehavior != null) {
			locked = !currentBehavior.startCinematic;
			if (currentBehavior.startCinematic) {
				_objectCollider.enabled = currentBehavior.startCinematic;
				cinematicPrefab = currentBehavior.cinematicPrefab;
				if (_amyInTheZone) {
					StartCinematic();
				}
			}

		}

	}

	public void ConversationEnd() {
		BlackBars.Instance.OnAnimationHidingFinish -= ConversationEnd;
		// Only the zone whose cinematic is playing ends it, and only once.
		if (_currentDialog == null) {
			return;
		}

		// The collider is enabled again here, so relocking is what stops OnTriggerStay from
		// restarting the cinematic while the player is still inside.
		locked = true;
		_currentDialog = null;
		_objectCollider.enabled = true;
		Destroy(_dialogObject);

		if (ClickManager.Instance != null) {
			ClickManager.Instance.ChangeInteractingValue(false);
		}

		if (_containerZoneScript != null) {
			_containerZoneScript.ActivateChildren();
		} else {
			Debug.Log("No container script", this.gameObject);
		}

		if ( CinematicFinish != null ) {
			CinematicFinish();
		}

		if( CinematicEndStatic != null ) {
			CinematicEndStatic();
		}

		NavMeshNavigation.Instance.SetAgentStatus(true);
	}

	void OnTriggerEnter( Collider other ) {
		if( other.tag.Equals( "Player" ) ) {
			_amyInTheZone = true;
		}
	}

	void OnTriggerExit( Collider other ) {
		if( other.tag.Equals( "Player" ) ) {
			_amyInTheZone = false;
		}
	}

	void OnTriggerStay(Collider other) {
		// Fires on every physics step while the player overlaps the zone; StartCinematic sets
		// locked, so the body runs once per unlock.
		if( !locked ) {
			if( other.tag.Equals( "Player" ) ) {
				
				NavMeshNavigation.Instance.StopMovement();
				NavMeshNavigation.Instance.SetAgentStatus(false);

				if (_containerZoneScript != null) {
					_containerZoneScript.DeactivateChildren();
				} else {
					Debug.Log("No container script", this.gameObject);
				}

				StartCinematic();
			}
		}
		
	}

	void StartDialog() {
		BlackBars.Instance.OnAnimationShowingFinish -= StartDialog;

		if (_currentDialog != null) {
			_currentDialog.DialogStart();
		}

	}

	void HideBars() {
		// Hiding the bars chains to ConversationEnd through the hide-animation event, which
		// ConversationEnd then unsubscribes.
		_currentDialog.OnDialogFinish -= HideBars;

		BlackBars.Instance.Hide();
		BlackBars.Instance.OnAnimationHidingFinish += ConversationEnd;

	}
}
