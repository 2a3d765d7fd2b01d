/*
 * Static wrappers that reach an Android native plugin through Unity's Java bridge. Each call opens
 * a plugin class, fetches its singleton with getInstance, calls one native method and then
 * disposes both handles. Off Android, most getters return an empty string, null or false, and most
 * setters do nothing. SignRequest builds a query string or a JSON body and registers a success and
 * a failure lambda with the shared JalsatoReceiver. It then passes the receiver's name and the
 * returned guid to the native side, and the lambdas route the reply through
 * ExecSignRequestCallback to the caller. Push notification callbacks and the registration id also
 * go through that same receiver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// プラットフォームクラスです
	/// </summary>
	public class Platform
	{
		/// <summary>
		/// SDKバージョンを取得するメソッド
		/// </summary>
		/// <returns>SDKバージョン</returns>
		public static string GetSdkVersion()
		{
			// Off Android this returns an empty string, not null as the bundled SDK getters below
			// do.
			if (Application.platform == RuntimePlatform.Android) {
				// The using blocks release the Java class and instance references as soon as the
				// single call returns.
				using (var authorizerPlugin = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin")) {
					using (var instance = authorizerPlugin.CallStatic<AndroidJavaObject>("getInstance")) {
						return instance.Call<string>("getSdkVersion");
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// SDKリヴィジョンを取得するメソッド
		/// </summary>
		/// <returns>SDKリビジョン</returns>
		public static string GetSdkRevision()
		{
			if (Application.platform == RuntimePlatform.Android) {
				using (var authorizerPlugin = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin")) {
					using (var instance = authorizerPlugin.CallStatic<AndroidJavaObject>("getInstance")) {
						return instance.Call<string>("getSdkRevision");
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// このアプリがビルドされたときに使用されたGree Platform SDKのバージョンを返します
		/// （このメソッドは、Android環境専用です）
		/// </summary>
		/// <returns>ビルド時に使用されたGree Platform SDKのバージョン</returns>
		public static string GetBundledSdkVersion()
		{
			// Off Android this returns null, so callers must check for null rather than for an
			// empty string.
			if (Application.platform == RuntimePlatform.Android) {
				using (var jalsatoPlatformPlugin = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin")) {
					using (var instance = jalsatoPlatformPlugin.CallStatic<AndroidJavaObject>("getInstance")) {
						return instance.Call<string>("getSdkVersion");
					}
				}
			}
			return null;
		}

		/// <summary>
		/// このアプリがビルドされたときに使用されたGree Platform SDKのビルドバージョンを返します
		/// （このメソッドは、Android環境専用です）
		/// </summary>
		/// <returns>ビルド時に使用されたGree Platform SDKのビルドバージョン</returns>
		public static string GetBundledSdkBuild()
		{
			if (Application.platform == RuntimePlatform.Android) {
				using (var jalsatoPlatformPlugin = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin")) {
					using (var instance = jalsatoPlatformPlugin.CallStatic<AndroidJavaObject>("getInstance")) {
						return instance.Call<string>("getSdkBuild");
					}
				}
			}
			return null;
		}

		/// <summary>
		/// このデバイスにインストールされているGreeアプリから共通のローカルユーザ情報を取得するメソッド
		/// 
		/// ユーザ情報を取得するには、ユーザ情報のキャッシュをするアクティビティをGP SDK初期化後に起動しておく必要あり
		/// （このメソッドは、Android環境専用です）
		/// </summary>
		/// <returns>共通のローカルユーザ情報</returns>
		public static User GetLocalUser()
		{
			if (Application.platform == RuntimePlatform.Android) {
				using (var jalsatoPlatformPlugin = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin")) {
					using (var instance = jalsatoPlatformPlugin.CallStatic<AndroidJavaObject>("getInstance")) {
						// The native side hands the user over as a JSON string, and
						// User.Deserialize builds the User object from it.
						var localUserJson = instance.Call<string> ("getLocalUser");
						var localUser = User.Deserialize (localUserJson);
						return localUser;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// デバイストークンをポストする。
		/// </summary>
		/// <param name="postData">ポストするデータ。</param>
		/// <param name="onSuccess">ポスト成功時に実行するメソッド。</param>
		/// <param name="onFailure">ポスト失敗時に実行するメソッド。</param>
		public static void PostDeviceToken(byte[] postData, Action onSuccess, Action<string> onFailure) {
			// On this platform the method only logs through GLog.PrintOnlyIOS, and neither
			// callback is invoked.
			GLog.PrintOnlyIOS ();
		}

        /// <summary>
        /// GET/POST/PUT/DELETEリクエスト
        /// </summary>
		/// <param name="url">URL</param>
		/// <param name="method">HTTPリクエストメソッド（GET|POST|PUT|DELETE）</param>
		/// <param name="param">ボディデータまたは(GET|DELETE)のクエリ</param>
		/// <param name="headers">ヘッダーに追加するもの</param>
		/// <param name="onSuccess">レスポンスが返ってきたら実行されるメソッド。</param>
		/// <param name="onFailure">SignRequest処理が失敗したら実行されるメソッド。</param>
		/// SignRequestの成否ではない。signRequestの呼び出し中に致命的なエラーがおきたときに実行される
        public static void SignRequest(string url, string method,
                Dictionary<string, string> param,
				Dictionary<string, string> headers,
				Action<int, Hashtable, string> onSuccess = null,
				Action<int, Hashtable, string> onFailure = null)
        {
			GLog.d("Jalsato.Platform.SignRequest");
			// Off Android nothing is sent and neither callback ever runs.
			if (Application.platform == RuntimePlatform.Android) {
			   var hash = new Hashtable();

               // create data
                if (param != null) {
					// The method name is compared after ToUpper, so "get" matches too. GET and
					// DELETE put the parameters into the URL, while every other method sends them
					// as a JSON body. Example: a GET to "/p" with {a:"x y", b:null} becomes
					// "/p?a=x%20y&b=".
					if (method.ToUpper() == "GET" || method.ToUpper() == "DELETE") {
						// An empty dictionary adds no "?" at all, so the URL is left unchanged.
						if (param.Count > 0) {
							var idx = 0;
							var paramArr = new string[param.Count];
							foreach (string key in param.Keys) {
								// Keys and values are escaped separately, so "=" and "&" inside
								// them cannot break the query. A null value becomes an empty
								// value.
								paramArr[idx] = Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(param[key] ?? string.Empty);
								idx++;
							}
							url += "?" + String.Join("&", paramArr);
						}
					} else {
	                    	// Only non-GET/DELETE methods fill hash, so for GET, DELETE or a null
	                    	// param the encoded body carries no parameters.
	                    	foreach (string key in param.Keys) {
                    	    	hash.Add(key, param[key]);
	                    	}
					}
                }

                using (AndroidJavaClass gpp = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin")) {
                    using (var instance = gpp.CallStatic<AndroidJavaObject>("getInstance"))
                    {
                        var encodedParam = MiniJSON.JsonEncode(hash);
                        var receiver = JalsatoReceiver.Receiver;
                        // AddCallback stores the two lambdas and returns an id. That id and
                        // receiver.name are passed to the native side so its reply reaches this
                        // pair. Each lambda first decodes the incoming JSON into a string, and
                        // that string is itself JSON that ExecSignRequestCallback decodes again.
                        var guid = receiver.AddCallback(json => {
                            var status = MiniJSON.JsonDecode(json) as string;
                            ExecSignRequestCallback(status, onSuccess);
                        }, json => {
                            var status = MiniJSON.JsonDecode(json) as string;
                            ExecSignRequestCallback(status, onFailure);
                        }, null);
						// Headers travel as a JSON object, or as an empty string when headers is
						// null or encoding returns null.
						var encodedHeaders = string.Empty;
						if (headers != null) {
							var tmpHash = new Hashtable();
							foreach(var h in headers) {
								tmpHash.Add(h.Key, h.Value);
							}
							encodedHeaders = MiniJSON.JsonEncode(tmpHash) ?? string.Empty;
						}
                        // The argument order here must match the native signRequest parameters:
                        // receiver name, callback id, URL, method, body, headers.
                        instance.Call("signRequest", receiver.name, guid, url, method, encodedParam, encodedHeaders);
                    }
                }

			}
        }

		/// <summary>
		/// GET/POST/PUT/DELETEリクエスト
		/// </summary>
		/// <param name="url">URL</param>
		/// <param name="method">HTTPリクエストメソッド（GET|POST|PUT|DELETE）</param>
		/// <param name="param">ボディデータまたは(GET|DELETE)のクエリ</param>
		/// <param name="onSuccess">レスポンスが返ってきたら実行されるメソッド。</param>
		/// <param name="onFailure">SignRequest処理が失敗したら実行されるメソッド。</param>
		/// SignRequestの成否ではない。signRequestの呼び出し中に致命的なエラーがおきたときに実行される
		public static void SignRequest(string url, string method,
		                               Dictionary<string, string> param,
		                               Action<int, Hashtable, string> onSuccess = null,
		                               Action<int, Hashtable, string> onFailure = null)
		{
			// This overload sends no extra headers; it passes null so the native side receives an
			// empty string for them.
			SignRequest (url, method, param, null,
			             onSuccess, onFailure);
		}

        /// <summary>
        /// RequestAttributeのコールバック設定
        /// このコールバックでゲームからボタンとかUIコンポーネントを操作しないようにしてください
        /// </summary>
        /// <param name="onReceived">コールバック</param>
        public static void SetRequestAttributeCallback(Action<Dictionary<string, string>> onReceived)
        {
            var receiver = JalsatoReceiver.Receiver;
            // The payload must decode to a JSON object, since dict is used without a null check.
            // Non-string values become null through the as-cast.
            receiver.SetRequestAttributeCallback(json => {
                var dict = MiniJSON.JsonDecode(json) as Hashtable;
                var attrs = new Dictionary<string, string>();
                foreach (string key in dict.Keys) {
                    var val = dict[key] as string;
                    attrs.Add(key, val);
                }

                // With a null onReceived, the attributes are still decoded but nothing receives
                // them.
                if (onReceived != null) {
                    onReceived(attrs);
                }
            });
        }

        /// <summary>
        /// RequestAttributeを取得
        /// GP SDKの初期化が完了して以降に呼ぶ必要がある
        /// </summary>
        /// <returns>文字列化されたjsonのRequestAttribute、Androidではネイティブ側のHashtableをjson文字列に変換したもの</returns>
        public static string GetRequestAttribute()
        {
            // Unlike most methods here this has no platform check, so it depends on the Android
            // Java bridge being present.
            string requestAttribute;
            using (AndroidJavaClass gpp = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin")) {
                using (var instance = gpp.CallStatic<AndroidJavaObject>("getInstance")) {
                    requestAttribute = instance.Call<string>("getPlatformArgs");
                }
            }

            // If the native string does not decode to an object, the method returns the encoding
            // of an empty table.
            var hash = MiniJSON.JsonDecode(requestAttribute) as Hashtable;
            var attrs = new Hashtable ();
            if (hash != null) {
                foreach (string strKey in hash.Keys) {
                    // Keys that start with "." and the "url" key are dropped. Example:
                    // {".a":1,"url":"x","b":"y"} is returned as {"b":"y"}.
                    if (!strKey.StartsWith(".") && strKey != "url") {
                        attrs.Add (strKey, hash[strKey]);
                    }
                }
            }
            requestAttribute = MiniJSON.JsonEncode (attrs);


            return requestAttribute;
        }

		/// <summary>
		/// 通知を受信するかどうかを取得する
		/// このAPIはAndroid環境のみで利用できます
		/// </summary>
		/// <returns>true：受信する　false：受信しない</returns>
		public static bool GetNotificationEnabled()
		{
			// Off Android this returns false, so false alone cannot tell "disabled" from "not
			// supported".
			if (Application.platform == RuntimePlatform.Android) {
				using (var jalsatoPlatformSettingsPlugin = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin")) {
					using (var instance = jalsatoPlatformSettingsPlugin.CallStatic<AndroidJavaObject>("getInstance")) {
						return instance.Call<bool>("getNotificationEnabled");
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// 通知を受信するかどうかを設定する
		/// このAPIはAndroid環境のみで利用できます
		/// </summary>
		public static void SetNotificationEnabled(bool isEnabled)
		{
			if (Application.platform == RuntimePlatform.Android) {
				using (var jalsatoPlatformSettingsPlugin = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin")) {
					using (var instance = jalsatoPlatformSettingsPlugin.CallStatic<AndroidJavaObject>("getInstance")) {
						instance.Call("setNotificationEnabled", isEnabled);
					}
				}
			}
		}

		/// <summary>
		/// ローカル通知を受信するかどうかを取得する
		/// このAPIはAndroid環境のみで利用できます
		/// </summary>
		/// <returns>true：受信する　false：受信しない</returns>
		public static bool GetLocalNotificationEnabled()
		{
			if (Application.platform == RuntimePlatform.Android) {
				using (var jalsatoPlatformSettingsPlugin = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin")) {
					using (var instance = jalsatoPlatformSettingsPlugin.CallStatic<AndroidJavaObject>("getInstance")) {
						return instance.Call<bool>("getLocalNotificationEnabled");
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// ローカル通知を受信するかどうかを設定する
		/// このAPIはAndroid環境のみで利用できます
		/// </summary>
		public static void SetLocalNotificationEnabled(bool isEnabled)
		{
			if (Application.platform == RuntimePlatform.Android) {
				using (var jalsatoPlatformSettingsPlugin = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin")) {
					using (var instance = jalsatoPlatformSettingsPlugin.CallStatic<AndroidJavaObject>("getInstance")) {
						instance.Call("setLocalNotificationEnabled", isEnabled);
					}
				}
			}
		}

		
		/// <summary>
		/// 通知画面がボトムに表示されるかどうかを取得する
		/// このAPIはAndroid環境のみで利用できます
		/// </summary>
		/// <returns>true：通知画面がボトムに表示される　false：通知画面は表示されない</returns>
		public static bool IsNotificationsAtScreenBottom()
		{
			if (Application.platform == RuntimePlatform.Android) {
				using (var jalsatoPlatformSettingsPlugin = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin")) {
					using (var instance = jalsatoPlatformSettingsPlugin.CallStatic<AndroidJavaObject>("getInstance")) {
						return instance.Call<bool>("isNotificationsAtScreenBottom");
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// 通知画面がボトムに表示されるかどうかを設定する
		/// このAPIはAndroid環境のみで利用できます
		/// </summary>
		public static void SetNotificationsAtScreenBottom(bool isEnabled)
		{
			if (Application.platform == RuntimePlatform.Android) {
				using (var jalsatoPlatformSettingsPlugin = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin")) {
					using (var instance = jalsatoPlatformSettingsPlugin.CallStatic<AndroidJavaObject>("getInstance")) {
						instance.Call("setNotificationsAtScreenBottom", isEnabled);
					}
				}
			}
		}

        /// <summary>
        /// json is the inner string produced by a SignRequest lambda. It is expected to be an
        /// object carrying responseCode, headers and guid.
        /// </summary>
        private static void ExecSignRequestCallback(string json, Action<int, Hashtable, string> callback)
        {
            var valueContainer = MiniJSON.JsonDecode(json) as Hashtable;

            if (valueContainer != null)
            {
                // Missing keys fall back to a code of 0, null headers and an empty guid.
                var responseCode = 0;
                Hashtable headers = null;
                var guid = string.Empty;

                var response = string.Empty;

                if (valueContainer.ContainsKey ("responseCode")) {
                    // MiniJSON yields numbers as double, so the value is unboxed as double before
                    // narrowing. For example, 200.0 becomes 200.
                    responseCode = (int)(double)valueContainer ["responseCode"];
                }
                if (valueContainer.ContainsKey ("headers")) {
                    headers = valueContainer ["headers"] as Hashtable;
                }
                if (valueContainer.ContainsKey ("guid")) {
                    guid = (string)valueContainer ["guid"];
                }

                using (AndroidJavaClass gpp = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin")) {
                    using (var instance = gpp.CallStatic<AndroidJavaObject>("getInstance"))
                    {
                        // The response body is not carried in the JSON. It is fetched from the
                        // native side by guid and then passed to the callback with the code and
                        // headers.
                        response = instance.Call<string>("getResponse", guid);
                        // Both callbacks are optional, yet the response is still fetched from the
                        // native side when the callback is null.
                        if (callback != null) {
                            callback(responseCode, headers, response);
                        }
                    }
                }
            }
            else
            {
                // When decoding fails, the error is only logged and the callback is not called.
                GLog.e ("json decode error: " + json);
            }
        }

		/// <summary>
		/// Limitedパッケージに紐づいたゲームかどうかを判別する
		/// </summary>
		/// <returns>Limitedゲームならtrue</returns>
		public static bool IsLimited(PackageType type)
		{
			// This returns false for every PackageType value.
			return false;
		}
	}

	/// <summary>
	/// プッシュ通知
	/// </summary>
	public class PushNotification
	{
		/// <summary>
		/// プッシュ通知で使用されるコールバックを設定する
		/// </summary>
		public static void SetCallback(Action<string> onRegistered, Action<string> onMessage, Action<string> onError)
		{
			GLog.d ("Jalsato.PushNotification#SetCallback");
			// Off Android the push callbacks are not registered, so none of them will fire.
			if (Application.platform == RuntimePlatform.Android) {
			    var receiver = JalsatoReceiver.Receiver;
			    receiver.SetPushCallback(onRegistered, onMessage, onError);
			}
		}

		/// <summary>
		/// プッシュ通知を利用するためのIDを取得する
		/// </summary>
		public string registrationId
		{
			// Although this is an instance property, it reads the shared receiver's value and does
			// not check the platform.
			get {
				var receiver = JalsatoReceiver.Receiver;
				return receiver.registrationId;
			}
		}
    }
}
