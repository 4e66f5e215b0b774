using UnityEngine;

// A HUD control of the skating GUI (the analog stick, its base, the trick buttons) and its centre point
public class GUI_INFO
{
	public UIButton element;
	public Vector3 	centerPos;
}
