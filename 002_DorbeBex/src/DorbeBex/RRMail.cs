/*
 * Email-sharing component with text and image variants; both only log here, and outcomes are
 * reported through the static success and failure events.
 */
using System;
using UnityEngine;

namespace DorbeBex
{
	public class RRMail : DorbeBexBase
	{
		public static Action OnEmailSharedSucceededEvent;
		public static Action<string> OnEmailSharedFailedEvent;

		public virtual void SharePost(string aSubject, string aMessage)
		{
			EmptyMethod();
		}
		
		public virtual void ShareImagePost(string aSubject, string aMessage, string aImagePath, string aImageCaption)
		{
			EmptyMethod();
		}
	}
}
