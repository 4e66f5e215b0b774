/*
 * Local-notification scheduler whose three Schedule methods differ only in time unit and, like
 * CancelAllNotification, just log here.
 */
using System;
using System.Collections;

namespace DorbeBex
{
	public class RRLocalNotification : DorbeBexBase
	{
		public bool autoScheduling = true;
		
		/// <summary>
		/// Carries the received notification's data as a Hashtable.
		/// </summary>
		public static Action<Hashtable> OnLocalNotificationReceivedEvent;
		
		public virtual void ScheduleAfterSeconds (int aSecondsFromNow, string aText, string aAction, Hashtable aUserData)
		{
			EmptyMethod();
		}

		public virtual void ScheduleAfterHrs (int aHrsFromNow, string aText, string aAction, Hashtable aUserData)
		{
			EmptyMethod();
		}

		public virtual void ScheduleAfterDays (int aDaysFromNow, string aText, string aAction, Hashtable aUserData)
		{
			EmptyMethod();
		}

		public virtual void CancelAllNotification ()
		{
			EmptyMethod();
		}
		
		/// <summary>
		/// Empty here; as a Unity message it runs when the app pauses or resumes.
		/// </summary>
		protected virtual void OnApplicationPause (bool aPauseStatus){}
	}
}
