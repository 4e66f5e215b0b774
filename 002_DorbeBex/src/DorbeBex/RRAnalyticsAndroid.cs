/*
 * Android analytics backend that forwards plain events, and events with string key-value
 * parameters, to Flurry. Start, run when Unity starts the component, opens the Flurry session
 * using the analytics key held in PluginDatabase.
 */
using UnityEngine;

using Prime31;

using System.Collections.Generic;


namespace DorbeBex
{
	public class RRAnalyticsAndroid : RRAnalytics
	{
		public RRAnalyticsAndroid() {}

		void Start()
		{
			FlurryAnalytics.startSession( PluginDatabase.Instance.Analytics.Key, false );
			Debug.Log("<color=green>" + this.GetType().Name + " Module Initialized!</color>");
		}

		public override bool IsImplemented() { return true; }
		
		public override void LogEvent( string aEventName ) { FlurryAnalytics.logEvent( aEventName ); }
		public override void LogEventWithParameters( string aEventName, Dictionary<string, string> aDict ) { FlurryAnalytics.logEvent( aEventName, aDict ); }
    }
}
