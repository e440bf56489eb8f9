// Stand-in for NavigationAgentComponent (the SimpleAI navigation library): takes a target position and has the
// object's SteeringAgentComponent walk there; on arrival sends OnNavigationRequestSucceeded to its object.
using UnityEngine;

public class NavigationAgentComponent : MonoBehaviour
{
	// replanInterval: how often the library would plan the path again; walking straight needs no plan.
	public void MoveToPosition(Vector3 targetPosition, float replanInterval)
	{
		GetComponent<SteeringAgentComponent>().SteerTo(targetPosition);
	}

	public void CancelActiveRequest()
	{
		GetComponent<SteeringAgentComponent>().StopSteering();
	}

	// The steering agent arrived (a cancelled request stops it, so only a live request gets here).
	void OnSteeringRequestSucceeded()
	{
		SendMessage("OnNavigationRequestSucceeded", SendMessageOptions.DontRequireReceiver);
	}
}
