// Stand-in for SteeringAgentComponent (the SimpleAI navigation library): walks its object straight to a target,
// speeding up by m_accelerationRate to m_maxSpeed, slowing inside m_slowingDistance, facing the way it goes
// (m_lookat), and stopping within m_arrivalDistance, where it sends OnSteeringRequestSucceeded to its object.
using UnityEngine;

public class SteeringAgentComponent : MonoBehaviour
{
	public float m_maxSpeed = 1f;
	public float m_accelerationRate = 1f;
	public float m_arrivalDistance = 0.1f;
	public float m_slowingDistance = 1f;
	public float m_lookAheadDistance = 0.3f;
	public bool m_lookat = false;

	Vector3 m_target;
	bool m_steering;
	float m_speed;

	public void SteerTo(Vector3 target)
	{
		m_target = target;
		m_steering = true;
	}

	public void StopSteering()
	{
		m_steering = false;
		m_speed = 0f;
	}

	void Update()
	{
		if (!m_steering)
		{
			return;
		}
		Vector3 pos = transform.position;
		Vector3 toTarget = m_target - pos;
		float distance = toTarget.magnitude;
		if (distance <= m_arrivalDistance)
		{
			StopSteering();
			SendMessage("OnSteeringRequestSucceeded", SendMessageOptions.DontRequireReceiver);
			return;
		}
		float wanted = m_maxSpeed;
		if (m_slowingDistance > 0f && distance < m_slowingDistance)
		{
			wanted = m_maxSpeed * distance / m_slowingDistance;
		}
		m_speed = Mathf.Min(wanted, m_speed + m_accelerationRate * Time.deltaTime);
		Vector3 step = toTarget / distance * Mathf.Min(m_speed * Time.deltaTime, distance);
		Vector3 ahead = new Vector3(m_target.x, pos.y, m_target.z);
		if (m_lookat && ahead != pos)
		{
			transform.LookAt(ahead);
		}
		transform.position = pos + step;
	}
}
