using UnityEngine;

namespace DorbeBex
{
	public class RRActivityView : DorbeBexBase
	{
		// seconds left before the view closes by itself; 0 when the platform closes it
		protected float m_autoCloseDelay;

		public void SetActivityViewEnabled(bool aIsEnabled, float aAutoCloseDelay)
		{
			m_autoCloseDelay = aIsEnabled ? aAutoCloseDelay : 0f;
			SetActivityViewEnabledImpl(aIsEnabled, aAutoCloseDelay);
		}

		void Update()
		{
			if(m_autoCloseDelay > 0f)
			{
				m_autoCloseDelay -= Time.unscaledDeltaTime;
				if(m_autoCloseDelay <= 0f)
				{
					SetActivityViewEnabled(false, 0f);
				}
			}
		}

		protected virtual void SetActivityViewEnabledImpl(bool aIsEnabled, float aAutoCloseDelay)
		{
			EmptyMethod();
		}
	}
}
