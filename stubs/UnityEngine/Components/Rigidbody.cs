// Stand-in for UnityEngine.Rigidbody (Unity engine): each fixed step applies the forces added and
// gravity to the velocity, then moves the object by it (mass 1, no drag, no collisions).
namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		private Vector3 mForce = Vector3.zero;

		public Vector3 velocity { get; set; } = Vector3.zero;
		public bool useGravity { get; set; } = true;

		// Force (the only mode used) acts over the next fixed step.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			mForce = mForce + force;
		}

		private void FixedUpdate()
		{
			float dt = Time.fixedDeltaTime;
			Vector3 acceleration = mForce;
			if (useGravity)
			{
				acceleration = acceleration + Physics.gravity;
			}
			mForce = Vector3.zero;
			velocity = velocity + acceleration * dt;
			transform.position = transform.position + velocity * dt;
		}
	}
}
