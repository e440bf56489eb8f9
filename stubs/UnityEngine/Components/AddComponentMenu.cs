// Stand-in for UnityEngine.AddComponentMenu (Unity engine): the editor menu entry of a component; there is no
// editor here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
