using UnityEngine;


/* How To Implement:
 * just add the given line to the script that will modify the specific stat.
*/
/**
 * Name:		Stats
 * Details:		A static class that holds functions that are used to alter the steam stats on the current instance of the game
**/
public static class Stats {
	
	/**
	 * Method:		Stats, constructor
	 * Details:		This constructor requests the current stats from steam
	 * Arguments:
	 * 
	 * Return:		
	**/
	static Stats() {
		// Runs once, before the first use of Stats; outside Steam builds, or with no Steam
		// interface, nothing is requested and every method here does nothing.
		if (Config.s_steamBuild && Steamworks.SteamInterface != null) {
            Steamworks.SteamInterface.Stats.RequestCurrentStats();
        }
	}
	/**
	 * Method:		SetStat 
	 * Details:		This card increases the value of a specific stat by a certain amount
	 * Arguments:	StatsType a_type - this is a stat that you would like to modify
	 * 				int a_amount - this is the integer that you would like to increment the stat by
	 * Return:		
	**/
	public static void SetStat(StatsType a_type, int a_amount) {
		if(Config.s_steamBuild && Steamworks.SteamInterface != null)
		{
			int curStat = 0;
       		// Adds to the stored value: 7 plus 3 stores 10, and a negative amount lowers it. If
       		// the read fails, nothing is written.
       		if (Steamworks.SteamInterface.Stats.GetStat(StatsTypeExtension.SteamID(a_type), out curStat)) 
			{
				int newValue = curStat + a_amount;
				Steamworks.SteamInterface.Stats.SetStat(StatsTypeExtension.SteamID(a_type), newValue);
				// Every change is stored at once.
				Steamworks.SteamInterface.Stats.StoreStats();
       		}
		}
	}	
	/**
	 * Method:		SetStat 
	 * Details:		This card increases the value of a specific stat by a certain amount
	 * Arguments:	StatsType a_type - this is a stat that you would like to modify
	 * 				float a_amount - this is the float that you would like to increment the stat by
	 * Return:		
	**/
	public static void SetStat(StatsType a_type, float a_amount) {
		if(Config.s_steamBuild && Steamworks.SteamInterface != null)
		{
			float curStat = 0;
       		if (Steamworks.SteamInterface.Stats.GetStat(StatsTypeExtension.SteamID(a_type), out curStat)) 
			{
				float newValue = curStat + a_amount;
				Steamworks.SteamInterface.Stats.SetStat(StatsTypeExtension.SteamID(a_type), newValue);
				Steamworks.SteamInterface.Stats.StoreStats();
       		}
		}
	}
	/**
	 * Method:		SetHighestStat 
	 * Details:		This card sets the value of a specific stat to a new value, if it's greater than the curret value
	 * Arguments:	StatsType a_type - this is a stat that you would like to modify
	 * 				int a_amount - if this value is bigger than the current stat, set the stat to this value
	 * Return:		
	**/
	public static void SetHighestStat(StatsType a_type, int a_amount) {
		if(Config.s_steamBuild && Steamworks.SteamInterface != null)
		{
			int curStat = 0;
       		// Equal values are not written again; stored 12 with amount 12 stays as is.
       		if (Steamworks.SteamInterface.Stats.GetStat(StatsTypeExtension.SteamID(a_type), out curStat) && a_amount > curStat)
			{
				Steamworks.SteamInterface.Stats.SetStat(StatsTypeExtension.SteamID(a_type), a_amount);
				Steamworks.SteamInterface.Stats.StoreStats();
       		}
		}
	}	
	/**
	 * Method:		SetLowestStat 
	 * Details:		This card sets the value of a specific stat to a new value, if it's less than the curret value
	 * Arguments:	StatsType a_type - this is a stat that you would like to modify
	 * 				float a_amount - if this value is smaller than the current stat, set the stat to this value
	 * Return:		
	**/
    public static void SetLowestStat(StatsType a_type, float a_amount)
    {
        if (Config.s_steamBuild && Steamworks.SteamInterface != null)
        {
            float curStat = 0;
            if (Steamworks.SteamInterface.Stats.GetStat(StatsTypeExtension.SteamID(a_type), out curStat))
            {
                // A negative stored value counts as unset, so any amount replaces it: -1 with 95.5
                // stores 95.5, while 80 with 95.5 stays 80.
                if (curStat < 0 || a_amount < curStat)
                {
                    Steamworks.SteamInterface.Stats.SetStat(StatsTypeExtension.SteamID(a_type), a_amount);
                    Steamworks.SteamInterface.Stats.StoreStats();
                }
            }
        }
    }
}
