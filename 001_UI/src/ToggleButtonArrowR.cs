/*
 * Right arrow for a parent UIStateToggleBtn: Start points the UIButton's invoke target at this
 * script, and each click advances the parent's state.
 */
using UnityEngine;

public class ToggleButtonArrowR : MonoBehaviour 
{
	UIStateToggleBtn m_ToggleButton;

	// Use this for initialization
	void Start () 
	{
		UIButton Button = GetComponent<UIButton>();
		Button.scriptWithMethodToInvoke = (MonoBehaviour)GetComponent("ToggleButtonArrowR");
		m_ToggleButton = transform.parent.gameObject.GetComponent<UIStateToggleBtn>();
	}
	
	void onClick()
	{
		if(m_ToggleButton)
		{
			m_ToggleButton.ToggleState();
		}
	}
}
