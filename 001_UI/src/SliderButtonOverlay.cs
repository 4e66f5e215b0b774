using UnityEngine;

public class SliderButtonOverlay : MonoBehaviour 
{

	UISlider m_Slider;
	UIButton m_Button;

	
	// Use this for initialization
	void Start () 
	{
		m_Button = GetComponent<UIButton>();
		m_Slider = transform.parent.GetComponent<UISlider>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void onPress()
	{
		if(m_Slider && m_Button)
		{
			m_Slider.Value = Mathf.Clamp(((Input.mousePosition.x-20) / 400) - 0.1f, 0, 1);
		}
	}
}
