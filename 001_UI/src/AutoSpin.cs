using UnityEngine;

public class AutoSpin : MonoBehaviour {
	[SerializeField] Vector3 m_spinAxis = Vector3.up;
	[SerializeField] float m_spinSpeed = 1f;
	float m_deltaTime;
	Vector3 m_originalRotation = Vector3.zero;

	// Use this for initialization
	void Awake () 
    {
		m_originalRotation = transform.localEulerAngles;
	}
	
	// Update is called once per frame
	void Update () 
    {
		m_deltaTime += Time.deltaTime;
		transform.localEulerAngles = m_originalRotation + m_deltaTime * m_spinSpeed * m_spinAxis;
	}
}
