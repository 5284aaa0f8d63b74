/*
 * Sets a Steam achievement and stores stats at once, only on Steam builds with a live Steam
 * interface; otherwise the call does nothing.
 */
using UnityEngine;

public static class Achievements
{
    public static void SetAchievementUnlocked(AchievementType a_type)
    {
        if(Config.s_steamBuild && Steamworks.SteamInterface != null )
        {
			Steamworks.SteamInterface.Stats.SetAchievement(AchievementTypeExtension.SteamID(a_type));
            Steamworks.SteamInterface.Stats.StoreStats();
        }
    }
}
