/*
 * The Steam ID is the enum name minus its first six characters, the length of "STATS_".
 */
using UnityEngine;

public static class StatsTypeExtension {
    public static string SteamID(this StatsType a_type) {
        return a_type.ToString().Substring("STATS_".Length);
    }
}
