// Stand-in for UnityEngine.Transform (Unity engine): the hierarchy and local/world position, rotation and
// scale; Find by path (on a placeholder a missing child is made).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		Vector3 mLocalPosition = Vector3.zero;
		Quaternion mLocalRotation = Quaternion.identity;
		Vector3 mLocalScale = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return mLocalRotation.eulerAngles; }
			set { mLocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return mParent is null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent is null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent is null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return mParent is null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, position);
			return mParent is null ? p : mParent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = mParent is null ? position : mParent.InverseTransformPoint(position);
			p = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
			return new Vector3(Divide(p.x, mLocalScale.x), Divide(p.y, mLocalScale.y), Divide(p.z, mLocalScale.z));
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		// Rotates about the object's own axes.
		public void Rotate(Vector3 eulerAngles)
		{
			mLocalRotation = mLocalRotation * Quaternion.Euler(eulerAngles);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f)
			{
				rotation = Quaternion.LookRotation(dir, Vector3.up);
			}
		}

		// Setting the parent keeps the world position, rotation and scale, as in Unity.
		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, mParent))
			{
				return;
			}
			for (Transform t = parent; !(t is null); t = t.mParent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot make " + name + " a child of itself");
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			mParent?.mChildren.Remove(this);
			mParent = parent;
			mParent?.mChildren.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 ps = mParent is null ? Vector3.one : mParent.lossyScale;
				mLocalScale = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
			}
			Engine.SyncTree(mGameObject);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!(t.mParent is null))
				{
					t = t.mParent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return mChildren.Count; }
		}

		public int GetChildCount()
		{
			return mChildren.Count;
		}

		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
		/// throws a UnityException saying the transform child is out of bounds.
		/// </summary>
		public Transform GetChild(int index)
		{
			return mChildren[index];
		}

		// A child by name or by a path of names ("a/b"); inactive children count.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = t.FindChild(part);
				if (next is null)
				{
					if (!mGameObject.isPlaceholder)
					{
						return null;
					}
					next = Placeholders.NewChild(part, t.mGameObject).mTransform;
				}
				t = next;
			}
			return t;
		}

		Transform FindChild(string name)
		{
			foreach (Transform child in mChildren)
			{
				if (child.name == name && !child.mDestroyed)
				{
					return child;
				}
			}
			return null;
		}

		/// <summary>
		/// This walks a copy of the child list taken when the loop starts, so children added or
		/// removed during a foreach are not seen. Unity's enumerator instead reads childCount and
		/// GetChild by index at each step.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return mChildren.ToArray().GetEnumerator();
		}

		// This object and its descendants, depth first; inactive branches are left out unless asked for.
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !mGameObject.activeInHierarchy)
			{
				yield break;
			}
			Stack<Transform> stack = new Stack<Transform>();
			stack.Push(this);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (t.mDestroyed || (!includeInactive && !t.mGameObject.mActiveSelf))
				{
					continue;
				}
				yield return t.mGameObject;
				for (int i = t.mChildren.Count - 1; i >= 0; i--)
				{
					stack.Push(t.mChildren[i]);
				}
			}
		}
	}
}
