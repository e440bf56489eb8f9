// Stand-in for NGUI 2 UIScrollBar (the project's copy, with protected state, protected touch handlers and a
// virtual ForceUpdate): a scroll value and a bar size (mSize) that place the foreground sprite along the background.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	UISprite mBG;
	UISprite mFG;
	protected Direction mDir = Direction.Horizontal;
	protected bool mInverted = false;
	protected float mScroll = 0f;
	protected float mSize = 1f;

	public UISprite background
	{
		get { return mBG; }
		set
		{
			mBG = value;
			ForceUpdate();
		}
	}

	public UISprite foreground
	{
		get { return mFG; }
		set
		{
			mFG = value;
			ForceUpdate();
		}
	}

	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mScroll != val)
			{
				mScroll = val;
				ForceUpdate();
			}
		}
	}

	// Sizes the foreground to mSize of the background and moves it along by scrollValue.
	public virtual void ForceUpdate()
	{
		if (mBG == null || mFG == null)
		{
			return;
		}
		Vector3 bgs = mBG.transform.localScale;
		Vector3 bgp = mBG.transform.localPosition;
		float val = mInverted ? 1f - mScroll : mScroll;
		if (mDir == Direction.Horizontal)
		{
			float length = bgs.x * mSize;
			mFG.transform.localScale = new Vector3(length, bgs.y, mFG.transform.localScale.z);
			mFG.transform.localPosition = new Vector3(bgp.x - bgs.x / 2f + length / 2f + (bgs.x - length) * val, bgp.y, mFG.transform.localPosition.z);
		}
		else
		{
			float length = bgs.y * mSize;
			mFG.transform.localScale = new Vector3(bgs.x, length, mFG.transform.localScale.z);
			mFG.transform.localPosition = new Vector3(bgp.x, bgp.y + bgs.y / 2f - length / 2f - (bgs.y - length) * val, mFG.transform.localPosition.z);
		}
	}

	// A press carries no touch point in this stand-in (no screen); dragging moves the bar.
	protected void OnPressBackground(GameObject go, bool isPressed)
	{
	}

	protected void OnPressForeground(GameObject go, bool isPressed)
	{
	}

	protected void OnDragBackground(GameObject go, Vector2 delta)
	{
		DragBy(delta);
	}

	protected void OnDragForeground(GameObject go, Vector2 delta)
	{
		DragBy(delta);
	}

	// Moves the value by a drag of delta units along the track's free length (down is forward when vertical).
	void DragBy(Vector2 delta)
	{
		if (mBG == null)
		{
			return;
		}
		Vector3 bgs = mBG.transform.localScale;
		float free = (mDir == Direction.Horizontal ? bgs.x : bgs.y) * (1f - mSize);
		if (free <= 0f)
		{
			return;
		}
		float move = mDir == Direction.Horizontal ? delta.x : -delta.y;
		if (mInverted)
		{
			move = -move;
		}
		scrollValue = mScroll + move / free;
	}
}
