// Part of the Unity engine stand-in (no public API): runs coroutines. A coroutine yields null (next frame),
// WaitForSeconds (scaled time), WaitForEndOfFrame, a nested IEnumerator (run to its end first), a Coroutine
// (waited for) or any object with a public bool isDone (WWW, AsyncOperation: resumes once it is true).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Coroutines
	{
		static readonly List<Coroutine> sRunning = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			if (!owner.mGameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.mDone = true;
				return co;
			}
			sRunning.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner)
		{
			foreach (Coroutine co in sRunning)
			{
				if (ReferenceEquals(co.mOwner, owner))
				{
					co.mDone = true;
				}
			}
		}

		internal static void Clear()
		{
			sRunning.Clear();
		}

		// Resumes the coroutines whose wait is over; at the end of the frame only those waiting for it.
		internal static void Resume(bool endOfFrame)
		{
			foreach (Coroutine co in sRunning.ToArray())
			{
				if (!co.mDone && !co.mOwner.mDestroyed && Ready(co, endOfFrame))
				{
					Step(co);
				}
			}
			sRunning.RemoveAll(co => co.mDone || co.mOwner.mDestroyed);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object wait = co.mWait;
			if (wait is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame || co.mFrame >= Time.frameCount)
			{
				return false;
			}
			if (wait is WaitForSeconds)
			{
				return Time.time >= co.mResumeTime;
			}
			if (wait is Coroutine other)
			{
				return other.mDone;
			}
			if (wait != null)
			{
				PropertyInfo isDone = wait.GetType().GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
				if (isDone != null && isDone.PropertyType == typeof(bool))
				{
					return (bool)isDone.GetValue(wait);
				}
			}
			return true;
		}

		// Runs the coroutine up to its next yield that has to wait.
		static void Step(Coroutine co)
		{
			co.mFrame = Time.frameCount;
			while (!co.mDone)
			{
				if (co.mStack.Count == 0)
				{
					co.mDone = true;
					return;
				}
				IEnumerator top = co.mStack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					EngineHost.Report(e);
					co.mDone = true;
					return;
				}
				if (!moved)
				{
					co.mStack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.mStack.Push(nested);
					continue;
				}
				co.mWait = current;
				if (current is WaitForSeconds seconds)
				{
					co.mResumeTime = Time.time + seconds.mSeconds;
				}
				return;
			}
		}
	}
}
