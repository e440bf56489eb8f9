// Stand-in for NGUI 2 UIDragCamera: marks a list row whose drags would move draggableCamera; there is no finger
// drag on a screen here, so it only keeps the link.
using UnityEngine;

public class UIDragCamera : IgnoreTimeScale
{
	public UIDraggableCamera draggableCamera;
}
