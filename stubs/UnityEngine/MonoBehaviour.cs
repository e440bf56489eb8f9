// Stand-in for UnityEngine.MonoBehaviour (Unity engine): base of scripts; coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine);
		}

		public void StopAllCoroutines()
		{
			Coroutines.Stop(this);
		}
	}
}
