/*
 * Signs a request in OAuth 1.0 HMAC-SHA1 form: createUri puts the parameters into the query,
 * createOAuthSignature adds the oauth_* fields, sorts everything and signs a POST base string,
 * keeping the sorted list in normalizedRequestParameters, and createHeader builds the header value
 * from that list and the signature. The nonce and timestamp are fixed when the object is made, so
 * all signatures from one instance share them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// OAuth 1.0 (HMAC-SHA1) の署名とヘッダーを作る
/// </summary>
public class CreateOAuth {
	private const string CONSUMER_KEY = defineURL.JALSATO_APP_ID;
	private const string CONSUMER_SECRET = "";

	private string m_nonce = Guid.NewGuid().ToString("N");
	private string m_timestamp = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();

	/// <summary>署名したパラメータ (oauth_* とリクエストのパラメータを名前順に並べたもの)</summary>
	public string normalizedRequestParameters;

	public Uri createUri(string url, Hashtable param) {
		List<string> query = new List<string>();
		foreach (DictionaryEntry e in param) {
			// Keys and values are percent-escaped here, so the query already holds encoded pairs.
			query.Add(Escape(e.Key.ToString()) + "=" + Escape(e.Value.ToString()));
		}
		UriBuilder builder = new UriBuilder(url);
		builder.Query = string.Join("&", query.ToArray());
		return builder.Uri;
	}

	public string createOAuthSignature(Uri uri, string token, string tokenSecret) {
		List<string> param = new List<string>();
		foreach (string kv in uri.Query.TrimStart('?').Split('&')) {
			if (kv.Length > 0) param.Add(kv);
		}
		param.Add("oauth_consumer_key=" + Escape(CONSUMER_KEY));
		param.Add("oauth_nonce=" + m_nonce);
		param.Add("oauth_signature_method=HMAC-SHA1");
		param.Add("oauth_timestamp=" + m_timestamp);
		param.Add("oauth_token=" + Escape(token));
		param.Add("oauth_version=1.0");
		// Ordinal sort compares the encoded pairs by character code rather than by culture rules.
		param.Sort(string.CompareOrdinal);
		normalizedRequestParameters = string.Join("&", param.ToArray());

		string url = uri.Scheme + "://" + uri.Authority + uri.AbsolutePath;
		string baseString = "POST&" + Escape(url) + "&" + Escape(normalizedRequestParameters);
		// The key is the escaped consumer secret and escaped token secret joined by "&".
		using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(Escape(CONSUMER_SECRET) + "&" + Escape(tokenSecret)))) {
			return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(baseString)));
		}
	}

	public string createHeader(string normalizedParameters, string signature) {
		StringBuilder header = new StringBuilder("OAuth ");
		foreach (string kv in normalizedParameters.Split('&')) {
			// Only oauth_* pairs go into the header; their values are already escaped.
			if (!kv.StartsWith("oauth_")) continue;
			string[] pair = kv.Split(new char[] { '=' }, 2);
			header.Append(pair[0]).Append("=\"").Append(pair[1]).Append("\",");
		}
		header.Append("oauth_signature=\"").Append(Escape(signature)).Append("\"");
		return header.ToString();
	}

	private static string Escape(string s) {
		return Uri.EscapeDataString(s);
	}
}
