// Stand-in for NGUI 2 UIImageButton: a sprite button's enabled state; like NGUI it switches the button's collider.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	bool mIsEnabled = true;

	public bool isEnabled
	{
		get { return mIsEnabled; }
		set
		{
			mIsEnabled = value;
			foreach (Collider col in GetComponents<Collider>())
			{
				col.enabled = value;
			}
		}
	}
}
