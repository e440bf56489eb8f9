/*
 * Adds two arrow buttons to the scroll bar that move its value a step toward either end. Start
 * attaches press and drag listeners to the background and foreground and click listeners to the
 * arrows. It then runs ForceUpdate once, so the arrows' enabled state matches the starting value.
 * Both arrow handlers read the shared mScroll and mInverted, clamp in a forward frame and write
 * the result back through scrollValue. SetBarSize resizes the track and moves the arrows and the
 * bar along the current direction.
 */
using UnityEngine;

/// <summary>
/// Interactable scroll bar.
/// </summary>

[AddComponentMenu("NGFrame/UI/Scroll Bar With Arrow")]
[ExecuteInEditMode]
public class UIScrollBarWithArrow : UIScrollBar
{
	public UIButton	minArrow;
	public UIButton maxArrow;
    /// <summary>
    /// How far one arrow click moves the value; zero or below lets GetStep derive it from the thumb
    /// size.
    /// </summary>
    public float step;
    

	void Start ()
	{
		if (background != null && background.collider != null)
		{
			UIEventListener bg = UIEventListener.Get(background.gameObject);
			bg.onPress += OnPressBackground;
			bg.onDrag += OnDragBackground;
		}

		if (foreground != null && foreground.collider != null)
		{
			UIEventListener fg = UIEventListener.Get(foreground.gameObject);
			fg.onPress += OnPressForeground;
			fg.onDrag += OnDragForeground;
		}

		if (minArrow != null)
		{
			UIEventListener listener = UIEventListener.Get(minArrow.gameObject);

			listener.onClick += OnMinArrowClicked;
		}

		if (maxArrow != null)
		{
			UIEventListener listener = UIEventListener.Get(maxArrow.gameObject);

			listener.onClick += OnMaxArrowClicked;
		}


		ForceUpdate();
	}

	private float GetStep()
	{
		if (step > 0)
			return step;

		// Truncation gives whole pages: an mSize of 0.3 yields 3 steps, so each click moves 1/3.
		// Any mSize above 0.5 yields a single step of 1, which jumps straight to the end.
		int steps = (int)(1.0f / mSize);

		return 1.0f / steps;
	}

	private void OnMinArrowClicked(GameObject go)
	{
		float delta = GetStep();

		// Working in the forward frame lets one clamp serve both orientations. For example,
		// inverted with mScroll 0.8 gives fs 0.2; a 0.25 step clamps it to 0, and scrollValue is
		// then set to 1.
		float fs = mInverted ? (1f - mScroll) : mScroll;

		fs -= delta;
		if (fs < 0)
			fs = 0;

		scrollValue = mInverted ? (1f - fs) : fs;
	}

	private void OnMaxArrowClicked(GameObject go)
	{


		float delta = GetStep();

		float fs = mInverted ? (1f - mScroll) : mScroll;

		fs += delta;
		if (fs > 1f)
			fs = 1f;

		scrollValue = mInverted ? (1f - fs) : fs;
	}

    public void SetBarSize(Vector4 a_new_size)
    {
        // Horizontal bars use z as the width and x as the position; vertical bars use w as the
        // height and y as the position.
        if(mDir == Direction.Horizontal)
        {
            
            if (background != null)
            {
                background.transform.localScale = new Vector3(a_new_size.z, background.transform.localScale.y, background.transform.localScale.z);
            }

            if (minArrow != null)
            {
                float fl = minArrow.transform.localPosition.x;
                // The arrow moves outward by half the new size from where it already stands, so
                // each further call shifts it again.
                fl = fl - (a_new_size.z / 2);

                minArrow.transform.localPosition = new Vector3(fl, minArrow.transform.localPosition.y, minArrow.transform.localPosition.z);
            }

            if (maxArrow != null)
            {
                float fl = maxArrow.transform.localPosition.x;
                fl = fl + (a_new_size.z / 2);

                maxArrow.transform.localPosition = new Vector3(fl, maxArrow.transform.localPosition.y, maxArrow.transform.localPosition.z);
            }

            transform.localPosition = new Vector3(a_new_size.x, transform.localPosition.y, transform.localPosition.z);
            
        }
        else
        {
            if (background != null)
            {
                background.transform.localScale = new Vector3(background.transform.localScale.x, a_new_size.w, background.transform.localScale.z);
            }

            if (minArrow != null)
            {
                float fl = minArrow.transform.localPosition.y;
                fl = fl - (a_new_size.w / 2);

                minArrow.transform.localPosition = new Vector3(minArrow.transform.localPosition.x, fl, minArrow.transform.localPosition.z);
            }

            if (maxArrow != null)
            {
                float fl = maxArrow.transform.localPosition.y;
                fl = fl + (a_new_size.w / 2);

                maxArrow.transform.localPosition = new Vector3(maxArrow.transform.localPosition.x, fl, maxArrow.transform.localPosition.z);
            }

            transform.localPosition = new Vector3(transform.localPosition.x, a_new_size.y, transform.localPosition.z);
        }
    }

    /// <summary>
    /// Immediately update the visible thumb and value of the scroll bar.
    /// </summary>

    public override void ForceUpdate()
    {
        base.ForceUpdate();

        // When the thumb covers almost the whole track there is nothing to scroll, so both arrows
        // are disabled and the per-end checks are skipped.
        if (mSize > 0.999f)
        {
            if (maxArrow != null) maxArrow.isEnabled = false;
            if (minArrow != null) minArrow.isEnabled = false;
            return;
        }

        float fs = mInverted ? (1f - mScroll) : mScroll;

        if (maxArrow != null)
        {
            // The 0.001 tolerance at each end keeps the arrow disabled when float rounding leaves
            // the value just short of the limit.
            if (fs > 0.999f)
            {
                maxArrow.isEnabled = false;

            }
            else
            {
                maxArrow.isEnabled = true;
            }
        }
        
        if (minArrow != null)
        {
            if (fs < 0.001f)
            {
                minArrow.isEnabled = false;

            }
            else
            {
                minArrow.isEnabled = true;
            }
        }	
    }
}
