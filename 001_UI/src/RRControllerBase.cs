// A device RRInput reads (keyboard, pad). Each frame it reads the device, reports the
// navigation and the buttons it saw to RRInput, and answers GetAxis/GetKey for the game.
public abstract class RRControllerBase
{
	public delegate void RRControllerEvent(ref eInputEvent evt);
	public delegate void RRControllerNavEvent(RRInput.eInputNavigation direction, ref eInputEvent evt);

	// in use: the player drives the game with this device rather than with the touch screen
	protected bool m_isActive = false;

	public bool IsActive
	{
		get { return m_isActive; }
	}

	public abstract eControllerType ControllerType { get; }

	public abstract float GetAxis(RRInput.eAxis axis);

	public abstract bool GetKey(RRInput.eKey key);

	public abstract void UpdateController(RRInput input);
}
