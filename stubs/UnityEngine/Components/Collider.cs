// Stand-in for UnityEngine.Collider (Unity engine): collider data only; no physics engine uses it.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}
}
