// Part of the Unity engine stand-in (no public API): MonoBehaviour.Invoke/InvokeRepeating calls by name,
// timed in scaled game time.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Invokes
	{
		sealed class Pending
		{
			internal MonoBehaviour mOwner;
			internal string mMethod;
			internal float mTime;
			internal float mRate;
			internal bool mCancelled;
		}

		static readonly List<Pending> sPending = new List<Pending>();

		internal static void Add(MonoBehaviour owner, string methodName, float delay, float repeatRate)
		{
			sPending.Add(new Pending { mOwner = owner, mMethod = methodName, mTime = Time.time + delay, mRate = repeatRate });
		}

		internal static void Cancel(MonoBehaviour owner, string methodName)
		{
			foreach (Pending p in sPending)
			{
				if (ReferenceEquals(p.mOwner, owner) && (methodName == null || p.mMethod == methodName))
				{
					p.mCancelled = true;
				}
			}
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			return sPending.Exists(p => !p.mCancelled && ReferenceEquals(p.mOwner, owner) && (methodName == null || p.mMethod == methodName));
		}

		internal static void Clear()
		{
			sPending.Clear();
		}

		internal static void Run()
		{
			foreach (Pending p in sPending.ToArray())
			{
				if (p.mCancelled || p.mOwner.mDestroyed || p.mTime > Time.time)
				{
					continue;
				}
				if (p.mRate > 0f)
				{
					p.mTime += p.mRate;
				}
				else
				{
					p.mCancelled = true;
				}
				MethodInfo m = Messages.Find(p.mOwner.GetType(), p.mMethod, 0);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + p.mOwner.GetType().Name + "." + p.mMethod + " couldn't be called.");
					continue;
				}
				Messages.Invoke(p.mOwner, m, null);
			}
			sPending.RemoveAll(p => p.mCancelled || p.mOwner.mDestroyed);
		}
	}
}
