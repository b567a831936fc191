/*
 * One step of a Quest. Start counts it into its quest and waits until every objective in dependsOf
 * has completed; then StartUp hooks the action object's finish event that matches the objective
 * type. On completion it raises OnCompleteObjective to the quest, dependent objectives and
 * dependent GameElements, runs an optional reward, records itself in
 * GameController.CompletedObjectives and unhooks.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestObjective : MonoBehaviour
{
	public delegate void CompleteObjectiveDelegate(QuestObjective completed);
	public event CompleteObjectiveDelegate OnCompleteObjective;
	public List<GameElement> DependentObjects;
	/// <summary>
	/// Entries are removed as each dependency completes, so the list empties as the objective
	/// becomes ready.
	/// </summary>
	public List<QuestObjective> dependsOf; //is the list of depenedencies that have to be completed first
	public GameElement actionObject;
	public ObjectiveType type;
	public Quest quest;
	/// <summary>
	/// True from StartUp until Finish.
	/// </summary>
	public bool readyToBeCompleted;
	public QuestReward reward;
	/// <summary>
	/// Required whenever reward is set, since completion calls DeactivateChildren on it.
	/// </summary>
	public CameraTriggerZone zoneOfReward;

	private Quest _questObjective;
	private PickUpObjectInteraction _collectObjective;
	private ObjectInteraction _interactionObjective;
	private CinematicZone _zoneObjective;

	public enum ObjectiveType 
	{
		Interact,
		Collect,
		EnterCinematicZone,
	};
	
	void Start()
	{
		readyToBeCompleted = false;
		// Registers with the quest before any dependency check, so the quest's count includes
		// blocked objectives too.
		quest.SubscribeToEvent (this);
		if(dependsOf.Count>0)
		{
			foreach(QuestObjective objective in dependsOf)
			{
				objective.OnCompleteObjective += DependencyCompleted; 
			}		
		}
		else
		{
			readyToBeCompleted=true;
			StartUp();
		}		
	}

	void DependencyCompleted(QuestObjective dependencyComplete)
	{
		// Unsubscribes first, so a repeated event from the same dependency cannot remove it twice.
		dependencyComplete.OnCompleteObjective -= DependencyCompleted;
		dependsOf.Remove (dependencyComplete);
		// With two dependencies, the second completion empties the list and starts this objective.
		if (dependsOf.Count == 0) 
		{
			// The action object is told before StartUp hooks its events.
			actionObject.DependencyCompleted (this);
			readyToBeCompleted = true;
			StartUp ();
		}
	}

	public void StartUp()
	{
		foreach(GameElement objective in DependentObjects)
		{
			// Dependent GameElements are attached only now and detached in Finish, so they hear
			// just this completion.
			OnCompleteObjective += objective.DependencyCompleted; 
		}

		// The type picks which cast is tried; a failed cast only logs an error, and the objective
		// then never completes.
		if (type == ObjectiveType.Interact) {
			//The script to be used is ObjectInteraction
			_interactionObjective = actionObject as ObjectInteraction;
			if (_interactionObjective != null) {
				_interactionObjective.OnInteractionFinish += CompleteObjectiveEvent;
			}
			else{
				Debug.LogError("The type is Interact but the _interactionObject is null");
			}
		} else if (type == ObjectiveType.Collect) {
			//The script to be used is PickUpObjectInteraction
			_collectObjective = actionObject as PickUpObjectInteraction;
			if (_collectObjective != null) {
				_collectObjective.OnStoreItem += CompleteObjectiveEvent;
			}
			else{
				Debug.LogError("The type is Collect but _collectObjective is null");
			}
		} else if (type == ObjectiveType.EnterCinematicZone) {
			//The script to be used is CinematicZone
			_zoneObjective = actionObject as CinematicZone;
			if (_zoneObjective != null) {
				_zoneObjective.CinematicFinish+=CompleteObjectiveEvent;
			}
			else{
				Debug.LogError("The type is EnterCinematicZone _zoneObjective is null");
			}
		}
	}

	void CompleteObjectiveEvent()
	{
		// Listeners are notified before the reward runs.
		if(OnCompleteObjective!=null)
		OnCompleteObjective (this);
		if (reward != null) {
			// Clicks are switched off while the reward plays; QuestReward.Activate switches them
			// back on when it finds a pickup object.
			ClickManager.Instance.active = false;
			zoneOfReward.DeactivateChildren ();
			reward.gameObject.SetActive (true);
			reward.Activate ();
		}
		GameController.CompletedObjectives.Add (this);
		Finish ();
	}

	public void Finish()
	{
		// Unhooking here means a later store, interaction or cinematic cannot complete this
		// objective again.
		readyToBeCompleted = false;
		foreach(GameElement objective in DependentObjects)
		{
			OnCompleteObjective -= objective.DependencyCompleted; 
		}

		if(type == ObjectiveType.Interact)
		{
			
			if (_interactionObjective != null) {
				_interactionObjective.OnInteractionFinish -= CompleteObjectiveEvent;
			}
		}
		else if(type == ObjectiveType.Collect)
		{
			if (_collectObjective != null) {
				_collectObjective.OnStoreItem -= CompleteObjectiveEvent;
			}
		}
		else if (type == ObjectiveType.EnterCinematicZone)
		{
			if (_zoneObjective != null) {
				_zoneObjective.CinematicFinish -= CompleteObjectiveEvent;
			}
		}
	}
}
