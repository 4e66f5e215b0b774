using UnityEngine;

// The physical keyboard.
//   navigation : arrows, and W/A/S/D unless OnlyNavWithArrows
//   Ok         : Return            DeviceBack : Escape (Android back)
//   Cancel     : Backspace (not while OnlyNavWithArrows)
//   Start      : Menu
//   Action0..3 : left/up/right/down = arrows or A/W/D/S (the d-pad), Axis0/Axis1 read from them
//   Action4    : J or Space (ollie)   Action5 : H (grab)
//   Action6    : U (grind)            Action7 : K (kick)
// The keyboard is in use from its first key on; a touch on the screen leaves it until the next key.
public class RRControllerKeyboard : RRControllerBase
{
	private bool m_onlyNavWithArrows = false;

	// Set while the player types a text: the letters and Backspace then only type.
	public bool OnlyNavWithArrows
	{
		get { return m_onlyNavWithArrows; }
		set { m_onlyNavWithArrows = value; }
	}

	public override eControllerType ControllerType
	{
		get { return eControllerType.Keyboard; }
	}

	public override float GetAxis(RRInput.eAxis axis)
	{
		if (axis == RRInput.eAxis.Axis0)
			return (GetKey(RRInput.eKey.Action2) ? 1f : 0f) - (GetKey(RRInput.eKey.Action0) ? 1f : 0f);

		return (GetKey(RRInput.eKey.Action1) ? 1f : 0f) - (GetKey(RRInput.eKey.Action3) ? 1f : 0f);
	}

	public override bool GetKey(RRInput.eKey key)
	{
		switch (key)
		{
		case RRInput.eKey.Action0:
			return Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A);
		case RRInput.eKey.Action1:
			return Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W);
		case RRInput.eKey.Action2:
			return Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D);
		case RRInput.eKey.Action3:
			return Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S);
		case RRInput.eKey.Action4:
			return Input.GetKey(KeyCode.J) || Input.GetKey(KeyCode.Space);
		case RRInput.eKey.Action5:
			return Input.GetKey(KeyCode.H);
		case RRInput.eKey.Action6:
			return Input.GetKey(KeyCode.U);
		case RRInput.eKey.Action7:
			return Input.GetKey(KeyCode.K);
		}
		return false;
	}

	public override void UpdateController(RRInput input)
	{
		if (Input.touchCount > 0)
			m_isActive = false;

		if (Input.GetKeyDown(KeyCode.J) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.H)
			|| Input.GetKeyDown(KeyCode.U) || Input.GetKeyDown(KeyCode.K))
			m_isActive = true;

		if (IsNavKeyDown(KeyCode.UpArrow, KeyCode.W))
			Raise(input, RRInput.eInputNavigation.Up);
		if (IsNavKeyDown(KeyCode.DownArrow, KeyCode.S))
			Raise(input, RRInput.eInputNavigation.Down);
		if (IsNavKeyDown(KeyCode.LeftArrow, KeyCode.A))
			Raise(input, RRInput.eInputNavigation.Left);
		if (IsNavKeyDown(KeyCode.RightArrow, KeyCode.D))
			Raise(input, RRInput.eInputNavigation.Right);

		if (Input.GetKeyDown(KeyCode.Return))
		{
			// the text, if one was typed, is done
			m_onlyNavWithArrows = false;
			m_isActive = true;
			input.RaiseOk();
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			m_isActive = true;
			input.RaiseDeviceBack();
		}

		if (Input.GetKeyDown(KeyCode.Backspace) && !m_onlyNavWithArrows)
		{
			m_isActive = true;
			input.RaiseCancel();
		}

		if (Input.GetKeyDown(KeyCode.Menu))
		{
			m_isActive = true;
			input.RaiseStart();
		}
	}

	private bool IsNavKeyDown(KeyCode arrow, KeyCode letter)
	{
		return Input.GetKeyDown(arrow) || (!m_onlyNavWithArrows && Input.GetKeyDown(letter));
	}

	private void Raise(RRInput input, RRInput.eInputNavigation direction)
	{
		m_isActive = true;
		input.RaiseNavigate(direction);
	}
}
