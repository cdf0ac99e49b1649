// Stand-in of the Unity engine (UnityEngine) for Kingdom Crossing: plain, host-driven; not Unity.
// GameObject: name, tag, layer, active state, components, messages and the Find functions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal Transform _transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isTemplate;
		internal bool dontDestroyOnLoad;
		string _tag = "Untagged";
		int _layer;
		bool _isStatic;

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform._go = this;
			components.Add(_transform);
			EngineHost.RegisterObject(this);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return _tag; }
			// Any string is accepted here, while Unity rejects a tag that is not defined in the
			// project's tag list.
			set { _tag = value ?? "Untagged"; }
		}

		public int layer
		{
			get { return _layer; }
			// Any int is stored here, while Unity accepts only layers 0 to 31 and reports an error
			// for others.
			set { _layer = value; }
		}

		public bool isStatic
		{
			get { return _isStatic; }
			set { _isStatic = value; }
		}

		public bool activeSelf
		{
			get { return activeSelfFlag; }
		}

		// Active itself and every parent active (prefab templates count by their own flags).
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t != null; t = t._parent)
					if (!t._go.activeSelfFlag)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			// A destroyed object ignores the call here, while in Unity using a destroyed
			// GameObject throws a MissingReferenceException.
			if (activeSelfFlag == value || isDestroyed)
				return;
			EngineHost.ChangeActive(this, delegate { activeSelfFlag = value; });
		}

		public bool CompareTag(string tag)
		{
			return _tag == tag;
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
			{
				Debug.LogError("Can't add component 'Transform' to " + name + " because such a component is already added to the game object!");
				return null;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			EngineHost.AttachComponent(this, c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			for (int i = 0; i < components.Count; i++)
			{
				Component c = components[i];
				if (!c.isDestroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			for (int i = 0; i < components.Count; i++)
			{
				T c = components[i] as T;
				if (c != null && !c.isDestroyed)
					found.Add(c);
			}
			return found.ToArray();
		}

		// Itself first, then its children depth first; inactive objects are left out.
		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy)
				return null;
			return FindInChildren<T>(this);
		}

		static T FindInChildren<T>(GameObject go) where T : Component
		{
			T c = go.GetComponent<T>();
			if (c != null)
				return c;
			List<Transform> children = go._transform.children;
			for (int i = 0; i < children.Count; i++)
			{
				GameObject child = children[i]._go;
				if (!child.activeSelfFlag)
					continue;
				c = FindInChildren<T>(child);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
				CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found) where T : Component
		{
			for (int i = 0; i < go.components.Count; i++)
			{
				T c = go.components[i] as T;
				if (c != null && !c.isDestroyed)
					found.Add(c);
			}
			List<Transform> children = go._transform.children;
			for (int i = 0; i < children.Count; i++)
			{
				GameObject child = children[i]._go;
				if (includeInactive || child.activeSelfFlag)
					CollectInChildren(child, includeInactive, found);
			}
		}

		// Unity 4 shortcuts.
		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, true, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, null, false, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, parameter, true, options);
		}

		// ---- finding (active live scene objects only) ----

		// A name, or a path "a/b/c" from a root object.
		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in EngineHost.LiveObjects)
				{
					if (go._transform._parent != null || go.name != rootName || !go.activeSelfFlag)
						continue;
					if (slash < 0)
						return go;
					Transform t = go._transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in EngineHost.ActiveObjects)
				if (go.name == name)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.ActiveObjects)
				if (go._tag == tag)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineHost.ActiveObjects)
				if (go._tag == tag)
					found.Add(go);
			return found.ToArray();
		}
	}
}
