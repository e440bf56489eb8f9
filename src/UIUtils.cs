/*
 * Static UI helpers. Two methods turn left, right, top and bottom padding into a screen rectangle
 * in NGUI units, returned through ref parameters as x and y position plus z width and w height.
 * The third reparents a transform and copies the new parent's layer to it and its direct children.
 */
using UnityEngine;

public class UIUtils
{
    public static void GetScreenPadBounds(float pl, float pr, float pu, float pd, ref float x, ref float y, ref float z, ref float w)
	{
        float _sw = Camera.main.GetScreenWidth();
		// Screen size is scaled by the first UIRoot's pixelSizeAdjustment to get NGUI units.
		float _nswadj = _sw * UIRoot.list[0].pixelSizeAdjustment;
        float _sh = Camera.main.GetScreenHeight();
		float _nshadj = _sh * UIRoot.list[0].pixelSizeAdjustment;

        // A negative pad leaves that side unset. With both pads set, the width is the screen minus
        // both pads. With only the left pad, pl scaled is the width. With neither, x and z keep
        // their incoming values. For example, 1024 wide with pads 100 and 50 gives z 874 and x
        // 437.
        if (pl >= 0 && pr >= 0)
        {
			z = _nswadj - pl - pr;
			x = z / 2;

		} else if (pl >= 0) {

			z = pl * UIRoot.list[0].pixelSizeAdjustment;
			x = z / 2;
		}
        if (pu >= 0 && pd >= 0)
        {
			w = _nshadj - pu - pd;
			y = -w / 2;
        }
        else if (pu >= 0)
        {
			w = pu * UIRoot.list[0].pixelSizeAdjustment;
			y = -w / 2;
		}
	}

    public static void GetScreenPadSet(float pl, float pr, float pu, float pd, ref float x, ref float y, ref float z, ref float w)
	{
        float _sw = Camera.current.GetScreenWidth();
		float _nswadj = _sw * UIRoot.list[0].pixelSizeAdjustment;
        float _sh = Camera.current.GetScreenHeight();
		float _nshadj = _sh * UIRoot.list[0].pixelSizeAdjustment;

        if (pl >= 0 && pr >= 0)
		{
			z = _nswadj - pl - pr;
			x = z / 2;
			// Unlike GetScreenPadBounds, this shifts x by the left pad and y down by the top pad,
			// so 437 becomes 537.
			x = x + pl;

		} else if (pl >= 0) {

			z = pl * UIRoot.list[0].pixelSizeAdjustment;
			x = z / 2;
		}
        if (pu >= 0 && pd >= 0)
        {
			w = _nshadj - pu - pd;
			y = -w / 2;
			y = y - pu;

		} else if (pu >= 0) {

			w = pu * UIRoot.list[0].pixelSizeAdjustment;
			y = -w / 2;
        }
	}

	public static void ObjToNewParent ( Transform g_object, Transform n_parent ) 
	{
		g_object.parent	= n_parent;

		int layer = n_parent.gameObject.layer;

		g_object.gameObject.layer = layer;
		// Only direct children get the layer, and deeper descendants keep theirs.
		for ( int i = 0; i < g_object.GetChildCount(); i++ )
		{
			g_object.GetChild(i).gameObject.layer = layer ;
		}
	}
}
