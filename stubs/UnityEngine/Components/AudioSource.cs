// Stand-in for UnityEngine.AudioSource (Unity engine): play state of a clip; no sound is made.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		private bool mPlaying;
		private float mStartTime;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;

		// Sound runs in real time (also while the game is paused); a clip that does not loop ends
		// after its length.
		public bool isPlaying
		{
			get
			{
				return mPlaying && clip != null && (loop || Time.realtimeSinceStartup - mStartTime < clip.length);
			}
		}

		// Starts the clip from its beginning, also when it is playing.
		public void Play()
		{
			mPlaying = true;
			mStartTime = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			mPlaying = false;
		}

		private void OnDisable()
		{
			mPlaying = false;
		}
	}
}
