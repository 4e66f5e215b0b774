namespace RR_BuildInfo
{
	public class RRBuildInfo
	{
		const string GAME_VERSION = "1.0.0";

		static RRBuildInfo s_info;

		public string GameVersion
		{
			get
			{
				return GAME_VERSION;
			}
		}

		public static RRBuildInfo GetInfo()
		{
			if (s_info == null)
				s_info = new RRBuildInfo();
			return s_info;
		}
	}
}
