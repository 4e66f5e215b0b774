namespace FenmeRen
{
	// the banner a scene wants: the phone banner, the wide (leaderboard) banner of a tablet, or a medium rectangle
	public enum eSceneAdSize
	{
		eSceneAdSize_banner,
		eSceneAdSize_tablet,
		eSceneAdSize_mediumRectangle
	}
}
