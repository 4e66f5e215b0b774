/*
 * Overridable alert call that, in this base form, only calls EmptyMethod.
 */
namespace DorbeBex
{
	public class RRAlert : DorbeBexBase
	{
		public virtual void showAlertWithTitleMessageAndButton(string aTitle, string aMessage, string aButton)
		{
			EmptyMethod();
		}
	}
}
