// Stands in for the game's server. Listens on 127.0.0.1, takes the POSTs the game sends (form fields uid, ver,
// session, data; uid and data encrypted with the game's AESCrypt and key), logs each call's endpoint and decrypted
// data, and answers returnCode 1 (unless the file sets its own) with the endpoint's data from data/ENDPOINT.json,
// encrypted the same way. An endpoint with no file answers returnCode 404, which the game handles as an error.
// A string "$name" in a file stands for the field of that name in the posted data (the server echoes what it keeps).
// Notices ("general") are answered from the posted generalTime on, as the game asks for those it does not have yet.
// An asset bundle (assetbundle/NAME.unity3d, as AssetBundleDownload.getUrl builds it) is logged and answered empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
	public sealed class Server : IDisposable
	{
		const string Key = "AES_KEY_16_CHARS";
		readonly HttpListener m_listener = new HttpListener();
		readonly string m_dataDir;
		/// <summary>Each call as logged: endpoint, decrypted uid and data.</summary>
		public readonly List<string> Log = new List<string>();
		public int Port { get; private set; }

		public Server(int port, string dataDir = null)
		{
			m_dataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "data");
			Port = port;
			m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			m_listener.Prefixes.Add("http://localhost:" + port + "/");
		}

		public void Start()
		{
			m_listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = m_listener.GetContext(); }
				catch (Exception) { return; }
				try { Answer(ctx); }
				catch (Exception e)
				{
					Write("error: " + e.Message);
					try { ctx.Response.StatusCode = 500; ctx.Response.Close(); }
					catch (Exception) { }	// closed with the listener: no one to answer
				}
			}
		}

		void Answer(HttpListenerContext ctx)
		{
			string endpoint = ctx.Request.Url.AbsolutePath.Trim('/');
			if (endpoint.StartsWith("assetbundle/"))
			{
				Write(endpoint + " " + ctx.Request.HttpMethod);	// its art is a blank placeholder: an empty bundle
				ctx.Response.ContentType = "application/octet-stream";
				ctx.Response.Close();
				return;
			}
			string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string kv in body.Split('&'))
			{
				string[] p = kv.Split(new[] { '=' }, 2);
				if (p.Length == 2) form[WebUtility.UrlDecode(p[0])] = WebUtility.UrlDecode(p[1]);
			}
			string uid = form.TryGetValue("uid", out string u) ? AESCrypt.DecryptString(u, Key) : "";
			string data = form.TryGetValue("data", out string d) ? AESCrypt.DecryptString(d, Key) : "";
			Write(endpoint + " uid=" + uid + " ver=" + (form.TryGetValue("ver", out string v) ? v : "")
				+ " session=" + (form.TryGetValue("session", out string s) ? s : "") + " data=" + data);

			string file = Path.Combine(m_dataDir, endpoint + ".json");
			Hashtable posted = MiniJSON.jsonDecode(data) as Hashtable ?? new Hashtable();
			string text = File.Exists(file) ? File.ReadAllText(file) : "{}";
			text = System.Text.RegularExpressions.Regex.Replace(text, "\"\\$(\\w+)\"", m => posted.ContainsKey(m.Groups[1].Value) ? MiniJSON.jsonEncode(posted[m.Groups[1].Value]) : m.Value);
			Hashtable answer = (Hashtable)MiniJSON.jsonDecode(text);
			if (!answer.ContainsKey("returnCode")) answer["returnCode"] = File.Exists(file) ? 1 : 404;
			if (posted["generalTime"] is string since && answer["general"] is ArrayList general)	// only the notices sent since the last the game has
				answer["general"] = new ArrayList(general.Cast<Hashtable>().Where(n => string.CompareOrdinal((string)n["sendTime"], since) > 0).ToArray());
			byte[] bytes = Encoding.UTF8.GetBytes(AESCrypt.EncryptString(MiniJSON.jsonEncode(answer), Key));
			ctx.Response.ContentType = "text/plain";
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		void Write(string line)
		{
			lock (Log) Log.Add(line);
			Console.Out.WriteLine("[server] " + line);
		}

		public void Dispose() { m_listener.Close(); }
	}

	public static class Program
	{
		/// <summary>Listens on the port of the GANG_SERVER_URL setting (8642 when unset) until killed.</summary>
		public static void Main(string[] args)
		{
			string url = Environment.GetEnvironmentVariable("GANG_SERVER_URL") ?? "http://localhost:8642/";
			using (Server server = new Server(new Uri(url).Port))
			{
				server.Start();
				Console.Out.WriteLine("game server stand-in on port " + server.Port);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
