// Stand-in of the NativeToolkit device plugin (native dialogs and notifications) for Kingdom Crossing: nothing is
// shown on a device. Each call logs what it would show (Debug.Log) and records it in NativeToolkit.Shown;
// no dialog ever answers (callbacks are never called).
using System;
using System.Collections.Generic;
using UnityEngine;

public class NativeToolkit : MonoBehaviour
{
	// What would have been shown, oldest first: "RateApp: ..." and "Notification <id>: ..." lines.
	public static readonly List<string> Shown = new List<string>();

	public static void RateApp (string title, string message, string positiveBtnText, string neutralBtnText,
		string negativeBtnText, string appleId, Action<string> callback)
	{
		Record("RateApp: " + title + " | " + message + " | [" + positiveBtnText + "] [" + neutralBtnText + "] [" + negativeBtnText + "]");
	}

	public static void ShowLocalNotification (string title, string message, int id, string smallIcon)
	{
		Record("Notification " + id + ": " + title + " | " + message);
	}

	// Forgets what was shown (EngineHost.Reset).
	internal static void Clear ()
	{
		Shown.Clear();
	}

	static void Record (string entry)
	{
		Shown.Add(entry);
		Debug.Log("NativeToolkit (stand-in, nothing shown): " + entry);
	}
}
