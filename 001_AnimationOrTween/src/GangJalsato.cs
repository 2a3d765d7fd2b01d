/*
 * Static wrapper over the platform SDK for the local user, local notifications and the dashboard.
 * The user getters return null when there is no local user. The close callback lives in a static
 * field that the lambda reads only when the dashboard closes. A callback set after CallDashboad
 * has opened it still runs, and a null field is skipped.
 */
using UnityEngine;
using System;

/// <summary>
/// Jalsatoプラットフォームの呼び出し（ユーザー情報、ローカル通知、ダッシュボード）
/// </summary>
public class GangJalsato {
	// ダッシュボードが閉じたときのコールバック
	static Action cbDashboadClose;

	#region Public メソッド
	/// <summary>
	/// ログイン中のユーザーID
	/// </summary>
	public static string GetUserID() {
		Jalsato.User user = Jalsato.Platform.GetLocalUser();
		return ( user != null ) ? user.id : null;
	}

	/// <summary>
	/// ログイン中のユーザーのニックネーム
	/// </summary>
	public static string GetUserName() {
		Jalsato.User user = Jalsato.Platform.GetLocalUser();
		return ( user != null ) ? user.userName : null;
	}

	/// <summary>
	/// ローカル通知を登録する（interval秒後）
	/// </summary>
	public static void SetLocalNotification( int id, string title, string barTitle, string message, int interval, string param ) {
		Jalsato.LocalNotification.Schedule( id, title, barTitle, message, interval, param );
	}

	/// <summary>
	/// ローカル通知を取り消す
	/// </summary>
	public static void CancelNotification( int id ) {
		Jalsato.LocalNotification.Cancel( id );
	}

	/// <summary>
	/// ダッシュボードが閉じたときのコールバックを設定する
	/// </summary>
	public static void SetDashboadCallBack( Action callBack ) {
		// Replaces any earlier callback; passing null turns it off.
		cbDashboadClose = callBack;
	}

	/// <summary>
	/// ダッシュボードを開く
	/// </summary>
	public static void CallDashboad() {
		Debug.Log("Jalsato Dashboad Open");
		Jalsato.Dashboard.Launch( () => {
			Debug.Log("Jalsato Dashboad Close");
			if( cbDashboadClose != null ) cbDashboadClose();
		} );
	}
	#endregion
}
