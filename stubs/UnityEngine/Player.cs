// Stands in for the engine's player: the frame loop, typed device commands, Time, Debug and Application.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
	public interface ITapTarget { void Tap(); }
	public interface IShownText { string Text { get; } }

	public static class Player
	{
		public static readonly Dictionary<string, Dictionary<string, Type[]>> Scenes = new Dictionary<string, Dictionary<string, Type[]>>();
		public static readonly Dictionary<string, Dictionary<string, Type[]>> Prefabs = new Dictionary<string, Dictionary<string, Type[]>>();
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool Paced;
		public static TextWriter Out = Console.Out;
		static float s_commandAt;
		static bool s_inRun;

		public static void Begin(string scene)
		{
			World.Reset();
			Errors.Clear();
			s_commandAt = 0;
			World.LoadNow(scene);
		}
		public static void Frame() { World.Frame(); }
		public static void Wait(float seconds)
		{
			float end = World.s_time + seconds - 0.0001f;
			while (World.s_time < end) Frame();
		}
		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			float end = World.s_time + maxSeconds;
			while (!done() && World.s_time < end) Frame();
			return done();
		}

		public static void Command(string line)
		{
			string[] w = (line ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			float x, y;
			switch (w[0])
			{
				case "click":
				case "send":
					// a name may hold spaces ("Main Camera"): PATH is the rest of the line, or all but the last word for send
					string path = string.Join(" ", w.Skip(1).Take(w.Length - (w[0] == "send" ? 2 : 1)));
					GameObject g = GameObject.Find(path) ?? (w[0] == "send" ? World.FindAny(path) : null);
					if (g == null) { Out.WriteLine(w[0] + ": no active object '" + path + "'"); return; }
					// the scene's wiring holds the object itself, so it reaches a hidden popup too
					if (w[0] == "send") { World.Send(g, w[w.Length - 1], null, false); return; }
					ITapTarget[] targets = g.m_comps.OfType<ITapTarget>().ToArray();
					if (targets.Length == 0) Out.WriteLine("click: nothing to tap on '" + path + "'");
					foreach (ITapTarget t in targets)
						try { t.Tap(); } catch (Exception e) { World.Report(e); }
					return;
				case "touch":
					if (w.Length < 3 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
						Out.WriteLine("touch: X Y");
					else Input.Touch(x, y);
					return;
				case "release": Input.Release(); return;
				case "key":
					if (w.Length < 2 || !Input.Key(w[1])) Out.WriteLine("key: no key " + (w.Length > 1 ? w[1] : ""));
					return;
				case "shake": Input.Shake(); return;
				case "offline": case "online": Web.s_offline = w[0] == "offline"; return; // the device's network down or up
				case "pause": case "resume": World.Broadcast("OnApplicationPause", true, w[0] == "pause"); return;
				case "wait":
					if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)) Out.WriteLine("wait: SECONDS");
					else if (s_inRun) s_commandAt = World.s_time + x;
					else Wait(x);
					return;
				case "show": Show(); return;
				case "quit": World.s_quit = true; return;
				default: Out.WriteLine("unknown command: " + line.Trim()); return;
			}
		}

		// Each active object, indented by depth, with the texts its components show; an inactive object's subtree is left out.
		static void Show()
		{
			Out.WriteLine("-- " + World.s_levelName + " at " + World.s_time.ToString("F2", CultureInfo.InvariantCulture) + " s");
			foreach (GameObject g in World.s_objects.Where(g => (object)g.m_tr.m_parent == null).ToList()) Show(g, 0);
		}
		static void Show(GameObject g, int depth)
		{
			if (!World.Live(g) || g.m_tr.localScale.x == 0) return; // inactive or scaled to nothing: not seen
			string texts = string.Join(" ", g.m_comps.OfType<IShownText>().Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t)).Select(t => "\"" + t.Replace("\n", "\\n") + "\""));
			Out.WriteLine(new string(' ', depth * 2) + g.name + (texts.Length > 0 ? "  " + texts : ""));
			foreach (Transform c in g.m_tr.m_children.ToList()) Show(c.gameObject, depth + 1);
		}

		public static void Run(string firstScene, TextReader input)
		{
			Begin(firstScene);
			ConcurrentQueue<string> queue = new ConcurrentQueue<string>();
			Thread reader = new Thread(() =>
			{
				string l;
				try { while ((l = input.ReadLine()) != null) queue.Enqueue(l); } catch (Exception) { }
				queue.Enqueue(null);
			}) { IsBackground = true };
			reader.Start();
			s_inRun = true;
			Stopwatch clock = Stopwatch.StartNew();
			long frames = 0;
			try
			{
				while (!World.s_quit)
				{
					string line;
					while (!World.s_quit && World.s_time >= s_commandAt && queue.TryDequeue(out line))
					{
						if (line == null) { World.s_quit = true; break; }
						Command(line);
					}
					if (World.s_quit) break;
					Frame();
					frames++;
					if (Paced)
					{
						int ms = (int)(frames * 1000 / 30 - clock.ElapsedMilliseconds);
						if (ms > 0) Thread.Sleep(ms);
					}
				}
				World.Broadcast("OnApplicationQuit");
			}
			finally { s_inRun = false; }
		}
	}

	public static class Time
	{
		/// <summary>
		/// Advances by a fixed 1/30 s per frame, however long a frame takes, unlike Unity's real
		/// elapsed time.
		/// </summary>
		public static float time { get { return World.s_time; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Player.Out.WriteLine(message); }
	}

	public static class Application
	{
		/// <summary>
		/// Always Android here, whatever the program runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Stored only; nothing here reads it.
		/// </summary>
		public static bool runInBackground { get; set; }
		public static void LoadLevel(string name) { World.s_loadLevel = name; }
		/// <summary>
		/// Only prints the address; nothing is opened, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Player.Out.WriteLine("OpenURL " + url); }
		/// <summary>
		/// Read from PERSISTENT_DATA_PATH, else a folder under the user's home, and created on each
		/// read; Unity gives its own folder for each application.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "rhythm-game");
				Directory.CreateDirectory(p);
				return p;
			}
		}
	}
}
