using UnityEngine;

/// <summary>
/// The side camera of the race. It stays length ahead of the target along the run (x), distance
/// in front of it (z, looking at the track) and height above the line it keeps: the line moves only
/// when the target climbs more than offsetYU above it or drops more than offsetYD below it. While
/// keepX is set (a rush) the camera runs on at keepXV and lets the target surge ahead; when it is
/// cleared the camera closes the gap to the target within lengthDamping seconds.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform target;

    public float height;
    public float offsetYU;
    public float offsetYD;
    public float distance;
    public float length;

    public bool keepX;
    public float keepXV;
    public float lengthDamping;

    private bool mStarted;
    private float mLineY;
    private bool mWasKeepX;
    private float mGapX;
    private float mGapTime;

    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        Vector3 aTP = target.position;
        Vector3 aPos = transform.position;
        float aWantX = aTP.x + length;
        if (!mStarted)
        {
            mStarted = true;
            mLineY = aTP.y;
            aPos.x = aWantX;
        }
        else if (keepX)
        {
            aPos.x += keepXV * Time.deltaTime;
        }
        else
        {
            if (mWasKeepX)
            {
                // The rush is over: the gap left behind is closed evenly over lengthDamping.
                mGapX = aPos.x - aWantX;
                mGapTime = lengthDamping;
            }
            if (mGapTime > 0)
            {
                mGapTime -= Time.deltaTime;
                if (mGapTime < 0)
                {
                    mGapTime = 0;
                }
                aPos.x = aWantX + mGapX * (mGapTime / lengthDamping);
            }
            else
            {
                aPos.x = aWantX;
            }
        }
        mWasKeepX = keepX;

        if (aTP.y > mLineY + offsetYU)
        {
            mLineY = aTP.y - offsetYU;
        }
        else if (aTP.y < mLineY - offsetYD)
        {
            mLineY = aTP.y + offsetYD;
        }
        aPos.y = mLineY + height;
        aPos.z = aTP.z - distance;
        transform.position = aPos;
    }
}
