// Stand-in for the engine's (UnityEngine) frame loop, Time, Input, Debug and scene loading. Nothing
// is drawn. The host (the example, the tests) builds scenes through SceneManager.sceneBuilder, holds
// keys with Input.Hold and runs frames with Engine.Step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
		private static readonly List<Object> sToDestroy = new List<Object>();

		internal static bool inFrame { get; private set; }

		internal static IEnumerable<GameObject> Live() => GameObject.sAll.Where(go => go.inScene && go.activeInHierarchy).ToList();

		/// <summary>
		/// One frame: rigidbodies move by their velocity, then Awake and Start where still due, Update
		/// and LateUpdate of the active behaviours of the scene; destroys and a scene load come last.
		/// </summary>
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			inFrame = true;
			List<Component> components = Live().SelectMany(go => go.mComponents).ToList();
			foreach(Rigidbody2D body in components.OfType<Rigidbody2D>())
				body.transform.position += (Vector3)(body.velocity * deltaTime);
			List<MonoBehaviour> behaviours = components.OfType<MonoBehaviour>().ToList();
			foreach(MonoBehaviour behaviour in behaviours.Where(b => b.isActiveAndEnabled))
				Awake(behaviour);
			foreach(MonoBehaviour behaviour in behaviours.Where(b => b.isActiveAndEnabled && !b.mStarted))
			{
				behaviour.mStarted = true;
				Call(behaviour, "Start", null, false);
			}
			foreach(string message in new[] { "Update", "LateUpdate" })
			{
				foreach(MonoBehaviour behaviour in behaviours.Where(b => b.isActiveAndEnabled))
					Call(behaviour, message, null, false);
			}
			inFrame = false;
			EndFrame();
		}

		internal static void Awake(MonoBehaviour behaviour)
		{
			if(behaviour.mAwoken)
				return;
			behaviour.mAwoken = true;
			Call(behaviour, "Awake", null, false);
		}

		/// <summary>
		/// Calls a method of the behaviour by name, with value when it takes a parameter. The engine's
		/// own messages log what they throw and go on; a SendMessage passes it to its caller.
		/// </summary>
		internal static bool Call(MonoBehaviour behaviour, string name, object value, bool rethrow)
		{
			(Type, string) key = (behaviour.GetType(), name);
			if(!sMethods.TryGetValue(key, out MethodInfo method))
				sMethods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method == null)
				return false;
			ParameterInfo[] parameters = method.GetParameters();
			Type type = parameters.Length == 0 ? null : parameters[0].ParameterType;
			object[] args = type == null ? null : new[] { value ?? (type.IsValueType ? Activator.CreateInstance(type) : null) };
			try
			{
				method.Invoke(behaviour, args);
			}
			catch(TargetInvocationException e)
			{
				if(rethrow)
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				Console.Error.WriteLine(behaviour.GetType().Name + "." + name + ": " + e.InnerException);
			}
			return true;
		}

		internal static void Destroy(Object obj)
		{
			sToDestroy.Add(obj);
			if(!inFrame)
				EndFrame();
		}

		private static void EndFrame()
		{
			while(sToDestroy.Count > 0)
			{
				Object obj = sToDestroy[0];
				sToDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
			SceneManager.LoadPending();
		}

		internal static void DestroyNow(Object obj)
		{
			if(obj == null)
				return;
			GameObject go = obj as GameObject;
			if(go != null)
			{
				foreach(Transform child in go.transform.mChildren.ToList())
					DestroyNow(child.gameObject);
				go.transform.parent = null;
				GameObject.sAll.Remove(go);
			}
			foreach(Component component in go != null ? go.mComponents.ToList() : new List<Component> { (Component)obj })
			{
				if(component is MonoBehaviour behaviour && behaviour.mAwoken)
					Call(behaviour, "OnDestroy", null, false);
				component.mDestroyed = true;
				component.gameObject.mComponents.Remove(component);
			}
			obj.mDestroyed = true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		Space, A, E, F, P, R, LeftArrow, RightArrow, UpArrow, DownArrow, LeftShift, RightShift
	}

	// A held button: down or up only in the frame after the change is set.
	internal class ButtonState
	{
		private bool mHeld;
		private int mChangeFrame = -1;

		public bool held => mHeld;
		public bool down => mHeld && mChangeFrame == Time.frameCount;
		public bool up => !mHeld && mChangeFrame == Time.frameCount;

		public void Set(bool held)
		{
			if(held != mHeld)
				mChangeFrame = Time.frameCount + 1;
			mHeld = held;
		}
	}

	public static class Input
	{
		private static readonly Dictionary<KeyCode, ButtonState> sKeys = Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().ToDictionary(k => k, k => new ButtonState());

		// The host holds these keys, and releases the others, from the next frame on.
		public static void Hold(IEnumerable<KeyCode> keys)
		{
			foreach(KeyValuePair<KeyCode, ButtonState> key in sKeys)
				key.Value.Set(keys.Contains(key.Key));
		}

		internal static ButtonState State(KeyCode key) => sKeys[key];
		public static bool GetKey(KeyCode key) => sKeys[key].held;
		public static bool GetKeyDown(KeyCode key) => sKeys[key].down;
		public static bool GetKeyUp(KeyCode key) => sKeys[key].up;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }

		public GameObject[] GetRootGameObjects() => GameObject.sAll.Where(go => go.inScene && go.transform.parent == null && !go.mKeep).ToArray();
	}

	public static class SceneManager
	{
		private static string sActive = "";
		private static string sPending;

		// The host builds the named scene's objects here.
		public static Action<string> sceneBuilder;

		public static Scene GetActiveScene() => new Scene { name = sActive };

		// Takes effect at the end of the frame, or at once outside one.
		public static void LoadScene(string sceneName)
		{
			sPending = sceneName;
			if(!Engine.inFrame)
				LoadPending();
		}

		internal static void LoadPending()
		{
			if(sPending == null)
				return;
			foreach(GameObject go in GameObject.sAll.Where(go => go.transform.parent == null && !go.mKeep).ToList())
				Engine.DestroyNow(go);
			sActive = sPending;
			sPending = null;
			sceneBuilder?.Invoke(sActive);
		}
	}
}
