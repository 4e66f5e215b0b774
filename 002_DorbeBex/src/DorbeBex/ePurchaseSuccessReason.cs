namespace DorbeBex
{
	public enum ePurchaseSuccessReason
	{
		eGoogleAndiOS,
		eRestored
	}
}
