// Stand-in for UnityEngine.ParticleSystem (Unity 4 engine): play, pause and stop state; no particles.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		private bool mPaused;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			mPaused = false;
		}

		public void Pause()
		{
			if (isPlaying)
			{
				isPlaying = false;
				mPaused = true;
			}
		}

		public void Stop()
		{
			isPlaying = false;
			mPaused = false;
		}

		// Particles live while the system plays or is paused; once stopped, none are left.
		public bool IsAlive()
		{
			return isPlaying || mPaused;
		}

		// Unity moves the particles on by t and leaves the system paused; only the pause is kept here.
		public void Simulate(float t, bool withChildren, bool restart)
		{
			isPlaying = false;
			mPaused = true;
		}
	}
}
