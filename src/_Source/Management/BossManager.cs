using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static class to control the number and statistics of the bosses throughout a run, as well as control
/// which bosses are fought per level.
/// </summary>
public static class BossManager
{
	private const string BOSS_PATH = "Modules/BossRooms/";

	/// <summary>
	/// The lookup chart for which bosses can be fought per level.
	/// </summary>
	private static List<BossType[]> s_bossTypes;

	/// <summary>
	/// A list of the bosses already fought in this instance.
	/// </summary>
	private static List<BossType> s_usedTypes;

	/// <summary>
	/// Constructor. Initializes the list of bosses per level.
	/// </summary>
	static BossManager()
	{
		s_usedTypes = new List<BossType>();
		s_bossTypes = new List<BossType[]>();
		s_bossTypes.Capacity = 9;
		SetBossTypes();
	}

	/// <summary>
	/// Reset the bossManager for a new game.
	/// </summary>
	public static void Reset()
	{
		// Rebuilds the tables so bosses unlocked during the last run apply to the next one.
		s_usedTypes.Clear();
		SetBossTypes();
	}

	/// <summary>
	/// Index 0 is level 1, nine levels in all. Extra candidates unlock only when both Grunty
	/// variants are recorded as defeated.
	/// </summary>
	private static void SetBossTypes()
	{
		s_bossTypes.Clear();
		if (PersistentManager.GetBossDefeated(BossType.BOSS_Grunty) && PersistentManager.GetBossDefeated(BossType.BOSS_GruntyAlt))
		{
			s_bossTypes.Add(new BossType[] { BossType.BOSS_Grunty, BossType.BOSS_Maw, BossType.BOSS_SonOfGrunty });
		}
		else
		{
			s_bossTypes.Add(new BossType[] { BossType.BOSS_Grunty, BossType.BOSS_Maw });
		}
		s_bossTypes.Add(new BossType[] { BossType.BOSS_Burrower });
		s_bossTypes.Add(new BossType[] { BossType.BOSS_Sisters, BossType.BOSS_Grunty, BossType.BOSS_Maw });
		s_bossTypes.Add(new BossType[] { BossType.BOSS_Automaton });
		if (PersistentManager.GetBossDefeated(BossType.BOSS_Grunty) && PersistentManager.GetBossDefeated(BossType.BOSS_GruntyAlt))
		{
			s_bossTypes.Add(new BossType[] { BossType.BOSS_Alchemist, BossType.BOSS_Sisters, BossType.BOSS_SonOfGrunty });
		}
		else
		{
			s_bossTypes.Add(new BossType[] { BossType.BOSS_Alchemist, BossType.BOSS_Sisters });
		}
		s_bossTypes.Add(new BossType[] { BossType.BOSS_Hermit});
		s_bossTypes.Add(new BossType[] { BossType.BOSS_Player });
		s_bossTypes.Add(new BossType[] { BossType.BOSS_Humbaba });
		s_bossTypes.Add(new BossType[] { BossType.BOSS_FinalGod });
	}

	/// <summary>
	/// Fine a boss for a given level.
	/// </summary>
	/// <param name="a_currentLevel">The level for which to find a boss.</param>
	/// <returns>The prefab for a boss's room.</returns>
	public static GameObject GetBoss(int a_currentLevel)
	{
		// a_currentLevel is 1-based and must be 1 to 9.
		int failsafe = 0;
		int newBossIndex;
		do
		{
			// Rerolls until an unused boss is drawn. After 100 tries it accepts a repeat, so a
			// single-candidate level whose boss was already used still returns it.
			newBossIndex = Random.Range( 0, s_bossTypes[a_currentLevel - 1].Length );
			++failsafe;
		}
		while( s_usedTypes.Contains( s_bossTypes[a_currentLevel - 1][newBossIndex] ) && failsafe < 100 );

		s_usedTypes.Add( s_bossTypes[a_currentLevel - 1][newBossIndex] );
		// The resource name is the enum name after the first underscore, e.g. BOSS_SonOfGrunty
		// loads Modules/BossRooms/SonOfGrunty.
		return Resources.Load(BOSS_PATH + s_bossTypes[a_currentLevel - 1][newBossIndex].ToString().Split('_')[1]) as GameObject;
	}
}
