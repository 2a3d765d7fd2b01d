/*
 * Exercises the Jalsato platform layer against environment variables, a local HttpListener and
 * Unity's debug log. Direct login must report the user named by JALSATO_USER_ID and
 * JALSATO_USER_NAME. SignRequest must send an OAuth-signed request and hand back the status and
 * body. The notification board and error dialog write plugin log lines, and an item payment fails,
 * so verifying its answer fails too. Callbacks are checked only after Frames(1) has advanced the
 * game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Jalsato;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class JalsatoTests : World
	{
		[Fact]
		public async Task PlatformCallsSignInAsTheConfiguredUserAndSignRequests()
		{
			Environment.SetEnvironmentVariable("JALSATO_USER_ID", "4242");
			Environment.SetEnvironmentVariable("JALSATO_USER_NAME", "Vito");
			List<string> log = new List<string>();
			Action<string> logged = log.Add;
			// The handler is removed and both variables are cleared in finally, so other tests see
			// neither the log capture nor the configured user.
			UnityEngine.Debug.Logged += logged;
			try
			{
				User signedIn = null;
				Authorizer.DirectLogin(user => signedIn = user, error => { }, User.UserGrade.UserGrade0);
				Frames(1);
				Assert.Equal("Vito", signedIn.userName);
				Assert.Equal("4242", Platform.GetLocalUser().id);
				Assert.NotEmpty(Platform.GetSdkVersion());

				int port = FreePort();
				HttpListener server = new HttpListener();
				server.Prefixes.Add("http://127.0.0.1:" + port + "/");
				server.Start();
				string authorization = null;
				// The background task serves exactly one request, keeping its Authorization header
				// and answering a fixed JSON body.
				Task serving = Task.Run(() =>
				{
					HttpListenerContext context = server.GetContext();
					authorization = context.Request.Headers["Authorization"];
					byte[] body = System.Text.Encoding.UTF8.GetBytes("{\"ok\":1}");
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				});
				int code = 0; string response = null;
				Platform.SignRequest("http://127.0.0.1:" + port + "/api", "POST", new Dictionary<string, string> { { "a", "1" } },
					(status, headers, text) => { code = status; response = text; });
				// SignRequest reports through its callback only after a frame has run.
				Frames(1);
				// Awaiting the task guarantees the listener thread has stored the header before it
				// is asserted.
				await serving;
				server.Stop();
				Assert.Equal(200, code);
				Assert.Equal("{\"ok\":1}", response);
				Assert.Contains("oauth_signature=", authorization);

				NotificationBoard.LaunchGame();
				NetworkErrorDialog.Show();
				Assert.Contains(log, l => l.StartsWith("NotificationBoardPlugin"));
				Assert.Contains(log, l => l.StartsWith("AsyncErrorDialogPlugin"));
			}
			finally
			{
				UnityEngine.Debug.Logged -= logged;
				Environment.SetEnvironmentVariable("JALSATO_USER_ID", null);
				Environment.SetEnvironmentVariable("JALSATO_USER_NAME", null);
			}
		}

		[Fact]
		public void ItemShopPaymentIsNotPaidAndDoesNotVerify()
		{
			GangJalsatoPayment payment = new GangJalsatoPayment();
			payment.Clear();
			payment.AddPatmentItem("wine01", "Wine", 100, 1, "", "");
			string paid = null, failed = null, verified = null;
			payment.RequestPayment(text => paid = text, text => failed = text, "http://127.0.0.1/payment/itemid/wine01");
			Frames(1);
			Assert.Null(paid);
			Assert.NotNull(failed);

			bool verifyFailed = false;
			// The failure text of the payment is passed as what is to be verified.
			Wallet.VerifyPayment(failed, text => verified = text, text => verifyFailed = true);
			Frames(1);
			Assert.Null(verified);
			Assert.True(verifyFailed);
		}

		/// <summary>
		/// Binding to port 0 lets the system pick an unused port; the port is read and then
		/// released for the HttpListener.
		/// </summary>
		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}
	}
}
