using UnityEngine;

public static class GameStats 
{
	/// <summary>
	/// The s_game stats. Always active for games that allow more than one player.
	/// When a game only has one player (tutorial/campaign) the first in the array will be used.
	/// </summary>
	static GameStat[] s_gameStats;
	
	/// <summary>
	/// Initialize a new Game, useful if there are more than one player
	/// </summary>
	public static void InitializeStats(int a_numStats)
	{
		if (s_gameStats != null)
		{
			for (int i = 0; i < s_gameStats.Length; ++i)
				s_gameStats[i] = null;
			// The old slots are nulled and the array dropped before a new one of a_numStats
			// entries is built. With 0, the getters that read entry 0 throw
			// IndexOutOfRangeException.
			s_gameStats = null;
		}
		// Every slot is filled, so after this the per-player null checks only fail for numbers
		// past the end. Any method here throws if called before this, because s_gameStats is null
		// until then.
		s_gameStats = new GameStat[a_numStats];
		for (int i = 0; i < a_numStats; ++i)
			s_gameStats[i] = new GameStat();
	}
	
#region Stats For
	/// <summary>
	/// Set the name of the save file that the stats save to
	/// </summary>
	/// <param name='a_playerNum'>
	/// A_player number.
	/// </param>
	/// <param name='a_name'>
	/// A_name.
	/// </param>
	public static void SetStatsFor(int a_playerNum, string a_name)
	{
		// Valid player numbers are 0 to Length - 1. A higher number only logs a warning and
		// changes nothing.
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
			s_gameStats[a_playerNum].StatsFor = a_name;
		else
			Debug.LogWarning("未设定数据名，玩家编号为：" + a_playerNum);
	}
	
	/// <summary>
	/// Get the name of the character, most likely will never be used
	/// </summary>
	/// <returns>
	/// The stats for.
	/// </returns>
	/// <param name='a_playerNum'>
	/// A_player number.
	/// </param>
	public static string GetStatsFor(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
			return s_gameStats[a_playerNum].StatsFor;
		else
			Debug.LogWarning("未获得数据名，玩家编号为：" + a_playerNum);
	
		return string.Empty;
	}
#endregion
	
#region Game Time
	/// <summary>
	/// We need to keep track of how long you spent paused
	/// otherwise you could add as much time as you want
	/// by pausing the game constantly
	/// </summary>
	/// <param name='a_pausedTime'>
	/// How long the game was paused for
	/// </param>
	public static void SetPausedTime(float a_pausedTime)
	{
		// Pausing shifts the start time forward instead of storing a total, so End - Start already
		// leaves the pause out. Time.realtimeSinceStartup keeps running while timeScale is 0,
		// which is why the shift is needed.
		for (int i = 0; i < s_gameStats.Length; ++i)
			s_gameStats[i].GameTimeStart += a_pausedTime;
	}
	
	/// <summary>
	/// Start the timer.
	/// </summary>
	public static void SetTimeStart()
	{
		for (int i = 0; i < s_gameStats.Length; ++i)
			s_gameStats[i].GameTimeStart = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// End the timer.
	/// </summary>
	public static void SetTimeEnd()
	{
		for (int i = 0; i < s_gameStats.Length; ++i)
			s_gameStats[i].GameTimeEnd = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Get the total time played.
	/// </summary>
	/// <returns>
	/// The total time played.
	/// </returns>
	public static string GetTotalTime()
	{
		// Whole seconds, from player 0's timer only. An end of 130.4, a start of 10.0 and no
		// TimePaused give 120.
		return DravalixMath.GetFormatedTimeString(
			Mathf.RoundToInt(
					s_gameStats[0].GameTimeEnd - 
					s_gameStats[0].GameTimeStart - 
					s_gameStats[0].TimePaused));
	}
	
	/// <summary>
	/// Get the total time played as seconds.
	/// </summary>
	/// <returns>
	/// The total time played as seconds.
	/// </returns>
	public static int GetTotalTimeInSeconds()
	{
		// Same value as GetTotalTime, without formatting.
		return Mathf.RoundToInt(
			s_gameStats[0].GameTimeEnd - 
			s_gameStats[0].GameTimeStart - 
			s_gameStats[0].TimePaused);
	}
#endregion
	
#region Damage
	/// <summary>
	/// Total damage dealt up to now
	/// </summary>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	/// <param name='a_damage'>
	/// Damage amount.
	/// </param>
	public static void SetDamageDealt(int a_playerNum, int a_damage)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
			s_gameStats[a_playerNum].TotalDamageDealt += a_damage;
		else
			Debug.LogWarning("未设定造成的伤害，玩家编号为：" + a_playerNum);
	}
	
	/// <summary>
	/// Get the damage dealth so far
	/// </summary>
	/// <returns>
	/// The damage dealt.
	/// </returns>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static string GetDamageDealt(int a_playerNum)
	{
		// Counts are formatted with group separators and no decimals, so 12345 becomes "12,345"
		// under an English culture.
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
			return string.Format("{0:n0}",s_gameStats[a_playerNum].TotalDamageDealt);
		else
			Debug.LogWarning("未获得造成的伤害，玩家编号为：" + a_playerNum);
	
		return string.Empty;
	}
	
	/// <summary>
	/// Set the damage you've taken, always displays x/100
	/// </summary>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	/// <param name='a_damage'>
	/// Damage amount.
	/// </param>
	public static void SetDamageTaken(int a_playerNum, int a_damage)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
			s_gameStats[a_playerNum].TotalDamageTaken += a_damage;
		else
			Debug.LogWarning("未设定受到的伤害，玩家编号为：" + a_playerNum);
	}
	
