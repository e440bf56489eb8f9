// Stand-in for UnityEngine.AnimationState (Unity engine, legacy animation): a clip's play state in an
// Animation (time, speed, wrap mode).
namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal bool mPlaying;
		internal float mTime;

		internal AnimationState(AnimationClip aClip)
		{
			clip = aClip;
		}

		public AnimationClip clip { get; private set; }
		public float length { get { return clip.length; } }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; } = WrapMode.Default;

		public float normalizedTime
		{
			get { return length > 0f ? mTime / length : 0f; }
			set { mTime = value * length; }
		}
	}
}
