// Stand-in for NGUI 2 UIDraggableCamera: the list camera that UIDragCamera rows would drag; no screen here.
using UnityEngine;

public class UIDraggableCamera : IgnoreTimeScale
{
}
