// Stand-in for UnityEngine.BoxCollider (Unity engine): the box's centre and size, data only.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
	}
}
