// Stands in for the Jalsato SDK's sign-in class: it asks the Android plug-in (AuthorizerPlugin), whose answers
// come back through JalsatoReceiver.
using System;
using UnityEngine;

namespace Jalsato
{
	public class Authorizer
	{
		static AndroidJavaObject Plugin()
		{
			using (AndroidJavaClass cls = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin"))
				return cls.CallStatic<AndroidJavaObject>("getInstance");
		}

		public static bool IsAuthorized() { return Plugin().Call<bool>("isAuthorized"); }
		public static string GetOAuthAccessToken() { return Plugin().Call<string>("getOAuthAccessToken"); }
		public static string GetOAuthAccessTokenSecret() { return Plugin().Call<string>("getOAuthAccessTokenSecret"); }

		public static void DirectLogin(Action<User> onSuccess, Action<string> onFailure, User.UserGrade grade)
		{
			GLog.d("Jalsato.Authorizer#DirectLogin");
			JalsatoReceiver receiver = JalsatoReceiver.Receiver;
			Plugin().Call("directLogin", receiver.name, AddUserCallback(receiver, onSuccess, onFailure), (int)grade);
		}

		public static void DirectLogout(Action<User> onSuccess, Action<string> onFailure)
		{
			GLog.d("Jalsato.Authorizer#DirectLogout");
			JalsatoReceiver receiver = JalsatoReceiver.Receiver;
			Plugin().Call("directLogout", receiver.name, AddUserCallback(receiver, onSuccess, onFailure));
		}

		static string AddUserCallback(JalsatoReceiver receiver, Action<User> onSuccess, Action<string> onFailure)
		{
			return receiver.AddCallback(
				json => { if (onSuccess != null) onSuccess(User.Deserialize(json)); },
				json => { if (onFailure != null) onFailure(MiniJSON.jsonDecode(json) as string); },
				null);
		}
	}
}
