// Stands in for the engine's device input and screen: one typed touch, one-frame keys, a shake, a fixed landscape screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		// Resting on a table, face up; a shake is a few frames of this times SHAKE_G.
		static readonly Vector3 REST = new Vector3(0, 0, -1);
		const float SHAKE_G = 2.5f;
		const int SHAKE_FRAMES = 3;
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_nextKeys = new HashSet<KeyCode>();
		static bool s_held, s_next, s_release;
		static Vector2 s_pos, s_nextPos;
		static int s_shakeFrames, s_shakeNext;
		static Touch[] s_touches = new Touch[0];

		public static Vector3 acceleration { get { return s_shakeFrames > 0 ? REST * SHAKE_G : REST; } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static bool GetKeyDown(KeyCode k) { return s_keys.Contains(k); }

		internal static void Touch(float x, float y) { s_next = true; s_release = false; s_nextPos = new Vector2(x, y); }
		internal static void Release() { s_release = true; }
		internal static bool Key(string name)
		{
			KeyCode k;
			if (!Enum.TryParse(name, true, out k)) return false;
			s_nextKeys.Add(k);
			return true;
		}
		internal static void Shake() { s_shakeNext = SHAKE_FRAMES; }
		internal static void Reset()
		{
			s_keys.Clear(); s_nextKeys.Clear();
			s_held = s_next = s_release = false;
			s_shakeFrames = s_shakeNext = 0;
			s_touches = new Touch[0];
		}

		// Called at the start of each frame: what was typed since the last frame takes effect now.
		internal static void NewFrame()
		{
			s_keys.Clear();
			s_keys.UnionWith(s_nextKeys);
			s_nextKeys.Clear();
			if (s_shakeNext > 0) { s_shakeFrames = s_shakeNext; s_shakeNext = 0; }
			else if (s_shakeFrames > 0) s_shakeFrames--;
			Touch t = new Touch();
			if (s_next)
			{
				t.phase = !s_held ? TouchPhase.Began : s_nextPos == s_pos ? TouchPhase.Stationary : TouchPhase.Moved;
				s_pos = t.position = s_nextPos;
				s_held = true;
				s_next = false;
			}
			else if (s_held && s_release)
			{
				t.phase = TouchPhase.Ended;
				t.position = s_pos;
				s_held = s_release = false;
			}
			else if (s_held) { t.phase = TouchPhase.Stationary; t.position = s_pos; }
			else { s_touches = new Touch[0]; s_release = false; return; }
			s_touches = new[] { t };
		}
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 600; } }
	}
}
