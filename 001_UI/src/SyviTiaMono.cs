using UnityEngine;

// The MonoBehaviour twin of SyviTia on the core object: it watches what needs a frame and
// raises SyviTia's events (onScreenResize when the screen size changes).
public class SyviTiaMono : MonoBehaviour
{
	private int m_lastWidth;
	private int m_lastHeight;

	void Awake()
	{
		m_lastWidth = Screen.width;
		m_lastHeight = Screen.height;
	}

	void LateUpdate()
	{
		if (Screen.width != m_lastWidth || Screen.height != m_lastHeight)
		{
			m_lastWidth = Screen.width;
			m_lastHeight = Screen.height;

			SyviTia.Instance.ForceResize();
		}
	}
}
