/*
 * Twitter client component: Init takes consumer credentials, then Login, status posts and image
 * posts follow; here each only logs, IsLoggedIn is false, and results arrive through static
 * events.
 */
using System;

namespace DorbeBex
{
	public class RRTwitter : DorbeBexBase
	{
		public static Action OnTwitterInitializedEvent = null;
		public static Action<string> OnLoginSucceededEvent;
		public static Action<string> OnLoginFailedEvent;
		/// <summary>
		/// Passes the request result as an untyped object.
		/// </summary>
		public static Action<object> OnRequestDidFinishEvent;
		public static Action<string> OnRequestDidFailEvent;
		
		public virtual void Init(string aConsumerKey, string aConsumerSecret)
		{
			EmptyMethod();
		}
		
		public virtual void Login()
		{
			EmptyMethod();
		}

		public virtual void Logout()
		{
			EmptyMethod();
		}

		public virtual bool IsLoggedIn()
		{
			return false;
		}

		public virtual void PostStatusUpdate(string aMessage)
		{
			EmptyMethod();
		}

		public virtual void PerformImagePostRequest(string aMessage, string aImagePath)
		{
			EmptyMethod();
		}
	}
}
