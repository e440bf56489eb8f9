// Stand-in for NavigationAgentComponent (the SimpleAI navigation library): takes a target position and has the
// object's SteeringAgentComponent walk there; on arrival sends OnNavigationRequestSucceeded to its object.
using UnityEngine;

public class NavigationAgentComponent : MonoBehaviour
{
	bool m_active;

	// replanInterval: how often the library would plan the path again; walking straight needs no plan.
	public void MoveToPosition(Vector3 targetPosition, float replanInterval)
	{
		SteeringAgentComponent[] steering = GetComponents<SteeringAgentComponent>();
		SteeringAgentComponent agent = steering.Length > 0 ? steering[0] : gameObject.AddComponent<SteeringAgentComponent>();
		m_active = true;
		agent.SteerTo(targetPosition);
	}

	public void CancelActiveRequest()
	{
		m_active = false;
		foreach (SteeringAgentComponent agent in GetComponents<SteeringAgentComponent>())
		{
			agent.StopSteering();
		}
	}

	void OnSteeringRequestSucceeded()
	{
		if (m_active)
		{
			m_active = false;
			SendMessage("OnNavigationRequestSucceeded", SendMessageOptions.DontRequireReceiver);
		}
	}
}
