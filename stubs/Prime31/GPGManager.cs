// Stand-in for the Prime31 Google Play games services plugin's GPGManager: the static events through
// which the games services answer. PlayGameServices raises them (synchronously) through the internal
// Raise methods.
using System.Collections.Generic;

namespace Prime31
{
	/// <summary>
	/// A plain class that raises its events inside the PlayGameServices call; in the Prime31 plugin
	/// the manager is a MonoBehaviour that raises them later, when the native answer arrives.
	/// </summary>
	public class GPGManager
	{
		public static event System.Action<string> authenticationSucceededEvent;
		public static event System.Action<string, string> loadScoresFailedEvent;
		public static event System.Action<List<GPGScore>> loadScoresSucceededEvent;
		public static event System.Action<GPGScore> loadCurrentPlayerLeaderboardScoreSucceededEvent;
		public static event System.Action<string, string> loadCurrentPlayerLeaderboardScoreFailedEvent;

		internal static void RaiseAuthenticationSucceeded(string playerId)
		{
			if (authenticationSucceededEvent != null)
				authenticationSucceededEvent(playerId);
		}

		internal static void RaiseLoadScoresFailed(string leaderboardId, string error)
		{
			if (loadScoresFailedEvent != null)
				loadScoresFailedEvent(leaderboardId, error);
		}

		internal static void RaiseLoadScoresSucceeded(List<GPGScore> scores)
		{
			if (loadScoresSucceededEvent != null)
				loadScoresSucceededEvent(scores);
		}

		internal static void RaiseLoadCurrentPlayerLeaderboardScoreSucceeded(GPGScore score)
		{
			if (loadCurrentPlayerLeaderboardScoreSucceededEvent != null)
				loadCurrentPlayerLeaderboardScoreSucceededEvent(score);
		}

		internal static void RaiseLoadCurrentPlayerLeaderboardScoreFailed(string leaderboardId, string error)
		{
			if (loadCurrentPlayerLeaderboardScoreFailedEvent != null)
				loadCurrentPlayerLeaderboardScoreFailedEvent(leaderboardId, error);
		}
	}
}
