// Stand-in for UnityEngine.HideInInspector (Unity engine): hides a field in the editor's inspector.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
