// Stand-in for the Unity engine: WWW for file:// and http(s):// (synchronous; only hosts on this machine are reached).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	/// <summary>
	/// The URL is fetched synchronously in the constructor, so isDone is already true when it
	/// returns; file URLs are read from disk, loopback hosts are fetched over HttpClient, and any
	/// other host fails without a request, unlike Unity, which loads asynchronously over the
	/// network.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly string m_url;
		byte[] m_bytes = new byte[0];

		public WWW(string url)
		{
			m_url = url;
			responseHeaders = new Dictionary<string, string>();
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile)
				{
					// A missing file reads as empty (missing art stays a blank placeholder).
					if (File.Exists(uri.LocalPath)) m_bytes = File.ReadAllBytes(uri.LocalPath);
				}
				else if (!uri.IsLoopback && !(IPAddress.TryParse(uri.Host, out IPAddress ip) && IPAddress.IsLoopback(ip)))
					error = "Couldn't resolve host name";
				else
				{
					HttpResponseMessage res = s_http.Send(new HttpRequestMessage(HttpMethod.Get, uri));
					m_bytes = res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					responseHeaders["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (var h in res.Headers.Concat(res.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.Message; }
			isDone = true;
		}

		public string url { get { return m_url; } }
		public bool isDone { get; private set; }
		public float progress { get { return 1f; } }
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return new TextAsset(m_bytes).text; } }
		string FileName { get { return Path.GetFileNameWithoutExtension(new Uri(m_url).AbsolutePath); } }
		public AssetBundle assetBundle { get { return AssetBundle.CreateFromFile(FileName); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(m_bytes); t.name = FileName; return t; } }
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return (AudioClip)Resources.Placeholder(typeof(AudioClip), FileName); }
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
	}
}
