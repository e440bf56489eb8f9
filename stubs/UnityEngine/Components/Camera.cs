// Stand-in for UnityEngine.Camera (Unity engine): projection settings and a plain projection of world
// points to screen pixels; nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		// Enabled cameras on active objects, in the order they were enabled.
		private static readonly List<Camera> sEnabled = new List<Camera>();

		public bool isOrthoGraphic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;

		// Unity gives the first enabled camera tagged MainCamera; no scene tags it here, so the
		// first enabled camera stands in for it.
		public static Camera main
		{
			get
			{
				foreach (Camera c in sEnabled)
				{
					if (c != null)
					{
						return c;
					}
				}
				return null;
			}
		}

		// Unity gives the camera that is rendering; without rendering, the one that would render.
		public static Camera current
		{
			get { return main; }
		}

		public float GetScreenWidth()
		{
			return Screen.width;
		}

		public float GetScreenHeight()
		{
			return Screen.height;
		}

		// Pixels from the bottom-left corner; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float x = Vector3.Dot(d, transform.TransformDirection(Vector3.right));
			float y = Vector3.Dot(d, transform.TransformDirection(Vector3.up));
			float z = Vector3.Dot(d, transform.TransformDirection(Vector3.forward));
			float halfHeight = isOrthoGraphic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float halfWidth = halfHeight * Screen.width / Screen.height;
			return new Vector3((0.5f + 0.5f * x / halfWidth) * Screen.width, (0.5f + 0.5f * y / halfHeight) * Screen.height, z);
		}

		private void OnEnable()
		{
			sEnabled.Add(this);
		}

		private void OnDisable()
		{
			sEnabled.Remove(this);
		}
	}
}
