/*
 * Fixed build switches stored as static readonly values, plus the order of season level types used
 * by level code.
 */
using UnityEngine;

public static class Config
{
	public static readonly bool s_steamBuild = false;
	public static readonly bool s_destroyRenderedMinimapGeometry = true;
	public static readonly bool s_coopEnabled = true;
	public static readonly bool s_godModeEnabled = false;
	public static readonly bool s_minimapEnabled = true;
	public static readonly bool s_unlockAllPlayers = false;
	public static readonly bool s_unlockAllAspects = false;
	public static readonly int s_startingLevel = 1;
	public static readonly bool s_generateEventRoomMap = false;

	/// <summary>
	/// Readonly fixes only the array reference; its elements can still be reassigned.
	/// </summary>
	public static readonly LevelManager.LevelType[] s_seasonOrder = new LevelManager.LevelType[]
	{
		LevelManager.LevelType.LEVEL_Spring,
		LevelManager.LevelType.LEVEL_Summer,
		LevelManager.LevelType.LEVEL_Fall,
		LevelManager.LevelType.LEVEL_Winter,
		LevelManager.LevelType.LEVEL_Astral
	};

}
