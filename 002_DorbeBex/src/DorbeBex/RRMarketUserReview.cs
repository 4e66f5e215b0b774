/*
 * Review-prompt component whose AskForUserReview only logs on this base class.
 */
namespace DorbeBex
{
	public class RRMarketUserReview : DorbeBexBase
	{
		public RRMarketUserReview() {}

		public virtual void AskForUserReview(string aTitle, string aMessage, string aAppId)
		{
			EmptyMethod();
		}
	}
}
