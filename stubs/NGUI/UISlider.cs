// Stand-in for NGUI 2 UISlider (horizontal, as the game's are): a value from 0 to 1 that sizes the foreground
// (fullSize is its size at 1) and places the thumb; a change is sent as functionName(float) to eventReceiver.
using UnityEngine;

public class UISlider : IgnoreTimeScale
{
	public Transform thumb;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	Transform mForeground;
	float mRawValue = 1f;
	Vector2 mSize = Vector2.zero;
	bool mInitDone;

	public Vector2 fullSize
	{
		get
		{
			Init();
			return mSize;
		}
		set
		{
			Init();
			if (mSize != value)
			{
				mSize = value;
				Set(mRawValue, true);
			}
		}
	}

	// A placeholder slider stands for a scene slider, which has its foreground sprite: it gets a placeholder
	// child for it.
	public Transform foreground
	{
		get
		{
			if (mForeground == null && gameObject.isPlaceholder)
			{
				mForeground = EngineHost.NewPlaceholder("foreground", this).transform;
			}
			return mForeground;
		}
		set { mForeground = value; }
	}

	public float sliderValue
	{
		get { return mRawValue; }
		set { Set(value, false); }
	}

	// The foreground's scale when first used is its full size.
	void Init()
	{
		if (mInitDone)
		{
			return;
		}
		mInitDone = true;
		if (foreground != null)
		{
			mSize = foreground.localScale;
		}
	}

	void Set(float input, bool force)
	{
		Init();
		float val = Mathf.Clamp01(input);
		if (val < 0.001f)
		{
			val = 0f;
		}
		if (!force && val == mRawValue)
		{
			return;
		}
		mRawValue = val;

		Vector3 scale = new Vector3(mSize.x * val, mSize.y, 1f);
		if (foreground != null)
		{
			scale.z = foreground.localScale.z;
			foreground.localScale = scale;
		}
		if (thumb != null)
		{
			Vector3 pos = thumb.localPosition;
			pos.x = scale.x;
			thumb.localPosition = pos;
		}

		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
		}
	}
}
