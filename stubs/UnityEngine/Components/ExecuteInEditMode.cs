// Stand-in for UnityEngine.ExecuteInEditMode (Unity engine): marks a script run in the editor; there is
// no editor here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
