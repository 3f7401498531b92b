// Stand-in for Prime31's Google Play Game Services plug-in (PlayGameServices): a local signed-in player.
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices
{
	// The player's best submitted score per leaderboard id.
	public static Dictionary<string, long> bestScores = new Dictionary<string, long>();

	public static List<string> unlockedAchievements = new List<string>();

	public static bool signedIn = true;

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static void authenticate()
	{
		signedIn = true;
		Debug.Log("PlayGameServices: signed in");
	}

	public static void unlockAchievement(string achievementId)
	{
		if (!unlockedAchievements.Contains(achievementId))
			unlockedAchievements.Add(achievementId);
	}

	public static void showAchievements()
	{
		Debug.Log("PlayGameServices: achievements shown (" + unlockedAchievements.Count + " unlocked)");
	}

	public static List<GPGLeaderboardMetadata> getAllLeaderboardMetadata()
	{
		List<GPGLeaderboardMetadata> list = new List<GPGLeaderboardMetadata>();
		foreach (string id in bestScores.Keys)
			list.Add(new GPGLeaderboardMetadata { leaderboardId = id });
		return list;
	}

	public static void showLeaderboards()
	{
		List<string> boards = new List<string>();
		foreach (KeyValuePair<string, long> board in bestScores)
			boards.Add(board.Key + ": " + board.Value);
		Debug.Log("PlayGameServices: leaderboards shown (" + string.Join(", ", boards) + ")");
	}

	/// <summary>
	/// Keeps scores only in bestScores, holding the higher one per leaderboard, and reports success
	/// through GPGManager a frame later; the real plug-in submits the score to Google Play Games
	/// servers instead.
	/// </summary>
	public static void submitScore(string leaderboardId, long score)
	{
		long best;
		bool newBest = !bestScores.TryGetValue(leaderboardId, out best) || score > best;
		if (newBest)
			bestScores[leaderboardId] = score;
		Dictionary<string, object> report = new Dictionary<string, object> {
			{ "leaderboardId", leaderboardId }, { "score", score }, { "newBest", newBest } };
		Engine.NextFrame(() => GPGManager.SubmitScoreSucceeded(leaderboardId, report));
	}
}
