using UnityEngine;

/// <summary>
/// Animate between two scales, it will lerp depends on time.
/// </summary>
public class AutoScale : MonoBehaviour 
{
	float m_fTimeSum;
	public Transform m_ScaledTransform;
	public float m_fScaleTime = 1.0f;
	public Vector3 m_v3MinScale = new Vector3(1, 1, 1);
	public Vector3 m_v3MaxScale = new Vector3(1, 1, 1);

	// Use this for initialization
	void Start () 
	{
		m_fTimeSum = 0.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_fTimeSum += Time.deltaTime;
		if (m_fTimeSum >= m_fScaleTime)
		{
			m_fTimeSum -= m_fScaleTime;
		}
		
		float fScale = m_fTimeSum / m_fScaleTime;
		
		//adjust the scaled transform
		if (m_ScaledTransform)
		{
			m_ScaledTransform.localPosition = new Vector3((1.0f - fScale) * Camera.main.orthographicSize, 0, -2.0f);
			m_ScaledTransform.localScale = m_v3MinScale + (m_v3MaxScale - m_v3MinScale) * fScale;
		}
	}
}
