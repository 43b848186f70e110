// Stands in for the engine's assets and plain components (renderer, material, texture, sound, text) and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public void SetTextureOffset(string property, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class Texture : Object
	{
		internal int m_width, m_height;
		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	public enum TextureFormat { ARGB32 = 5 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { m_width = width; m_height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		// Reads the size from a PNG header (the served images are PNG); nothing is decoded.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P')
			{
				m_width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				m_height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				return true;
			}
			return false;
		}
	}

	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];
		public string text { get { return Web.Decode(m_bytes); } }
	}

	public class AudioClip : Object
	{
		internal float m_length;
		public float length { get { return m_length; } }
		internal static AudioClip FromBytes(string name, byte[] b)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			if (b != null) c.m_length = Mp3Length(b);
			return c;
		}
		// Playing time of an MP3 (the served ones carry no ID3 tag): the sum of its frames' durations.
		static float Mp3Length(byte[] b)
		{
			int[] rates1 = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 }, rates2 = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
			int[] freqs = { 44100, 48000, 32000 };
			int i = 0;
			double seconds = 0;
			while (i + 4 <= b.Length)
			{
				if (b[i] != 0xFF || (b[i + 1] & 0xE6) != 0xE2) { i++; continue; }
				int ver = (b[i + 1] >> 3) & 3, bi = b[i + 2] >> 4, fi = (b[i + 2] >> 2) & 3, pad = (b[i + 2] >> 1) & 1;
				if (ver == 1 || bi == 0 || bi == 15 || fi == 3) { i++; continue; }
				int freq = freqs[fi] >> (ver == 3 ? 0 : ver == 2 ? 1 : 2), kbps = ver == 3 ? rates1[bi] : rates2[bi];
				int samples = ver == 3 ? 1152 : 576;
				seconds += (double)samples / freq;
				i += samples / 8 * kbps * 1000 / freq + pad;
			}
			return (float)seconds;
		}
	}

	public class Renderer : Component
	{
		[SerializeField] Material m_material;
		public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
	}

	public class LineRenderer : Renderer
	{
		public void SetVertexCount(int count) { }
	}

	public class GUIText : Behaviour, IShownText
	{
		public string text = "";
		string IShownText.Text { get { return text; } }
	}

	public class Animation : Behaviour
	{
		public bool Play(string clip) { return true; }
		public void Stop() { }
	}

	// Nothing is heard: playback is a clock that runs while playing, from Time.time, and stops at the clip's end.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, panLevel = 1;
		bool m_playing;
		float m_offset, m_since;
		public bool isPlaying { get { Tick(); return m_playing; } }
		public float time { get { Tick(); return m_playing ? Played : m_offset; } }
		float Played { get { return m_offset + (Time.time - m_since) * pitch; } }
		void Tick()
		{
			if (!m_playing) return;
			float len = (object)clip == null ? 0 : clip.length;
			if (Played < len) return;
			m_playing = false;
			m_offset = 0;
		}
		// a paused source goes on from where it was; a playing one starts over
		public void Play() { Tick(); if (m_playing) m_offset = 0; m_since = Time.time; m_playing = (object)clip != null; }
		public void Pause() { if (m_playing) { m_offset = time; m_playing = false; } }
		public void Stop() { m_playing = false; m_offset = 0; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) { return Load(path, GuessType(path)); }
		// An untyped load is cast by its callers by folder: textures, sounds and materials by name, prefabs otherwise.
		static Type GuessType(string path)
		{
			if (path.Contains("Textures/")) return typeof(Texture2D);
			if (path.StartsWith("Sound/") || path.Contains("/Audio/")) return typeof(AudioClip);
			if (path.Contains("/Materials/")) return typeof(Material);
			return typeof(GameObject);
		}
		public static Object Load(string path, Type type)
		{
			if (type == typeof(GameObject)) return Prefab(path);
			string name = Path.GetFileName(path);
			if (type == typeof(TextAsset)) return new TextAsset { name = name };
			if (type == typeof(AudioClip)) return new AudioClip { name = name };
			if (type == typeof(Material)) return new Material { name = name, mainTexture = new Texture2D(0, 0) { name = name } };
			if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(0, 0) { name = name };
			return null;
		}

		// A placeholder prefab: a template outside the world holding nothing but the children listed in Player.Prefabs.
		static GameObject Prefab(string path)
		{
			GameObject g;
			if (s_prefabs.TryGetValue(path, out g) && !Object.IsNull(g)) return g;
			g = new GameObject(Path.GetFileName(path), false) { m_placeholder = true };
			Dictionary<string, Type[]> children;
			if (Player.Prefabs.TryGetValue(path, out children))
				foreach (KeyValuePair<string, Type[]> kv in children)
				{
					GameObject c = kv.Key == "" ? g : World.FindChild(g.transform, kv.Key, true).gameObject;
					foreach (Type t in kv.Value) World.Add(c, t, false);
				}
			return s_prefabs[path] = g;
		}
		internal static void Reset() { s_prefabs.Clear(); }
	}
}
