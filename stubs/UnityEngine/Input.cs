// Stand-in for the engine's Input: keys, buttons, axes, mouse and touches, fed by the host program.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static HashSet<string> buttonsDown = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];
		static Queue<Touch> comingTouches = new Queue<Touch>();
		static bool mouseHeld, mouseDown, mouseUp;

		public static Vector3 mousePosition;

		/// <summary>Presses a key for the next frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		/// <summary>Presses an input button for the next frame (its axis reads 1 meanwhile).</summary>
		public static void PressButton(string name) { buttonsDown.Add(name); }

		/// <summary>Holds an axis at a value until it is set again.</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }

		/// <summary>Moves the mouse and holds or releases its left button; a change reads as down or up for the next frame.</summary>
		public static void SetMouse(Vector3 position, bool held)
		{
			mousePosition = position;
			if (held && !mouseHeld) mouseDown = true;
			if (!held && mouseHeld) mouseUp = true;
			mouseHeld = held;
		}

		/// <summary>A tap: the finger touches the point in the next frame and lifts in the one after.</summary>
		public static void Touch(Vector2 position)
		{
			Schedule(position, TouchPhase.Began);
			Schedule(position, TouchPhase.Ended);
		}

		/// <summary>A swipe: the finger touches the first point, moves to the second over the given frames, then lifts.</summary>
		public static void Drag(Vector2 from, Vector2 to, int frames)
		{
			Schedule(from, TouchPhase.Began);
			for (int i = 1; i <= frames; i++)
			{
				float k = (float)i / frames;
				Schedule(new Vector2(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k), TouchPhase.Moved);
			}
			Schedule(to, TouchPhase.Ended);
		}

		/// <summary>Queues one frame of the finger; the first queued frame is the next frame.</summary>
		static void Schedule(Vector2 position, TouchPhase phase)
		{
			UnityEngine.Touch t = new UnityEngine.Touch();
			t.position = position;
			t.phase = phase;
			comingTouches.Enqueue(t);
			if (touchList.Length == 0) NextTouch();
		}

		// As on a device, the mouse follows the finger.
		static void NextTouch()
		{
			if (comingTouches.Count == 0) return;
			UnityEngine.Touch t = comingTouches.Dequeue();
			touchList = new UnityEngine.Touch[] { t };
			SetMouse(t.position, t.phase != TouchPhase.Ended);
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			buttonsDown.Clear();
			mouseDown = mouseUp = false;
			touchList = new UnityEngine.Touch[0];
			NextTouch();
		}

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }

		public static float GetAxis(string name)
		{
			float value;
			if (axes.TryGetValue(name, out value) && value != 0f) return value;
			return buttonsDown.Contains(name) ? 1f : 0f;
		}

		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		// Nothing is typed on the device's keyboard: the host sets text fields directly.
		public static string inputString { get { return ""; } }
	}
}
