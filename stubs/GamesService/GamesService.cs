// Stand-in for the platform games service (Google Play Games Services): a local player, the scores reported per leaderboard, and logs of what it would show.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GamesService
{
	public static bool isSignedIn { get; private set; }
	public static readonly Dictionary<string, int> scores = new Dictionary<string, int>();

	public static void SignIn()
	{
		isSignedIn = true;
		Debug.Log("GamesService: local player signed in");
	}

	public static void SignOut()
	{
		isSignedIn = false;
		Debug.Log("GamesService: signed out");
	}

	// A leaderboard keeps the player's best score.
	public static void ReportScore(string leaderboardId, int score)
	{
		int best;
		if (!scores.TryGetValue(leaderboardId, out best) || score > best)
			scores[leaderboardId] = score;
		Debug.Log("GamesService: score " + score + " reported to leaderboard " + leaderboardId);
	}

	public static void ShowAchievements()
	{
		Debug.Log("GamesService: achievements screen");
	}

	// A null id shows all leaderboards.
	public static void ShowLeaderboard(string leaderboardId)
	{
		var shown = scores.Where(s => leaderboardId == null || s.Key == leaderboardId).Select(s => s.Key + "=" + s.Value);
		Debug.Log("GamesService: leaderboard " + (leaderboardId ?? "(all)") + ": " + string.Join(", ", shown));
	}
}
