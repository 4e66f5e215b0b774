using UnityEngine;

/***********************\
Keeps the 3D character holder (seen by the 3D camera) in step with the menu (seen by the UI camera).
The menu prefab is scaled to the screen's ratio; OnUIResize gets that scale and moves the holder as
the menu's elements move, and sizes it by DefaultScale.
\***********************/

public class CameraToCameraTransform : MonoBehaviour
{
	public float DefaultScale = 1f;

	private Vector3 m_originalPosition;
	private Vector3 m_originalScale;

	void Awake()
	{
		m_originalPosition = transform.localPosition;
		m_originalScale = transform.localScale;
	}

	// args[0]: the local scale of the menu prefab
	void OnUIResize(object[] args)
	{
		Vector3 uiScale = (Vector3)args[0];

		transform.localPosition = new Vector3(m_originalPosition.x * uiScale.x, m_originalPosition.y * uiScale.y, m_originalPosition.z);
		transform.localScale = m_originalScale * (DefaultScale * uiScale.y);
	}
}
