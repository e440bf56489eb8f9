// Stand-in for UnityEngine.AudioClip (Unity engine): art; a blank clip with a length in seconds.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// Unity reads it from the samples; a blank clip lasts one second unless the host says.
		public float length { get; set; } = 1f;
	}
}
