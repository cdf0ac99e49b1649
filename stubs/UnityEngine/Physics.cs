// Stand-in of the Unity engine (UnityEngine) for Kingdom Crossing: plain, host-driven; not Unity.
// Physics: box colliders with world bounds, Physics.Raycast against those bounds, and trigger
// messages (OnTriggerEnter/Stay/Exit) once a frame. No rigid-body dynamics.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool _enabled = true;
		bool _isTrigger;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public bool isTrigger
		{
			get { return _isTrigger; }
			set { _isTrigger = value; }
		}

		// World-space axis-aligned box. A plain Collider (no shape) is a point at the transform.
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		// The Rigidbody on this collider's object or the nearest ancestor, as in Unity.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 _center = Vector3.zero;
		Vector3 _size = Vector3.one;

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}

		public Vector3 size
		{
			get { return _size; }
			set { _size = value; }
		}

		// Axis-aligned box around the 8 corners of the box, put in the world by the transform.
		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 half = _size * 0.5f;
				Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
				Vector3 max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
				for (int i = 0; i < 8; i++)
				{
					Vector3 local = new Vector3(
						_center.x + ((i & 1) == 0 ? -half.x : half.x),
						_center.y + ((i & 2) == 0 ? -half.y : half.y),
						_center.z + ((i & 4) == 0 ? -half.z : half.z));
					Vector3 p = t.TransformPoint(local);
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
				Bounds b = new Bounds();
				b.SetMinMax(min, max);
				return b;
			}
		}
	}

	public class Rigidbody : Component
	{
		bool _isKinematic;
		float _sleepVelocity = 0.14f;

		public bool isKinematic
		{
			get { return _isKinematic; }
			set { _isKinematic = value; }
		}

		public float sleepVelocity
		{
			get { return _sleepVelocity; }
			set { _sleepVelocity = value; }
		}
	}

	public struct RaycastHit
	{
		Collider _collider;
		Vector3 _point;
		Vector3 _normal;
		float _distance;

		public Collider collider { get { return _collider; } }
		public Transform transform { get { return _collider != null ? _collider.transform : null; } }
		public Vector3 point { get { return _point; } }
		public Vector3 normal { get { return _normal; } }
		public float distance { get { return _distance; } }

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			_collider = collider;
			_point = point;
			_normal = normal;
			_distance = distance;
		}
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			return EngineHost.LayerFromName(layerName);
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		// Nearest hit among enabled colliders (triggers too, as Unity 4 does) of active live
		// objects on the masked layers. A collider whose box holds the ray origin is not hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 origin = ray.origin;
			Vector3 dir = ray.direction.normalized;
			if (dir == Vector3.zero)
				return false;
			bool found = false;
			float best = maxDistance;
			foreach (GameObject go in EngineHost.LiveObjects)
			{
				if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
					continue;
				List<Component> parts = go.components;
				for (int i = 0; i < parts.Count; i++)
				{
					Collider c = parts[i] as Collider;
					if (c == null || !c.enabled)
						continue;
					float enter;
					Vector3 normal;
					if (RayBox(origin, dir, c.bounds, out enter, out normal) && enter <= best && (!found || enter < best))
					{
						found = true;
						best = enter;
						hitInfo = new RaycastHit(c, origin + dir * enter, normal, enter);
					}
				}
			}
			return found;
		}

		// Slab test: distance to where the ray enters the box; false when the origin is inside
		// or the box is missed.
		static bool RayBox(Vector3 origin, Vector3 dir, Bounds b, out float enter, out Vector3 normal)
		{
			Vector3 min = b.min, max = b.max;
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			int axisNear = -1;
			float signNear = 0f;
			enter = 0f;
			normal = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = origin[axis], d = dir[axis], lo = min[axis], hi = max[axis];
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				float s = -1f;
				if (t1 > t2)
				{
					float tmp = t1; t1 = t2; t2 = tmp;
					s = 1f;
				}
				if (t1 > tNear)
				{
					tNear = t1;
					axisNear = axis;
					signNear = s;
				}
				if (t2 < tFar)
					tFar = t2;
				if (tNear > tFar)
					return false;
			}
			if (axisNear < 0 || tNear < 0f)
				return false;
			enter = tNear;
			normal[axisNear] = signNear;
			return true;
		}

		// ---- triggers ----

		struct Pair
		{
			public Collider a, b;

			public Pair(Collider a, Collider b)
			{
				this.a = a;
				this.b = b;
			}
		}

		sealed class PairComparer : IEqualityComparer<Pair>
		{
			public bool Equals(Pair x, Pair y)
			{
				return (ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b))
					|| (ReferenceEquals(x.a, y.b) && ReferenceEquals(x.b, y.a));
			}

			public int GetHashCode(Pair p)
			{
				return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b);
			}
		}

		struct Entry
		{
			public Collider collider;
			public Bounds bounds;
			public Rigidbody body;
		}

		static readonly PairComparer comparer = new PairComparer();
		static List<Pair> touching = new List<Pair>();
		static HashSet<Pair> touchingSet = new HashSet<Pair>(comparer);
		static readonly List<Entry> entries = new List<Entry>();
		static readonly List<int> triggerIndexes = new List<int>();

		// Once a frame, after FixedUpdate: pairs of strictly overlapping colliders where one is a
		// trigger and one has a Rigidbody (its own or an ancestor's) get OnTriggerEnter the first
		// step, OnTriggerStay later steps, OnTriggerExit when they part or one is disabled,
		// deactivated or destroyed. Both objects get the message with the other collider.
		internal static void Step()
		{
			entries.Clear();
			triggerIndexes.Clear();
			foreach (GameObject go in EngineHost.LiveObjects)
			{
				if (!go.activeInHierarchy)
					continue;
				List<Component> parts = go.components;
				for (int i = 0; i < parts.Count; i++)
				{
					Collider c = parts[i] as Collider;
					if (c == null || !c.enabled)
						continue;
					Entry e;
					e.collider = c;
					e.bounds = c.bounds;
					e.body = c.attachedRigidbody;
					if (c.isTrigger)
						triggerIndexes.Add(entries.Count);
					entries.Add(e);
				}
			}

			List<Pair> now = new List<Pair>();
			HashSet<Pair> nowSet = new HashSet<Pair>(comparer);
			for (int ti = 0; ti < triggerIndexes.Count; ti++)
			{
				int i = triggerIndexes[ti];
				Entry t = entries[i];
				for (int j = 0; j < entries.Count; j++)
				{
					if (j == i)
						continue;
					Entry o = entries[j];
					if (o.collider.isTrigger && j < i)
						continue;   // trigger-trigger pair: seen from the lower index
					if (t.body == null && o.body == null)
						continue;
					if (t.body != null && ReferenceEquals(t.body, o.body))
						continue;   // parts of one rigid body do not touch each other
					if (!Overlap(t.bounds, o.bounds))
						continue;
					Pair p = i < j ? new Pair(t.collider, o.collider) : new Pair(o.collider, t.collider);
					if (nowSet.Add(p))
						now.Add(p);
				}
			}

			List<Pair> before = touching;
			HashSet<Pair> beforeSet = touchingSet;
			touching = now;
			touchingSet = nowSet;

			for (int k = 0; k < before.Count; k++)
				if (!nowSet.Contains(before[k]))
					Send(before[k], "OnTriggerExit");
			for (int k = 0; k < now.Count; k++)
				if (!beforeSet.Contains(now[k]))
					Send(now[k], "OnTriggerEnter");
			for (int k = 0; k < now.Count; k++)
				if (beforeSet.Contains(now[k]))
					Send(now[k], "OnTriggerStay");
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x && bmin.x < amax.x
				&& amin.y < bmax.y && bmin.y < amax.y
				&& amin.z < bmax.z && bmin.z < amax.z;
		}

		static void Send(Pair p, string message)
		{
			Deliver(p.a, p.b, message);
			Deliver(p.b, p.a, message);
		}

		// To the collider's object, and to its rigid body's object when that is an ancestor.
		static void Deliver(Collider to, Collider other, string message)
		{
			if (to == null || !to.gameObject.activeInHierarchy)
				return;   // destroyed or deactivated: no message
			GameObject go = to.gameObject;
			EngineHost.SendMessageToObject(go, message, other);
			Rigidbody body = to.attachedRigidbody;
			if (body != null && !ReferenceEquals(body.gameObject, go) && body.gameObject.activeInHierarchy)
				EngineHost.SendMessageToObject(body.gameObject, message, other);
		}
	}
}
