// Stand-in for NGUI 2 UIDrawCall: only its clipping kinds are named by the game; nothing is drawn.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		SoftClip,
	}
}
