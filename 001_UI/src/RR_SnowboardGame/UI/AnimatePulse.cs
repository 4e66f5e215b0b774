/*
 * Fades the renderer's material color from its starting color to transparent black and back, one
 * full cycle every twice m_animateTime seconds.
 */
using UnityEngine;

namespace RR_SnowboardGame.UI {
	public class AnimatePulse : MonoBehaviour {
		public float m_animateTime = 1;
		
		Color m_baseColor;
		Color m_targetColor;
		float m_timeLeft;
		
		void Awake() {
			m_timeLeft = -m_animateTime;
			m_baseColor = GetComponent<Renderer>().material.color;
			m_targetColor = new Color(Color.black.r, Color.black.g, Color.black.b, 0 );
		}
		
		void Update () {
			if(GetComponent<Renderer>() == null || GetComponent<Renderer>().material == null)
				return;
			
			m_timeLeft += Time.deltaTime;
			if(m_timeLeft >= m_animateTime) {
				m_timeLeft = -m_animateTime;
			}
			
			// With m_animateTime 1: timeLeft -1 gives 1 (base color), 0 gives 0 (transparent
			// black), and 0.5 gives an even mix.
			float forwardProgress = Mathf.Clamp01( Mathf.Abs(m_timeLeft) / m_animateTime );
			
			GetComponent<Renderer>().material.color = forwardProgress * m_baseColor + (1 - forwardProgress) * m_targetColor;
		}
	}
}
