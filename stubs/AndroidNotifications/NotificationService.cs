// Stand-in for the phone's notification service (Android's alarm and notification managers
// behind the local-notification plugin). A notification falls due the given number of seconds
// after it is scheduled, on the engine's clock; while the app runs, a due one is handed to the
// app with the action and data it was scheduled with. The service forgets its notifications
// when the engine is reset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AndroidNotifications
{
	public class NotificationService : MonoBehaviour
	{
		class Notification
		{
			public float due;
			public string text;
			public string action;
			public string data;
		}

		// action, data
		public static event Action<string, string> notificationReceivedEvent;

		static NotificationService s_service;

		readonly List<Notification> m_pending = new List<Notification>();

		public static void schedule(long secondsFromNow, string text, string action, string data)
		{
			if (s_service == null)
			{
				var go = new GameObject("NotificationService");
				DontDestroyOnLoad(go);
				s_service = go.AddComponent<NotificationService>();
			}
			s_service.m_pending.Add(new Notification { due = Time.unscaledTime + secondsFromNow, text = text, action = action, data = data });
			Debug.Log("NotificationService.schedule: \"" + text + "\" in " + secondsFromNow + " s");
		}

		public static void cancelAll()
		{
			if (s_service != null) s_service.m_pending.Clear();
			Debug.Log("NotificationService.cancelAll");
		}

		void Update()
		{
			foreach (Notification n in m_pending.FindAll(p => p.due <= Time.unscaledTime))
			{
				m_pending.Remove(n);
				Debug.Log("NotificationService: \"" + n.text + "\" delivered");
				if (notificationReceivedEvent != null) notificationReceivedEvent(n.action, n.data);
			}
		}
	}
}