	/// <summary>
	/// Get the amount of damage your character has taken, will always send back x/100
	/// </summary>
	/// <returns>
	/// The damage taken.
	/// </returns>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static string GetDamageTaken(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
		{
			// Damage taken is stored in hundredths. A multiple of 100 prints as a whole number, so
			// 300 gives "3"; otherwise the float quotient is printed, so 250 gives "2.5".
			if (s_gameStats[a_playerNum].TotalDamageTaken % 100 == 0)
				return string.Format("{0:n0}", s_gameStats[a_playerNum].TotalDamageTaken / 100);
			else 
				return string.Format("{0}", s_gameStats[a_playerNum].TotalDamageTaken / 100.0f);
		}
		else
			Debug.LogWarning("未获得受到的伤害，玩家编号为：" + a_playerNum);
	
		return string.Empty;
	}
#endregion
	
#region Kills
	/// <summary>
	/// Set the amount of kills you have, in a multiplayer game this is displayed
	/// with how many kills you have
	/// </summary>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static void SetKills(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
			s_gameStats[a_playerNum].TotalKills++;
		else
			Debug.LogWarning("未设定击杀，玩家编号为：" + a_playerNum);
	}
	
	/// <summary>
	/// Get how many kills you have
	/// </summary>
	/// <returns>
	/// The kills.
	/// </returns>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static string GetKills(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
			return string.Format("{0:n0}",s_gameStats[a_playerNum].TotalKills);
		else
			Debug.LogWarning("未获得受到的伤害，玩家编号为：" + a_playerNum);
	
		return string.Empty;
	}
#endregion
	
#region Influence
	/// <summary>
	/// Set the influence you've gained
	/// </summary>
	/// <param name='a_amountGained'>
	/// The amount of influence gained (usually 1)
	/// </param>
	public static void SetInfluenceGained(int a_amountGained)
	{
		// Shared counters are added to every player's entry, so entry 0 holds the whole game's
		// total and the shared getters read only that entry.
		for (int i = 0; i < s_gameStats.Length; ++i)
			s_gameStats[i].TotalInfluence += a_amountGained;
	}
	
	/// <summary>
	/// Get the amount of influence you have gained
	/// </summary>
	/// <returns>
	/// The influence gained.
	/// </returns>
	public static string GetInfluenceGained()
	{
		return string.Format("{0:n0}",s_gameStats[0].TotalInfluence);
	}
	
	/// <summary>
	/// Set the influence you've spent
	/// </summary>
	/// <param name='a_amountSpent'>
	/// The amount of influence spent (usually 15)
	/// </param>
	public static void SetInfluenceSpent(int a_amountSpent)
	{
		for (int i = 0; i < s_gameStats.Length; ++i)
			s_gameStats[i].TotalInfluenceSpent += a_amountSpent;
		// The check uses player 0's total and runs on every call once the total reaches 300, not
		// just on the call that crosses it.
		if (s_gameStats[0].TotalInfluenceSpent >= 300)
			Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_SPEND_300_INFLUENCE);
	}
	
	/// <summary>
	/// Get the amount of Influence Spent
	/// </summary>
	/// <returns>
	/// The influence spent.
	/// </returns>
	public static string GetInfluenceSpent()
	{
		return string.Format("{0:n0}",s_gameStats[0].TotalInfluenceSpent);
	}
	
	
	/// <summary>
	/// Get the amount of Influence Spent as an int
	/// </summary>
	/// <returns>
	/// The influence spent.
	/// </returns>
	public static int GetInfluenceSpentAsInt()
	{
		return s_gameStats[0].TotalInfluenceSpent;
	}
