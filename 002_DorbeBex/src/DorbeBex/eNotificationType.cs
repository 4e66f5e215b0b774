namespace DorbeBex
{
	public enum eNotificationType
	{
		Repeated
	}
}
