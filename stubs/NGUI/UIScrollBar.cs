// Stand-in for NGUI 2 UIScrollBar (the project's copy, with protected state, protected touch handlers and a
// virtual ForceUpdate): a scroll value and a bar size (mSize). The bar's sprites are scene content that is not
// there (background and foreground stay empty), so there is nothing to place.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	protected Direction mDir = Direction.Horizontal;
	protected bool mInverted = false;
	protected float mScroll = 0f;
	protected float mSize = 1f;

	public UISprite background
	{
		get { return null; }
	}

	public UISprite foreground
	{
		get { return null; }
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

	public virtual void ForceUpdate()
	{
	}

	// The game hooks these to the bar's press and drag events, which nothing here sends (no screen).
	protected void OnPressBackground(GameObject go, bool isPressed)
	{
	}

	protected void OnPressForeground(GameObject go, bool isPressed)
	{
	}

	protected void OnDragBackground(GameObject go, Vector2 delta)
	{
	}

	protected void OnDragForeground(GameObject go, Vector2 delta)
	{
	}
}
