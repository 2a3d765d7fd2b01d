// Stands in for Unity's WWW and WWWForm: a real HTTP request through HttpClient, posted with the form body and headers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		readonly Task m_task;
		byte[] m_bytes;
		string m_error;
		public string url { get; private set; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			m_task = Run(url, postData, headers);
		}

		async Task Run(string url, byte[] postData, Hashtable headers)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				string contentType = "application/x-www-form-urlencoded";
				if (headers != null)
					foreach (DictionaryEntry h in headers)
					{
						if (string.Equals((string)h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = h.Value.ToString(); continue; }
						req.Headers.TryAddWithoutValidation((string)h.Key, h.Value?.ToString());
					}
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				}
				using (HttpResponseMessage res = await s_client.SendAsync(req).ConfigureAwait(false))
				{
					byte[] body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!res.IsSuccessStatusCode) m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
					m_bytes = body;
				}
			}
			catch (Exception e) { m_error = e.GetBaseException().Message; m_bytes = new byte[0]; }
		}

		public bool isDone { get { return m_task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
		public string text { get { return isDone && m_bytes != null ? Encoding.UTF8.GetString(m_bytes) : ""; } }
		/// <summary>
		/// Always a new blank 1 by 1 texture, whatever was downloaded; Unity decodes the response
		/// image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(); } }
		public AssetBundle assetBundle { get { return isDone && m_error == null ? new AssetBundle { name = System.IO.Path.GetFileNameWithoutExtension(url) } : null; } }
		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }
		/// <summary>
		/// The version is ignored and nothing is cached, so every call downloads again, unlike
		/// Unity, which keeps bundles in a cache by version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		readonly Hashtable m_headers = new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } };

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		/// <summary>
		/// Adds the contents as a Base64 text field in the url-encoded body; Unity instead sends
		/// the form as multipart/form-data with the raw bytes.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents) { AddField(fieldName, Convert.ToBase64String(contents)); }
		public Hashtable headers { get { return m_headers; } }
		/// <summary>The url-encoded body.</summary>
		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); }
		}
	}
}
