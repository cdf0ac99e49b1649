// Stand-in of the Unity engine (UnityEngine) for Kingdom Crossing: plain, host-driven; not Unity.
// Transform: a real parent/child hierarchy; the world pose is composed from the parent chain
// (left-handed, as Unity). Setting `parent` keeps the world pose; Translate/Rotate work in local space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[System.NonSerialized]
		internal Transform _parent;
		[System.NonSerialized]
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 _localPosition = Vector3.zero;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		internal Transform()
		{
		}

		// ---- local pose ----

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = Quaternion.Normalize(value); }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}

		// ---- world pose ----

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = Quaternion.Normalize(_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		// World scale, ignoring the skew that rotated non-uniform parents give (as Unity's lossyScale).
		public Vector3 lossyScale
		{
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		// Local point of this transform -> world point.
		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = _localPosition + _localRotation * Vector3.Scale(_localScale, position);
			return _parent == null ? p : _parent.TransformPoint(p);
		}

		// World point -> local point of this transform.
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = _parent == null ? position : _parent.InverseTransformPoint(position);
			p = Quaternion.Inverse(_localRotation) * (p - _localPosition);
			return new Vector3(Div(p.x, _localScale.x), Div(p.y, _localScale.y), Div(p.z, _localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// Moves along the transform's own axes (Space.Self).
		public void Translate(Vector3 translation)
		{
			position = position + TransformDirection(translation);
		}

		// Euler angles (z, x, y order) applied in local space (Space.Self).
		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = _localRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
		}

		// ---- hierarchy ----

		// Setting the parent keeps the world position, rotation and (as far as possible) scale.
		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, null) || parent.isDestroyed)
				parent = null;
			if (ReferenceEquals(parent, _parent))
				return;
			for (Transform t = parent; t != null; t = t._parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
					return;
				}
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			EngineHost.ChangeActive(_go, delegate
			{
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = parent;
				if (parent != null)
				{
					parent.children.Add(this);
					if (parent._go.isTemplate)
						EngineHost.MarkTemplate(_go);
				}
			});
			if (worldPositionStays)
			{
				rotation = worldRot;
				position = worldPos;
				Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
				_localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t._parent != null)
					t = t._parent;
				return t;
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// A child by name, or a path "a/b" of names below this transform (inactive ones included).
		public Transform Find(string name)
		{
			if (name == null)
				return null;
			Transform t = this;
			string[] parts = name.Split('/');
			for (int p = 0; p < parts.Length && t != null; p++)
			{
				if (parts[p].Length == 0)
					continue;
				Transform next = null;
				for (int i = 0; i < t.children.Count; i++)
				{
					if (t.children[i].name == parts[p])
					{
						next = t.children[i];
						break;
					}
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
