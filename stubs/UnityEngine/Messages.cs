// Part of the Unity engine stand-in (no public API): finds and calls methods by name, whatever their access,
// for the life cycle and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> sCache = new Dictionary<(Type, string, int), MethodInfo>();

		// The method of that name and parameter count, looked up from the class down to its bases.
		internal static MethodInfo Find(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			if (!sCache.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(Flags))
					{
						if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
						{
							found = m;
							break;
						}
					}
				}
				sCache[key] = found;
			}
			return found;
		}

		// Calls a method; an exception is logged, as Unity does, and the caller goes on.
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour mb && m.ReturnType == typeof(IEnumerator))
				{
					Coroutines.Start(mb, routine);
				}
				return result;
			}
			catch (TargetInvocationException e)
			{
				EngineHost.Report(e.InnerException ?? e);
				return null;
			}
		}

		// Calls methodName on one component: with the value when the method takes a parameter, else without.
		// Returns false when the component has no such method.
		static bool CallOn(Component c, string methodName, object value, bool hasValue)
		{
			Type type = c.GetType();
			MethodInfo one = Find(type, methodName, 1);
			MethodInfo none = Find(type, methodName, 0);
			if (one != null && (hasValue || none == null) && Fits(one, value))
			{
				Invoke(c, one, new[] { Convert(value, one.GetParameters()[0].ParameterType) });
				return true;
			}
			if (none != null)
			{
				Invoke(c, none, null);
				return true;
			}
			if (one != null)
			{
				Debug.LogError(type.Name + "." + methodName + " does not take a " + value?.GetType().Name);
				return true;
			}
			return false;
		}

		static bool Fits(MethodInfo m, object value)
		{
			Type p = m.GetParameters()[0].ParameterType;
			return value == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(value) || Convert(value, p) != null;
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			try
			{
				return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return null;
			}
		}

		// Calls methodName on each component of an active object.
		internal static void Send(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy && !go.mDestroyed)
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					if (!c.mDestroyed && CallOn(c, methodName, value, hasValue))
					{
						received = true;
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + go.name + ")");
			}
		}
	}
}
