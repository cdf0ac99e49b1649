// Replacement of the HOTween tween library (Holoville.HOTween, by Daniele Giardini) for Kingdom Crossing,
// written from the game's calls only: HOTween.To/Shake/Kill/Complete/Pause/Play/IsTweening/Init/
// DisableOverwriteManager, TweenParms (Prop, Ease, Loops, Delay, Id, IntId, OnComplete, OnStepComplete),
// EaseType, LoopType, TweenDelegate.TweenCallback. Not HOTween's code; it behaves as HOTween does for
// these calls: it animates the named field or property of any target (found by reflection; float,
// Vector3, Quaternion, Color) over the engine's simulated time, driven by the Update of a hidden
// component on an object kept across scene loads, and calls back.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween.Plugins
{
	// The game imports this namespace but uses nothing from it; this type only keeps the namespace in the assembly.
	internal static class PluginsNamespace
	{
	}
}

namespace Holoville.HOTween
{
	// Only the curves the game names, plus EaseOutQuad, HOTween's default.
	public enum EaseType
	{
		Linear,
		EaseInSine,
		EaseOutSine,
		EaseInOutSine,
		EaseOutQuad,
		EaseInExpo,
		EaseOutBack,
		EaseInOutBack,
		EaseInBounce,
		EaseInOutBounce,
		EaseInElastic,
		EaseInOutElastic
	}

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	// Returned by To/Shake; the game never uses it.
	public class Tweener
	{
		internal Tweener()
		{
		}
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal string id = "";
		internal int intId = -1;
		internal TweenDelegate.TweenCallback onComplete;
		internal TweenDelegate.TweenCallback onStepComplete;

		public TweenParms Prop(string p_propName, object p_endVal)
		{
			props.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			easeType = p_easeType;
			return this;
		}

		public TweenParms Delay(float p_delay)
		{
			delay = p_delay;
			return this;
		}

		// p_loops passes; -1 (any negative) forever.
		public TweenParms Loops(int p_loops, LoopType p_loopType)
		{
			loops = p_loops;
			loopType = p_loopType;
			return this;
		}

		public TweenParms Id(string p_id)
		{
			id = p_id;
			return this;
		}

		public TweenParms IntId(int p_intId)
		{
			intId = p_intId;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = p_function;
			return this;
		}

		public TweenParms OnStepComplete(TweenDelegate.TweenCallback p_function)
		{
			onStepComplete = p_function;
			return this;
		}
	}

	public static class HOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static readonly List<Tween> pendingCompletes = new List<Tween>();
		static GameObject driverObject;
		static bool updating;

		// Accepted as HOTween takes them: one permanent instance is always used; no overwrite manager.
		public static void Init(bool p_permanentInstance, bool p_renameInstanceToCountTweens, bool p_allowOverwriteManager)
		{
			CheckDriver();
		}

