// Stand-in for NGUI 2 UIRoot: the UI's root; the enabled roots are listed. The roots are automatic (pixel-perfect,
// as nothing sets a manual height), so pixelSizeAdjustment, screen pixels to UI units, is 1.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public float pixelSizeAdjustment
	{
		get { return 1f; }
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
