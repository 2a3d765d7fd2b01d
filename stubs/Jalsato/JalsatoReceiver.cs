// Stands in for the Jalsato SDK's receiver: the object the SDK's Android plug-ins send their answers to
// (UnitySendMessage); each answer goes to the callbacks registered under its id.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsato
{
	public class JalsatoReceiver : MonoBehaviour
	{
		static JalsatoReceiver s_receiver;
		readonly Dictionary<string, Action<string>[]> m_callbacks = new Dictionary<string, Action<string>[]>();
		Action<string> m_onPushRegistered;

		public string registrationId { get; private set; }

		public static JalsatoReceiver Receiver
		{
			get
			{
				if (s_receiver == null)
				{
					GameObject go = new GameObject("JalsatoReceiver");
					DontDestroyOnLoad(go);
					s_receiver = go.AddComponent<JalsatoReceiver>();
				}
				return s_receiver;
			}
		}

		void Awake()
		{
			using (AndroidJavaClass cls = new AndroidJavaClass("net.jalsato.asdk.unity.PushNotificationPlugin"))
			using (AndroidJavaObject plugin = cls.CallStatic<AndroidJavaObject>("getInstance"))
				plugin.Call("register", name);
		}

		public string AddCallback(Action<string> onSuccess, Action<string> onFailure, Action<string> onCancel) { return Add(onSuccess, onFailure, onCancel); }
		public string AddDialogCallback(Action<string> onOpened, Action<string> onClosed) { return Add(onOpened, onClosed); }

		string Add(params Action<string>[] callbacks)
		{
			string id = Guid.NewGuid().ToString("N");
			m_callbacks[id] = callbacks;
			return id;
		}

		// The game is not started with request attributes here, and no push message arrives: only registration answers.
		public void SetRequestAttributeCallback(Action<string> onReceived) { }
		public void SetPushCallback(Action<string> onRegistered, Action<string> onMessage, Action<string> onError)
		{
			m_onPushRegistered = onRegistered;
		}

		// The plug-ins' messages: {"id": callback id, "data": JSON of the answer}.
		void OnSuccess(string message) { Answer(message, 0, true); }
		void OnFailure(string message) { Answer(message, 1, true); }
		void OnCancel(string message) { Answer(message, 2, true); }
		void OnDialogOpened(string message) { Answer(message, 0, false); }
		void OnDialogClosed(string message) { Answer(message, 1, true); }

		void Answer(string message, int index, bool last)
		{
			Hashtable answer = MiniJSON.jsonDecode(message) as Hashtable;
			string id = answer["id"] as string;
			Action<string>[] callbacks;
			if (!m_callbacks.TryGetValue(id, out callbacks)) return;
			if (last) m_callbacks.Remove(id);
			if (callbacks[index] != null) callbacks[index](answer["data"] as string);
		}

		void OnPushRegistered(string id)
		{
			registrationId = id;
			if (m_onPushRegistered != null) m_onPushRegistered(id);
		}
	}
}
