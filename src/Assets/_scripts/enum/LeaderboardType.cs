/// <summary>
/// Declares a single leaderboard kind, LEADERBOARD_FastestTime, which takes the implicit value 0.
/// </summary>
public enum LeaderboardType
{
	LEADERBOARD_FastestTime,
}
