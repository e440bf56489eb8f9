// Stand-in for NGUI 2 UIDragPanelContents: marks content whose drags would move draggablePanel; there is no
// finger drag on a screen here, so it only keeps the link.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}
