/*
 * Android mail backend that opens the native email composer through EtceteraAndroid with the given
 * subject and message.
 */
using UnityEngine;

using Prime31;

namespace DorbeBex
{
	public class RRMailAndroid : RRMail
	{
		public RRMailAndroid() {}

		void Start()
		{
			Debug.Log("<color=green>" + this.GetType().Name + " Module Initialized!</color>");
		}

		public override bool IsImplemented() { return true; }

		public override void SharePost( string aSubject, string aMessage )
		{
			// The recipient is an empty string, and the subject and message pass through
			// unchanged.
			EtceteraAndroid.showEmailComposer( string.Empty, aSubject, aMessage, true );
		}
    }
}
