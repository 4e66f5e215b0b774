using System;

namespace DorbeBex
{
	// Sign-in game service (leaderboards, achievements). This base is the platform without such a
	// service: nobody is ever signed in, and each call answers "not available".
	public class RRGameNetwork : DorbeBexBase
	{
		public static Action OnLoggedInEvent;
		public static Action OnLoginFailedEvent;
		public static Action OnNotAvailableEvent;
		public static Action OnNotAuthenticatedEvent;

		public virtual bool IsAuthenticated()
		{
			return false;
		}

		public virtual void Login()
		{
			NotAvailable();

			// the login ends and the player is still not signed in
			if(OnNotAuthenticatedEvent != null)
			{
				OnNotAuthenticatedEvent();
			}
		}

		public virtual void ShowLeaderboard(string aLeaderboardId)
		{
			NotAvailable();
		}

		public virtual void ReportLeaderboardScore(long aScore, string aLeaderboardId)
		{
			NotAvailable();
		}

		public virtual void ShowAchievements()
		{
			NotAvailable();
		}

		public virtual void ReportAchievements(string aAchievementId)
		{
			NotAvailable();
		}

		public virtual void ResetAchievements()
		{
			NotAvailable();
		}

		protected void NotAvailable()
		{
			EmptyMethod();

			if(OnNotAvailableEvent != null)
			{
				OnNotAvailableEvent();
			}
		}
	}
}
