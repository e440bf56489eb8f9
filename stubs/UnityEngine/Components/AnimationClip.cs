// Stand-in for UnityEngine.AnimationClip (Unity engine): art; a blank clip with a length in seconds.
namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		// Unity reads it from the clip's keys; a blank clip lasts one second unless the host says.
		public float length { get; set; } = 1f;
	}
}
