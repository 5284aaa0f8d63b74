/*
 * Holds runtime settings in static fields; each Set method applies its value to the engine or
 * SoundManager and writes it through to PersistentManager. Initialize stores the GameManager and
 * then replays every stored value through those setters. It must run before SetScreenResolution or
 * SetFullscreen, because both call the manager's GUI.RecalculateRects. The minimap state and the
 * player's auto-toggle override are kept only in memory, and Initialize resets them each time it
 * runs.
 */
using UnityEngine;

public static class SettingsManager
{
	/// <summary>
	/// Null until Initialize; SetScreenResolution and SetFullscreen dereference it.
	/// </summary>
	private static GameManager s_gameManager;

	private static ScreenResolution s_screenResolution;
	private static bool s_isFullscreen;

	private static float s_musicVolume;
	private static float s_sfxVolume;

	private static bool s_vsyncEnabled;

	private static int s_aliasingLevel;

	private static bool s_autoToggleMinimap;
	private static bool s_useEightWayAiming;
	private static PostProcessingLevel s_postProcessingLevel;

	// This will be true if the player toggles on the minimap when auto-toggle is enabled
	private static bool s_playerOverwroteAutoToggle;

	// This will save the minimap display state between scenes
	private static MinimapManager.MinimapState s_mapState;

	// God Mode Global Bool
	private static bool s_godMode = false;

	/// <summary>
	/// Member order gives the indices 0 to 5 that SetScreenResolution accepts and stores.
	/// </summary>
	public enum ScreenResolution
	{
		RESOLUTION_1920x1080,
		RESOLUTION_1600x900,
		RESOLUTION_1366x768,
		RESOLUTION_1920x1200,
		RESOLUTION_1680x1050,
		RESOLUTION_1440x900
	}

	/// <summary>
	/// Persisted as its int value, so member order must stay stable.
	/// </summary>
	public enum PostProcessingLevel
	{
		LEVEL_Off,
		LEVEL_Low,
		LEVEL_High
	}

	public static void Initialize(GameManager a_manager)
	{
		s_gameManager = a_manager;
		// SetScreenResolution reads the fullscreen flag from PersistentManager, so the stored flag
		// is already used here, before SetFullscreen runs.
		SetScreenResolution(PersistentManager.GetScreenResolution());
		SetFullscreen(PersistentManager.GetFullscreen());
		SetMusicVolume(PersistentManager.GetMusicVolume());
		SetSFXVolume(PersistentManager.GetSFXVolume());
		SetAntiAliasing(PersistentManager.GetAntiAliasingLevel());
		SetVSyncEnabled(PersistentManager.GetVSyncEnabled());
		SetAutoToggleMinimap(PersistentManager.GetAutoToggleMinimap());
		SetEightWayAiming(PersistentManager.GetEightWayAiming());
		SetPostProcessingLevel((PostProcessingLevel)PersistentManager.GetPostProcessingLevel());

		s_playerOverwroteAutoToggle = false;
		s_mapState = MinimapManager.MinimapState.STATE_RoomMap;
	}

	public static void SetMusicVolume(float a_volume)
	{
		s_musicVolume = a_volume;
		SoundManager.SetBGMVolume(a_volume);
		PersistentManager.SetMusicVolume(a_volume);
	}

	/// <summary>
	/// The setter only changes the cached value; unlike SetMusicVolume, it neither updates
	/// SoundManager nor persists.
	/// </summary>
	public static float MusicVolume
	{
		get
		{
			return s_musicVolume;
		}
		set
		{
			s_musicVolume = value;
		}
	}

	public static void SetSFXVolume(float a_volume)
	{
		s_sfxVolume = a_volume;
		SoundManager.SetSFXVolume(a_volume);
		PersistentManager.SetSFXVolume(a_volume);
	}

	/// <summary>
	/// As with MusicVolume, the setter skips SoundManager and persistence.
	/// </summary>
	public static float SFXVolume
	{
		get
		{
			return s_sfxVolume;
		}
		set
		{
			s_sfxVolume = value;
		}
	}

	public static int GetScreenResolution()
	{
		return (int)s_screenResolution;
	}

