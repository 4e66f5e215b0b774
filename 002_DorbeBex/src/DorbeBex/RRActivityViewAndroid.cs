/*
 * Android activity-view backend that shows or hides the native loading spinner through RREtcetera,
 * passing the requested auto-close delay along with it.
 */
using UnityEngine;
using Prime31;

namespace DorbeBex
{
	public class RRActivityViewAndroid : RRActivityView
	{
		public RRActivityViewAndroid() {}

		public override bool IsImplemented() { return true; }

		protected override void SetActivityViewEnabledImpl( bool aIsEnabled, float aAutoCloseDelay )
		{
			Debug.Log("RRActivityViewAndroid::SetActivityViewEnabledImpl::aIsEnabled:" + aIsEnabled);
			m_autoCloseDelay = 0;
			// Seconds become rounded milliseconds, so a delay of 1.25 gives 1250.
			RREtcetera.SetActivitySpinnerVisible(aIsEnabled, "Loading...", Mathf.RoundToInt(aAutoCloseDelay * 1000));
		}
	}
}
