// Stands in for the Jalsato SDK's Android billing plug-in. Nothing is paid here: a payment request and its
// verification answer failure, unless a test's own call lets the next request through.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace net.jalsato.asdk.unity
{
	public class WalletPlugin
	{
		static readonly WalletPlugin s_instance = new WalletPlugin();
		static bool s_acceptNext;
		readonly HashSet<string> m_paid = new HashSet<string>();

		public static WalletPlugin getInstance() { return s_instance; }

		/// <summary>For a test's own call only: the next payment request is paid.</summary>
		public static void AcceptNextPaymentInTest() { s_acceptNext = true; }

		public void request(string receiver, string callbackId, string dialogCallbackId, string message, AndroidJavaObject[] items, string callbackUrl)
		{
			string paymentId = Guid.NewGuid().ToString("N");
			bool paid = s_acceptNext;
			s_acceptNext = false;
			if (paid) m_paid.Add(paymentId);
			Debug.Log("WalletPlugin: payment " + paymentId + " for " + string.Join(", ", items.Select(i => i.Get<string>("itemId") + " x" + i.Get<int>("quantity")))
				+ (paid ? ": paid" : ": not paid"));
			Sdk.Answer(receiver, "OnDialogOpened", dialogCallbackId, "");
			Sdk.Answer(receiver, paid ? "OnSuccess" : "OnFailure", callbackId, MiniJSON.jsonEncode(paymentId));
			Sdk.Answer(receiver, "OnDialogClosed", dialogCallbackId, "");
		}

		public void verify(string receiver, string callbackId, string paymentId)
		{
			bool paid = m_paid.Contains(paymentId);
			Debug.Log("WalletPlugin: verify " + paymentId + (paid ? ": paid" : ": not paid"));
			Sdk.Answer(receiver, paid ? "OnSuccess" : "OnFailure", callbackId, MiniJSON.jsonEncode(paymentId));
		}

		// No deposit is made here, so the balance is nothing.
		public void loadBalance(string receiver, string callbackId) { Sdk.Answer(receiver, "OnSuccess", callbackId, MiniJSON.jsonEncode("0")); }
	}
}
