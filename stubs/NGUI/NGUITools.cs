// Stand-in for NGUI 2 NGUITools: the helpers the game calls (active state as NGUI sets it on Unity 4, layers,
// widget colliders, parent search, hex colours).
using UnityEngine;

public static class NGUITools
{
	// Activating also activates the children when all of them are off (a hierarchy switched off piece by piece,
	// as NGUI does on Unity 4); deactivating switches off the object itself only.
	public static void SetActive(GameObject go, bool state)
	{
		if (state)
		{
			Activate(go.transform);
		}
		else
		{
			SetActiveSelf(go, false);
		}
	}

	static void Activate(Transform t)
	{
		SetActiveSelf(t.gameObject, true);
		for (int i = 0; i < t.childCount; ++i)
		{
			if (t.GetChild(i).gameObject.activeSelf)
			{
				return;
			}
		}
		for (int i = 0; i < t.childCount; ++i)
		{
			Activate(t.GetChild(i));
		}
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	public static bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}

	// Puts go and everything under it on the layer.
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			SetLayer(t.GetChild(i).gameObject, layer);
		}
	}

	// A trigger box around the widgets of go (go's own BoxCollider if it has one).
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null)
		{
			return null;
		}
		BoxCollider[] boxes = go.GetComponents<BoxCollider>();
		BoxCollider box = boxes.Length > 0 ? boxes[0] : go.AddComponent<BoxCollider>();
		Vector3 min;
		Vector3 max;
		WidgetBounds(go.transform, out min, out max);
		box.isTrigger = true;
		box.center = (min + max) * 0.5f;
		box.size = new Vector3(max.x - min.x, max.y - min.y, 0f);
		return box;
	}

	// The component T on go or on the nearest of its parents that has one.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
		{
			return null;
		}
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] found = t.gameObject.GetComponents<T>();
			if (found.Length > 0)
			{
				return found[0];
			}
		}
		return null;
	}

	// The colour written as six hex digits (RRGGBB) at offset; a character that is not a hex digit counts as F.
	public static Color ParseColor(string text, int offset)
	{
		int r = (HexToDecimal(text[offset]) << 4) | HexToDecimal(text[offset + 1]);
		int g = (HexToDecimal(text[offset + 2]) << 4) | HexToDecimal(text[offset + 3]);
		int b = (HexToDecimal(text[offset + 4]) << 4) | HexToDecimal(text[offset + 5]);
		float f = 1f / 255f;
		return new Color(f * r, f * g, f * b);
	}

	static int HexToDecimal(char ch)
	{
		if (ch >= '0' && ch <= '9')
		{
			return ch - '0';
		}
		if (ch >= 'a' && ch <= 'f')
		{
			return ch - 'a' + 10;
		}
		if (ch >= 'A' && ch <= 'F')
		{
			return ch - 'A' + 10;
		}
		return 0xF;
	}

	// The box around the widgets under root, in root's space; a widget covers its scale (its size in NGUI 2)
	// placed by its pivot. With no widget the box is root's own origin.
	static void WidgetBounds(Transform root, out Vector3 min, out Vector3 max)
	{
		min = Vector3.zero;
		max = min;
		bool first = true;
		foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>())
		{
			float x0 = -0.5f;
			float y0 = -0.5f;
			switch (w.pivot)
			{
				case UIWidget.Pivot.Top: y0 = -1f; break;
				case UIWidget.Pivot.Bottom: y0 = 0f; break;
				case UIWidget.Pivot.Left: x0 = 0f; break;
				case UIWidget.Pivot.Right: x0 = -1f; break;
			}
			Vector3 a = root.InverseTransformPoint(w.transform.TransformPoint(new Vector3(x0, y0, 0f)));
			Vector3 b = root.InverseTransformPoint(w.transform.TransformPoint(new Vector3(x0 + 1f, y0 + 1f, 0f)));
			Vector3 lo = new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
			Vector3 hi = new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
			if (first)
			{
				min = lo;
				max = hi;
				first = false;
			}
			else
			{
				min = new Vector3(Mathf.Min(min.x, lo.x), Mathf.Min(min.y, lo.y), Mathf.Min(min.z, lo.z));
				max = new Vector3(Mathf.Max(max.x, hi.x), Mathf.Max(max.y, hi.y), Mathf.Max(max.z, hi.z));
			}
		}
	}
}
