// Stand-in for NGUI 2 UIEventListener: turns the touch messages an object receives (OnClick, OnPress, OnDrag)
// into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}

	void OnPress(bool isPressed)
	{
		if (onPress != null)
		{
			onPress(gameObject, isPressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (onDrag != null)
		{
			onDrag(gameObject, delta);
		}
	}

	// The listener on go, added if go has none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener[] listeners = go.GetComponents<UIEventListener>();
		return listeners.Length > 0 ? listeners[0] : go.AddComponent<UIEventListener>();
	}
}
