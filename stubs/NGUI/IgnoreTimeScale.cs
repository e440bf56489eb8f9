// Stand-in for NGUI 2 IgnoreTimeScale: a behaviour that measures real (unscaled) time between its updates.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mRealTime;
	float mTimeStart;
	float mActual;

	public float realTime
	{
		get { return mRealTime; }
	}

	protected virtual void OnEnable()
	{
		mTimeStart = Time.realtimeSinceStartup;
	}

	// Real time since the previous call (or since the behaviour was enabled), in whole milliseconds, at most one
	// second.
	protected float UpdateRealTimeDelta()
	{
		mRealTime = Time.realtimeSinceStartup;
		mActual += Mathf.Max(0f, mRealTime - mTimeStart);
		float delta = 0.001f * Mathf.Round(mActual * 1000f);
		mActual -= delta;
		mTimeStart = mRealTime;
		return Mathf.Min(delta, 1f);
	}
}
