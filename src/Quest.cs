/*
 * Counts the objectives registered through SubscribeToEvent and decrements the count as each one
 * completes. At zero it marks itself inactive and raises OnQuestComplete with nextState. It
 * becomes active when GameController broadcasts activationState.
 */
using UnityEngine;

public class Quest : MonoBehaviour 
{
	public delegate void QuestCompleteDelegate(GameController.GameStates nextState);
	public static event QuestCompleteDelegate OnQuestComplete;

	public GameController.GameStates activationState;
	
	public GameController.GameStates nextState;
	
	private int objectiveCount;

	public bool isActive;
	
	void Awake()
	{
		isActive = false;
		objectiveCount = 0;
		// Subscribed in Awake and removed in OnDestroy, since the static event outlives this
		// object.
		GameController.ChangeGameState += CheckGameState;
	}
	
	void OnDestroy()
	{
		GameController.ChangeGameState -= CheckGameState;
	}
	
	public virtual void CheckGameState(GameController.GameStates newState)
	{
		if (activationState == newState)
		{
			isActive = true;
		}
	}

	private void QuestProgress(QuestObjective completed)
	{
		// With three objectives registered, the third completion brings the count to 0 and
		// completes the quest.
		if (--objectiveCount == 0) 
		{
			isActive = false;
			OnQuestComplete(nextState);
		}
	}

	public void SubscribeToEvent(QuestObjective objective)
	{
		objectiveCount++;
		objective.OnCompleteObjective += QuestProgress;
	}
}
