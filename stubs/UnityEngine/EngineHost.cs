// Stand-in of the Unity engine (UnityEngine) for Kingdom Crossing: plain, host-driven; not Unity.
// EngineHost is not a Unity API: it is the handle the host (host/, tests/) uses to play Unity's
// part: build scenes and prefabs, run frames, feed input, and read what the game did.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		// ---- object tables ----
		static readonly List<GameObject> objects = new List<GameObject>();             // creation order (templates too)
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly HashSet<Object> destroySet = new HashSet<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly Dictionary<int, string> layers = new Dictionary<int, string>();
		static readonly List<string> openedUrls = new List<string>();
		static List<string> guiLabels = new List<string>();
		static List<string> guiDrawing;

		static bool building;
		static string pendingLevel;
		static long step;
		static string prefsFile;

		sealed class InvokeEntry
		{
			internal MonoBehaviour target;
			internal string method;
			internal float due;
			internal int frame;
		}

		static EngineHost()
		{
			Reset();
		}

		// ================= the host API =================

		// Destroys every object (DontDestroyOnLoad ones too, without messages), forgets scenes,
		// prefabs and layers, and puts time, input, records (NativeToolkit.Shown and the store's
		// purchases too), Random, screen and platform back.
		public static void Reset()
		{
			for (int i = 0; i < objects.Count; i++)
				MarkDestroyed(objects[i]);
			objects.Clear();
			behaviours.Clear();
			startQueue.Clear();
			destroyQueue.Clear();
			destroySet.Clear();
			coroutines.Clear();
			invokes.Clear();
			scenes.Clear();
			prefabs.Clear();
			ResetLayers();
			openedUrls.Clear();
			guiLabels = new List<string>();
			guiDrawing = null;
			building = false;
			pendingLevel = null;
			CurrentScene = null;
			QuitCalled = false;
			FrameStep = 1f / 60f;
			Time.Reset(FrameStep);
			Input.Reset();
			Random.seed = 0;
			PlayerPrefs.Load(PrefsFile);
			Platform = RuntimePlatform.Android;
			IsEditor = false;
			SetScreen(1080, 1920);
			NativeToolkit.Clear();
			KingdomStore.Clear();
		}

		// The PlayerPrefs file; default: env KINGDOM_PREFS, else "kingdom.prefs" in the working folder.
		// Setting it loads the prefs saved there.
		public static string PrefsFile
		{
			get
			{
				if (prefsFile != null)
					return prefsFile;
				string env = Environment.GetEnvironmentVariable("KINGDOM_PREFS");
				return string.IsNullOrEmpty(env) ? "kingdom.prefs" : env;
			}
			set
			{
				prefsFile = value;
				PlayerPrefs.Load(PrefsFile);
			}
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void RegisterLayer(int layer, string name)
		{
			layers[layer] = name;
		}

		// What Resources.Load(path) returns.
		public static void RegisterPrefab(string resourcesPath, Object prefab)
		{
			prefabs[resourcesPath] = prefab;
		}

		// A template root: no messages, not found by Find*, in no scene, kept by scene loads.
		// Objects parented under it become templates too.
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isTemplate = true;
			return go;
		}

		// Unloads the scene (as LoadLevel does) and builds the registered one now; then Awake and
		// OnEnable in creation order. Start comes before the first Update of the next frame.
		public static void LoadScene(string name)
		{
			if (name == null || !scenes.ContainsKey(name))
				throw new ArgumentException("Scene '" + name + "' is not registered (EngineHost.RegisterScene).");
			DoLoad(name);
		}

		public static string CurrentScene { get; private set; }

		public static float FrameStep { get; set; }

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		// ceil(s / FrameStep) frames.
		public static void Seconds(float s)
		{
			int n = (int)Math.Ceiling(s / FrameStep - 1e-4);
			Frames(n);
		}

		// One touch seen by the next frame that has none queued before it.
		public static void Touch(Vector2 screenPos, TouchPhase phase)
		{
			Input.QueueTouch(screenPos, phase);
		}

		// Next frame: mousePosition, GetMouseButtonDown(0) / GetMouseButtonUp(0).
		public static void Mouse(Vector2 screenPos, bool down, bool up)
		{
			Input.QueueMouse(screenPos, down, up);
		}

		// Next frame: GetKeyDown(key) and anyKeyDown; the frame after: GetKeyUp(key).
		public static void Key(KeyCode key)
		{
			Input.QueueKey(key);
		}

		public static RuntimePlatform Platform { get; set; }

		public static bool IsEditor { get; set; }

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static bool QuitCalled { get; internal set; }

		public static List<string> OpenedUrls
		{
			get { return openedUrls; }
		}

		// GUI.Label texts drawn in the last frame's OnGUI.
		public static List<string> GuiLabels
		{
			get { return guiLabels; }
		}

		// Every live (not template, not destroyed) object, in creation order.
		public static IEnumerable<GameObject> LiveObjects
		{
			get
			{
				for (int i = 0; i < objects.Count; i++)
				{
					GameObject go = objects[i];
					if (!go.isDestroyed && !go.isTemplate)
						yield return go;
				}
			}
		}

		// The live objects that are active in the hierarchy, in creation order.
		internal static IEnumerable<GameObject> ActiveObjects
		{
			get { return LiveObjects.Where(go => go.activeInHierarchy); }
		}

		// ================= the frame =================

		static void Frame()
		{
			Time.Advance(FrameStep);
			Input.NextFrame();
			RunStarts();
			// FixedUpdate, Physics.Step and the WaitForFixedUpdate resumes run exactly once per
			// frame here. Unity runs them zero or more times per frame, depending on
			// Time.fixedDeltaTime and the frame's time.
			RunMessage(1);                      // FixedUpdate
			try
			{
				Physics.Step();
			}
			catch (Exception e)
			{
				ReportException(e, "Physics.Step");
			}
			ResumeCoroutines(Coroutine.WaitFixed);
			RunMessage(2);                      // Update
			ResumeCoroutines(Coroutine.WaitNextFrame);
			RunInvokes();
			guiDrawing = new List<string>();
			RunMessage(3);                      // OnGUI
			guiLabels = guiDrawing;
			guiDrawing = null;
			ResumeCoroutines(Coroutine.WaitEndOfFrame);
			ProcessDestroys();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				DoLoad(level);
			}
			Compact();
		}

		static void RunStarts()
		{
			MonoBehaviour[] queued = startQueue.ToArray();
			startQueue.Clear();
			for (int i = 0; i < queued.Length; i++)
			{
				MonoBehaviour mb = queued[i];
				if (mb.isDestroyed || mb.started)
					continue;
				if (!mb.enabled || !Live(mb._go))
				{
					startQueue.Add(mb);         // starts once it is enabled and active
					continue;
				}
				mb.started = true;
				Messages.Call(mb, mb.messages.Start, null);
			}
		}

		static void RunMessage(int which)
		{
			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (mb.isDestroyed || !mb.started || !mb.enabled)
					continue;
				System.Reflection.MethodInfo m = which == 1 ? mb.messages.FixedUpdate : which == 2 ? mb.messages.Update : mb.messages.OnGUI;
				if (m == null)
					continue;
				if (!Live(mb._go))
					continue;
				Messages.Call(mb, m, null);
			}
		}

		internal static void GuiLabel(string text)
		{
			if (guiDrawing != null)
				guiDrawing.Add(text);
		}

		static void Compact()
		{
			objects.RemoveAll(o => o.isDestroyed);
			behaviours.RemoveAll(b => b.isDestroyed);
			coroutines.RemoveAll(c => c.done);
		}

		internal static void ReportException(Exception e, string where)
		{
			string text = e.GetType().Name + ": " + e.Message + " (in " + where + ")\n" + e.StackTrace;
			Console.WriteLine(text);
		}

		// ================= objects, components, activation =================

		internal static void RegisterObject(GameObject go)
		{
			objects.Add(go);
		}

		internal static bool Building
		{
			get { return building; }
		}

		// Adds a component; on a live active object outside a scene build it wakes at once.
		internal static void AttachComponent(GameObject go, Component c)
		{
			AttachQuiet(go, c);
			Cloner.InitSerializedDefaults(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !building && Live(go))
				Awaken(mb);
		}

		internal static void AttachQuiet(GameObject go, Component c)
		{
			c._go = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				behaviours.Add(mb);
		}

		static void Awaken(MonoBehaviour mb)
		{
			mb.awoken = true;
			startQueue.Add(mb);
			Messages.Call(mb, mb.messages.Awake, null);
			if (!mb.isDestroyed && mb.enabled && mb._go.activeInHierarchy)
				Messages.Call(mb, mb.messages.OnEnable, null);
		}

		// Wakes (Awake/OnEnable) every component not awake yet on active live objects.
		internal static void AwakeNew(IList<GameObject> list)
		{
			for (int i = 0; i < list.Count; i++)
				if (Live(list[i]))
					Activate(list[i], true);
		}

		internal static bool Live(GameObject go)
		{
			return !go.isDestroyed && !go.isTemplate && go.activeInHierarchy;
		}

		// Runs a change of active state or parent and sends OnEnable/OnDisable (and first Awake)
		// to the objects whose activeInHierarchy it changed.
		internal static void ChangeActive(GameObject go, Action change)
		{
			if (building)
			{
				change();
				return;
			}
			List<GameObject> subtree = new List<GameObject>();
			Collect(go, subtree);
			bool[] was = new bool[subtree.Count];
			for (int i = 0; i < subtree.Count; i++)
				was[i] = Live(subtree[i]);
			change();
			for (int i = 0; i < subtree.Count; i++)
				if (was[i] && !Live(subtree[i]))
					Deactivate(subtree[i]);
			for (int i = 0; i < subtree.Count; i++)
				if (!was[i] && Live(subtree[i]))
					Activate(subtree[i], false);
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			List<Transform> children = go._transform.children;
			for (int i = 0; i < children.Count; i++)
				Collect(children[i]._go, into);
		}

		// Awake (the first time) or OnEnable to the behaviours of a live object; wakeOnly: only
		// to the ones not awake yet.
		static void Activate(GameObject go, bool wakeOnly)
		{
			Component[] comps = go.components.ToArray();
			for (int i = 0; i < comps.Length; i++)
			{
				MonoBehaviour mb = comps[i] as MonoBehaviour;
				if (ReferenceEquals(mb, null) || mb.isDestroyed || !Live(go))
					continue;
				if (!mb.awoken)
					Awaken(mb);
				else if (!wakeOnly && mb.enabled)
					Messages.Call(mb, mb.messages.OnEnable, null);
			}
		}

		// OnDisable to enabled awake behaviours; every coroutine of the object stops.
		static void Deactivate(GameObject go)
		{
			Component[] comps = go.components.ToArray();
			for (int i = 0; i < comps.Length; i++)
			{
				MonoBehaviour mb = comps[i] as MonoBehaviour;
				if (ReferenceEquals(mb, null) || mb.isDestroyed)
					continue;
				StopCoroutines(mb, null, null);
				if (mb.awoken && mb.enabled)
					Messages.Call(mb, mb.messages.OnDisable, null);
			}
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (building || ReferenceEquals(mb, null) || mb.isDestroyed || !mb.awoken || mb._go == null || !Live(mb._go))
				return;
			Messages.Call(mb, value ? mb.messages.OnEnable : mb.messages.OnDisable, null);
		}

		internal static void MarkTemplate(GameObject go)
		{
			List<GameObject> subtree = new List<GameObject>();
			Collect(go, subtree);
			for (int i = 0; i < subtree.Count; i++)
				subtree[i].isTemplate = true;
		}

		// ================= destroy =================

		internal static void QueueDestroy(Object obj)
		{
			if (destroySet.Add(obj))
				destroyQueue.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queued = destroyQueue.ToArray();
				destroyQueue.Clear();
				destroySet.Clear();
				for (int i = 0; i < queued.Length; i++)
					DestroyNow(queued[i]);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.isDestroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (ReferenceEquals(c, null))
			{
				obj.isDestroyed = true;
				return;
			}
			if (c is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (!ReferenceEquals(mb, null))
			{
				StopCoroutines(mb, null, null);
				if (mb.awoken && mb.enabled && Live(mb._go))
					Messages.Call(mb, mb.messages.OnDisable, null);
				SendOnDestroy(mb);
			}
			c.isDestroyed = true;
			if (c._go != null)
				c._go.components.Remove(c);
		}

		// OnDisable (if it was active), OnDestroy (if awake), then the object and its children are gone.
		static void DestroyGameObject(GameObject go)
		{
			if (go.isDestroyed)
				return;
			List<GameObject> subtree = new List<GameObject>();
			Collect(go, subtree);
			for (int i = 0; i < subtree.Count; i++)
				if (Live(subtree[i]))
					Deactivate(subtree[i]);
			for (int i = 0; i < subtree.Count; i++)
			{
				Component[] comps = subtree[i].components.ToArray();
				for (int k = 0; k < comps.Length; k++)
				{
					MonoBehaviour mb = comps[k] as MonoBehaviour;
					if (!ReferenceEquals(mb, null) && !mb.isDestroyed)
					{
						StopCoroutines(mb, null, null);
						SendOnDestroy(mb);
					}
				}
			}
			Transform parent = go._transform._parent;
			if (parent != null)
				parent.children.Remove(go._transform);
			go._transform._parent = null;
			for (int i = 0; i < subtree.Count; i++)
				MarkDestroyed(subtree[i]);
		}

		// OnDestroy goes only to behaviours that had their Awake.
		static void SendOnDestroy(MonoBehaviour mb)
		{
			if (mb.awoken)
				Messages.Call(mb, mb.messages.OnDestroy, null);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.isDestroyed = true;
			for (int k = 0; k < go.components.Count; k++)
				go.components[k].isDestroyed = true;
		}

		// ================= scenes =================

		internal static void RequestLevel(string name)
		{
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.\nTo add a level to the build settings use the menu File->Build Settings...");
				return;
			}
			pendingLevel = name;
		}

		static void DoLoad(string name)
		{
			Action build = scenes[name];
			// Unload: every live object not kept by DontDestroyOnLoad is disabled and destroyed.
			List<GameObject> roots = new List<GameObject>();
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (!go.isDestroyed && !go.isTemplate && go._transform._parent == null && !go.dontDestroyOnLoad)
					roots.Add(go);
			}
			for (int i = 0; i < roots.Count; i++)
				DestroyGameObject(roots[i]);
			pendingLevel = null;
			CurrentScene = name;
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			AwakeNew(objects.ToArray());
		}

		internal static Object LoadResource(string path)
		{
			Object o;
			if (path != null && prefabs.TryGetValue(path, out o) && !Object.IsNull(o))
				return o;
			return null;
		}

		// ================= layers =================

		static void ResetLayers()
		{
			layers.Clear();
			layers[0] = "Default";
			layers[1] = "TransparentFX";
			layers[2] = "Ignore Raycast";
			layers[4] = "Water";
			layers[5] = "UI";
		}

		internal static int LayerFromName(string name)
		{
			foreach (KeyValuePair<int, string> kv in layers)
				if (kv.Value == name)
					return kv.Key;
			return -1;
		}

		// ================= messages for physics =================

		// Calls the method on every MonoBehaviour of the object (disabled ones too, as Unity
		// does for trigger messages); no error when there is none.
		internal static void SendMessageToObject(GameObject go, string method, object arg)
		{
			if (Object.IsNull(go) || go.isTemplate)
				return;
			Messages.DeliverToObject(go, method, arg, true);
		}

		// ================= coroutines and invokes =================

		internal static bool CanRunCoroutine(MonoBehaviour mb)
		{
			if (mb.isDestroyed || mb._go == null || !Live(mb._go))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return false;
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!CanRunCoroutine(mb))
				return null;
			Coroutine c = new Coroutine();
			c.owner = mb;
			c.routine = routine;
			c.methodName = methodName;
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				c.done = true;
				ReportException(e, c.owner.GetType().Name + " coroutine");
				return;
			}
			if (c.done)
				return;                         // stopped from inside
			if (!more)
			{
				c.done = true;
				return;
			}
			object y = c.routine.Current;
			c.yieldFrame = Time.frameCount;
			c.yieldStep = step;
			c.waitFor = null;
			if (y is WaitForSeconds)
			{
				c.waitKind = Coroutine.WaitSeconds;
				c.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
			}
			else if (y is WaitForFixedUpdate)
				c.waitKind = Coroutine.WaitFixed;
			else if (y is WaitForEndOfFrame)
				c.waitKind = Coroutine.WaitEndOfFrame;
			else if (y is Coroutine)
			{
				c.waitKind = Coroutine.WaitCoroutine;
				c.waitFor = (Coroutine)y;
			}
			else
				c.waitKind = Coroutine.WaitNextFrame;
		}

		// phase: WaitFixed (after physics), WaitNextFrame (after Update: null, seconds, coroutine), WaitEndOfFrame.
		static void ResumeCoroutines(int phase)
		{
			step++;
			long phaseStep = step;
			int frame = Time.frameCount;
			float now = Time.time;
			int n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine c = coroutines[i];
				if (c.done)
					continue;
				if (c.owner.isDestroyed)
				{
					c.done = true;
					continue;
				}
				bool due;
				switch (c.waitKind)
				{
					case Coroutine.WaitFixed:
						due = phase == Coroutine.WaitFixed && c.yieldStep < phaseStep;
						break;
					case Coroutine.WaitEndOfFrame:
						due = phase == Coroutine.WaitEndOfFrame && c.yieldStep < phaseStep;
						break;
					case Coroutine.WaitSeconds:
						due = phase == Coroutine.WaitNextFrame && c.yieldFrame < frame && now + 1e-5f >= c.resumeTime;
						break;
					case Coroutine.WaitCoroutine:
						due = phase == Coroutine.WaitNextFrame && c.yieldStep < phaseStep && (c.waitFor.done || c.waitFor.owner.isDestroyed);
						break;
					default:
						due = phase == Coroutine.WaitNextFrame && c.yieldFrame < frame;
						break;
				}
				if (due)
					Advance(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour mb, string methodName, IEnumerator routine)
		{
			for (int i = 0; i < coroutines.Count; i++)
			{
				Coroutine c = coroutines[i];
				if (c.done || !ReferenceEquals(c.owner, mb))
					continue;
				if (methodName != null && c.methodName != methodName)
					continue;
				if (routine != null && !ReferenceEquals(c.routine, routine))
					continue;
				c.done = true;
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
		{
			InvokeEntry e = new InvokeEntry();
			e.target = mb;
			e.method = method;
			e.due = Time.time + delay;
			e.frame = Time.frameCount;
			invokes.Add(e);
		}

		// Due invokes, earliest first; they run on disabled or inactive objects too, not on destroyed ones.
		static void RunInvokes()
		{
			if (invokes.Count == 0)
				return;
			float now = Time.time;
			int frame = Time.frameCount;
			Predicate<InvokeEntry> isDue = e => e.target.isDestroyed || (e.frame < frame && now + 1e-5f >= e.due);
			List<InvokeEntry> due = invokes.FindAll(isDue);
			invokes.RemoveAll(isDue);
			// Earliest first; equal times keep the order of the Invoke calls (OrderBy is stable).
			foreach (InvokeEntry e in due.OrderBy(d => d.due))
			{
				if (e.target.isDestroyed)
					continue;
				System.Reflection.MethodInfo m = e.target.messages.NoArg(e.method);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
					continue;
				}
				Messages.Call(e.target, m, null);
			}
		}
	}
}
