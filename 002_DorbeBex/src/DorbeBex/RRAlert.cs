namespace DorbeBex
{
	public class RRAlert : DorbeBexBase
	{
	}
}
