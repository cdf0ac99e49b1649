// Stand-in of the Unity engine (UnityEngine) for Kingdom Crossing: plain, host-driven; not Unity.
// Messages: Unity calls script methods by name (Awake, Update, SendMessage...). Methods of any
// access level are found, private ones of base classes included; an overridden or hidden method
// is called once (the most derived). Lookups are cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal sealed class TypeMessages
		{
			internal readonly Type type;
			internal readonly MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, OnGUI, OnDisable, OnDestroy;
			readonly Dictionary<string, MethodInfo[]> byName = new Dictionary<string, MethodInfo[]>();
			readonly Dictionary<MethodInfo, Type[]> parameterTypes = new Dictionary<MethodInfo, Type[]>();

			internal TypeMessages(Type type)
			{
				this.type = type;
				Awake = NoArg("Awake");
				OnEnable = NoArg("OnEnable");
				Start = NoArg("Start");
				Update = NoArg("Update");
				FixedUpdate = NoArg("FixedUpdate");
				OnGUI = NoArg("OnGUI");
				OnDisable = NoArg("OnDisable");
				OnDestroy = NoArg("OnDestroy");
			}

			// The method of that name with no parameter, or null.
			internal MethodInfo NoArg(string name)
			{
				MethodInfo[] all = Named(name);
				for (int i = 0; i < all.Length; i++)
					if (Parameters(all[i]).Length == 0)
						return all[i];
				return null;
			}

			// The parameter types of a method Named found (looked up once, not at every message).
			internal Type[] Parameters(MethodInfo m)
			{
				return parameterTypes[m];
			}

			// Every method of that name, the most derived one per parameter list.
			internal MethodInfo[] Named(string name)
			{
				MethodInfo[] found;
				if (byName.TryGetValue(name, out found))
					return found;
				List<MethodInfo> list = new List<MethodInfo>();
				List<string> signatures = new List<string>();
				for (Type t = type; t != null && IsScriptType(t); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(Declared))
					{
						if (m.Name != name || m.IsGenericMethodDefinition)
							continue;
						Type[] types = Array.ConvertAll(m.GetParameters(), p => p.ParameterType);
						string sig = Signature(types);
						if (signatures.Contains(sig))
							continue;
						signatures.Add(sig);
						list.Add(m);
						parameterTypes[m] = types;
					}
				}
				found = list.ToArray();
				byName[name] = found;
				return found;
			}

			static string Signature(Type[] types)
			{
				string s = "";
				for (int i = 0; i < types.Length; i++)
					s += types[i].FullName + ";";
				return s;
			}
		}

		// The engine's own base classes hold no messages.
		static bool IsScriptType(Type t)
		{
			return t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object);
		}

		const int MaxDepth = 100;
		static int depth;

		static readonly Dictionary<Type, TypeMessages> cache = new Dictionary<Type, TypeMessages>();

		internal static TypeMessages For(Type type)
		{
			TypeMessages tm;
			if (!cache.TryGetValue(type, out tm))
			{
				tm = new TypeMessages(type);
				cache[type] = tm;
			}
			return tm;
		}

		// Calls a message (nothing when m is null); an exception is logged (as Unity does) and
		// the frame goes on. A method that returns an IEnumerator runs as a coroutine.
		internal static void Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			if (m == null)
				return;
			// Messages that send themselves without end (a stack overflow in Unity, logged there)
			// are cut at a fixed depth: the error unwinds to the outermost message and is logged.
			if (depth >= MaxDepth)
				throw new InsufficientExecutionStackException("Stack overflow: messages nested " + MaxDepth + " deep (" + target.GetType().Name + "." + m.Name + ")");
			object result;
			depth++;
			try
			{
				result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (InsufficientExecutionStackException) when (depth > 1)
			{
				throw;
			}
			catch (Exception e)
			{
				EngineHost.ReportException(e, target.GetType().Name + "." + m.Name);
				return;
			}
			finally
			{
				depth--;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
				target.StartCoroutine(routine);
		}

		// SendMessage rules: a one-parameter method of a fitting type gets the value; a method
		// with no parameter is called without it; otherwise an error is logged. Returns whether
		// the component has a method of that name.
		internal static bool Deliver(MonoBehaviour mb, string method, object value, bool hasValue)
		{
			TypeMessages tm = mb.messages;
			MethodInfo[] all = tm.Named(method);
			if (all.Length == 0)
				return false;
			MethodInfo noArg = null, oneArg = null;
			for (int i = 0; i < all.Length; i++)
			{
				Type[] ps = tm.Parameters(all[i]);
				if (ps.Length == 0)
				{
					if (noArg == null)
						noArg = all[i];
				}
				else if (ps.Length == 1 && hasValue && oneArg == null && Fits(ps[0], value))
					oneArg = all[i];
			}
			if (oneArg != null)
				Call(mb, oneArg, new object[] { value });
			else if (noArg != null)
				Call(mb, noArg, null);
			else
			{
				Type[] ps = tm.Parameters(all[0]);
				string what = hasValue && value != null
					? "with parameter of type " + value.GetType().Name + " but the function requires " + Describe(ps)
					: "with no parameters but the function requires " + Describe(ps);
				Debug.LogError("Failed to call function " + method + " of class " + mb.GetType().Name + "\nCalling function " + method + " " + what + ".");
			}
			return true;
		}

		static string Describe(Type[] ps)
		{
			if (ps.Length == 1)
				return ps[0].Name;
			return ps.Length + " parameters";
		}

		static bool Fits(Type parameterType, object value)
		{
			if (value == null)
				return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
			return parameterType.IsInstanceOfType(value);
		}

		// GameObject.SendMessage: every MonoBehaviour of an active live object.
		internal static void Send(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (EngineHost.Live(go))
				received = DeliverToObject(go, method, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// GameObject.BroadcastMessage: the object and its active children, depth first.
		internal static void Broadcast(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (EngineHost.Live(go))
				received = BroadcastTo(go, method, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + method + " has no receiver!");
		}

		static bool BroadcastTo(GameObject go, string method, object value, bool hasValue)
		{
			bool received = DeliverToObject(go, method, value, hasValue);
			Transform[] children = go._transform.children.ToArray();
			for (int i = 0; i < children.Length; i++)
			{
				GameObject child = children[i]._go;
				if (!child.isDestroyed && child.activeSelfFlag)
					received |= BroadcastTo(child, method, value, hasValue);
			}
			return received;
		}

		internal static bool DeliverToObject(GameObject go, string method, object value, bool hasValue)
		{
			bool received = false;
			Component[] comps = go.components.ToArray();
			for (int i = 0; i < comps.Length; i++)
			{
				MonoBehaviour mb = comps[i] as MonoBehaviour;
				if (mb == null || mb.isDestroyed)
					continue;
				received |= Deliver(mb, method, value, hasValue);
			}
			return received;
		}
	}
}
