// Stand-in for UnityEngine.RaycastHit (Unity engine): what a ray hit; rays hit nothing here, so the
// collider stays null.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; private set; }
		public Vector3 point { get; set; }
	}
}
