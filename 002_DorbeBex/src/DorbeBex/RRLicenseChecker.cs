/*
 * License-check component with an empty AppURL and no behaviour beyond the base class.
 */
namespace DorbeBex
{
	public class RRLicenseChecker : DorbeBexBase
	{
		protected string AppURL = string.Empty;
		
		public RRLicenseChecker () {}
	}
}
