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
	public enum ThreadPriority { Normal = 2, High = 4 }
	public enum AudioType { MPEG = 13 }

	public sealed class WWW : IDisposable
	{
		internal Task m_task;
		// set at a frame's end, once m_task has completed, so every component sees the same state in a frame
		bool m_done;
		byte[] m_bytes, m_result;
		string m_error, m_resultError;
		readonly string url;
		public ThreadPriority threadPriority = ThreadPriority.Normal;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form) : this(url, form?.Data()) { }
		WWW(string url, byte[] post)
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
			m_task = Send(url, post);
			Web.s_pending.Add(this);
		}

		async Task Send(string url, byte[] post)
		{
			try
			{
				HttpResponseMessage r;
				if (post == null) r = await Web.s_client.GetAsync(url).ConfigureAwait(false);
				else
				{
					ByteArrayContent c = new ByteArrayContent(post);
					c.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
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
		/// <summary>
		/// Jumps from 0 to 1; Unity reports partial progress while downloading.
		/// </summary>
		public float progress { get { return m_done ? 1 : 0; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes ?? new byte[0] : new byte[0]; } }
		public string text { get { return m_done ? Web.Decode(m_bytes) : ""; } }
		/// <summary>
		/// threeD, stream and type are ignored; the clip carries only a name and a playing time
		/// worked out from the bytes.
		/// </summary>
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType type) { return AudioClip.FromBytes(Path.GetFileNameWithoutExtension(url), bytes); }
		/// <summary>
		/// Does nothing here; Unity's Dispose aborts a request that has not finished.
		/// </summary>
		public void Dispose() { }
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string name, string value) { m_fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
		/// <summary>
		/// The encoding is ignored: Data always writes UTF-8.
		/// </summary>
		public void AddField(string name, string value, Encoding e) { AddField(name, value); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		// sent as application/x-www-form-urlencoded
		internal byte[] Data()
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, string> f in m_fields) parts.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
			return Encoding.UTF8.GetBytes(string.Join("&", parts));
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
