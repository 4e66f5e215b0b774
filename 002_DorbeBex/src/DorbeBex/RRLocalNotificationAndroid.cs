using System.Collections;
using UnityEngine;

using AndroidNotifications;

namespace DorbeBex
{
	public class RRLocalNotificationAndroid : RRLocalNotification
	{
		const long SECONDS_PER_HOUR = 60 * 60;
		const long SECONDS_PER_DAY = 24 * SECONDS_PER_HOUR;

		public RRLocalNotificationAndroid() {}

		void Start()
		{
			NotificationService.notificationReceivedEvent += notificationReceived;
			Debug.Log("<color=green>" + this.GetType().Name + " Module Initialized!</color>");
		}

		void OnDestroy()
		{
			NotificationService.notificationReceivedEvent -= notificationReceived;
		}

		public override bool IsImplemented() { return true; }

		public override void ScheduleAfterSeconds( int aSecondsFromNow, string aText, string aAction, Hashtable aUserData )
		{
			NotificationService.schedule( aSecondsFromNow, aText, aAction, aUserData.toJson() );
		}

		public override void ScheduleAfterHrs( int aHrsFromNow, string aText, string aAction, Hashtable aUserData )
		{
			NotificationService.schedule( aHrsFromNow * SECONDS_PER_HOUR, aText, aAction, aUserData.toJson() );
		}

		public override void ScheduleAfterDays( int aDaysFromNow, string aText, string aAction, Hashtable aUserData )
		{
			NotificationService.schedule( aDaysFromNow * SECONDS_PER_DAY, aText, aAction, aUserData.toJson() );
		}

		public override void CancelAllNotification() { NotificationService.cancelAll(); }

		// the notification's user data goes to the listeners, and its action is sent as a message to the scripts on screen
		private void notificationReceived( string aAction, string aUserData )
		{
			if ( OnLocalNotificationReceivedEvent != null ) { OnLocalNotificationReceivedEvent( aUserData.hashtableFromJson() ); }

			foreach ( GameObject go in FindObjectsOfType(typeof(GameObject)) )
			{
				go.SendMessage( aAction, SendMessageOptions.DontRequireReceiver );
			}
		}
	}
}
