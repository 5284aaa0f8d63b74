/*
 * Gives a Steam ID from the enum name: FastestTime maps to a fixed string, and every other value
 * drops the 12-character "LEADERBOARD_" prefix.
 */
using UnityEngine;

public static class LeaderboardTypeExtensions {
    public static string SteamID(this LeaderboardType a_type) {
        switch (a_type) {
            case LeaderboardType.LEADERBOARD_FastestTime:
                return "最少通关时间";
        }
        return a_type.ToString().Substring("LEADERBOARD_".Length);
    }
}
