// Stand-in for the Unity engine, which is not here: Component, Transform, MonoBehaviour and Renderer.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool _awoken;
		internal bool _started;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		internal Component CloneFor(GameObject pOwner)
		{
			Component clone = (Component)MemberwiseClone();
			clone.gameObject = pOwner;
			clone._awoken = false;
			clone._started = false;
			return clone;
		}

		internal void Wake()
		{
			if (!_awoken && !_destroyed)
			{
				_awoken = true;
				Send("Awake");
			}
			if (!_destroyed)
			{
				Send("OnEnable");
			}
		}

		/// <summary>
		/// Calls a message by name as the engine does, private methods too; nothing when there is none.
		/// </summary>
		internal void Send(string pMethod, object pValue = null)
		{
			for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int parameters = method.GetParameters().Length;
					if (method.Name == pMethod && parameters <= 1)
					{
						method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, parameters == 0 ? null : new object[] { pValue }, null);
						return;
					}
				}
			}
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		private Transform _parent;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if ((object)_parent != null)
				{
					_parent.children.Remove(this);
				}
				_parent = value;
				if ((object)value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public Transform FindChild(string pName)
		{
			return children.Find(x => x.gameObject.name == pName);
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Calls the method by name once pSeconds of game time have passed, active or not.
		/// </summary>
		public void Invoke(string pMethod, float pSeconds)
		{
			EngineLoop.Schedule(this, pMethod, pSeconds);
		}

		public static void print(object pMessage)
		{
			Debug.Log(pMessage);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}
}
