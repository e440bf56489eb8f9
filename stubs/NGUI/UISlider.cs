// Stand-in for NGUI 2 UISlider: a value from 0 to 1 that sizes the foreground (fullSize is its size at 1) and
// places the thumb; a change is sent as functionName(float) to eventReceiver and to onValueChange.
using UnityEngine;

public class UISlider : IgnoreTimeScale
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	public delegate void OnValueChange(float val);

	public Transform thumb;
	public Direction direction = Direction.Horizontal;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public OnValueChange onValueChange;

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

		Vector3 scale = new Vector3(mSize.x, mSize.y, 1f);
		if (direction == Direction.Horizontal)
		{
			scale.x *= val;
		}
		else
		{
			scale.y *= val;
		}
		if (foreground != null)
		{
			scale.z = foreground.localScale.z;
			foreground.localScale = scale;
		}
		if (thumb != null)
		{
			Vector3 pos = thumb.localPosition;
			if (direction == Direction.Horizontal)
			{
				pos.x = scale.x;
			}
			else
			{
				pos.y = scale.y;
			}
			thumb.localPosition = pos;
		}

		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
		}
		if (onValueChange != null)
		{
			onValueChange(val);
		}
	}
}
