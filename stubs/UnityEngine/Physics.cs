// Stand-in of the Unity engine (UnityEngine) for Kingdom Crossing: plain, host-driven; not Unity.
// Physics: box colliders with world bounds, Physics.Raycast against those bounds, and trigger
// messages (OnTriggerEnter/Stay/Exit) once a frame. No rigid-body dynamics.
using System;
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

		// The Rigidbody on this collider's object or the nearest ancestor (Unity's attachedRigidbody).
		internal Rigidbody AttachedBody()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Rigidbody body = t.gameObject.rigidbody;
				if (body != null)
					return body;
			}
			return null;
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

		// Axis-aligned box around the 8 corners of the box, put in the world by the transform:
		// the world center plus, per world axis, the summed reach of the box's 3 half axes.
		public override Bounds bounds
		{
			get
			{
				Vector3 c = _center;
				Vector3 ax = new Vector3(_size.x * 0.5f, 0f, 0f);
				Vector3 ay = new Vector3(0f, _size.y * 0.5f, 0f);
				Vector3 az = new Vector3(0f, 0f, _size.z * 0.5f);
				for (Transform t = transform; t != null; t = t.parent)
				{
					Quaternion r = t.localRotation;
					Vector3 sc = t.localScale;
					c = t.localPosition + r * Vector3.Scale(sc, c);
					ax = r * Vector3.Scale(sc, ax);
					ay = r * Vector3.Scale(sc, ay);
					az = r * Vector3.Scale(sc, az);
				}
				Vector3 extents = new Vector3(
					System.Math.Abs(ax.x) + System.Math.Abs(ay.x) + System.Math.Abs(az.x),
					System.Math.Abs(ax.y) + System.Math.Abs(ay.y) + System.Math.Abs(az.y),
					System.Math.Abs(ax.z) + System.Math.Abs(ay.z) + System.Math.Abs(az.z));
				return new Bounds(c, extents * 2f);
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

		public Collider collider { get { return _collider; } }

		internal RaycastHit(Collider collider)
		{
			_collider = collider;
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
			if (dir.x == 0f && dir.y == 0f && dir.z == 0f)
				return false;
			bool found = false;
			float best = maxDistance;
			foreach (GameObject go in EngineHost.ActiveObjects)
			{
				if ((layerMask & (1 << go.layer)) == 0)
					continue;
				List<Component> parts = go.components;
				for (int i = 0; i < parts.Count; i++)
				{
					Collider c = parts[i] as Collider;
					if (c == null || c.isDestroyed || !c.enabled)
						continue;
					float enter;
					if (RayBox(origin, dir, c.bounds, out enter) && (found ? enter < best : enter <= best))
					{
						found = true;
						best = enter;
						hitInfo = new RaycastHit(c);
					}
				}
			}
			return found;
		}

		// Slab test: distance to where the ray enters the box; false when the origin is inside
		// or the box is missed.
		static bool RayBox(Vector3 origin, Vector3 dir, Bounds b, out float enter)
		{
			Vector3 min = b.min, max = b.max;
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			enter = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (System.Math.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2)
				{
					float tmp = t1; t1 = t2; t2 = tmp;
				}
				if (t1 > tNear)
					tNear = t1;
				if (t2 < tFar)
					tFar = t2;
				if (tNear > tFar)
					return false;
			}
			if (tNear < 0f)
				return false;
			enter = tNear;
			return true;
		}

		// ---- triggers ----

		sealed class Entry
		{
			public Collider collider;
			public int index;                   // creation order this step
			public bool trigger;
			public Rigidbody body;
			public float minX, minY, minZ, maxX, maxY, maxZ;
		}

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

		static readonly PairComparer comparer = new PairComparer();
		// The pairs overlapping this step and the last one: two buffers, swapped each step.
		static List<Pair> now = new List<Pair>(), before = new List<Pair>();
		static HashSet<Pair> nowSet = new HashSet<Pair>(comparer), beforeSet = new HashSet<Pair>(comparer);
		static readonly List<Entry> pool = new List<Entry>();
		static readonly List<Entry> entries = new List<Entry>();
		static readonly List<long> found = new List<long>();
		static readonly Comparison<Entry> byMinX = (p, q) => p.minX.CompareTo(q.minX);

		// Once a frame, after FixedUpdate: pairs of strictly overlapping colliders (touching faces do
		// not count) where one is a trigger and one has a Rigidbody (on its object or an ancestor)
		// get OnTriggerExit when they part or one is disabled, deactivated or destroyed, then
		// OnTriggerEnter the first step they overlap, then OnTriggerStay the later steps. Both
		// objects get the message with the other collider.
		internal static void Step()
		{
			entries.Clear();
			bool anyTrigger = false, anyBodyTrigger = false;
			foreach (GameObject go in EngineHost.ActiveObjects)
			{
				List<Component> parts = go.components;
				for (int i = 0; i < parts.Count; i++)
				{
					Collider c = parts[i] as Collider;
					if (c == null || c.isDestroyed || !c.enabled)
						continue;
					if (entries.Count == pool.Count)
						pool.Add(new Entry());
					Entry e = pool[entries.Count];
					e.collider = c;
					e.index = entries.Count;
					e.trigger = c.isTrigger;
					e.body = c.AttachedBody();
					anyTrigger |= e.trigger;
					anyBodyTrigger |= e.trigger && e.body != null;
					entries.Add(e);
				}
			}

			// Only colliders that can make a pair need their box: with no trigger none can, and a
			// collider with neither trigger nor body needs a trigger with a body.
			found.Clear();
			if (anyTrigger)
			{
				int n = 0;
				for (int i = 0; i < entries.Count; i++)
				{
					Entry e = entries[i];
					if (!e.trigger && e.body == null && !anyBodyTrigger)
						continue;
					Bounds b = e.collider.bounds;
					Vector3 min = b.min, max = b.max;
					e.minX = min.x; e.minY = min.y; e.minZ = min.z;
					e.maxX = max.x; e.maxY = max.y; e.maxZ = max.z;
					entries[n++] = e;
				}
				entries.RemoveRange(n, entries.Count - n);
				entries.Sort(byMinX);
				for (int i = 0; i < entries.Count; i++)
				{
					Entry a = entries[i];
					for (int j = i + 1; j < entries.Count; j++)
					{
						Entry b = entries[j];
						if (b.minX >= a.maxX)
							break;          // sorted by minX: no later box reaches a
						if (!a.trigger && !b.trigger)
							continue;
						if (a.body == null && b.body == null)
							continue;
						if (a.body != null && ReferenceEquals(a.body, b.body))
							continue;       // parts of one rigid body do not touch each other
						if (a.minX < b.maxX && a.minY < b.maxY && b.minY < a.maxY && a.minZ < b.maxZ && b.minZ < a.maxZ)
						{
							int lo = a.index < b.index ? a.index : b.index, hi = a.index < b.index ? b.index : a.index;
							found.Add(((long)lo << 32) | (uint)hi);
						}
					}
				}
				found.Sort();   // creation order, whatever the sweep order was
			}

			(before, now) = (now, before);
			(beforeSet, nowSet) = (nowSet, beforeSet);
			now.Clear();
			nowSet.Clear();
			for (int k = 0; k < found.Count; k++)
			{
				// pool[i] is the collider collected i-th this step
				Pair p = new Pair(pool[(int)(found[k] >> 32)].collider, pool[(int)(found[k] & 0xffffffff)].collider);
				now.Add(p);
				nowSet.Add(p);
			}
			entries.Clear();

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
			Rigidbody body = to.AttachedBody();
			if (body != null && !ReferenceEquals(body.gameObject, go) && body.gameObject.activeInHierarchy)
				EngineHost.SendMessageToObject(body.gameObject, message, other);
		}
	}
}
