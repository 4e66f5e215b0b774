namespace DorbeBex
{
	public class RRMarketUserReview : DorbeBexBase
	{
		public RRMarketUserReview() {}
	}
}
