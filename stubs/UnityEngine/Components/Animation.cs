// Stand-in for UnityEngine.Animation (Unity engine, legacy animation): named clip states; Play and
// CrossFade start a clip, which plays in game time until its length passes (Loop, PingPong and
// ClampForever keep it playing). No poses are computed.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();

		// The clips are scene art: on a placeholder object every clip asked for is there (a blank clip
		// of the default length); elsewhere only clips the component holds, which is none.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!mStates.TryGetValue(name, out state) && gameObject.isPlaceholder)
				{
					AnimationClip clip = new AnimationClip();
					clip.name = name;
					state = new AnimationState(clip);
					mStates[name] = state;
				}
				return state;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in mStates.Values)
				{
					if (state.mPlaying)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state;
			return mStates.TryGetValue(name, out state) && state.mPlaying;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return state == null ? null : state.clip;
		}

		// Stops the other clips; a clip that is already playing goes on without rewinding.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in mStates.Values)
			{
				if (other != state)
				{
					other.mPlaying = false;
					other.mTime = 0f;
				}
			}
			if (!state.mPlaying)
			{
				state.mPlaying = true;
				state.mTime = 0f;
			}
			return true;
		}

		// Without poses there is nothing to blend: the clip takes over at once.
		public void CrossFade(string animation)
		{
			Play(animation);
		}

		// Applies the states' current times to the pose; there is no pose here.
		public void Sample()
		{
		}

		private void Update()
		{
			foreach (AnimationState state in mStates.Values)
			{
				if (!state.mPlaying)
				{
					continue;
				}
				state.mTime += Time.deltaTime * state.speed;
				if (state.mTime >= state.length && (state.wrapMode == WrapMode.Once || state.wrapMode == WrapMode.Default))
				{
					state.mPlaying = false;
					state.mTime = 0f;
				}
			}
		}
	}
}
