// Stands in for the Jalsato SDK's small Android plug-ins: payment item, platform settings, network error dialog,
// notification board, widget, dashboard, push registration and local notifications. Their screens are not shown:
// each logs what it was asked.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using com.unity3d.player;
using UnityEngine;

namespace net.jalsato.asdk.unity
{
	public class PaymentItem
	{
		public string itemId, itemName, imageUrl, description;
		public int unitPrice, quantity;

		public PaymentItem(string itemId, string itemName, int unitPrice, int quantity, string imageUrl, string description)
		{
			this.itemId = itemId; this.itemName = itemName; this.unitPrice = unitPrice;
			this.quantity = quantity; this.imageUrl = imageUrl; this.description = description;
		}
	}

	public class JalsatoPlatformSettingsPlugin
	{
		static readonly JalsatoPlatformSettingsPlugin s_instance = new JalsatoPlatformSettingsPlugin();
		bool m_notification = true, m_localNotification = true, m_atBottom;

		public static JalsatoPlatformSettingsPlugin getInstance() { return s_instance; }
		public bool getNotificationEnabled() { return m_notification; }
		public void setNotificationEnabled(bool value) { m_notification = value; }
		public bool getLocalNotificationEnabled() { return m_localNotification; }
		public void setLocalNotificationEnabled(bool value) { m_localNotification = value; }
		public bool isNotificationsAtScreenBottom() { return m_atBottom; }
		public void setNotificationsAtScreenBottom(bool value) { m_atBottom = value; }
	}

	public class AsyncErrorDialogPlugin
	{
		static readonly AsyncErrorDialogPlugin s_instance = new AsyncErrorDialogPlugin();
		public static AsyncErrorDialogPlugin getInstance() { return s_instance; }
		public static bool shouldShowErrorDialog() { return !NetworkInterface.GetIsNetworkAvailable(); }
		public void show() { Debug.Log("AsyncErrorDialogPlugin: network error dialog shown"); }
	}

	public class NotificationBoardPlugin
	{
		static readonly NotificationBoardPlugin s_instance = new NotificationBoardPlugin();
		public static NotificationBoardPlugin getInstance() { return s_instance; }
		public void launch() { Debug.Log("NotificationBoardPlugin: notification board launched"); }
	}

	public class WidgetPlugin
	{
		static readonly WidgetPlugin s_instance = new WidgetPlugin();
		public static WidgetPlugin getInstance() { return s_instance; }
		public void setCaptureSize(int size) { Debug.Log("WidgetPlugin: capture size " + size); }
		public void show(int position, bool hasCaptureButton, bool isExpandable) { Debug.Log("WidgetPlugin: widget shown at " + position); }
		public void dismiss() { Debug.Log("WidgetPlugin: widget dismissed"); }
	}

	public class DashboardPlugin
	{
		static readonly DashboardPlugin s_instance = new DashboardPlugin();
		public static DashboardPlugin getInstance() { return s_instance; }
		public void launch(string receiver, string dialogCallbackId)
		{
			Debug.Log("DashboardPlugin: dashboard opened and closed");
			Sdk.Answer(receiver, "OnDialogOpened", dialogCallbackId, "");
			Sdk.Answer(receiver, "OnDialogClosed", dialogCallbackId, "");
		}
	}

	public class PushNotificationPlugin
	{
		static readonly PushNotificationPlugin s_instance = new PushNotificationPlugin();
		readonly string m_registrationId = Guid.NewGuid().ToString("N");
		public static PushNotificationPlugin getInstance() { return s_instance; }
		public void register(string receiver) { UnityPlayer.UnitySendMessage(receiver, "OnPushRegistered", m_registrationId); }
	}

	public class LocalNotificationPlugin
	{
		static readonly LocalNotificationPlugin s_instance = new LocalNotificationPlugin();
		readonly Dictionary<int, string> m_scheduled = new Dictionary<int, string>();
		public static LocalNotificationPlugin getInstance() { return s_instance; }
		/// <summary>What is scheduled now, by id.</summary>
		public IDictionary<int, string> scheduled { get { return m_scheduled; } }

		public void schedule(int id, string title, string barTitle, string message, int seconds, string param)
		{
			m_scheduled[id] = title + ": " + message + " at " + DateTime.Now.AddSeconds(seconds);
			Debug.Log("LocalNotificationPlugin: " + id + " scheduled, " + m_scheduled[id]);
		}

		public void cancel(int id)
		{
			if (m_scheduled.Remove(id)) Debug.Log("LocalNotificationPlugin: " + id + " cancelled");
		}
	}
}
