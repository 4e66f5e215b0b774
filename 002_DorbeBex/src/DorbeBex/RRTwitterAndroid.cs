/*
 * Android Twitter backend that wraps TwitterAndroid calls and relays TwitterManager plugin events
 * to its own On...Event events. Start subscribes the private handlers to TwitterManager. Each
 * handler raises the matching event only when that event has subscribers. Init hands the consumer
 * key and secret to the plugin. Login, logout, the login check and posting each map to a single
 * TwitterAndroid call.
 */
using UnityEngine;

using System.IO;

using Prime31;

namespace DorbeBex
{
	public class RRTwitterAndroid : RRTwitter
	{
		public RRTwitterAndroid() {}

		void Start()
		{
			TwitterManager.twitterInitializedEvent += twitterInitialized;
			TwitterManager.loginSucceededEvent += loginSucceeded;
			TwitterManager.loginFailedEvent += loginFailed;
			TwitterManager.requestDidFinishEvent += requestDidFinishEvent;
			TwitterManager.requestDidFailEvent += requestDidFailEvent;
		}

		public override bool IsImplemented() { return true; }

		public override void Init( string aConsumerKey, string aConsumerSecret )
		{
			TwitterAndroid.init( aConsumerKey, aConsumerSecret, "twitterplugin" );
			Debug.Log("<color=green>" + this.GetType().Name + " Module Initialized!</color>");
		}

		public override void Login() { TwitterAndroid.showLoginDialog( false ); }

		public override void Logout() { TwitterAndroid.logout(); }

		public override bool IsLoggedIn() { return TwitterAndroid.isLoggedIn(); }

		public override void PostStatusUpdate( string aMessage ) { TwitterAndroid.postStatusUpdate( aMessage ); }

		public override void PerformImagePostRequest( string aMessage, string aImagePath )
		{
			// The whole image file is read into memory, and a missing or unreadable path makes
			// File.ReadAllBytes throw before anything is posted.
			byte[] img = File.ReadAllBytes(aImagePath);
			TwitterAndroid.postStatusUpdate( aMessage, img );
		}

		#region plugin api event handlers
		/// <summary>
		/// Each handler checks for null because raising an event with no subscribers would throw a
		/// NullReferenceException.
		/// </summary>
		private void twitterInitialized()
		{
			if ( OnTwitterInitializedEvent != null ) { OnTwitterInitializedEvent(); }
		}

		private void loginSucceeded( string aUsername )
		{
			if ( OnLoginSucceededEvent != null ) { OnLoginSucceededEvent( aUsername ); }
		}

		private void loginFailed( string aError )
		{
			if ( OnLoginFailedEvent != null ) { OnLoginFailedEvent( aError ); }
		}

		private void requestDidFailEvent( string aError )
		{
			if ( OnRequestDidFailEvent != null ) { OnRequestDidFailEvent( aError ); }
		}

		/// <summary>
		/// The result passes through as an untyped object, so listeners cast it themselves.
		/// </summary>
		private void requestDidFinishEvent( object aResult )
		{
			if ( OnRequestDidFinishEvent != null ) { OnRequestDidFinishEvent( aResult ); }
		}
		#endregion
    }
}
