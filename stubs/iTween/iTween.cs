// Stand-in for iTween (the tweening library): each call adds an iTween component to the target that, in its
// Update, runs the tween over game time with the ease type (ValueTo sending each value to `onupdate`), sends
// `oncomplete` by SendMessage and then removes itself; PutOnPath/PointOnPath place points on a smooth curve
// through a path of transforms.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInOutCubic,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		linear,
		spring,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack,
	}

	enum Kind
	{
		Move,
		Rotate,
		Look,
		Scale,
		Fade,
		Shake,
		Value,
	}

	Kind mKind;
	Hashtable mArgs;
	EaseType mEase = EaseType.easeOutExpo;
	float mTime = 1f;
	float mRunning;
	bool mStarted;
	Vector3 mFrom;
	Vector3 mTo;
	Vector3 mApplied;

	// The arguments of a tween as key, value pairs (keys are read regardless of case: "onComplete" is "oncomplete").
	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			throw new ArgumentException("iTween.Hash needs pairs of key and value");
		}
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// To "position" (a Vector3 or a Transform) in world space; "orienttopath" faces the way it moves.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move);
	}

	// Turns by the Euler angles "amount" about the object's own axes.
	public static void RotateAdd(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Rotate);
	}

	// Turns to face "looktarget" (a Vector3 or a Transform).
	public static void LookTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Look);
	}

	// To the local scale "scale".
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Scale);
	}

	// Runs for "time" towards "alpha"; the engine stand-in's materials hold no colour, so nothing is drawn faded.
	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Fade);
	}

	// Shakes the position by up to "amount" on each axis, dying down, and ends where it started.
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Shake);
	}

	// Runs a number from "from" to "to", sending it to "onupdate" each frame.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Value);
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		Hashtable clean = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		// A new tween of a kind replaces one of that kind already running on the object.
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running.mKind == kind)
			{
				Destroy(running);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.mKind = kind;
		tween.mArgs = clean;
		if (clean.ContainsKey("easetype"))
		{
			tween.mEase = (EaseType)clean["easetype"];
		}
		if (clean.ContainsKey("time"))
		{
			tween.mTime = (float)clean["time"];
		}
	}

	void Update()
	{
		// An iTween that no call launched (one a placeholder's GetComponent<iTween>() added) does nothing.
		if (mArgs == null)
		{
			return;
		}
		if (!mStarted)
		{
			mStarted = true;
			TweenStart();
		}
		mRunning += Time.deltaTime;
		float percentage = mTime > 0f ? Mathf.Clamp01(mRunning / mTime) : 1f;
		Apply(percentage);
		if (percentage >= 1f)
		{
			CallBack("oncomplete", mArgs.ContainsKey("oncompleteparams"), mArgs["oncompleteparams"]);
			Destroy(this);
		}
	}

	// The start and end of the tween, taken when it starts; "speed" (units or degrees a second) gives the time.
	void TweenStart()
	{
		Transform t = transform;
		float distance = 0f;
		switch (mKind)
		{
			case Kind.Move:
				mFrom = t.position;
				mTo = PointArg("position", mFrom);
				distance = Vector3.Distance(mFrom, mTo);
				break;
			case Kind.Rotate:
				mFrom = Vector3.zero;
				mTo = VectorArg("amount", Vector3.zero);
				mApplied = Vector3.zero;
				distance = mTo.magnitude;
				break;
			case Kind.Look:
			{
				mFrom = t.eulerAngles;
				Quaternion keep = t.rotation;
				t.LookAt(PointArg("looktarget", t.position + t.forward));
				mTo = t.eulerAngles;
				t.rotation = keep;
				break;
			}
			case Kind.Scale:
				mFrom = t.localScale;
				mTo = VectorArg("scale", mFrom);
				distance = Vector3.Distance(mFrom, mTo);
				break;
			case Kind.Shake:
				mFrom = t.position;
				mTo = VectorArg("amount", Vector3.zero);
				break;
			case Kind.Value:
				mFrom = new Vector3(FloatArg("from", 0f), 0f, 0f);
				mTo = new Vector3(FloatArg("to", 0f), 0f, 0f);
				distance = Mathf.Abs(mTo.x - mFrom.x);
				break;
		}
		if (mArgs.ContainsKey("speed"))
		{
			float speed = FloatArg("speed", 0f);
			mTime = speed > 0f ? distance / speed : 0f;
		}
	}

	void Apply(float percentage)
	{
		Transform t = transform;
		float e = percentage >= 1f ? 1f : Ease(mEase, percentage);
		switch (mKind)
		{
			case Kind.Move:
			{
				Vector3 next = mFrom + (mTo - mFrom) * e;
				if (BoolArg("orienttopath") && next != t.position)
				{
					t.LookAt(next);
				}
				t.position = next;
				break;
			}
			case Kind.Rotate:
			{
				Vector3 next = mTo * e;
				t.Rotate(next - mApplied);
				mApplied = next;
				break;
			}
			case Kind.Look:
				t.eulerAngles = new Vector3(Clerp(mFrom.x, mTo.x, e), Clerp(mFrom.y, mTo.y, e), Clerp(mFrom.z, mTo.z, e));
				break;
			case Kind.Scale:
				t.localScale = mFrom + (mTo - mFrom) * e;
				break;
			case Kind.Shake:
			{
				// The shake ignores the ease type: it dies down evenly to nothing.
				float left = 1f - percentage;
				t.position = mFrom + new Vector3(
					UnityEngine.Random.Range(-mTo.x * left, mTo.x * left),
					UnityEngine.Random.Range(-mTo.y * left, mTo.y * left),
					UnityEngine.Random.Range(-mTo.z * left, mTo.z * left));
				break;
			}
			case Kind.Value:
				CallBack("onupdate", true, mFrom.x + (mTo.x - mFrom.x) * e);
				break;
		}
	}

	// Sends the method named by the key to its "...target" object (this object when none is given).
	void CallBack(string key, bool withValue, object value)
	{
		string method = mArgs[key] as string;
		if (string.IsNullOrEmpty(method))
		{
			return;
		}
		GameObject receiver = mArgs[key + "target"] as GameObject;
		if (receiver == null)
		{
			receiver = gameObject;
		}
		if (withValue)
		{
			receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}

	Vector3 PointArg(string key, Vector3 fallback)
	{
		object value = mArgs[key];
		if (value is Transform tr)
		{
			return tr.position;
		}
		return value is Vector3 v ? v : fallback;
	}

	Vector3 VectorArg(string key, Vector3 fallback)
	{
		return mArgs[key] is Vector3 v ? v : fallback;
	}

	float FloatArg(string key, float fallback)
	{
		return mArgs[key] is float f ? f : fallback;
	}

	bool BoolArg(string key)
	{
		return mArgs[key] is bool b && b;
	}

	// Angle from start towards end the short way round, by the fraction value.
	static float Clerp(float start, float end, float value)
	{
		float diff = ((end - start) % 360f + 540f) % 360f - 180f;
		return start + diff * value;
	}

	// The eased fraction (0 at the start, 1 at the end) for a linear fraction t.
	static float Ease(EaseType type, float t)
	{
		const float back = 1.70158f;
		switch (type)
		{
			case EaseType.linear:
				return t;
			case EaseType.spring:
				return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case EaseType.easeInQuad:
				return t * t;
			case EaseType.easeOutQuad:
				return -t * (t - 2f);
			case EaseType.easeInOutQuad:
				t *= 2f;
				if (t < 1f)
				{
					return 0.5f * t * t;
				}
				t -= 1f;
				return -0.5f * (t * (t - 2f) - 1f);
			case EaseType.easeInOutCubic:
				t *= 2f;
				if (t < 1f)
				{
					return 0.5f * t * t * t;
				}
				t -= 2f;
				return 0.5f * (t * t * t + 2f);
			case EaseType.easeInOutQuart:
				t *= 2f;
				if (t < 1f)
				{
					return 0.5f * t * t * t * t;
				}
				t -= 2f;
				return -0.5f * (t * t * t * t - 2f);
			case EaseType.easeInQuint:
				return t * t * t * t * t;
			case EaseType.easeOutQuint:
				t -= 1f;
				return t * t * t * t * t + 1f;
			case EaseType.easeOutExpo:
				return 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInCirc:
				return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc:
				t -= 1f;
				return Mathf.Sqrt(1f - t * t);
			case EaseType.easeInOutCirc:
				t *= 2f;
				if (t < 1f)
				{
					return -0.5f * (Mathf.Sqrt(1f - t * t) - 1f);
				}
				t -= 2f;
				return 0.5f * (Mathf.Sqrt(1f - t * t) + 1f);
			case EaseType.easeInBounce:
				return 1f - BounceOut(1f - t);
			case EaseType.easeOutBounce:
				return BounceOut(t);
			case EaseType.easeInOutBounce:
				return t < 0.5f ? (1f - BounceOut(1f - t * 2f)) * 0.5f : BounceOut(t * 2f - 1f) * 0.5f + 0.5f;
			case EaseType.easeInBack:
				return t * t * ((back + 1f) * t - back);
			case EaseType.easeOutBack:
				t -= 1f;
				return t * t * ((back + 1f) * t + back) + 1f;
			case EaseType.easeInOutBack:
			{
				float s = back * 1.525f;
				t *= 2f;
				if (t < 1f)
				{
					return 0.5f * (t * t * ((s + 1f) * t - s));
				}
				t -= 2f;
				return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
			}
		}
		return t;
	}

	static float BounceOut(float t)
	{
		if (t < 1f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	public static void PutOnPath(GameObject target, Transform[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}

	public static void PutOnPath(Transform target, Transform[] path, float percent)
	{
		target.position = PointOnPath(path, percent);
	}

	// The point at percent (0 to 1) along a Catmull-Rom curve through the path's positions (at least two);
	// a path that ends where it begins is a closed loop.
	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		int n = path.Length;
		Vector3[] pts = new Vector3[n + 2];
		for (int i = 0; i < n; i++)
		{
			pts[i + 1] = path[i].position;
		}
		pts[0] = pts[1] + (pts[1] - pts[2]);
		pts[n + 1] = pts[n] + (pts[n] - pts[n - 1]);
		if (pts[1] == pts[n])
		{
			pts[0] = pts[n - 1];
			pts[n + 1] = pts[2];
		}

		float t = Mathf.Clamp01(percent);
		int sections = pts.Length - 3;
		int current = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		float u = t * sections - current;
		Vector3 a = pts[current];
		Vector3 b = pts[current + 1];
		Vector3 c = pts[current + 2];
		Vector3 d = pts[current + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
			+ (2f * a - 5f * b + 4f * c - d) * (u * u)
			+ (-a + c) * u
			+ 2f * b);
	}
}
