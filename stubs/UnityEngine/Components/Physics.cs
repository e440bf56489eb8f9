// Stand-in for UnityEngine.Physics (Unity engine): no physics engine; the track art a ray would hit is
// not there, so a ray hits nothing. Gravity is what Rigidbody falls by.
namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
