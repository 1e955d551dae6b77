// Stand-in for the Unity engine, which is not here: UnityEngine.Object, the base of everything in a scene.
// A destroyed object compares equal to null and tests false, as under Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;

		public string name { get; set; }

		public static bool operator ==(Object pLeft, Object pRight)
		{
			bool leftGone = (object)pLeft == null || pLeft._destroyed;
			bool rightGone = (object)pRight == null || pRight._destroyed;
			return leftGone || rightGone ? leftGone == rightGone : ReferenceEquals(pLeft, pRight);
		}

		public static bool operator !=(Object pLeft, Object pRight)
		{
			return !(pLeft == pRight);
		}

		public static implicit operator bool(Object pObject)
		{
			return pObject != null;
		}

		public override bool Equals(object pOther)
		{
			return ReferenceEquals(this, pOther);
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Copies a GameObject, or the GameObject of a component, with its children and components into
		/// the scene. References inside the copied tree point at the copies; Awake and OnEnable follow.
		/// </summary>
		public static Object Instantiate(Object pOriginal)
		{
			GameObject source = pOriginal as GameObject ?? ((Component)pOriginal).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = source.Copy(null, copies);
			copy.name = source.name + "(Clone)";
			foreach (Object clone in copies.Values)
			{
				for (Type type = clone.GetType(); clone is Component && type != typeof(Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = field.GetValue(clone) as Object;
						if ((object)value != null && copies.ContainsKey(value))
						{
							field.SetValue(clone, copies[value]);
						}
					}
				}
			}
			copy.Activate();
			return copies[pOriginal];
		}

		/// <summary>
		/// Destroys at once: OnDisable runs on what was active, then the object tests false.
		/// </summary>
		public static void Destroy(Object pObject)
		{
			GameObject gameObject = pObject as GameObject;
			Component component = pObject as Component;
			if (gameObject != null)
			{
				gameObject.Deactivate();
				gameObject.transform.parent = null;
				gameObject.MarkDestroyed();
			}
			else if (component != null)
			{
				if (component.gameObject.IsActive)
				{
					component.Send("OnDisable");
				}
				component.gameObject.components.Remove(component);
				component._destroyed = true;
			}
		}

		/// <summary>
		/// Only one scene is ever loaded here, so there is nothing to keep across loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object pObject)
		{
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Component component in EngineLoop.ActiveComponents())
			{
				if (component is T)
				{
					return (T)(object)component;
				}
			}
			return null;
		}
	}
}
