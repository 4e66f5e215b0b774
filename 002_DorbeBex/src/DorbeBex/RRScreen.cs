/*
 * Watches the screen size each frame and, after a change in width or height, calls
 * OnScreenResizeImpl and then the OnScreenResize delegate.
 */
using System;

namespace DorbeBex
{
	public class RRScreen : DorbeBexBase
	{
		private int m_lastWidth;
		private int m_lastHeight;
		private static int m_cachedHeight;
		private static int m_cachedWidth = 0;

		protected bool m_isScreenError;
		public System.Action OnScreenResize;

		public bool IsScreenError
		{
			get
			{
				return m_isScreenError;
			}
		}

		public virtual bool CanScreenResize
		{
			get
			{
				return false;
			}
		}

		public static int Width
		{
			get
			{
				return UnityEngine.Screen.width;
			}
		}

		public static int Height
		{
			get
			{
				return UnityEngine.Screen.height;
			}
		}

		/// <summary>
		/// Calls base.Awake first so validation succeeds, then records the starting size so the
		/// first frame fires nothing.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			m_lastWidth = Width;
			m_lastHeight = Height;
		}

		void LateUpdate()
		{
			bool isScreenResized = false;

			if(Height != m_lastHeight)
			{
				m_lastHeight = Height;
				isScreenResized = true;
			}

			if(Width != m_lastWidth)
			{
				m_lastWidth = Width;
				isScreenResized = true;
			}

			// Both sides are checked before firing, so a rotation from 1920x1080 to 1080x1920
			// raises one resize, not two.
			if(isScreenResized)
			{
				OnScreenResizeImpl();

				if(OnScreenResize != null)
				{
					OnScreenResize();
				}
			}
		}

		protected virtual void OnScreenResizeImpl()
		{
		}
	}
}
