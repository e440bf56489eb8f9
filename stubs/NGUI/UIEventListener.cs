// Stand-in for NGUI 2 UIEventListener: turns the clicks an object receives into onClick calls. Nothing here sends
// presses or drags (no screen), so onPress and onDrag only hold what the game hooks up.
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

	// The listener on go, added if go has none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener[] listeners = go.GetComponents<UIEventListener>();
		return listeners.Length > 0 ? listeners[0] : go.AddComponent<UIEventListener>();
	}
}
