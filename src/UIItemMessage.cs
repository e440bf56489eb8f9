/*
 * Sends a chosen message, with messageContent as its argument, when the widget is pressed,
 * released, clicked or double-clicked, whichever the trigger names.
 */
using UnityEngine;
[AddComponentMenu("NGFrame/Game UI/Item Message")]
public class UIItemMessage : MonoBehaviour {
	public GameObject target;	
	public string functionName;
	public GameObject messageContent;		
	public UIButtonMessage.Trigger trigger;	
	public bool includeChildren = false;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if (isPressed && trigger == UIButtonMessage.Trigger.OnPress ||
			    !isPressed && trigger == UIButtonMessage.Trigger.OnRelease)
			    Send();
		}
	}
	
	void OnClick ()
	{
		if (enabled && trigger == UIButtonMessage.Trigger.OnClick)
			Send();
	}
	
	void OnDoubleClick ()
	{
		if (enabled && trigger == UIButtonMessage.Trigger.OnDoubleClick)
			Send();
	}
	
	void Send ()
	{
		// An empty functionName turns the sender off, and the list screens use this to make an
		// item ignore clicks.
		if (string.IsNullOrEmpty(functionName)) return;
		// With no target the message goes to this object, and the field stays set to it.
		if(target == null) target = gameObject;
		
		if (includeChildren)
		{
			Transform[] transforms = target.GetComponentsInChildren<Transform>();
			
			for (int i = 0, imax = transforms.Length; i < imax; ++i)
			{
				Transform t = transforms[i];
				// GetComponentsInChildren includes the target itself, so the target gets the
				// message too. Objects lacking the method are skipped.
				t.gameObject.SendMessage(functionName, messageContent, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			target.SendMessage(functionName, messageContent, SendMessageOptions.DontRequireReceiver);
		}
	}
}
