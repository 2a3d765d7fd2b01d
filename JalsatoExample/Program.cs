// An example of the Jalsato wrapper's calls the game does not make: signs in through the Jalsato stand-in, calls each
// once and prints what comes back. The plug-ins answer through JalsatoReceiver in the frame loop, so the engine is set
// up and its frames run as the Host runs them; the signed request goes to the server stand-in, started here at the
// port of GANG_SERVER_URL.
using System;
using Jalsato;
using UnityEngine;

namespace JalsatoExample
{
	public static class Program
	{
		static object answer;

		public static void Main()
		{
			Host.Scenes.Install();
			using GameServer.Server server = new GameServer.Server(new Uri(defineURL.serverURL).Port);
			server.Start();

			Authorizer.DirectLogin(user => answer = user.id + " " + user.userName, error => answer = error, User.UserGrade.UserGrade0);
			Wait("Authorizer.DirectLogin");

			Print("Platform.GetSdkVersion", Platform.GetSdkVersion());
			Print("Platform.GetSdkRevision", Platform.GetSdkRevision());
			Print("Platform.GetBundledSdkVersion", Platform.GetBundledSdkVersion());
			Print("Platform.GetBundledSdkBuild", Platform.GetBundledSdkBuild());
			Platform.SignRequest(defineURL.GANG_GOLDRATE_GET, "GET", null,
				(code, headers, text) => answer = code + " " + text, (code, headers, text) => answer = "failed: " + text);
			Wait("Platform.SignRequest");
			Print("Platform.GetRequestAttribute", Platform.GetRequestAttribute());
			Platform.SetNotificationEnabled(false);
			Print("Platform.GetNotificationEnabled (set false)", Platform.GetNotificationEnabled());
			Platform.SetLocalNotificationEnabled(false);
			Print("Platform.GetLocalNotificationEnabled (set false)", Platform.GetLocalNotificationEnabled());
			Platform.SetNotificationsAtScreenBottom(true);
			Print("Platform.IsNotificationsAtScreenBottom (set true)", Platform.IsNotificationsAtScreenBottom());

			Wallet.VerifyPayment("example-payment", result => answer = "paid " + result, id => answer = "not paid " + id);
			Wait("Wallet.VerifyPayment");
			Wallet.LoadBalance(balance => answer = balance, error => answer = "failed: " + error);
			Wait("Wallet.LoadBalance");
			Wallet.LaunchDepositPopup(null, null);
			Wallet.LaunchDepositHistoryPopup(null, null);

			Widget.SetCaptureSize(320);
			Widget.Show(WidgetPosition.TopLeft, true, false);
			Widget.Dismiss();
			NotificationBoard.LaunchGame();
			Print("NetworkErrorDialog.IsConnectedToInternet", NetworkErrorDialog.IsConnectedToInternet());
			NetworkErrorDialog.Show();
		}

		/// <summary>Runs frames until the call has answered, then prints the answer.</summary>
		static void Wait(string call)
		{
			Player.RunUntil(() => answer != null, 30f);
			Print(call, answer ?? "no answer");
			answer = null;
		}

		static void Print(string call, object answer) { Console.Out.WriteLine(call + " -> " + answer); }
	}
}
