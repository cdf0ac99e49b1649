// Stand-in of NGUI for Kingdom Crossing: EventDelegate, a call of a named method on a MonoBehaviour (found by reflection,
// any access level) with the values of its parameters[]; used by UITweener.onFinished. As in NGUI, target and method
// name are serialized (kept by Instantiate); parameter values set in code are not. Not NGUI's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public class Parameter
	{
		public object value { get; set; }
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	MethodInfo mMethod;
	Parameter[] mParameters;

	public EventDelegate (MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		Cache();
	}

	// Finds the method (the engine's cached lookup: the target's script class or a script base class, the most derived
	// first) and sizes parameters from it.
	void Cache ()
	{
		if (mParameters != null) return;
		if ((object)mTarget != null && mMethodName != null)
		{
			MethodInfo[] found = mTarget.messages.Named(mMethodName);
			if (found.Length > 0) mMethod = found[0];
		}
		if (mMethod == null)
		{
			Debug.LogError("EventDelegate: no method " + mMethodName + " on " + (((object)mTarget != null) ? mTarget.GetType().Name : "null"));
			mParameters = new Parameter[0];
			return;
		}
		mParameters = new Parameter[mMethod.GetParameters().Length];
		for (int i = 0; i < mParameters.Length; ++i) mParameters[i] = new Parameter();
	}

	// One entry per parameter of the method; their values are passed on Execute.
	public Parameter[] parameters
	{
		get
		{
			Cache();
			return mParameters;
		}
	}

	// Calls the method; false when there is nothing to call (no such method, target destroyed).
	// An exception in the method is logged as an error, as NGUI does.
	public bool Execute ()
	{
		Cache();
		if (mMethod == null || mTarget == null) return false;
		object[] args = new object[mParameters.Length];
		for (int i = 0; i < args.Length; ++i) args[i] = mParameters[i].value;
		try
		{
			mMethod.Invoke(mTarget, args);
		}
		catch (TargetInvocationException ex)
		{
			Debug.LogError(ex.InnerException != null ? ex.InnerException.ToString() : ex.ToString());
		}
		catch (Exception ex)
		{
			Debug.LogError("EventDelegate " + mMethodName + ": " + ex);
		}
		return true;
	}

	// Makes del the list's only entry.
	public static void Set (List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	// Executes every entry (of the list as it is when called).
	public static void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
			if (del != null) del.Execute();
	}
}
