// Stands in for the Jalsato SDK's Android sign-in plug-in: sign-in always succeeds as the local user, with the
// stand-in's own OAuth token and secret.
using UnityEngine;

namespace net.jalsato.asdk.unity
{
	public class AuthorizerPlugin
	{
		const string Token = "jalsato-local-token", TokenSecret = "jalsato-local-token-secret";
		static readonly AuthorizerPlugin s_instance = new AuthorizerPlugin();
		bool m_authorized;

		public static AuthorizerPlugin getInstance() { return s_instance; }
		public string getSdkVersion() { return Sdk.Version; }
		public string getSdkRevision() { return Sdk.Build; }
		public bool isAuthorized() { return m_authorized; }
		public string getOAuthAccessToken() { return m_authorized ? Token : null; }
		public string getOAuthAccessTokenSecret() { return m_authorized ? TokenSecret : null; }

		public void directLogin(string receiver, string callbackId, int grade)
		{
			m_authorized = true;
			Debug.Log("AuthorizerPlugin: signed in (grade " + grade + ") as " + Sdk.UserJson());
			Sdk.Answer(receiver, "OnSuccess", callbackId, Sdk.UserJson());
		}

		public void directLogout(string receiver, string callbackId)
		{
			m_authorized = false;
			Debug.Log("AuthorizerPlugin: signed out");
			Sdk.Answer(receiver, "OnSuccess", callbackId, Sdk.UserJson());
		}
	}
}
