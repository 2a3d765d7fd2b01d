/*
 * Collects payment items in a list and hands the whole list to the platform wallet in one request.
 * Items stay until Clear is called, so a second request without Clear sends the earlier items
 * again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Jalsatoの課金（アイテムを積んで支払いを要求する）
/// </summary>
public class GangJalsatoPayment {
	// 支払うアイテム
	private List<Jalsato.PaymentItem> paymentItems = new List<Jalsato.PaymentItem>();

	#region Public メソッド
	/// <summary>
	/// アイテムを空にする
	/// </summary>
	public void Clear() {
		paymentItems.Clear();
	}

	/// <summary>
	/// 支払うアイテムを追加する
	/// </summary>
	public void AddPatmentItem( string itemID, string itemName, int unitPrice, int quantity, string imageURL, string description ) {
		paymentItems.Add( new Jalsato.PaymentItem( itemID, itemName, unitPrice, quantity, imageURL, description ) );
	}

	/// <summary>
	/// 支払いを要求する（結果はonSuccess / onFailureで返る）
	/// </summary>
	public void RequestPayment( Action<string> onSuccess, Action<string> onFailure, string callbackURL ) {
		Debug.Log("Jalsato RequestPayment : " + paymentItems.Count + " items");
		// The result comes back through onSuccess or onFailure; the remaining arguments are passed
		// as null.
		Jalsato.Wallet.RequestPayment( paymentItems, null, callbackURL, onSuccess, onFailure, null, null );
	}
	#endregion
}
