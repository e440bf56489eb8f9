// Stand-in for NGUI 2 UIRoot: the UI's root; the enabled roots are listed, and pixelSizeAdjustment turns screen
// pixels into UI units (1 when the UI is pixel-perfect, else manualHeight over the screen height).
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public bool automatic = true;
	public int manualHeight = 720;

	public float pixelSizeAdjustment
	{
		get
		{
			if (automatic || Screen.height <= 0)
			{
				return 1f;
			}
			return (float)manualHeight / Screen.height;
		}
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