		public static void DisableOverwriteManager()
		{
		}

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			return Add(p_target, p_duration, p_parms, false, 0f, 0f);
		}

		// HOTween's shake: the props go to their end values along an elastic curve of the given amplitude and
		// period (seconds), so they shake around the end value and settle there.
		public static Tweener Shake(object p_target, float p_duration, TweenParms p_parms, float p_shakeAmplitude, float p_shakePeriod)
		{
			return Add(p_target, p_duration, p_parms, true, p_shakeAmplitude, p_shakePeriod);
		}

		// Removes the tweens with this id; no callbacks.
		public static int Kill(string p_id)
		{
			return KillWhere(t => t.parms.id == p_id);
		}

		public static int Kill(int p_intId)
		{
			return KillWhere(t => t.parms.intId == p_intId);
		}

		// Sends the tweens with this id to where their last pass ends and calls OnStepComplete and OnComplete.
		// As in HOTween, tweens that loop forever cannot be completed (they go on).
		public static int Complete(string p_id)
		{
			return CompleteWhere(t => t.parms.id == p_id);
		}

		public static int Complete(int p_intId)
		{
			return CompleteWhere(t => t.parms.intId == p_intId);
		}

		public static int Pause(string p_id)
		{
			return SetPaused(p_id, true);
		}

		public static int Play(string p_id)
		{
			return SetPaused(p_id, false);
		}

		// A tween with this id exists and is not paused (a tween waiting for its delay counts).
		public static bool IsTweening(string p_id)
		{
			CheckDriver();
			foreach (Tween t in tweens) {
				if (!t.paused && t.parms.id == p_id && t.TargetAlive()) {
					return true;
				}
			}
			return false;
		}

		static Tweener Add(object p_target, float p_duration, TweenParms p_parms, bool shake, float amplitude, float period)
		{
			CheckDriver();
			Tween t = new Tween(p_target, p_duration, p_parms ?? new TweenParms(), shake, amplitude, period);
			if (t.props.Count == 0) {
				// HOTween makes no tween when no prop is valid (and so never calls back).
				return null;
			}
			if (driverObject == null) {
				driverObject = new GameObject("HOTween");
				driverObject.AddComponent<HOTweenDriver>();
				UnityEngine.Object.DontDestroyOnLoad(driverObject);
			}
			tweens.Add(t);
			return new Tweener();
		}

		// The engine destroyed the driver object (EngineHost.Reset destroys everything): forget every tween.
		static void CheckDriver()
		{
			if (!ReferenceEquals(driverObject, null) && driverObject == null) {
				driverObject = null;
				tweens.Clear();
				pendingCompletes.Clear();
			}
		}

		static int KillWhere(Predicate<Tween> match)
		{
			CheckDriver();
			int n = 0;
			foreach (Tween t in tweens.ToArray()) {
				if (match(t)) {
					Remove(t);
					n++;
				}
			}
			return n;
		}

		static int CompleteWhere(Predicate<Tween> match)
		{
			CheckDriver();
			int n = 0;
			foreach (Tween t in tweens.ToArray()) {
				if (!match(t) || t.parms.loops < 0 || !Usable(t)) {
					continue;
				}
				t.EnsureStarted();
				t.Finish();
				n++;
			}
			return n;
		}

		static int SetPaused(string p_id, bool paused)
		{
			CheckDriver();
			int n = 0;
			foreach (Tween t in tweens) {
				if (t.parms.id == p_id) {
					t.paused = paused;
					n++;
				}
			}
			return n;
		}

		internal static void Remove(Tween t)
		{
			t.dead = true;
			tweens.Remove(t);
		}

		// A tween of a snapshot still to run: not killed since the snapshot, and its target not destroyed
		// (a tween whose target is gone is removed).
		static bool Usable(Tween t)
		{
			if (t.dead) {
				return false;
			}
			if (!t.TargetAlive()) {
				Remove(t);
				return false;
			}
			return true;
		}

		// HOTween calls OnComplete after it has updated every tween of the frame.
		internal static void CallOnComplete(Tween t)
		{
			if (updating) {
				pendingCompletes.Add(t);
			} else {
				RunOnComplete(t);
			}
		}

		static void RunOnComplete(Tween t)
		{
			if (t.parms.onComplete != null) {
				t.parms.onComplete();
			}
		}

		internal static void Update(float dt)
		{
			updating = true;
			try {
				// A callback may start or kill tweens: run over a copy.
				foreach (Tween t in tweens.ToArray()) {
					if (Usable(t) && !t.paused) {
						t.Advance(dt);
					}
				}
			} finally {
				updating = false;
			}
			while (pendingCompletes.Count > 0) {
				Tween t = pendingCompletes[0];
				pendingCompletes.RemoveAt(0);
				RunOnComplete(t);
			}
		}
	}

	// The hidden component that drives every tween with the engine's frame time.
	internal sealed class HOTweenDriver : MonoBehaviour
	{
		void Update()
		{
			HOTween.Update(Time.deltaTime);
		}
	}

	internal sealed class Tween
	{
		internal readonly object target;
		internal readonly float duration;
		internal readonly TweenParms parms;
		internal readonly List<TweenProp> props = new List<TweenProp>();
		readonly bool shake;
		readonly float shakeAmplitude;
		readonly float shakePeriod;
		bool started;
		internal bool paused;
		internal bool dead;
		float delayLeft;
		double elapsed;
		int passesDone;

		internal Tween(object p_target, float p_duration, TweenParms p_parms, bool p_shake, float amplitude, float period)
		{
			target = p_target;
			duration = p_duration;
			parms = p_parms;
			shake = p_shake;
			shakeAmplitude = amplitude;
			shakePeriod = period;
			delayLeft = p_parms.delay;
			if (p_target == null) {
				Debug.LogWarning("HOTween: tween target is null");
				return;
			}
			foreach (KeyValuePair<string, object> kv in p_parms.props) {
				TweenProp prop = TweenProp.Make(p_target, kv.Key, kv.Value);
				if (prop != null) {
					props.Add(prop);
				}
			}
		}

		// Not an engine object, or one not destroyed (destroying a GameObject destroys its components).
		internal bool TargetAlive()
		{
			return !(target is UnityEngine.Object o) || !UnityEngine.Object.IsNull(o);
		}

		internal void EnsureStarted()
		{
			if (started) {
				return;
			}
			started = true;
			foreach (TweenProp p in props) {
				p.Startup(target);
			}
		}

		internal void Advance(float dt)
		{
			if (delayLeft > 0f) {
				delayLeft -= dt;
				if (delayLeft > 0f) {
					return;
				}
				dt = -delayLeft;
				delayLeft = 0f;
			}
			EnsureStarted();
			elapsed += dt;
			int loops = parms.loops;
			if (loops > 0 && (duration <= 0f || elapsed >= (double)duration * loops)) {
				// Passes skipped by a long frame still report their end, then the last one completes.
				if (ReportPassesUpTo(loops - 1)) {
					Finish();
				}
				return;
			}
			if (duration <= 0f) {
				Apply(1f, true, false);
				return;
			}
			int pass = (int)(elapsed / duration);
			float t = (float)(elapsed - (double)pass * duration);
			if (parms.loopType == LoopType.Yoyo && (pass & 1) == 1) {
				t = duration - t;
			}
			Apply(t, false, false);
			if (!ReportPassesUpTo(pass)) {
				return;
			}
			if (loops < 0 && pass >= 2) {
				// Forever: keep the clock small (an even number of passes keeps the yoyo direction).
				int drop = pass & ~1;
				elapsed -= (double)drop * duration;
				passesDone -= drop;
			}
		}

		// Where the last pass ends (the start value after an even number of yoyo passes), then the callbacks.
		internal void Finish()
		{
			bool backAtStart = parms.loopType == LoopType.Yoyo && parms.loops > 0 && (parms.loops & 1) == 0;
			Apply(0f, !backAtStart, backAtStart);
			HOTween.Remove(this);
			StepComplete();
			HOTween.CallOnComplete(this);
		}

		// OnStepComplete for each pass ended up to pass upTo; false when a callback killed the tween.
		bool ReportPassesUpTo(int upTo)
		{
			while (passesDone < upTo) {
				passesDone++;
				StepComplete();
				if (dead) {
					return false;
				}
			}
			return true;
		}

		void StepComplete()
		{
			if (parms.onStepComplete != null) {
				parms.onStepComplete();
			}
		}

		void Apply(float t, bool atEnd, bool atStart)
		{
			float f;
			if (atEnd || (duration > 0f && t >= duration)) {
				atEnd = true;
				f = 1f;
			} else if (atStart || t <= 0f) {
				atStart = true;
				f = 0f;
			} else if (shake) {
				f = Easing.OutElastic(t, duration, shakeAmplitude, shakePeriod);
			} else {
				f = Easing.Evaluate(parms.easeType, t, duration);
			}
			foreach (TweenProp p in props) {
				p.Set(target, f, atEnd, atStart);
			}
		}
	}

	// One animated field or property of the target.
	internal sealed class TweenProp
	{
		enum Kind { Float, Vector3, Quaternion, Color }

		readonly PropertyInfo property;
		readonly FieldInfo field;
		readonly Kind kind;
		readonly object endRaw;
		float startF, endF;
		Vector3 startV, endV;
		Quaternion startQ;
		Vector3 startEuler, changeEuler;
		Color startC, endC;

		TweenProp(PropertyInfo p_property, FieldInfo p_field, Kind p_kind, object p_end)
		{
			property = p_property;
			field = p_field;
			kind = p_kind;
			endRaw = p_end;
		}

		internal static TweenProp Make(object target, string propName, object endVal)
		{
			PropertyInfo property = null;
			FieldInfo field = null;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type type = target.GetType(); type != null && property == null && field == null; type = type.BaseType) {
				PropertyInfo pi = type.GetProperty(propName, flags);
				if (pi != null && pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Length == 0) {
					property = pi;
				} else {
					field = type.GetField(propName, flags);
				}
			}
			if (property == null && field == null) {
				Debug.LogWarning("HOTween: " + target.GetType().Name + " has no field or property \"" + propName + "\" to tween");
				return null;
			}
			Type valueType = property != null ? property.PropertyType : field.FieldType;
			Kind kind;
			bool fits;
			if (valueType == typeof(float)) {
				kind = Kind.Float;
				fits = endVal is IConvertible;
			} else if (valueType == typeof(Vector3)) {
				kind = Kind.Vector3;
				fits = endVal is Vector3;
			} else if (valueType == typeof(Quaternion)) {
				kind = Kind.Quaternion;
				fits = endVal is Quaternion || endVal is Vector3;
			} else if (valueType == typeof(Color)) {
				kind = Kind.Color;
				fits = endVal is Color;
			} else {
				Debug.LogWarning("HOTween: cannot tween \"" + propName + "\" of type " + valueType.Name);
				return null;
			}
			if (!fits) {
				Debug.LogWarning("HOTween: end value " + endVal + " does not fit \"" + propName + "\" (" + valueType.Name + ")");
				return null;
			}
			return new TweenProp(property, field, kind, endVal);
		}

		object Get(object target)
		{
			return property != null ? property.GetValue(target, null) : field.GetValue(target);
		}

		void SetValue(object target, object value)
		{
			if (property != null) {
				property.SetValue(target, value, null);
			} else {
				field.SetValue(target, value);
			}
		}

		// Start values are read when the tween starts (after its delay).
		internal void Startup(object target)
		{
			switch (kind) {
			case Kind.Float:
				startF = (float)Get(target);
				endF = Convert.ToSingle(endRaw);
				break;
			case Kind.Vector3:
				startV = (Vector3)Get(target);
				endV = (Vector3)endRaw;
				break;
			case Kind.Color:
				startC = (Color)Get(target);
				endC = (Color)endRaw;
				break;
			case Kind.Quaternion:
				// As HOTween: rotations go through Euler angles (a Vector3 end value is Euler angles),
				// each axis the short way round.
				startQ = (Quaternion)Get(target);
				startEuler = startQ.eulerAngles;
				Vector3 ev = endRaw is Quaternion ? ((Quaternion)endRaw).eulerAngles : (Vector3)endRaw;
				changeEuler = new Vector3(ShortAngle(ev.x, startEuler.x), ShortAngle(ev.y, startEuler.y), ShortAngle(ev.z, startEuler.z));
				break;
			}
		}

		static float ShortAngle(float end, float start)
		{
			if (end > 360f) {
				end %= 360f;
			}
			float change = end - start;
			float abs = change > 0f ? change : -change;
			if (abs > 180f) {
				change = change > 0f ? -(360f - abs) : 360f - abs;
			}
			return change;
		}

		internal void Set(object target, float f, bool atEnd, bool atStart)
		{
			switch (kind) {
			case Kind.Float:
				SetValue(target, atEnd ? endF : atStart ? startF : startF + (endF - startF) * f);
				break;
			case Kind.Vector3:
				SetValue(target, atEnd ? endV : atStart ? startV : new Vector3(
					startV.x + (endV.x - startV.x) * f,
					startV.y + (endV.y - startV.y) * f,
					startV.z + (endV.z - startV.z) * f));
				break;
			case Kind.Color:
				SetValue(target, atEnd ? endC : atStart ? startC : new Color(
					startC.r + (endC.r - startC.r) * f,
					startC.g + (endC.g - startC.g) * f,
					startC.b + (endC.b - startC.b) * f,
					startC.a + (endC.a - startC.a) * f));
				break;
			case Kind.Quaternion:
				if (atStart) {
					SetValue(target, startQ);
				} else if (atEnd && endRaw is Quaternion) {
					SetValue(target, (Quaternion)endRaw);
				} else {
					SetValue(target, Quaternion.Euler(new Vector3(
						startEuler.x + changeEuler.x * f,
						startEuler.y + changeEuler.y * f,
						startEuler.z + changeEuler.z * f)));
				}
				break;
			}
		}
	}

	// Robert Penner's easing equations as HOTween uses them, for a change from 0 to 1:
	// t = time into the pass, d = pass duration. Back overshoot and elastic amplitude are HOTween's
	// default 1.70158, elastic period HOTween's default (0 = a share of the duration).
	internal static class Easing
	{
		const float PI = (float)Math.PI;
		const float HALF_PI = PI * 0.5f;
		const float TWO_PI = PI * 2f;
		const float OVERSHOOT = 1.70158f;

		internal static float Evaluate(EaseType ease, float t, float d)
		{
			switch (ease) {
			case EaseType.Linear:
				return t / d;
			case EaseType.EaseInSine:
				return -MathF.Cos(t / d * HALF_PI) + 1f;
			case EaseType.EaseOutSine:
				return MathF.Sin(t / d * HALF_PI);
			case EaseType.EaseInOutSine:
				return -0.5f * (MathF.Cos(PI * t / d) - 1f);
			case EaseType.EaseInExpo:
				return t == 0f ? 0f : MathF.Pow(2f, 10f * (t / d - 1f));
			case EaseType.EaseOutBack:
				t = t / d - 1f;
				return t * t * ((OVERSHOOT + 1f) * t + OVERSHOOT) + 1f;
			case EaseType.EaseInOutBack: {
				float s = OVERSHOOT * 1.525f;
				t /= d * 0.5f;
				if (t < 1f) {
					return 0.5f * (t * t * ((s + 1f) * t - s));
				}
				t -= 2f;
				return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
			}
			case EaseType.EaseInBounce:
				return InBounce(t, d);
			case EaseType.EaseInOutBounce:
				if (t < d * 0.5f) {
					return InBounce(t * 2f, d) * 0.5f;
				}
				return OutBounce(t * 2f - d, d) * 0.5f + 0.5f;
			case EaseType.EaseInElastic:
				return InElastic(t, d, OVERSHOOT, 0f);
			case EaseType.EaseInOutElastic:
				return InOutElastic(t, d, OVERSHOOT, 0f);
			default: // EaseOutQuad
				t /= d;
				return -t * (t - 2f);
			}
		}

		static float OutBounce(float t, float d)
		{
			t /= d;
			if (t < 1f / 2.75f) {
				return 7.5625f * t * t;
			}
			if (t < 2f / 2.75f) {
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f) {
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}

		static float InBounce(float t, float d)
		{
			return 1f - OutBounce(d - t, d);
		}

		static float ElasticPhase(float a, float p)
		{
			return a < 1f ? p / 4f : p / TWO_PI * MathF.Asin(1f / a);
		}

		static float InElastic(float t, float d, float a, float p)
		{
			if (t == 0f) {
				return 0f;
			}
			t /= d;
			if (t == 1f) {
				return 1f;
			}
			if (p == 0f) {
				p = d * 0.3f;
			}
			float s = ElasticPhase(a, p);
			if (a < 1f) {
				a = 1f;
			}
			t -= 1f;
			return -(a * MathF.Pow(2f, 10f * t) * MathF.Sin((t * d - s) * TWO_PI / p));
		}

		internal static float OutElastic(float t, float d, float a, float p)
		{
			if (t == 0f) {
				return 0f;
			}
			t /= d;
			if (t == 1f) {
				return 1f;
			}
			if (p == 0f) {
				p = d * 0.3f;
			}
			float s = ElasticPhase(a, p);
			if (a < 1f) {
				a = 1f;
			}
			return a * MathF.Pow(2f, -10f * t) * MathF.Sin((t * d - s) * TWO_PI / p) + 1f;
		}

		static float InOutElastic(float t, float d, float a, float p)
		{
			if (t == 0f) {
				return 0f;
			}
			t /= d * 0.5f;
			if (t == 2f) {
				return 1f;
			}
			if (p == 0f) {
				p = d * (0.3f * 1.5f);
			}
			float s = ElasticPhase(a, p);
			if (a < 1f) {
				a = 1f;
			}
			t -= 1f;
			if (t < 0f) {
				return -0.5f * (a * MathF.Pow(2f, 10f * t) * MathF.Sin((t * d - s) * TWO_PI / p));
			}
			return a * MathF.Pow(2f, -10f * t) * MathF.Sin((t * d - s) * TWO_PI / p) * 0.5f + 1f;
		}
	}
}
