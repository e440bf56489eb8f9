// Stand-in for the Unity engine's host side (Unity's player loop and scene loader): the program or a test
// registers scenes, loads one and runs frames; Input is fed between frames through Input.PressKey/SetMouse.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		static readonly List<Action> sPosted = new List<Action>();
		static string sPendingScene;
		static AsyncOperation sPendingOperation;
		static float sFixedTime;

		// The folder Resources.Load reads.
		public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		// The scene last loaded.
		public static string CurrentScene { get; private set; } = string.Empty;

		// Set by Application.Quit.
		public static bool QuitRequested { get; set; }

		// Exceptions thrown by the game's methods the engine called (life cycle, messages, coroutines); each is
		// also logged to standard error and the frame goes on, as in Unity.
		public static List<Exception> Errors { get; } = new List<Exception>();

		// How to build a scene: build creates its root GameObjects and adds their components.
		public static void RegisterScene(string name, Action build)
		{
			sScenes[name] = build;
		}

		// Destroys the current scene's objects now and builds the named scene: build runs with the life cycle
		// held; then the placeholders of its components are filled and all get Awake and OnEnable.
		public static void LoadScene(string name)
		{
			if (!sScenes.TryGetValue(name, out Action build))
			{
				throw new ArgumentException("Scene '" + name + "' is not registered");
			}
			Engine.DestroyAll(false);
			CurrentScene = name;
			Engine.BuildScene(build);
		}

		// Runs action at the start of the next frame.
		public static void Post(Action action)
		{
			sPosted.Add(action);
		}

		// A blank placeholder object named name under owner's object, as the engine makes for a field; for
		// SetFieldObject hooks (e.g. one that hands back such an object set inactive).
		public static GameObject NewPlaceholder(string name, Component owner)
		{
			return Placeholders.NewChild(name, owner.gameObject);
		}

		// Placeholder hook: the field typeName.fieldName (typeName: the class name, e.g. "UIStartLuckDraw") is set
		// to what value returns (given the component being filled) instead of a placeholder, whether or not it is
		// null. A GameObject is turned into the field's component type (GetComponent) and a component into its
		// GameObject when the field needs that.
		public static void SetFieldObject(string typeName, string fieldName, Func<Component, object> value)
		{
			Placeholders.sObjects[(typeName, fieldName)] = value;
		}

		// Placeholder hook: the placeholders made for typeName.fieldName start inactive, as the scene keeps a
		// panel or pop-up hidden until the code shows it.
		public static void SetFieldInactive(string typeName, string fieldName)
		{
			Placeholders.sInactive[(typeName, fieldName)] = true;
		}

		// Runs one frame of deltaTime seconds (real time; game time is scaled by Time.timeScale).
		public static void Frame(float deltaTime)
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += deltaTime;
			float scaled = deltaTime * Time.timeScale;
			Time.time += scaled;
			Input.BeginFrame();
			Action[] posted = sPosted.ToArray();
			sPosted.Clear();
			foreach (Action action in posted)
			{
				Run(action);
			}
			Engine.RunStarts();
			sFixedTime += scaled;
			float fixedStep = Time.fixedDeltaTime;
			Time.deltaTime = fixedStep;
			while (fixedStep > 0f && sFixedTime >= fixedStep)
			{
				sFixedTime -= fixedStep;
				Engine.RunPhase("FixedUpdate");
			}
			Time.deltaTime = scaled;
			Engine.RunPhase("Update");
			Coroutines.Resume(false);
			Engine.RunPhase("LateUpdate");
			Coroutines.Resume(true);
			Engine.RunDestroys();
			if (sPendingScene != null)
			{
				string scene = sPendingScene;
				AsyncOperation operation = sPendingOperation;
				sPendingScene = null;
				sPendingOperation = null;
				LoadScene(scene);
				if (operation != null)
				{
					operation.isDone = true;
				}
			}
		}

		// Destroys every object now, clears all pending work (cancels running WWW requests too) and resets Time
		// and Input. Registered scenes, placeholder hooks and PlayerPrefs stay.
		public static void Reset()
		{
			Engine.DestroyAll(true);
			Coroutines.Clear();
			WWW.CancelAll();
			Resources.Clear();
			sPosted.Clear();
			sPendingScene = null;
			sPendingOperation = null;
			sFixedTime = 0f;
			Time.Reset();
			Input.Reset();
			CurrentScene = string.Empty;
			QuitRequested = false;
			Errors.Clear();
		}

		internal static void LoadLater(string name, AsyncOperation operation)
		{
			if (!sScenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered");
				return;
			}
			sPendingScene = name;
			sPendingOperation = operation;
		}

		internal static void Report(Exception e)
		{
			Debug.LogException(e);
			Errors.Add(e);
		}

		static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Report(e);
			}
		}
	}
}
