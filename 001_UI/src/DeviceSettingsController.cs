using DorbeBex;

// The class of the device the game runs on (phone, tablet, TV), defined once at start.
public static class DeviceSettingsController
{
	static bool s_isDefined = false;
	static eDeviceClass s_deviceClass;

	public static void DefineDeviceClass()
	{
		s_deviceClass = RRDeviceDatabase.Instance.CurrentDefinition.GetDeviceClass();
		s_isDefined = true;
	}

	public static bool IsTablet()
	{
		if (!s_isDefined)
			DefineDeviceClass();
		return s_deviceClass == eDeviceClass.Tablet;
	}
}
