/*
 * Turns an enum name into its Steam ID by cutting off the length of the "ACHIEVEMENT_" prefix.
 */
using UnityEngine;

public static class AchievementTypeExtension {
    public static string SteamID(this AchievementType a_type) {
        return a_type.ToString().Substring("ACHIEVEMENT_".Length);
    }
}
