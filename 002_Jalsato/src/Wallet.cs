/*
 * On Android, forwards wallet requests to the Java WalletPlugin singleton and routes its answers
 * back to C# delegates. Each call registers delegates with the shared JalsatoReceiver, which
 * returns callback ids. The receiver's name and those ids are then passed to the plugin with the
 * request. Each reply arrives as JSON; the delegates decode it to a string and hand it to the
 * caller's actions. On other platforms, payment, verification and balance calls return without
 * doing anything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Jalsato;

namespace Jalsato
{
	public class Wallet
	{
		public static void LaunchDepositPopup(Action onOpened, Action onClosed)
		{
			GLog.PrintOnlyIOS();
		}

		public static void LaunchDepositHistoryPopup(Action onOpened, Action onClosed)
		{
			GLog.PrintOnlyIOS();
		}

		public static void RequestPayment(List<PaymentItem> paymentItems, string optionalMessage, string callbackURL, Action<string> onSuccess, Action<string> onFailure, Action onOpened, Action onClosed)
		{
			GLog.d("Jalsato.Wallet.RequestPayment");
			if (Application.platform == RuntimePlatform.Android) {
				// Both Java handles are disposed when the using block ends, right after the plugin
				// call. The delegates registered with the receiver are not tied to these handles.
				using(AndroidJavaClass receiver = new AndroidJavaClass("net.jalsato.asdk.unity.WalletPlugin"))
				using(AndroidJavaObject plugin = receiver.CallStatic<AndroidJavaObject>("getInstance"))
				{
					JalsatoReceiver jalsatoReceiver = JalsatoReceiver.Receiver;
					// The first delegate reports success; the second and third both go to
					// onFailure. Because the decoded JSON is cast with "as", a payload that is not
					// a JSON string reaches the caller as null.
					string callbackId = jalsatoReceiver.AddCallback(
						delegate(string json) {
							string itemID = MiniJSON.JsonDecode(json) as string;
							if(onSuccess != null) onSuccess(itemID);
						}, 
						delegate(string json) {
							string paymentId = MiniJSON.JsonDecode(json) as string;
							if(onFailure != null) onFailure(paymentId);
						},
						delegate(string json){
							string paymentId = MiniJSON.JsonDecode(json) as string;
							if(onFailure != null) onFailure((string)paymentId);
						}
					);
					// Dialog events ignore their payload and only signal the caller that the
					// payment dialog opened or closed.
					string dialogCallbackId = jalsatoReceiver.AddDialogCallback(
						delegate(string json){
							if(onOpened != null) onOpened();
						}, 
						delegate(string json){
							if(onClosed != null) onClosed();
						});
					// If the list is null, the request is never sent, so onFailure is called at
					// once on this thread, even though both callback ids were already registered.
					if(paymentItems != null)
					{
						// Builds an array of the items' Java objects in list order; for example,
						// three items give a three-element array.
						AndroidJavaObject[] jops = new AndroidJavaObject[paymentItems.Count];
						int itemIndex = 0;
						foreach( PaymentItem item in paymentItems ) {
							jops[itemIndex] = item.jo;
							itemIndex++;
						}
						//Androidではnullできないので空文字に変更
						if( optionalMessage == null ) optionalMessage = string.Empty;
						if( callbackURL == null ) callbackURL = string.Empty;
						
						// The arguments are passed by position, so this order has to match the
						// Java request method exactly.
						plugin.Call("request", jalsatoReceiver.name, callbackId, dialogCallbackId, optionalMessage, jops, callbackURL);	
					}
					else {
						GLog.w("itemList is null");
						if(onFailure != null) onFailure("itemList is null!");
					}
				}
			}
		}

		public static void VerifyPayment(string paymentId, Action<string> onSuccess, Action<string> onFailure)
		{
			GLog.d("Jalsato.Wallet.VerifyPayment");
			if (Application.platform == RuntimePlatform.Android) {
				using(AndroidJavaClass receiver = new AndroidJavaClass("net.jalsato.asdk.unity.WalletPlugin"))
				using(AndroidJavaObject plugin = receiver.CallStatic<AndroidJavaObject>("getInstance"))
				{
					JalsatoReceiver jalsatoReceiver = JalsatoReceiver.Receiver;
					// The second and third delegates both report failure and pass along the
					// decoded payload.
					string callbackId = jalsatoReceiver.AddCallback(
						delegate(string json) {
							string result = MiniJSON.JsonDecode(json) as string;
							if(onSuccess != null) onSuccess(result);
						}, 
						delegate(string json) {
							string failedPaymentId = MiniJSON.JsonDecode(json) as string;
							if(onFailure != null) onFailure(failedPaymentId);
						},
						delegate(string json) {
							string failedPaymentId = MiniJSON.JsonDecode(json) as string;
							if(onFailure != null) onFailure(failedPaymentId);
						}
					);
					plugin.Call("verify", jalsatoReceiver.name, callbackId, paymentId);	
				}
			}
		}

		public static void LoadBalance(Action<ulong> onSuccess, Action<string> onFailure)
		{
			GLog.d("Jalsato.Wallet.LoadBalance");
			if (Application.platform == RuntimePlatform.Android) {
				using(AndroidJavaClass receiver = new AndroidJavaClass("net.jalsato.asdk.unity.WalletPlugin"))
				using(AndroidJavaObject plugin = receiver.CallStatic<AndroidJavaObject>("getInstance"))
				{
					JalsatoReceiver jalsatoReceiver = JalsatoReceiver.Receiver;
					// A success payload such as "1500" is parsed to 1500. A null, non-numeric or
					// negative value makes ulong.Parse throw inside the callback. No third
					// delegate is given.
					string callbackId = jalsatoReceiver.AddCallback(
						delegate(string json) {
							string result = MiniJSON.JsonDecode(json) as string;
							if(onSuccess != null) onSuccess(ulong.Parse(result));
						}, 
						delegate(string json) {
							string result = MiniJSON.JsonDecode(json) as string;
							if(onFailure != null) onFailure(result);
						},
						null
					);
					GLog.d("calling loadBalance...."+jalsatoReceiver.name+callbackId);
					plugin.Call("loadBalance", jalsatoReceiver.name, callbackId);	
				}
			}
		}
	}
}
