/// <summary>
/// One leaderboard entry.
/// </summary>
public class PlayerStats {
	public int playerScore;
	public string playerName;
	
	public PlayerStats(int score, string name) {
		playerScore = score;
		playerName = name;
	}
}
