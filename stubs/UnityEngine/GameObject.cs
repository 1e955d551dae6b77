// Stand-in for the Unity engine, which is not here: UnityEngine.GameObject and its place in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isPrefab;
		private bool _activeSelf = true;
		private Transform _transform;

		public GameObject(string pName)
		{
			name = pName;
			tag = "Untagged";
			_transform = new Transform();
			_transform.gameObject = this;
			EngineLoop.sceneObjects.Add(this);
		}

		public string tag { get; set; }

		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		/// <summary>
		/// In the scene (not destroyed, not part of a prefab) and active with all its parents.
		/// </summary>
		internal bool IsActive
		{
			get
			{
				Transform parent = transform.parent;
				return !_destroyed && _activeSelf && (parent == null ? !isPrefab : parent.gameObject.IsActive);
			}
		}

		public void SetActive(bool pValue)
		{
			if (pValue == _activeSelf)
			{
				return;
			}
			if (!pValue)
			{
				Deactivate();
			}
			_activeSelf = pValue;
			Activate();
		}

		/// <summary>
		/// Awake runs at once when the object is active in the scene, else when it first becomes so.
		/// </summary>
		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.gameObject = this;
			components.Add(component);
			if (IsActive)
			{
				component.Wake();
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
			{
				if (found == null)
				{
					found = child.gameObject.GetComponentInChildren<T>();
				}
			}
			return found;
		}

		/// <summary>
		/// Calls the method of that name, private ones too, on each component of this object.
		/// </summary>
		public void SendMessage(string pMethod, object pValue = null)
		{
			foreach (Component component in components.ToArray())
			{
				component.Send(pMethod, pValue);
			}
		}

		/// <summary>
		/// The first active object of that name in the scene.
		/// </summary>
		public static GameObject Find(string pName)
		{
			return EngineLoop.sceneObjects.Find(x => x.IsActive && x.name == pName);
		}

		public static GameObject FindGameObjectWithTag(string pTag)
		{
			return EngineLoop.sceneObjects.Find(x => x.IsActive && x.tag == pTag);
		}

		/// <summary>
		/// Awake (the first time) and OnEnable on each component of the active part of this tree.
		/// </summary>
		internal void Activate()
		{
			if (!IsActive)
			{
				return;
			}
			foreach (Component component in components.ToArray())
			{
				component.Wake();
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Activate();
			}
		}

		internal void Deactivate()
		{
			if (!IsActive)
			{
				return;
			}
			foreach (Component component in components.ToArray())
			{
				component.Send("OnDisable");
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Deactivate();
			}
		}

		internal void MarkDestroyed()
		{
			_destroyed = true;
			foreach (Component component in components)
			{
				component._destroyed = true;
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.MarkDestroyed();
			}
		}

		internal GameObject Copy(Transform pParent, Dictionary<Object, Object> pCopies)
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy._activeSelf = _activeSelf;
			copy.transform.parent = pParent;
			pCopies[this] = copy;
			pCopies[transform] = copy.transform;
			foreach (Component component in components)
			{
				Component clone = component.CloneFor(copy);
				copy.components.Add(clone);
				pCopies[component] = clone;
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy(copy.transform, pCopies);
			}
			return copy;
		}
	}
}
