namespace DorbeBex
{
	public class RRDolby : DorbeBexBase
	{
		protected virtual void Start()
		{
			EmptyMethod();
		}

		public virtual bool IsAvailable()
		{
			EmptyMethod();
			return false;
		}
	}
}
