namespace FenmeRen
{
	public enum AdType
	{
		Banner,
		MediumRectangle
	}
}
