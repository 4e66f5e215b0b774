using UnityEngine;

public class ToggleButtonArrowL : MonoBehaviour 
{

	UIStateToggleBtn m_ToggleButton;
	
	// Use this for initialization
	void Start () 
	{
		UIButton Button = GetComponent<UIButton>();
		Button.scriptWithMethodToInvoke = (MonoBehaviour)GetComponent("ToggleButtonArrowL");
		m_ToggleButton = transform.parent.gameObject.GetComponent<UIStateToggleBtn>();
	}
	
	void onClick()
	{	
		if(m_ToggleButton)
		{
			int nIndex = m_ToggleButton.StateNum;
			if(--nIndex < 0)
			{
				//wraparound
				nIndex = m_ToggleButton.states.Length - 2; //because we have last state as the text.
			}
			
			m_ToggleButton.SetToggleState(nIndex);
		}
	}
}
