// One input event (Navigate, Ok, Cancel, DeviceBack, Start or Update) on its way through the
// handlers bound to RRInput. A handler that acts on it sets isDirty, so the handlers after it
// leave it alone.
public struct eInputEvent
{
	public bool isDirty;
}