	/// <summary>
	/// Index 0 to 5 picks the matching enum member and size; any other value, such as 7 or -1,
	/// falls back to 1920x1080 and stores 0. Every branch stores the applied index, then the GUI
	/// rects are recomputed for the new size.
	/// </summary>
	public static void SetScreenResolution(int a_resolution)
	{
		switch (a_resolution)
		{
			case (0):
				{
					s_screenResolution = ScreenResolution.RESOLUTION_1920x1080;
					Screen.SetResolution(1920, 1080, PersistentManager.GetFullscreen());
					PersistentManager.SetScreenResolution(0);
					break;
				}
			case (1):
				{
					s_screenResolution = ScreenResolution.RESOLUTION_1600x900;
					Screen.SetResolution(1600, 900, PersistentManager.GetFullscreen());
					PersistentManager.SetScreenResolution(1);
					break;
				}
			case (2):
				{
					s_screenResolution = ScreenResolution.RESOLUTION_1366x768;
					Screen.SetResolution(1366, 768, PersistentManager.GetFullscreen());
					PersistentManager.SetScreenResolution(2);
					break;
				}
			case (3):
				{
					s_screenResolution = ScreenResolution.RESOLUTION_1920x1200;
					Screen.SetResolution(1920, 1200, PersistentManager.GetFullscreen());
					PersistentManager.SetScreenResolution(3);
					break;
				}
			case (4):
				{
					s_screenResolution = ScreenResolution.RESOLUTION_1680x1050;
					Screen.SetResolution(1680, 1050, PersistentManager.GetFullscreen());
					PersistentManager.SetScreenResolution(4);
					break;
				}
			case (5):
				{
					s_screenResolution = ScreenResolution.RESOLUTION_1440x900;
					Screen.SetResolution(1440, 900, PersistentManager.GetFullscreen());
					PersistentManager.SetScreenResolution(5);
					break;
				}
			default:
				{
					s_screenResolution = ScreenResolution.RESOLUTION_1920x1080;
					Screen.SetResolution(1920, 1080, PersistentManager.GetFullscreen());
					PersistentManager.SetScreenResolution(0);
					break;
				}

		}

		s_gameManager.GUI.RecalculateRects();

	}

	/// <summary>
	/// Reads the stored flag rather than Screen.fullScreen.
	/// </summary>
	public static bool GetFullscreen()
	{
		return PersistentManager.GetFullscreen();
	}

	public static void SetFullscreen(bool a_fullscreen)
	{

		Screen.fullScreen = a_fullscreen;
		PersistentManager.SetFullscreen(a_fullscreen);

		s_gameManager.GUI.RecalculateRects();


	}

	public static int GetAntiAliasing()
	{
		return s_aliasingLevel;
	}

	/// <summary>
	/// Only 0, 2, 4 and 8 are accepted; any other value, such as 3, is ignored and leaves both the
	/// live and the stored level unchanged.
	/// </summary>
	public static void SetAntiAliasing(int a_level)
	{
		if (a_level == 0 ||
			a_level == 2 ||
			a_level == 4 ||
			a_level == 8)
		{
			s_aliasingLevel = a_level;
			QualitySettings.antiAliasing = a_level;
			PersistentManager.SetAntiAliasingLevel(a_level);
		}
	}

	public static bool GetVSyncEnabled()
	{
		return s_vsyncEnabled;
	}

	public static void SetVSyncEnabled(bool a_enabled)
	{
		s_vsyncEnabled = a_enabled;

		// A count of 1 waits for every vertical blank; 0 turns syncing off.
		if (s_vsyncEnabled)
		{
			QualitySettings.vSyncCount = 1;
		}
		else
		{
			QualitySettings.vSyncCount = 0;
		}

		PersistentManager.SetVSyncEnabled(s_vsyncEnabled);

	}

	public static bool GetAutoToggleMinimap()
	{
		return s_autoToggleMinimap;
	}

	public static void SetAutoToggleMinimap(bool a_value)
	{
		s_autoToggleMinimap = a_value;

		// Turning auto-toggle on clears the player's manual override; turning it off leaves the
		// flag as it was.
		if (a_value == true)
		{
			s_playerOverwroteAutoToggle = false;
		}

		PersistentManager.SetAutoToggleMinimap(a_value);
	}

	/// <summary>
	/// Survives scene changes because it is static, and Initialize resets it to the room map.
	/// </summary>
	public static MinimapManager.MinimapState MinimapState
	{
		get
		{
			return s_mapState;
		}
		set
		{
			s_mapState = value;
		}
	}

	public static bool PlayerOverwroteAutoToggle
	{
		get
		{
			return s_playerOverwroteAutoToggle;
		}
		set
		{
			s_playerOverwroteAutoToggle = value;
		}
	}

	public static bool GetEightWayAiming()
	{
		return s_useEightWayAiming;
	}

	public static void SetEightWayAiming(bool a_value)
	{
		s_useEightWayAiming = a_value;
		PersistentManager.SetEightWayAiming(a_value);
	}

	public static PostProcessingLevel GetPostProcessingLevel()
	{
		return s_postProcessingLevel;
	}

	public static void SetPostProcessingLevel(PostProcessingLevel a_level)
	{
		s_postProcessingLevel = a_level;
		PersistentManager.SetPostProcessingLevel((int)a_level);

		// Camera.main must exist; the SeasonalEffects component is refreshed only when present.
		if (Camera.main.GetComponent<SeasonalEffects>() != null)
		{
			Camera.main.GetComponent<SeasonalEffects>().UpdatePostProcessingLevel();
		}
	}


	// Set/Get GodMode Global
	public static bool GodMode
	{
		// Held only in memory; Initialize neither loads nor resets it.
		get
		{
			return s_godMode;
		}
		set
		{
			s_godMode = value;
		}
	}
}
