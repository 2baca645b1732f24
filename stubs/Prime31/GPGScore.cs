// Stand-in for the Prime31 Google Play games services plugin's GPGScore: one player's score on a
// leaderboard.
namespace Prime31
{
	public class GPGScore
	{
		public string leaderboardId;
		public string playerId;
		public string displayName;
		public long value;

		public GPGScore(string leaderboardId, string playerId, string displayName, long value)
		{
			this.leaderboardId = leaderboardId;
			this.playerId = playerId;
			this.displayName = displayName;
			this.value = value;
		}
	}
}
