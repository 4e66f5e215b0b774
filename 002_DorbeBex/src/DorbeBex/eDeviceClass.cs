namespace DorbeBex
{
	public enum eDeviceClass
	{
		Phone,
		Tablet,
		TV
	}
}
