// Stand-in for NGUI 2 UIButton: whether the button takes touches; like NGUI it switches the button's collider.
using UnityEngine;

public class UIButton : MonoBehaviour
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
