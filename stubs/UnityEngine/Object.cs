// Stand-in for UnityEngine.Object (Unity engine): names, Instantiate, Destroy and Unity's null rule
// (a destroyed object == null and is false as a bool).
using System;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId;
		internal int mId = ++sNextId;
		internal bool mDestroyed;
		string mName = string.Empty;

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		internal static bool IsAlive(Object o)
		{
			return !(o is null) && !o.mDestroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xAlive = IsAlive(x);
			bool yAlive = IsAlive(y);
			if (!xAlive || !yAlive)
			{
				return xAlive == yAlive;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return IsAlive(exists);
		}

		public override bool Equals(object o)
		{
			if (o != null && !(o is Object))
			{
				return false;
			}
			return this == (Object)o;
		}

		public override int GetHashCode()
		{
			return mId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		// The copy of a plain asset (material, clip, ...) made by Instantiate.
		internal Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.mId = ++sNextId;
			copy.mDestroyed = false;
			return copy;
		}

		// Destroyed at the end of the current frame (after t seconds of game time).
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsAlive(obj))
			{
				Engine.DestroyLater(obj, t);
			}
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = Engine.FindObjects(typeof(T), false, false);
			T[] result = new T[found.Length];
			Array.Copy(found, result, found.Length);
			return result;
		}
	}
}
