using UnityEngine;

/// <summary>
/// Reads the finger (the mouse, which the first touch drives on the device) every frame. A stroke
/// that moves further than the swipe distance, mostly up or down, calls swipeHandler once with 1
/// for up and -1 for down (the signs Runner.IsSwitch gives the lane above and below); a press that
/// is let go before it became a stroke calls clickHandler.
/// </summary>
public class UIFingerGestures : MonoBehaviour
{
    public delegate void SwipeHandler(int aDirect);
    public delegate void ClickHandler();

    public event SwipeHandler swipeHandler;
    public event ClickHandler clickHandler;

    /// <summary>
    /// Screen pixels a finger has to travel before the press counts as a stroke.
    /// </summary>
    private const float SWIPE_DISTANCE = 40f;

    private bool mPressed;
    private bool mStroke;
    private Vector3 mStartPos;

    private void Update()
    {
        Vector3 aPos = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            mPressed = true;
            mStroke = false;
            mStartPos = aPos;
        }
        if (mPressed && !mStroke)
        {
            float aDX = aPos.x - mStartPos.x;
            float aDY = aPos.y - mStartPos.y;
            if (aDX * aDX + aDY * aDY >= SWIPE_DISTANCE * SWIPE_DISTANCE)
            {
                mStroke = true;
                // A sideways stroke moves no lane, so only up and down strokes are passed on.
                if (Mathf.Abs(aDY) > Mathf.Abs(aDX) && swipeHandler != null)
                {
                    swipeHandler(aDY > 0 ? 1 : -1);
                }
            }
        }
        if (mPressed && !Input.GetMouseButton(0))
        {
            mPressed = false;
            if (!mStroke && clickHandler != null)
            {
                clickHandler();
            }
        }
    }
}
