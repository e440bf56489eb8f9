// Stand-in for NGUI 2 IgnoreTimeScale: a behaviour that measures real (unscaled) time between its updates.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mRealTime;
	float mTimeStart;
	float mTimeDelta;
	float mActual;
	bool mTimeStarted;

	public float realTime
	{
		get { return mRealTime; }
	}

	public float realTimeDelta
	{
		get { return mTimeDelta; }
	}

	protected virtual void OnEnable()
	{
		mTimeStarted = true;
		mTimeDelta = 0f;
		mTimeStart = Time.realtimeSinceStartup;
	}

	// Real time since the previous call, in whole milliseconds, at most one second; the first call gives 0.
	protected float UpdateRealTimeDelta()
	{
		mRealTime = Time.realtimeSinceStartup;
		if (mTimeStarted)
		{
			mActual += Mathf.Max(0f, mRealTime - mTimeStart);
			mTimeDelta = 0.001f * Mathf.Round(mActual * 1000f);
			mActual -= mTimeDelta;
			if (mTimeDelta > 1f)
			{
				mTimeDelta = 1f;
			}
		}
		else
		{
			mTimeStarted = true;
			mTimeDelta = 0f;
		}
		mTimeStart = mRealTime;
		return mTimeDelta;
	}
}
