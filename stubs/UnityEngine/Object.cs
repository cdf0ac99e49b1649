// Stand-in of the Unity engine (UnityEngine) for Kingdom Crossing: plain, host-driven; not Unity.
// Object: the base of every engine object. A destroyed object compares equal to null and is
// false as a bool; Destroy takes effect at the end of the frame.
namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		[System.NonSerialized]
		internal bool isDestroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return _name;
		}

		internal virtual void SetName(string value)
		{
			_name = value;
		}

		// Removes the object at the end of the frame (a GameObject with its children and components).
		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
				return;
			EngineHost.QueueDestroy(obj);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		// Keeps the object's whole hierarchy (from its root) alive through scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go == null)
				return;
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		// A plain copy of an asset (material, clip...).
		internal Object CloneAsset()
		{
			return (Object)MemberwiseClone();
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.isDestroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}
}
