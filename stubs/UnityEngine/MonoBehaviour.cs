// Stand-in of the Unity engine (UnityEngine) for Kingdom Crossing: plain, host-driven; not Unity.
// MonoBehaviour: the base of the game's scripts: coroutines, Invoke, print. The engine's frame
// (EngineHost) resumes coroutines and runs due invokes.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// The engine's state of this behaviour, not serialized (Instantiate does not copy it).
		[System.NonSerialized]
		internal readonly Messages.TypeMessages messages;
		[System.NonSerialized]
		internal bool awoken;
		[System.NonSerialized]
		internal bool started;

		public MonoBehaviour()
		{
			messages = Messages.For(GetType());
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine, null);
		}

		// Runs the IEnumerator method of that name (any access level); only this form can be
		// stopped with StopCoroutine(string).
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo chosen = messages.NoArg(methodName);
			if (chosen == null || !typeof(IEnumerator).IsAssignableFrom(chosen.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!EngineHost.CanRunCoroutine(this))
				return null;
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)chosen.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch (System.Exception e)
			{
				EngineHost.ReportException(e, GetType().Name + "." + methodName);
				return null;
			}
			return EngineHost.StartCoroutine(this, routine, methodName);
		}

		// Stops the coroutines of this behaviour started by that name (not those started with an IEnumerator).
		public void StopCoroutine(string methodName)
		{
			EngineHost.StopCoroutines(this, methodName, null);
		}

		// Stops the coroutine running that very IEnumerator instance.
		public void StopCoroutine(IEnumerator routine)
		{
			if (routine != null)
				EngineHost.StopCoroutines(this, null, routine);
		}

		public void StopAllCoroutines()
		{
			EngineHost.StopCoroutines(this, null, null);
		}

		// Calls the method (no parameter, any access level) after `time` seconds of game time.
		public void Invoke(string methodName, float time)
		{
			EngineHost.AddInvoke(this, methodName, time);
		}
	}

	public class YieldInstruction
	{
	}

	// A running coroutine; yielding it waits until it ends.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int waitKind;          // WaitNextFrame, WaitSeconds, WaitFixed, WaitEndOfFrame, WaitCoroutine
		internal int yieldFrame;
		internal long yieldStep;
		internal float resumeTime;
		internal Coroutine waitFor;

		internal const int WaitNextFrame = 0, WaitSeconds = 1, WaitFixed = 2, WaitEndOfFrame = 3, WaitCoroutine = 4;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
