// Stand-in of the Unity engine (UnityEngine) for Kingdom Crossing: plain, host-driven; not Unity.
// Instantiate as Unity does it: a deep copy of the object with its children and components.
// Serialized fields (public or [SerializeField], of a type Unity serializes) are copied; lists and
// arrays become new collections; references to objects inside the copied hierarchy point to the
// copies, others stay. Private fields start from the class's initializers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, FieldInfo[]> copyFields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> defaultFields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject;
			Component srcComponent = original as Component;
			if (srcComponent != null)
				srcRoot = srcComponent.gameObject;
			if (srcRoot == null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			List<GameObject> created = new List<GameObject>();
			GameObject root = CopyObject(srcRoot, null, map, sources, created);
			root.name = srcRoot.name + "(Clone)";
			root._transform.localPosition = position;
			root._transform.localRotation = rotation;
			for (int i = 0; i < sources.Count; i++)
				CopyFields(sources[i], map[sources[i]], map);
			if (!EngineHost.Building)
				EngineHost.AwakeNew(created);
			return srcComponent != null ? (Object)map[srcComponent] : root;
		}

		static GameObject CopyObject(GameObject src, Transform parentCopy, Dictionary<object, object> map, List<Component> sources, List<GameObject> created)
		{
			GameObject go = new GameObject(src.name);
			go.activeSelfFlag = src.activeSelfFlag;
			go.tag = src.tag;
			go.layer = src.layer;
			go.isStatic = src.isStatic;
			map[src] = go;
			map[src._transform] = go._transform;
			Transform t = go._transform;
			t.localPosition = src._transform.localPosition;
			t.localRotation = src._transform.localRotation;
			t.localScale = src._transform.localScale;
			if (parentCopy != null)
			{
				t._parent = parentCopy;
				parentCopy.children.Add(t);
			}
			created.Add(go);
			for (int i = 0; i < src.components.Count; i++)
			{
				Component sc = src.components[i];
				if (sc.isDestroyed || sc is Transform)
					continue;
				Component c = (Component)Activator.CreateInstance(sc.GetType(), true);
				EngineHost.AttachQuiet(go, c);
				map[sc] = c;
				sources.Add(sc);
			}
			List<Transform> children = src._transform.children;
			for (int i = 0; i < children.Count; i++)
				CopyObject(children[i]._go, t, map, sources, created);
			return go;
		}

		// Engine parts of this stand-in (colliders, audio sources...) copy all their state; scripts
		// copy what Unity serializes.
		static bool IsEnginePart(Type type)
		{
			return type.Assembly == typeof(Object).Assembly && !typeof(MonoBehaviour).IsAssignableFrom(type);
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			FieldInfo[] fields = FieldsToCopy(src.GetType());
			for (int i = 0; i < fields.Length; i++)
				fields[i].SetValue(dst, CopyValue(fields[i].GetValue(src), map, 0));
		}

		static FieldInfo[] FieldsToCopy(Type type)
		{
			FieldInfo[] found;
			if (copyFields.TryGetValue(type, out found))
				return found;
			bool engine = IsEnginePart(type);
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (IsSerializedField(f, engine) && IsSerializableType(f.FieldType))
						list.Add(f);
			found = list.ToArray();
			copyFields[type] = found;
			return found;
		}

		static bool IsSerializedField(FieldInfo f, bool anyAccess)
		{
			if (f.IsLiteral || f.IsInitOnly || f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			return anyAccess || f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		// The field types Unity serializes: primitives, enums, strings, engine objects, structs,
		// one-dimensional arrays and List<T> of those, and [Serializable] classes of the game.
		static bool IsSerializableType(Type t)
		{
			// Any struct passes here and is copied by value, while Unity's serializer keeps a
			// custom struct only when it is marked [Serializable].
			if (t.IsValueType || t == typeof(string))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(t.GetGenericArguments()[0]);
			return IsSerializableClass(t);
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				object copy;
				return map.TryGetValue(o, out copy) ? copy : o;
			}
			Type t = value.GetType();
			if (t.IsValueType || t == typeof(string))
				return value;
			if (t.IsArray)
			{
				Array a = (Array)value;
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList nl = (IList)Activator.CreateInstance(t);
				for (int i = 0; i < list.Count; i++)
					nl.Add(CopyValue(list[i], map, depth));
				return nl;
			}
			if (IsSerializableClass(t))
			{
				if (depth >= 7)
					return null;                // Unity's serialization depth limit
				object copy = NewInstance(t);
				FieldInfo[] fields = FieldsToCopy(t);
				for (int i = 0; i < fields.Length; i++)
					fields[i].SetValue(copy, CopyValue(fields[i].GetValue(value), map, depth + 1));
				return copy;
			}
			return value;
		}

		static object NewInstance(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		// A script's serialized List<T>, array and string fields that are null when it is added
		// start empty, as Unity's serializer makes them.
		internal static void InitSerializedDefaults(Component c)
		{
			if (!(c is MonoBehaviour))
				return;
			Type type = c.GetType();
			FieldInfo[] fields;
			if (!defaultFields.TryGetValue(type, out fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				foreach (FieldInfo f in FieldsToCopy(type))
				{
					Type ft = f.FieldType;
					if (ft == typeof(string) || ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
						list.Add(f);
				}
				fields = list.ToArray();
				defaultFields[type] = fields;
			}
			for (int i = 0; i < fields.Length; i++)
			{
				FieldInfo f = fields[i];
				if (f.GetValue(c) != null)
					continue;
				Type ft = f.FieldType;
				if (ft == typeof(string))
					f.SetValue(c, "");
				else if (ft.IsArray)
					f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else
					f.SetValue(c, Activator.CreateInstance(ft));
			}
		}
	}
}
