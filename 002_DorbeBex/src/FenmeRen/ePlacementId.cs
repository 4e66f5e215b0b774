namespace FenmeRen
{
	public enum ePlacementId
	{
		Banner,
		MediumRectangle,
		Interstitial
	}
}
