namespace FenmeRen
{
	public enum eMediator
	{
		AdMob,
		Fyber,
		MoPub
	}
}
