// Stands in for the Jalsato SDK's Android platform plug-in: the local user once signed in, and signed requests
// (a real HTTP request with an OAuth 1.0 HMAC-SHA1 Authorization header), answered through the receiver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using UnityEngine;

namespace net.jalsato.asdk.unity
{
	public class JalsatoPlatformPlugin
	{
		const string ConsumerKey = "jalsato-local-consumer", ConsumerSecret = "jalsato-local-consumer-secret";
		static readonly JalsatoPlatformPlugin s_instance = new JalsatoPlatformPlugin();
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Dictionary<string, string> m_responses = new Dictionary<string, string>();

		public static JalsatoPlatformPlugin getInstance() { return s_instance; }
		public string getSdkVersion() { return Sdk.Version; }
		public string getSdkBuild() { return Sdk.Build; }
		public string getLocalUser() { return AuthorizerPlugin.getInstance().isAuthorized() ? Sdk.UserJson() : null; }
		// The game is not started from a link or a notification here: no launch arguments.
		public string getPlatformArgs() { return "{}"; }

		public string getResponse(string guid)
		{
			string response;
			m_responses.TryGetValue(guid, out response);
			m_responses.Remove(guid);
			return response;
		}

		public void signRequest(string receiver, string guid, string url, string method, string encodedParam, string encodedHeaders)
		{
			Debug.Log("JalsatoPlatformPlugin: signRequest " + method + " " + url);
			Hashtable status = new Hashtable { { "guid", guid } };
			string answer = "OnSuccess";
			try
			{
				Uri uri = new Uri(url);
				Hashtable body = MiniJSON.jsonDecode(encodedParam) as Hashtable;
				Hashtable headers = MiniJSON.jsonDecode(encodedHeaders) as Hashtable ?? new Hashtable();
				HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method.ToUpper()), uri);
				if (body != null && body.Count > 0)
					request.Content = new FormUrlEncodedContent(body.Cast<DictionaryEntry>().Select(p => new KeyValuePair<string, string>(p.Key.ToString(), p.Value.ToString())));
				foreach (DictionaryEntry h in headers) request.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString());
				request.Headers.TryAddWithoutValidation("Authorization", OAuthHeader(request.Method.Method, uri, body));
				using (HttpResponseMessage response = s_client.Send(request))
				{
					Hashtable responseHeaders = new Hashtable();
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers))
						responseHeaders[h.Key] = string.Join(",", h.Value);
					status["responseCode"] = (int)response.StatusCode;
					status["headers"] = responseHeaders;
					m_responses[guid] = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is UriFormatException || e is TaskCanceledException)
			{
				answer = "OnFailure";
				m_responses[guid] = e.Message;
			}
			Sdk.Answer(receiver, answer, guid, MiniJSON.jsonEncode(MiniJSON.jsonEncode(status)));
		}

		static string OAuthHeader(string method, Uri uri, Hashtable body)
		{
			AuthorizerPlugin auth = AuthorizerPlugin.getInstance();
			SortedDictionary<string, string> oauth = new SortedDictionary<string, string>(StringComparer.Ordinal) {
				{ "oauth_consumer_key", ConsumerKey }, { "oauth_nonce", Guid.NewGuid().ToString("N") },
				{ "oauth_signature_method", "HMAC-SHA1" }, { "oauth_timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() },
				{ "oauth_token", auth.getOAuthAccessToken() ?? "" }, { "oauth_version", "1.0" } };
			List<string> pairs = oauth.Select(p => E(p.Key) + "=" + E(p.Value)).ToList();
			NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);
			foreach (string key in query.AllKeys) pairs.Add(E(key ?? "") + "=" + E(query[key]));
			if (body != null) foreach (DictionaryEntry p in body) pairs.Add(E(p.Key.ToString()) + "=" + E(p.Value.ToString()));
			pairs.Sort(StringComparer.Ordinal);
			string text = method + "&" + E(uri.GetLeftPart(UriPartial.Path)) + "&" + E(string.Join("&", pairs));
			using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(E(ConsumerSecret) + "&" + E(auth.getOAuthAccessTokenSecret() ?? ""))))
				oauth["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(text)));
			return "OAuth " + string.Join(", ", oauth.Select(p => p.Key + "=\"" + E(p.Value) + "\""));
		}

		static string E(string s) { return Uri.EscapeDataString(s); }
	}
}
