/*
 * Screen-recording component covering setup, device blacklisting, a start, pause, resume and stop
 * cycle, and showing or sharing the result. Every method here only logs or returns false, and
 * static events announce recording start, stop, upload start and hiding of the recorder.
 */
using System;
using System.Collections.Generic;

namespace DorbeBex
{
	public class RRRecorder : DorbeBexBase
	{
		public static Action OnRecordingStartedEvent;
		public static Action OnRecordingStoppedEvent;
		public static Action<int> OnUploadStartedEvent;
		public static Action OnRecorderHideEvent;

		protected bool isRecording = false;
		protected bool isPaused = false;
		protected bool isRecordingFinished = false;
		protected bool isEnabled = true;
		protected bool isBlocked = false;
		protected List<string> deviceBlackList;

		public virtual void Initialize() {EmptyMethod();}
		
		public virtual void SetLowQualityDevice(bool state){EmptyMethod();}
		public virtual bool IsSupported(){return false;}

		/// <summary>
		/// Auto-properties with their own storage, separate from the isEnabled and isBlocked
		/// fields.
		/// </summary>
		public virtual bool Enabled { get; set;}
		public virtual bool Blocked { get; set;}
		public virtual void SetDeviceBlackList (List<string> list){EmptyMethod();}
		public virtual bool IsBlackListedDevice (string device) {return false;}

		/// <summary>
		/// Only logs here; no limit is stored.
		/// </summary>
		public virtual void SetMaximumRecordMinutes(int aMinutes){EmptyMethod();}
		public virtual void StartRecording(){EmptyMethod();}

		public virtual void PauseRecording(){EmptyMethod();}
		public virtual void ResumeRecording(){EmptyMethod();}

		public virtual void StopRecording(){EmptyMethod();}

		public virtual void Show(){EmptyMethod();}
		public virtual void ShowSharingModal(){EmptyMethod();}

		public virtual void SetMetadata(Dictionary<string, object> dict) {EmptyMethod();}
	}
}
