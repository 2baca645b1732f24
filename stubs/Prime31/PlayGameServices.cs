// Stand-in for the Prime31 Google Play games services plugin's PlayGameServices (and its
// GPGLeaderboardTimeScope): sign-in, leaderboards and achievements, kept in memory. Nobody is signed
// in until authenticate(), then one local player is. Each leaderboard keeps the best score of each
// player; showing a leaderboard or unlocking an achievement is logged. Every answer comes at once,
// through GPGManager's events.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum GPGLeaderboardTimeScope
	{
		Today,
		Week,
		AllTime
	}

	public class PlayGameServices
	{
		const string LocalPlayerId = "local_player";
		const string LocalPlayerName = "Player";

		static bool signedIn;
		static readonly Dictionary<string, List<GPGScore>> leaderboards = new Dictionary<string, List<GPGScore>>();
		static readonly HashSet<string> achievements = new HashSet<string>();

		/// <summary> Signs the local player in (authenticationSucceeded with the player's id). </summary>
		public static void authenticate()
		{
			signedIn = true;
			Debug.Log("PlayGameServices: signed in as " + LocalPlayerName);
			GPGManager.RaiseAuthenticationSucceeded(LocalPlayerId);
		}

		public static bool isSignedIn()
		{
			return signedIn;
		}

		/// <summary> The signed-in player's id, null when nobody is signed in. </summary>
		public static string getLocalPlayerId()
		{
			return signedIn ? LocalPlayerId : null;
		}

		/// <summary> Keeps the local player's score on the leaderboard when it beats the one kept. </summary>
		public static void submitScore(string leaderboardId, long score)
		{
			if (!signedIn)
			{
				Debug.Log("PlayGameServices: not signed in, score " + score + " not submitted");
				return;
			}
			KeepBest(leaderboardId, LocalPlayerId, LocalPlayerName, score);
			Debug.Log("PlayGameServices: submitted " + score + " to " + leaderboardId);
		}

		/// <summary> Answers the local player's kept score, or fails when there is none. </summary>
		public static void loadCurrentPlayerLeaderboardScore(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool socialOnly)
		{
			GPGScore score = signedIn ? Find(leaderboardId, LocalPlayerId) : null;
			if (score == null)
			{
				GPGManager.RaiseLoadCurrentPlayerLeaderboardScoreFailed(leaderboardId, signedIn ? "no score" : "not signed in");
				return;
			}
			GPGManager.RaiseLoadCurrentPlayerLeaderboardScoreSucceeded(score);
		}

		/// <summary> Answers the leaderboard's kept scores, best first (every kept score counts as all-time). </summary>
		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool socialOnly)
		{
			if (!signedIn)
			{
				GPGManager.RaiseLoadScoresFailed(leaderboardId, "not signed in");
				return;
			}
			List<GPGScore> kept;
			List<GPGScore> scores = leaderboards.TryGetValue(leaderboardId, out kept) ? new List<GPGScore>(kept) : new List<GPGScore>();
			scores.Sort((a, b) => b.value.CompareTo(a.value));
			GPGManager.RaiseLoadScoresSucceeded(scores);
		}

		public static void showLeaderboard(string leaderboardId)
		{
			Debug.Log("PlayGameServices: showing leaderboard " + leaderboardId);
		}

		public static void unlockAchievement(string achievementId)
		{
			if (!signedIn)
				Debug.Log("PlayGameServices: not signed in, achievement " + achievementId + " not unlocked");
			else if (achievements.Add(achievementId))
				Debug.Log("PlayGameServices: achievement unlocked " + achievementId);
		}

		/// <summary> Stand-in only (tests): another player's score on a leaderboard, a friend of the local player. </summary>
		public static void AddFriendScore(string leaderboardId, string playerName, long score)
		{
			KeepBest(leaderboardId, "friend_" + playerName, playerName, score);
		}

		/// <summary> Stand-in only (tests): the local player's score kept from before (e.g. another device). </summary>
		public static void AddLocalPlayerScore(string leaderboardId, long score)
		{
			KeepBest(leaderboardId, LocalPlayerId, LocalPlayerName, score);
		}

		/// <summary> Stand-in only (tests): signed out, no scores, no achievements. </summary>
		public static void Reset()
		{
			signedIn = false;
			leaderboards.Clear();
			achievements.Clear();
		}

		static GPGScore Find(string leaderboardId, string playerId)
		{
			List<GPGScore> scores;
			if (!leaderboards.TryGetValue(leaderboardId, out scores))
				return null;
			return scores.Find(s => s.playerId == playerId);
		}

		static void KeepBest(string leaderboardId, string playerId, string playerName, long score)
		{
			GPGScore kept = Find(leaderboardId, playerId);
			if (kept == null)
			{
				if (!leaderboards.ContainsKey(leaderboardId))
					leaderboards[leaderboardId] = new List<GPGScore>();
				leaderboards[leaderboardId].Add(new GPGScore(leaderboardId, playerId, playerName, score));
			}
			else if (score > kept.value)
			{
				kept.value = score;
			}
		}
	}
}
