// Stand-in of the Unity engine (UnityEngine) for Kingdom Crossing: plain, host-driven; not Unity.
// Component and Behaviour: parts of a GameObject; the shortcuts reach the owner's parts.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized]
		internal GameObject _go;

		internal override string GetName()
		{
			return _go != null ? _go.name : base.GetName();
		}

		internal override void SetName(string value)
		{
			if (_go != null)
				_go.name = value;
			else
				base.SetName(value);
		}

		public GameObject gameObject
		{
			get { return _go; }
		}

		public Transform transform
		{
			get { return _go != null ? _go._transform : null; }
		}

		/// <summary>
		/// Read-only here, while Unity's Component.tag can also be set, which changes the owner's
		/// tag.
		/// </summary>
		public string tag
		{
			get { return _go.tag; }
		}

		// Unity 4's obsolete `active`: the owner's active state.
		public bool active
		{
			get { return _go.activeInHierarchy; }
			set { _go.SetActive(value); }
		}

		public Rigidbody rigidbody
		{
			get { return _go.GetComponent<Rigidbody>(); }
		}

		public Collider collider
		{
			get { return _go.GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return _go.GetComponent<Renderer>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return _go.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return _go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return _go.GetComponentsInChildren<T>(false);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			_go.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			_go.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			_go.BroadcastMessage(methodName, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			_go.BroadcastMessage(methodName, parameter, options);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool _enabled = true;

		// Enabling/disabling a live, awake behaviour on an active object sends OnEnable/OnDisable.
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				EngineHost.EnabledChanged(this, value);
			}
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