#endregion
	
#region Room Visited
	/// <summary>
	/// We've been somewhere new
	/// </summary>
	public static void SetRoomsVisited()
	{
		for (int i = 0; i < s_gameStats.Length; ++i)
			s_gameStats[i].TotalRoomsVisited++;
	}
	
	/// <summary>
	/// Get the amount of rooms you've visited
	/// </summary>
	/// <returns>
	/// The rooms visited.
	/// </returns>
	public static string GetRoomsVisited()
	{
		return string.Format("{0:n0}",s_gameStats[0].TotalRoomsVisited);
	}
#endregion

#region Damage
	/// <summary>
	/// Set the highest damage hit of the game, this is displayed in your chosen player's game stats
	/// </summary>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	/// <param name='a_damage'>
	/// Damage amount.
	/// </param>
	public static void SetHighestDamage(int a_playerNum, int a_damage)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
		{
			// Only a new record can unlock the achievement, and only when that record is 1000 or
			// more.
			if (s_gameStats[a_playerNum].HighestDamage < a_damage)
			{
				s_gameStats[a_playerNum].HighestDamage = a_damage;
				if (a_damage >= 1000)
					Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_1000_DMG_IN_SINGLE_HIT);
			}
		}
		else
			Debug.LogWarning("未设定最高伤害，玩家编号为：" + a_playerNum);
	}
	
	/// <summary>
	/// Get the highest damage hit of the game, for a given player
	/// </summary>
	/// <returns>
	/// The highest damage.
	/// </returns>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static string GetHighestDamage(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null)
			return string.Format("{0:n0}",s_gameStats[a_playerNum].HighestDamage);
		else
			Debug.LogWarning("未获得最高伤害，玩家编号为：" + a_playerNum);
	
		return string.Empty;
	}
#endregion
	
	
#region Breath
	/// <summary>
	/// Sets the amount of breath times used for a given player.
	/// </summary>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static void SetBreathsUsed(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
			s_gameStats[a_playerNum].BreathsUsed++;
		else
			Debug.LogWarning("未设定所用吐息，玩家编号为：" + a_playerNum);
	}
	
	/// <summary>
	/// Get the number of breath times used
	/// </summary>
	/// <returns>
	/// The breaths used.
	/// </returns>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static string GetBreathsUsed(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null)
			return string.Format("{0:n0}",s_gameStats[a_playerNum].BreathsUsed);
		else
			Debug.LogWarning("未获得所用吐息，玩家编号为：" + a_playerNum);
	
		return string.Empty;
	}
#endregion

#region Event Room
	/// <summary>
	/// Sets the amount of event rooms visited
	/// </summary>
	public static void SetEventRoomsVisited()
	{
		for (int i = 0; i < s_gameStats.Length; ++i)
			s_gameStats[i].EventsVisited++;
	}
	
	/// <summary>
	/// Get the number of event rooms visited
	/// </summary>
	/// <returns>
	/// The event rooms visited.
	/// </returns>
	public static string GetEventRoomsVisited()
	{
		return string.Format("{0:n0}",s_gameStats[0].EventsVisited);
	}
#endregion

#region Parries
	/// <summary>
	/// Set the amount of perfect parries a given player has done
	/// </summary>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static void SetParrySuccess(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
			s_gameStats[a_playerNum].SuccessfulParries++;
		else
			Debug.LogWarning("未设定招架成功，玩家编号为：" + a_playerNum);
	}
	
	/// <summary>
	/// Get the number of perfect parries a given player has done
	/// </summary>
	/// <returns>
	/// The parry success.
	/// </returns>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static string GetParrySuccess(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null)
			return string.Format("{0:n0}",s_gameStats[a_playerNum].SuccessfulParries);
		else
			Debug.LogWarning("未获得招架成功，玩家编号为：" + a_playerNum);
	
		return string.Empty;
	}
#endregion
	
#region Enemy Impales
	/// <summary>
	/// Sets the amount of enemies that have been impaled by this player
	/// </summary>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static void SetEnemySpiked(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
		{
			s_gameStats[a_playerNum].EnemiesSpiked++;
			// Fires on the 30th impale and on every one after it.
			if (s_gameStats[a_playerNum].EnemiesSpiked >= 30)
				Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_IMPALE_30_ENEMIES);
		}
		else
			Debug.LogWarning("未设定刺中敌人，玩家编号为：" + a_playerNum);
	}
	
	/// <summary>
	/// Gets the amount of enemies impaled on a player's weapon. Used in the stats screen.
	/// </summary>
	/// <returns>
	/// The enemy spiked.
	/// </returns>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static string GetEnemySpiked(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null)
			return string.Format("{0:n0}",s_gameStats[a_playerNum].EnemiesSpiked);
		else
			Debug.LogWarning("未获得刺中敌人，玩家编号为：" + a_playerNum);
	
		return string.Empty;
	}	
