// Stand-in for the Unity engine, which is not here: its frame loop. The example (or a test) makes one
// Frame call a frame, as the engine would; the plug-in stand-ins queue their callbacks here.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float FrameTime = 0.1f;

		internal static List<GameObject> sceneObjects = new List<GameObject>();
		private static List<Tuple<float, MonoBehaviour, string>> _invocations = new List<Tuple<float, MonoBehaviour, string>>();
		private static List<Action> _callbacks = new List<Action>();

		/// <summary>
		/// Time advances by FrameTime (game time by FrameTime x timeScale), then Start on each active
		/// component that has not started, Update on each active one, the Invoke calls that are due, and
		/// the callbacks queued before this frame.
		/// </summary>
		public static void Frame()
		{
			List<Action> callbacks = _callbacks;
			_callbacks = new List<Action>();
			Time.unscaledTime += FrameTime;
			Time.time += FrameTime * Time.timeScale;
			foreach (Component component in ActiveComponents())
			{
				if (!component._started && !component._destroyed && component.gameObject.IsActive)
				{
					component._started = true;
					component.Send("Start");
				}
			}
			foreach (Component component in ActiveComponents())
			{
				if (component._started && !component._destroyed && component.gameObject.IsActive)
				{
					component.Send("Update");
				}
			}
			foreach (Tuple<float, MonoBehaviour, string> invocation in _invocations.ToArray())
			{
				if (invocation.Item1 <= Time.time)
				{
					_invocations.Remove(invocation);
					if (invocation.Item2 != null)
					{
						invocation.Item2.Send(invocation.Item3);
					}
				}
			}
			foreach (Action callback in callbacks)
			{
				callback();
			}
		}

		public static void Run(float pSeconds)
		{
			for (int i = 0; i < Math.Round(pSeconds / FrameTime); i++)
			{
				Frame();
			}
		}

		/// <summary>
		/// A prefab: kept out of the scene, so that only its copies (Instantiate) get messages.
		/// </summary>
		public static GameObject NewPrefab(string pName)
		{
			GameObject prefab = new GameObject(pName);
			prefab.isPrefab = true;
			return prefab;
		}

		/// <summary>
		/// Starts the game afresh, as a new run of the app: the scene, the time and the pending calls
		/// go, the game's static fields are set anew, PlayerPrefs are read again from their file and the
		/// plug-ins drop their listeners. pNewDevice also sets the stand-ins' own state anew (the device,
		/// the store, the game service).
		/// </summary>
		public static void Restart(bool pNewDevice = false)
		{
			foreach (GameObject gameObject in sceneObjects)
			{
				gameObject.MarkDestroyed();
			}
			Assembly stubs = typeof(EngineLoop).Assembly;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				bool game = Array.Exists(assembly.GetReferencedAssemblies(), x => x.Name == stubs.GetName().Name);
				if (game || assembly == stubs)
				{
					foreach (Type type in assembly.GetTypes())
					{
						ResetStatics(type, game || pNewDevice);
					}
				}
			}
			sceneObjects = new List<GameObject>();
			_invocations.Clear();
			_callbacks = new List<Action>();
			Time.time = 0f;
			Time.unscaledTime = 0f;
			Time.timeScale = 1f;
			PlayerPrefs.Reload();
		}

		private static void ResetStatics(Type pType, bool pAll)
		{
			if (pType.ContainsGenericParameters)
			{
				return;
			}
			foreach (FieldInfo field in pType.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly && (pAll || typeof(Delegate).IsAssignableFrom(field.FieldType)))
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
			if (pAll && pType.TypeInitializer != null)
			{
				// The runtime runs a type initializer once; a method that calls it runs it again.
				DynamicMethod initializer = new DynamicMethod("Initialize", null, Type.EmptyTypes, pType.Module, true);
				ILGenerator code = initializer.GetILGenerator();
				code.Emit(OpCodes.Call, pType.TypeInitializer);
				code.Emit(OpCodes.Ret);
				initializer.Invoke(null, null);
			}
		}

		internal static List<Component> ActiveComponents()
		{
			List<Component> active = new List<Component>();
			foreach (GameObject gameObject in sceneObjects.ToArray())
			{
				if (gameObject.IsActive)
				{
					active.AddRange(gameObject.components);
				}
			}
			return active;
		}

		internal static void Schedule(MonoBehaviour pTarget, string pMethod, float pSeconds)
		{
			_invocations.Add(Tuple.Create(Time.time + pSeconds, pTarget, pMethod));
		}

		/// <summary>
		/// Runs the callback on the next frame, never inside the call that queues it.
		/// </summary>
		internal static void Later(Action pCallback)
		{
			_callbacks.Add(pCallback);
		}
	}
}
