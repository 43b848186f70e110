// Stands in for the engine's web requests (WWW, WWWForm): file:// read at once, http:// sent with HttpClient.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MOD = 12, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

	public sealed class WWW : IDisposable
	{
		internal Task m_task;
		// set at a frame's end, once m_task has completed, so every component sees the same state in a frame
		bool m_done;
		byte[] m_bytes, m_result;
		string m_error, m_resultError;
		public readonly string url;
		public ThreadPriority threadPriority = ThreadPriority.Normal;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data, form?.ContentType) { }
		public WWW(string url, byte[] postData) : this(url, postData, "application/x-www-form-urlencoded") { }
		WWW(string url, byte[] post, string contentType)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				string path = Uri.UnescapeDataString(url.Substring(7));
				try { m_bytes = File.ReadAllBytes(path); }
				catch (Exception e) { m_error = "Couldn't open file " + path + ": " + e.Message; }
				m_done = true;
				return;
			}
			if (Web.s_offline) { m_error = "Network is unreachable"; m_done = true; return; }
			m_task = Send(url, post, contentType);
			Web.s_pending.Add(this);
		}

		async Task Send(string url, byte[] post, string contentType)
		{
			try
			{
				HttpResponseMessage r;
				if (post == null) r = await Web.s_client.GetAsync(url).ConfigureAwait(false);
				else
				{
					ByteArrayContent c = new ByteArrayContent(post);
					c.Headers.TryAddWithoutValidation("Content-Type", contentType);
					r = await Web.s_client.PostAsync(url, c).ConfigureAwait(false);
				}
				m_result = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!r.IsSuccessStatusCode) m_resultError = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { m_resultError = e.GetBaseException().Message; m_result = new byte[0]; }
		}

		internal bool Publish()
		{
			if (m_done || !m_task.IsCompleted) return m_done;
			m_bytes = m_result;
			m_error = m_resultError;
			return m_done = true;
		}

		public bool isDone { get { return m_done; } }
		public float progress { get { return m_done ? 1 : 0; } }
		public float uploadProgress { get { return m_done ? 1 : 0; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes ?? new byte[0] : new byte[0]; } }
		public string text { get { return m_done ? Web.Decode(m_bytes) : ""; } }
		public Texture2D texture { get { Texture2D t = new Texture2D(0, 0); t.LoadImage(bytes); return t; } }
		public AudioClip audioClip { get { return GetAudioClip(false); } }
		public AudioClip GetAudioClip(bool threeD) { return AudioClip.FromBytes(Path.GetFileNameWithoutExtension(url), bytes); }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD); }
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType type) { return GetAudioClip(threeD); }
		public void LoadImageIntoTexture(Texture2D t) { t.LoadImage(bytes); }
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		readonly List<Tuple<string, byte[], string, string>> m_files = new List<Tuple<string, byte[], string, string>>();
		readonly string m_boundary = "----form" + Guid.NewGuid().ToString("N");

		public void AddField(string name, string value) { m_fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
		public void AddField(string name, string value, Encoding e) { AddField(name, value); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public void AddBinaryData(string name, byte[] data) { AddBinaryData(name, data, name + ".dat", "application/octet-stream"); }
		public void AddBinaryData(string name, byte[] data, string fileName) { AddBinaryData(name, data, fileName, "application/octet-stream"); }
		public void AddBinaryData(string name, byte[] data, string fileName, string mimeType) { m_files.Add(Tuple.Create(name, data, fileName ?? name, mimeType ?? "application/octet-stream")); }

		internal string ContentType { get { return m_files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=" + m_boundary; } }
		public Hashtable headers { get { return new Hashtable { { "Content-Type", ContentType } }; } }
		public byte[] data
		{
			get
			{
				if (m_files.Count == 0)
				{
					List<string> parts = new List<string>();
					foreach (KeyValuePair<string, string> f in m_fields) parts.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
					return Encoding.UTF8.GetBytes(string.Join("&", parts));
				}
				MemoryStream m = new MemoryStream();
				Action<string> w = s => { byte[] b = Encoding.UTF8.GetBytes(s); m.Write(b, 0, b.Length); };
				foreach (KeyValuePair<string, string> f in m_fields)
					w("--" + m_boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" + f.Value + "\r\n");
				foreach (Tuple<string, byte[], string, string> f in m_files)
				{
					w("--" + m_boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
					m.Write(f.Item2, 0, f.Item2.Length);
					w("\r\n");
				}
				w("--" + m_boundary + "--\r\n");
				return m.ToArray();
			}
		}
	}

	internal static class Web
	{
		// the default handler follows the http_proxy environment setting
		static HttpClient s_http;
		internal static HttpClient s_client { get { return s_http ?? (s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) }); } }
		internal static readonly List<WWW> s_pending = new List<WWW>();
		internal static bool s_offline;

		internal static string Decode(byte[] b)
		{
			if (b == null) return "";
			string s = Encoding.UTF8.GetString(b);
			return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
		}

		// At a frame's end: with wait, every request sent so far completes first; then finished ones become visible.
		internal static void EndFrame(bool wait)
		{
			if (wait && s_pending.Count > 0) Task.WaitAll(s_pending.ConvertAll(w => w.m_task).ToArray());
			s_pending.RemoveAll(w => w.Publish());
		}
	}
}
