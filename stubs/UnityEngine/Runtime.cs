// Stand-in of the Unity engine (UnityEngine) for Kingdom Crossing: plain, host-driven; not Unity.
// Time (simulated, a fixed step a frame), Input (what the host feeds), Screen, Application,
// Resources and Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		static double s_Time;
		static float s_Delta;
		static int s_Frame;

		public static float time
		{
			get { return (float)s_Time; }
		}

		public static float deltaTime
		{
			get { return s_Delta; }
		}

		/// <summary>
		/// In this stub this always equals deltaTime, the fixed step; Unity smooths it over recent
		/// frames.
		/// </summary>
		public static float smoothDeltaTime
		{
			get { return s_Delta; }
		}

		public static int frameCount
		{
			get { return s_Frame; }
		}

		internal static void Reset(float step)
		{
			s_Time = 0;
			s_Delta = step;
			s_Frame = 0;
		}

		internal static void Advance(float step)
		{
			s_Frame++;
			s_Time += step;
			s_Delta = step;
		}
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		Vector2 m_Position;
		TouchPhase m_Phase;

		internal Touch(Vector2 position, TouchPhase phase)
		{
			m_Position = position;
			m_Phase = phase;
		}

		public Vector2 position
		{
			get { return m_Position; }
		}

		public TouchPhase phase
		{
			get { return m_Phase; }
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105,
		J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114,
		S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	// Input of the current frame, as the host queued it (EngineHost.Touch/Mouse/Key).
	public static class Input
	{
		struct MouseEvent
		{
			public Vector2 position;
			public bool down, up;
		}

		static readonly Queue<Touch> touchQueue = new Queue<Touch>();
		static readonly Queue<MouseEvent> mouseQueue = new Queue<MouseEvent>();
		static readonly Queue<KeyCode> keyQueue = new Queue<KeyCode>();
		static Touch[] s_Touches = Array.Empty<Touch>();
		static Vector3 s_MousePosition;
		static bool s_MouseDown, s_MouseUp;
		static KeyCode s_KeyDown = KeyCode.None, s_KeyUp = KeyCode.None;

		internal static void Reset()
		{
			touchQueue.Clear();
			mouseQueue.Clear();
			keyQueue.Clear();
			s_Touches = Array.Empty<Touch>();
			s_MousePosition = Vector3.zero;
			s_MouseDown = s_MouseUp = false;
			s_KeyDown = s_KeyUp = KeyCode.None;
		}

		internal static void QueueTouch(Vector2 position, TouchPhase phase)
		{
			touchQueue.Enqueue(new Touch(position, phase));
		}

		internal static void QueueMouse(Vector2 position, bool down, bool up)
		{
			MouseEvent e;
			e.position = position;
			e.down = down;
			e.up = up;
			mouseQueue.Enqueue(e);
		}

		internal static void QueueKey(KeyCode key)
		{
			keyQueue.Enqueue(key);
		}

		// Takes the next queued touch, mouse event and key for the new frame.
		internal static void NextFrame()
		{
			// At most one touch is current per frame, so touchCount is only 0 or 1; Unity reports
			// every finger on the screen.
			s_Touches = touchQueue.Count > 0 ? new Touch[] { touchQueue.Dequeue() } : Array.Empty<Touch>();

			s_MouseDown = s_MouseUp = false;
			if (mouseQueue.Count > 0)
			{
				MouseEvent e = mouseQueue.Dequeue();
				s_MousePosition = e.position;
				s_MouseDown = e.down;
				s_MouseUp = e.up;
			}

			// A key always reads as released on the frame after its press frame, whatever the host
			// queued; Unity reports the release only when the key is let go.
			s_KeyUp = s_KeyDown;
			s_KeyDown = keyQueue.Count > 0 ? keyQueue.Dequeue() : KeyCode.None;
		}

		public static int touchCount
		{
			get { return s_Touches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])s_Touches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_Touches.Length)
				throw new ArgumentException("Index out of bounds.");
			return s_Touches[index];
		}

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		/// <summary>
		/// Only button 0 is ever reported down or up here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_MouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_MouseUp;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key != KeyCode.None && s_KeyDown == key;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return key != KeyCode.None && s_KeyUp == key;
		}

		// A key or the mouse button went down this frame.
		public static bool anyKeyDown
		{
			get { return s_KeyDown != KeyCode.None || s_MouseDown; }
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; }

		public static int height { get; internal set; }
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		Android = 11,
		MetroPlayerX86 = 18,
		WSAPlayerX86 = 18
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return EngineHost.Platform; }
		}

		public static bool isEditor
		{
			get { return EngineHost.IsEditor; }
		}

		// The scene is loaded at the end of the frame; an unknown name logs an error.
		public static void LoadLevel(string name)
		{
			EngineHost.RequestLevel(name);
		}

		// Recorded (EngineHost.QuitCalled) and logged; the program goes on.
		public static void Quit()
		{
			EngineHost.QuitCalled = true;
			Debug.Log("[Application] Quit");
		}

		// Recorded (EngineHost.OpenedUrls) and logged; nothing is opened.
		public static void OpenURL(string url)
		{
			EngineHost.OpenedUrls.Add(url);
			Debug.Log("[Application] OpenURL " + url);
		}
	}

	public static class Resources
	{
		// What the host registered under that path (EngineHost.RegisterPrefab), else null.
		public static Object Load(string path)
		{
			return EngineHost.LoadResource(path);
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = EngineHost.LoadResource(path);
			return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}

	// Prints to standard output.
	public class Debug
	{
		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Console.WriteLine(Text(message));
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + Text(message));
		}

		/// <summary>
		/// Draws nothing in this stub; Unity shows the line in the editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}
}
