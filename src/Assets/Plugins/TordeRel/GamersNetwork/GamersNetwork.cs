using UnityEngine;

namespace TordeRel.GamersNetwork
{
	// Facade of the platform's games service (sign-in, achievements, leaderboards).
	public class GamersNetwork : SingletonMonoBehaviour<GamersNetwork>
	{
		public bool isPlayerAuthenticated
		{
			get { return GamesService.isSignedIn; }
		}

		public static void Initialize()
		{
			Debug.Log("GamersNetwork: signing in");
			GamesService.SignIn();
		}

		public static void Logout()
		{
			Debug.Log("GamersNetwork: signing out");
			GamesService.SignOut();
		}

		public static void ShowAchievements()
		{
			GamesService.ShowAchievements();
		}

		public static void ShowLeaderboard(string leaderboardId)
		{
			GamesService.ShowLeaderboard(leaderboardId);
		}

		public static void ReportScore(string leaderboardId, int score)
		{
			GamesService.ReportScore(leaderboardId, score);
		}
	}
}
