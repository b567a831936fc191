using UnityEngine;

/// <summary>
/// Walks the player with her NavMeshAgent.
/// </summary>
public class NavMeshNavigation : MonoBehaviour {

	private static NavMeshNavigation _instance;
	private NavMeshAgent _agent;

	public static NavMeshNavigation Instance{
		get{
			return _instance;
		}
	}

	void Awake(){
		_instance = this;
		_agent = GetComponent<NavMeshAgent> ();
	}

	/// <summary>
	/// With the agent turned off there is no navigation, so she is put there.
	/// </summary>
	public void Move(Vector3 destination){
		if (_agent.enabled) {
			_agent.SetDestination (destination);
			_agent.Resume ();
		} else {
			transform.position = destination;
		}
	}

	public void StopMovement(){
		if (_agent.enabled) {
			_agent.Stop ();
		}
	}

	public void SetAgentStatus(bool status){
		_agent.enabled = status;
	}
}