#endregion
	
#region Pots
	/// <summary>
	/// Sets the pots that were destroyed by a player
	/// </summary>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static void SetPotsDestroyed(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
			s_gameStats[a_playerNum].PotsDestroyed++;
		else
			Debug.LogWarning("未设定摧毁的罐子，玩家编号为：" + a_playerNum);
	}
	
	/// <summary>
	/// Gets the amount of pots that a player destroyed. Used in the stats screen.
	/// </summary>
	/// <returns>
	/// The pots destroyed.
	/// </returns>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static string GetPotsDestroyed(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null)
			return string.Format("{0:n0}",s_gameStats[a_playerNum].PotsDestroyed);
		else
			Debug.LogWarning("未获得摧毁的罐子，玩家编号为：" + a_playerNum);
	
		return string.Empty;
	}	
#endregion
	
#region Nemesis
	/// <summary>
	/// Stats whatever you did the most damage to (good for telling you what enemies to avoid in the
	/// future).
	/// </summary>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static void SetNemesisDamage(int a_playerNum, EnemyType a_type, int a_damage)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
		{
			try
			{
				// Any exception from updating the tracker is swallowed, so damage against a name
				// the tracker cannot update is dropped without a warning.
				s_gameStats[a_playerNum].NemesisTracker[a_type.EnemyName()] += a_damage;
			}
			catch
			{}
		}
		else
			Debug.LogWarning("未设定复仇伤害，玩家编号为：" + a_playerNum);
	}
	
	/// <summary>
	/// Get the key and value of your worst enemy. Used in the stats screen.
	/// </summary>
	/// <returns>
	/// The nemesis.
	/// </returns>
	/// <param name='a_playerNum'>
	/// Player number.
	/// </param>
	public static string GetNemesis(int a_playerNum)
	{
		if (a_playerNum < s_gameStats.Length && s_gameStats[a_playerNum] != null) 
		{
			string nemesis = string.Empty;
			int highestDamage = 0;
			foreach (var item in s_gameStats[a_playerNum].NemesisTracker)
			{
				// Strict comparison means the first entry found wins a tie. Entries of zero or
				// less are never chosen, and if none qualifies the result is the localized "None".
				if (item.Value > highestDamage)
				{
					nemesis = item.Key;
					highestDamage = item.Value;
				}
			}
			if (nemesis.Equals(string.Empty))
				return Localize.String("None");
			return nemesis;
		}
		else
			Debug.LogWarning("未获得复仇，玩家编号为：" + a_playerNum);
	
		return string.Empty;
	}	
#endregion	
	
	/// <summary>
	/// Save the game's stats
	/// </summary>
	public static void SaveGameStats()
	{
		// Only save if the game stats exist
		if (s_gameStats != null && s_gameStats.Length > 0)
		{
			// We need to stat per player
			for (int i = 0; i < s_gameStats.Length; ++i)
			{
				Stats.SetStat(StatsType.STATS_POTS_BROKEN, s_gameStats[i].PotsDestroyed);
				Stats.SetStat(StatsType.STATS_DAMAGE_DONE, s_gameStats[i].TotalDamageDealt);
				Stats.SetStat(StatsType.STATS_ENEMIES_IMPALED, s_gameStats[i].EnemiesSpiked);
				Stats.SetStat(StatsType.STATS_DAMAGE_TAKEN, s_gameStats[i].TotalDamageTaken);
				Stats.SetStat(StatsType.STATS_ENEMIES_SLAIN, s_gameStats[i].TotalKills);
				Stats.SetStat(StatsType.STATS_BREATHS_USED, s_gameStats[i].BreathsUsed);
				Stats.SetHighestStat(StatsType.STATS_HIGHEST_DAMAGE_HIT, s_gameStats[i].HighestDamage);
			}
			// But influence and rooms are shared between all games
			Stats.SetStat(StatsType.STATS_INFLUENCE_GAINED, s_gameStats[0].TotalInfluence);
			Stats.SetStat(StatsType.STATS_INFLUENCE_SPENT, s_gameStats[0].TotalInfluenceSpent);
			Stats.SetStat(StatsType.STATS_ROOMS_CLEARED, s_gameStats[0].TotalRoomsVisited);
		}
	}
}
