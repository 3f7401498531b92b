// Stand-in for Prime31's Play Game Services events (GPGManager) and their GPGScore/GPGLeaderboardMetadata.
using System;
using System.Collections.Generic;

public static class GPGManager
{
	public static event Action<string, string> submitScoreFailedEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;

	/// <summary>
	/// The failure and load events are never raised in this stub.
	/// </summary>
	internal static void SubmitScoreSucceeded(string id, Dictionary<string, object> report) { submitScoreSucceededEvent?.Invoke(id, report); }
}

public class GPGScore
{
}

public class GPGLeaderboardMetadata
{
	public string leaderboardId;
}
