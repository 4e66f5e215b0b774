namespace DorbeBex
{
	public enum RRAppPermissionType
	{
		READ_EXTERNAL_STORAGE,
		GET_ACCOUNTS
	}
}
