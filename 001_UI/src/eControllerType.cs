// The kinds of controller RRInput reads.
public enum eControllerType
{
	Keyboard
}
