/*
 * Represents one room in a level grid. It stores the room's kind as a ModuleType, works out its
 * exits and category from that value, and drives the life of the room's scene objects. A
 * LevelManager is expected to set Type, coordinates, Theme and Prefab (LoadRandomPrefab can fill
 * Prefab), then call Instantiate when the room is entered and Uninstantiate when it is left.
 * Instantiate builds the geometry under the room's own random seed, reads boundaries and
 * waypoints, and reskins tagged pieces for the theme. On a first visit it also spawns containers
 * and enemies; later visits reactivate stored containers and start with no enemies. Room-change
 * checks, persistent pickups and room-event data stay in this object between visits.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class Module
{
	private ModuleType m_moduleType;
	private LevelManager m_levelManager;
	private int m_localSeed;
	/// <summary>
	/// Enemies of the current instantiation. This is null before the first Instantiate and after
	/// Uninstantiate or Shutdown, and RoomChangeAllowedHelper treats null as an empty room that can
	/// be left.
	/// </summary>
	private List<GameObject> m_enemyList;
	/// <summary>
	/// Read-only view over m_enemyList, replaced each time SetEnemyList runs. AsReadOnly wraps the
	/// list rather than copying it, so enemies appended later through UpdateCurrentEnemyRoomCount
	/// also appear here.
	/// </summary>
	private ReadOnlyCollection<GameObject> m_readOnlyEnemyList;
    private bool m_previouslyVisitedRoom;
    private bool m_adjacentToRoom;
    private List<Collider> m_exitTriggers;
    /// <summary>
    /// Kept separately from m_enemyList.Count. SetEnemyList resets it to the list size, adding an
    /// enemy raises it, and a call to UpdateCurrentEnemyRoomCount with no argument lowers it
    /// without touching the list.
    /// </summary>
    private int m_currentRoomEnemyCount;
    private List<GameObject> m_persistentRoomObjects;
	/// <summary>
	/// Data keyed by name that outlives each instantiation. RoomEvent scripts save into it on
	/// shutdown and get it back on initialization, and SaveRoomData and LoadRoomData use the same
	/// dictionary.
	/// </summary>
	private Dictionary<string, object> m_eventSavedData;
    /// <summary>
    /// Time.time of the last full enemy scan. Together with m_canExit, it caches the exit decision
    /// for 0.15 seconds.
    /// </summary>
    private float m_lastCheckExitTime;
    private bool m_canExit;
    /// <summary>
    /// Pickup types of the stored persistent objects, with one entry per added object whose pickup
    /// had a valid type. ContainsItemType searches this list.
    /// </summary>
    private List<PersistentItemType> m_persistentObjectTypes;
    /// <summary>
    /// When set, RoomChangeAllowed returns false whatever the enemies are doing;
    /// RoomChangeTheoreticallyAllowed ignores it.
    /// </summary>
    private bool m_forceLock;
    private bool m_locked;
	private GameObject m_bonusRoomExit;
	private GameManager m_gameManager;

    #region properties
	public ModuleType Type
	{
		get{ return m_moduleType; }
		set{ m_moduleType = value; }
	}

    public int EnemyCount
    {
        get { return m_currentRoomEnemyCount; }
    }

    public LevelManager.LevelType Theme
	{
		get;
		set;
	}
	
    /// <summary>
    /// Column and row of this room in LevelManager.Modules, set to -1 by the constructor.
    /// FindAdjacentRooms treats forward as Z + 1, back as Z - 1, left as X - 1 and right as X + 1.
    /// </summary>
    public int X
	{ 
		get;
		set;
	}
	
    public int Z
	{
		get;
		set;
	}

    public bool PreviouslyVisitedRoom
    {
        get { return m_previouslyVisitedRoom; }
    }

    public bool IsAdjacentToVisistedRoom
    {
        get { return m_adjacentToRoom; }
        set { m_adjacentToRoom = value; }
    }

    public bool ForceLock
    {
        get { return m_forceLock; }
        set { m_forceLock = value; }
    }

    public GameObject Prefab
    {
        get;
        set;
    }

    public GameObject GeometryInstance
    {
        get;
        set;
	}

	public GameObject BonusRoomExit
	{
		get{ return m_bonusRoomExit; }
		set{ m_bonusRoomExit = value; }
	}

	/// <summary>
	/// For types below MODULE_BitfieldMax, the exits are bits of the value itself; above it, each
	/// special type's exits are listed case by case. Example: MODULE_ExitRightIntersectionBack is
	/// 0x000A (binary 1010). The forward test 0x000A &amp; 0x0004 gives 0, so this returns false,
	/// while HasExitBack and HasExitRight return true.
	/// </summary>
	public bool HasExitForward
	{
		get
		{
			if (Type < ModuleType.MODULE_BitfieldMax)
			{
				return (Type & ModuleType.MODULE_IntersectionForward) != 0;
			}

			// Start, the eight numbered boss levels and the Astral left and right boss rooms
			// report a forward exit; MODULE_AstralFinalBoss does not.
			switch(Type)
			{
			case ModuleType.MODULE_Start:
			case ModuleType.MODULE_BossLevelOne:
			case ModuleType.MODULE_BossLevelTwo:
			case ModuleType.MODULE_BossLevelThree:
			case ModuleType.MODULE_BossLevelFour:
			case ModuleType.MODULE_BossLevelFive:
			case ModuleType.MODULE_BossLevelSix:
			case ModuleType.MODULE_BossLevelSeven:
			case ModuleType.MODULE_BossLevelEight:
			case ModuleType.MODULE_AstralLeftBoss:
			case ModuleType.MODULE_AstralRightBoss:
			case ModuleType.MODULE_ShopExitForward:
			case ModuleType.MODULE_TreasureExitForward:
			case ModuleType.MODULE_LowDifficultyExitForward:
			case ModuleType.MODULE_MidDifficultyExitForward:
			case ModuleType.MODULE_HighDifficultyExitForward:
				return true;
			default:
				return false;
			}
		}
	}
	
    public bool HasExitBack
	{
		get 
		{
			if (Type < ModuleType.MODULE_BitfieldMax)
			{
				return (Type & ModuleType.MODULE_IntersectionBack) != 0;
			}

			switch(Type)
			{
			case ModuleType.MODULE_LowDifficultyExitBack:
			case ModuleType.MODULE_MidDifficultyExitBack:
			case ModuleType.MODULE_HighDifficultyExitBack:
			case ModuleType.MODULE_ShopExitBack:
			case ModuleType.MODULE_TreasureExitBack:
				return true;
			default:
				return false;
			}
		}
	}
	
    public bool HasExitLeft
	{
		get 
		{
			if (Type < ModuleType.MODULE_BitfieldMax)
			{
				return (Type & ModuleType.MODULE_ExitLeft) != 0;
			}

			// The Astral rooms mix sides: AstralRightBoss and AstralFinalBoss report a left exit,
			// AstralLeftBoss reports only right (plus forward), and AstralLeftRight reports both.
			switch(Type)
			{
			case ModuleType.MODULE_LowDifficultyExitLeft:
			case ModuleType.MODULE_MidDifficultyExitLeft:
			case ModuleType.MODULE_HighDifficultyExitLeft:
			case ModuleType.MODULE_AstralLeftRight:
			case ModuleType.MODULE_AstralRightBoss:
			case ModuleType.MODULE_AstralFinalBoss:
			case ModuleType.MODULE_ShopExitLeft:
			case ModuleType.MODULE_TreasureExitLeft:
				return true;
			default:
				return false;
			}
		}
	}
	
    public bool HasExitRight
	{
		get 
		{
			if (Type < ModuleType.MODULE_BitfieldMax)
			{
				return (Type & ModuleType.MODULE_ExitRight) != 0;
			}

			switch(Type)
			{
			case ModuleType.MODULE_LowDifficultyExitRight:
			case ModuleType.MODULE_MidDifficultyExitRight:
			case ModuleType.MODULE_HighDifficultyExitRight:
			case ModuleType.MODULE_AstralLeftRight:
			case ModuleType.MODULE_AstralLeftBoss:
			case ModuleType.MODULE_ShopExitRight:
			case ModuleType.MODULE_TreasureExitRight:
				return true;
			default:
				return false;
			}
		}
	}

	/// <summary>
	/// True only for the off-map shop interior; the four shop entrance types are reported by
	/// IsShopRoomEntrance instead.
	/// </summary>
	public bool IsShopRoom
	{
		get
		{
			switch (Type)
			{
			case ModuleType.MODULE_ShopRoom:
				return true;
			}
			return false;
		}
	}

	public bool IsShopRoomEntrance
	{
		get
		{
			switch (Type)
			{
			case ModuleType.MODULE_ShopExitForward:
			case ModuleType.MODULE_ShopExitBack:
			case ModuleType.MODULE_ShopExitLeft:
			case ModuleType.MODULE_ShopExitRight:
				return true;
			}
			return false;
		}
	}

	public bool IsTreasureRoom
	{
		get
		{
			switch(Type)
			{
			case ModuleType.MODULE_TreasureExitForward:
			case ModuleType.MODULE_TreasureExitBack:
			case ModuleType.MODULE_TreasureExitLeft:
			case ModuleType.MODULE_TreasureExitRight:
				return true;
			}
			return false;
		}
	}

	public bool IsEventRoom
	{
		get
		{
			switch(Type)
			{
			case ModuleType.MODULE_LowDifficultyExitForward:
			case ModuleType.MODULE_MidDifficultyExitForward:
			case ModuleType.MODULE_HighDifficultyExitForward:
			case ModuleType.MODULE_LowDifficultyExitBack:
			case ModuleType.MODULE_MidDifficultyExitBack:
			case ModuleType.MODULE_HighDifficultyExitBack:
			case ModuleType.MODULE_LowDifficultyExitLeft:
			case ModuleType.MODULE_MidDifficultyExitLeft:
			case ModuleType.MODULE_HighDifficultyExitLeft:
			case ModuleType.MODULE_LowDifficultyExitRight:
			case ModuleType.MODULE_MidDifficultyExitRight:
			case ModuleType.MODULE_HighDifficultyExitRight:
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Depends on enum order: it covers values from MODULE_BossLevelOne up to but not including
	/// MODULE_BossMax. That range is the eight numbered bosses plus the three Astral bosses, so new
	/// boss members must stay inside it.
	/// </summary>
	public bool IsBossRoom{ get{ return Type >= ModuleType.MODULE_BossLevelOne && Type < ModuleType.MODULE_BossMax; } }
	
    /// <summary>
    /// Shop entrances count as special, but MODULE_ShopRoom, MODULE_Start, MODULE_AstralLeftRight
    /// and MODULE_Split do not.
    /// </summary>
    public bool IsSpecialRoom { get { return (IsBossRoom || IsEventRoom || IsTreasureRoom || IsShopRoomEntrance); } }

    /// <summary>
    /// MODULE_BonusRoom is not listed, so it reports false here even though it sits among the
    /// off-map enum values.
    /// </summary>
    public bool IsOffMap
    {
        get
        {
            switch(Type)
            {
            case ModuleType.MODULE_ShopRoom:
            case ModuleType.MODULE_TutorialRoom:
                return true;
            }
            return false;
        }
    }

	/// <summary>
	/// True when any exit property or IsSpecialRoom holds. MODULE_None, MODULE_Split,
	/// MODULE_ShopRoom, MODULE_TutorialRoom and MODULE_BonusRoom satisfy none of them and report
	/// false.
	/// </summary>
	public bool IsOnMap	{ get{ return HasExitForward || HasExitBack || HasExitLeft || HasExitRight || IsSpecialRoom; } }
	
    public Waypoint[] Waypoints
	{
		get;
		set;
	}
	
    /// <summary>
    /// Room limits in world units, read from tagged markers by FindRoomBoundaries: x limits come
    /// from the left and right markers, y limits from the top and bottom ones.
    /// RoomChangeAllowedHelper ignores characters outside them.
    /// </summary>
    public float LeftBoundary
	{
		get;
		set;
	}
	
    public float RightBoundary
	{
		get;
		set;
	}
	
    public float TopBoundary
	{
		get;
		set;
	}
	
    public float BottomBoundary
	{
		get;
		set;
	}

	public ReadOnlyCollection<GameObject> EnemyList
	{
		get { return m_readOnlyEnemyList; }
	}

    public bool IsLocked
    {
        get { return m_locked; }
        set { m_locked = value; }
    }

    /// <summary>
    /// Instantiate installs this value into UnityEngine.Random while building geometry, so the
    /// random choices made there repeat on every visit to the room.
    /// </summary>
    public int Seed
    {
        get { return m_localSeed; }
        set { m_localSeed = value; }
    }

    #endregion

	/// <summary>
	/// Structure used to represent an item that
	/// persists after leaving a room, such as a pickup
	/// or key room
	/// </summary>
	private struct PersistentItemType
	{
		/// <summary>
		/// Only the pickup type is stored, so two pickups of the same type cannot be told apart; a
		/// removal drops whichever matching entry comes first.
		/// </summary>
		public Pickup.PickupType itemType;

		public PersistentItemType(Pickup.PickupType a_type)
		{
			itemType = a_type;
		}
	}

    /// <summary>
    /// Values below MODULE_BitfieldMax combine four direction bits: left 1, right 2, forward 4 and
    /// back 8. Every later member is a plain sequential value, and the Has* properties list its
    /// exits case by case.
    /// </summary>
    public enum ModuleType
    {
        MODULE_None							= 0,	// No exits
        MODULE_ExitLeft						= 0x0001,	// Exit to the left
        MODULE_ExitRight					= 0x0002,	// Exit to the right
        MODULE_IntersectionForward			= 0x0004,	// Exit to the 'forward' direction
        MODULE_IntersectionBack				= 0x0008,	// Exit to the 'back' direction

        MODULE_BothExits					= 0x0003,	// Exit left or right
        MODULE_ExitLeftIntersectionForward	= 0x0005,	// Exit left or forward
        MODULE_ExitLeftIntersectionBack		= 0x0009,	// Exit left or back
        MODULE_ExitRightIntersectionForward	= 0x0006,	// Exit right or forward
        MODULE_ExitRightIntersectionBack	= 0x000A,	// Exit right or back
        MODULE_BothIntersections			= 0x000C,	// Exit forward or back

        MODULE_BothExitsIntersectionForward	= 0x0007,	// Exit left or right, or forward
        MODULE_BothExitsIntersectionBack	= 0x000B,	// Exit left or right, or back
        MODULE_ExitLeftBothIntersections	= 0x000D,	// Exit left, or forward or back
        MODULE_ExitRightBothIntersections	= 0x000E,	// Exit right, or forward or back

        MODULE_BothExitsBothIntersections	= 0x000F,	// Exit left or right, or forward or back
        /// <summary>
        /// Implicitly 16, one past 0x000F. Every bitfield combination falls below it, which is what
        /// each Has* property tests first.
        /// </summary>
        MODULE_BitfieldMax,

        // Special Rooms
        MODULE_Start,
        /// <summary>
        /// MODULE_Start takes 17, so this member is 18; IsBossRoom relies on the boss members
        /// staying contiguous up to MODULE_BossMax.
        /// </summary>
        MODULE_BossLevelOne,
        MODULE_BossLevelTwo,
        MODULE_BossLevelThree,
        MODULE_BossLevelFour,
        MODULE_BossLevelFive,
        MODULE_BossLevelSix,
        MODULE_BossLevelSeven,
        MODULE_BossLevelEight,
        MODULE_AstralLeftBoss,
        MODULE_AstralRightBoss,
        MODULE_AstralFinalBoss,
        MODULE_BossMax,

        MODULE_ShopExitForward,
        MODULE_ShopExitBack,
        MODULE_ShopExitLeft,
        MODULE_ShopExitRight,

        MODULE_TreasureExitForward,
        MODULE_TreasureExitBack,
        MODULE_TreasureExitLeft,
        MODULE_TreasureExitRight,

        MODULE_LowDifficultyExitForward,
        MODULE_MidDifficultyExitForward,
        MODULE_HighDifficultyExitForward,
        MODULE_LowDifficultyExitBack,
        MODULE_MidDifficultyExitBack,
        MODULE_HighDifficultyExitBack,
        MODULE_LowDifficultyExitLeft,
        MODULE_MidDifficultyExitLeft,
        MODULE_HighDifficultyExitLeft,
        MODULE_LowDifficultyExitRight,
        MODULE_MidDifficultyExitRight,
        MODULE_HighDifficultyExitRight,

		MODULE_AstralLeftRight,
        MODULE_Split,

		MODULE_SpecialMax,

        // Off Map Rooms
        MODULE_ShopRoom,
        MODULE_TutorialRoom,
		MODULE_BonusRoom,
        MODULE_OffMapMax,

        MODULE_Max
    }

    #region constructor and destructor
    /// <summary>
    /// Looks up the GameManager by tag, so an object tagged GameManager that carries that component
    /// must already exist in the scene. The seed comes from the integer overload of Random.Range,
    /// whose upper bound is exclusive, giving 0 to 32766. Persistent lists, exit triggers and event
    /// data start empty, while the enemy list stays null until SetEnemyList runs.
    /// </summary>
    public Module(LevelManager a_levelManager)
	{
        m_levelManager = a_levelManager;
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        m_moduleType = ModuleType.MODULE_None;
        X = -1;
        Z = -1;
        Prefab = null;
        m_localSeed = UnityEngine.Random.Range(0, Int16.MaxValue);
        m_enemyList = null;
        m_previouslyVisitedRoom = false;
        m_adjacentToRoom = false;
        m_exitTriggers = new List<Collider>();
        m_currentRoomEnemyCount = 0;
        m_persistentRoomObjects = new List<GameObject>();
        m_persistentObjectTypes = new List<PersistentItemType>();
		m_eventSavedData = new Dictionary<string, object>();
        m_lastCheckExitTime = 0.0f;
        m_forceLock = false;
        m_locked = false;
		m_bonusRoomExit = null;
    }

	/// <summary>
	/// Gets the path to the resource folder for a given module type
	/// </summary>
	/// <param name="a_type">
	/// Module Type in question
	/// </param>
	/// <returns>
	/// Path to the module resources
	/// </returns>
	public static string GetModuleResourceFolder(ModuleType a_type)
	{
		// Maps a type to a folder name under Resources/Modules, which LoadRandomPrefab uses.
		// MODULE_None, MODULE_AstralLeftBoss, MODULE_AstralRightBoss and the Max markers have no
		// case, so they reach the default and throw.
		switch(a_type)
		{
        case ModuleType.MODULE_ExitLeft:	                return "E1_L";
        case ModuleType.MODULE_ExitRight:	                return "E1_R";
        case ModuleType.MODULE_IntersectionForward:		    return "E1_F";
        case ModuleType.MODULE_IntersectionBack:		    return "E1_B";
        case ModuleType.MODULE_BothExits:				    return "E2_LR";
        case ModuleType.MODULE_ExitLeftIntersectionForward:	return "E2_LF";
        case ModuleType.MODULE_ExitLeftIntersectionBack:	return "E2_LB";
        case ModuleType.MODULE_ExitRightIntersectionForward: return "E2_FR";
        case ModuleType.MODULE_ExitRightIntersectionBack:	return "E2_BR";
        case ModuleType.MODULE_BothIntersections:			return "E2_FB";
        case ModuleType.MODULE_BothExitsIntersectionForward: return "E3_LFR";
        case ModuleType.MODULE_BothExitsIntersectionBack:	return "E3_LBR";
        case ModuleType.MODULE_ExitLeftBothIntersections:	return "E3_LFB";
        case ModuleType.MODULE_ExitRightBothIntersections:	return "E3_FBR";
        case ModuleType.MODULE_BothExitsBothIntersections:	return "E4_LFBR";
        case ModuleType.MODULE_Split: return "S2_LR";
        case ModuleType.MODULE_Start: return "Start";

        case ModuleType.MODULE_BossLevelOne: return "BossRooms/Level_1";
        case ModuleType.MODULE_BossLevelTwo: return "BossRooms/Level_2";
        case ModuleType.MODULE_BossLevelThree: return "BossRooms/Level_3";
        case ModuleType.MODULE_BossLevelFour: return "BossRooms/Level_4";
        case ModuleType.MODULE_BossLevelFive: return "BossRooms/Level_5";
        case ModuleType.MODULE_BossLevelSix: return "BossRooms/Level_6";
        case ModuleType.MODULE_BossLevelSeven: return "BossRooms/Level_7";
        case ModuleType.MODULE_BossLevelEight: return "BossRooms/Level_8";
        case ModuleType.MODULE_TreasureExitBack: return "SpecialRooms/TreasureBack";
        case ModuleType.MODULE_TreasureExitForward: return "SpecialRooms/TreasureForward";
        case ModuleType.MODULE_TreasureExitLeft: return "SpecialRooms/TreasureLeft";
        case ModuleType.MODULE_TreasureExitRight: return "SpecialRooms/TreasureRight";
        case ModuleType.MODULE_ShopExitBack: return "SpecialRooms/ShopBack";
        case ModuleType.MODULE_ShopExitForward: return "SpecialRooms/ShopForward";
        case ModuleType.MODULE_ShopExitLeft: return "SpecialRooms/ShopLeft";
        case ModuleType.MODULE_ShopExitRight: return "SpecialRooms/ShopRight";
        case ModuleType.MODULE_ShopRoom:		return "SpecialRooms/ShopRoom";
		case ModuleType.MODULE_TutorialRoom: return "SpecialRooms/TutorialRoom";
		case ModuleType.MODULE_LowDifficultyExitForward: return "SpecialRooms/LowDifficultyForward";
		case ModuleType.MODULE_MidDifficultyExitForward: return "SpecialRooms/MidDifficultyForward";
		case ModuleType.MODULE_HighDifficultyExitForward: return "SpecialRooms/HighDifficultyForward";
		case ModuleType.MODULE_LowDifficultyExitBack: return "SpecialRooms/LowDifficultyBack";
		case ModuleType.MODULE_MidDifficultyExitBack: return "SpecialRooms/MidDifficultyBack";
		case ModuleType.MODULE_HighDifficultyExitBack: return "SpecialRooms/HighDifficultyBack";
		case ModuleType.MODULE_LowDifficultyExitLeft: return "SpecialRooms/LowDifficultyLeft";
		case ModuleType.MODULE_MidDifficultyExitLeft: return "SpecialRooms/MidDifficultyLeft";
		case ModuleType.MODULE_HighDifficultyExitLeft: return "SpecialRooms/HighDifficultyLeft";
		case ModuleType.MODULE_LowDifficultyExitRight: return "SpecialRooms/LowDifficultyRight";
		case ModuleType.MODULE_MidDifficultyExitRight: return "SpecialRooms/MidDifficultyRight";
		case ModuleType.MODULE_HighDifficultyExitRight: return "SpecialRooms/HighDifficultyRight";
		case ModuleType.MODULE_AstralLeftRight: return "SpecialRooms/AstralLeftRight";


		case ModuleType.MODULE_BonusRoom: return "SpecialRooms/BonusRoom";
			
		// The Astral final boss gets its own message but throws like the default case, so callers
		// must not request a folder for it.
		case ModuleType.MODULE_AstralFinalBoss:
			throw new System.Exception("Astral boss has no resource folder");
		
		default:
			throw new System.Exception("No folder for specified module type " + a_type.ToString());
		}
	}

	/// <summary>
	/// Destructor
	/// </summary>
    public void Shutdown()
    {
        // Clears and drops the bookkeeping lists without destroying any scene objects;
        // Uninstantiate and SetEnemyList are what destroy enemies and geometry. After this call,
        // SetupPersistentObjects, UpdatePersistentObjectList and ContainsItemType would
        // dereference null lists, so the module must not be used again.
        if (m_enemyList != null)
        {
            m_enemyList.Clear();
            m_enemyList = null;
        }


        if (m_exitTriggers != null)
        {
            m_exitTriggers.Clear();
            m_exitTriggers = null;
        }

        if (m_persistentRoomObjects != null)
        {
            m_persistentRoomObjects.Clear();
            m_persistentRoomObjects = null;
        }

        if (m_persistentObjectTypes != null)
        {
            m_persistentObjectTypes.Clear();
            m_persistentObjectTypes = null;
        }
    }
	#endregion
	
	public void SetEnemyList(List<GameObject> a_enemyList)
    {
        // Destroys every enemy in the previous list before taking the new one, so passing a fresh
        // list also removes the old enemies from the scene.
        if (m_enemyList != null)
        {
            foreach (GameObject enemy in m_enemyList)
            {
                UnityEngine.Object.Destroy(enemy);
            }
        }

		m_enemyList = a_enemyList;
        // a_enemyList must not be null. The counter is reset to the new list's size, which is zero
        // for the empty lists passed by SpawnEnemies and Instantiate.
        m_currentRoomEnemyCount = m_enemyList.Count;
		m_readOnlyEnemyList = m_enemyList.AsReadOnly();
	}
	
    /// <summary>
    /// Adds the ForceLock check on top of the enemy check. RoomChangeTheoreticallyAllowed below
    /// skips ForceLock and answers only whether enemies would block leaving.
    /// </summary>
    public bool RoomChangeAllowed()
    {
        if (m_forceLock)
        {
            return false;
        }
        return RoomChangeAllowedHelper();
    }

    public bool RoomChangeTheoreticallyAllowed()
    {
        return RoomChangeAllowedHelper();
    }

    private bool RoomChangeAllowedHelper()
    {
        // A null list means nothing was spawned or the room was torn down, so leaving is allowed
        // at once. The minimap still switches to the level map unless the player has overridden
        // the auto toggle.
        if(m_enemyList == null)
        {
            if(!SettingsManager.PlayerOverwroteAutoToggle && SettingsManager.GetAutoToggleMinimap())
            {
                SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_LevelMap;
            }
            return true;
        }

        // Throttles the full scan; between scans, the cached m_canExit is returned. Example: at
        // Time.time 10.0, after a scan at 9.9, the difference is 0.1, so no scan runs.
        // UpdateCurrentEnemyRoomCount sets the stored time to zero, so a newly added enemy is
        // counted on the next call.
        if (Time.time - m_lastCheckExitTime > 0.15f)
        {
			// Starts from allowed and lets the first blocking character flip it. Null entries,
			// destroyed objects (which compare equal to null in Unity) and objects without a
			// Character never block.
			m_canExit = true;
			
	        for(int i = 0; i < m_enemyList.Count; ++i)
	        {	
	            // Check that it's a character
				if (m_enemyList[i] != null && m_enemyList[i].GetComponent<Character>() != null)
	            {
	                // Check character isn't outside of room
	                if (m_enemyList[i].transform.position.x < LeftBoundary ||
	                    m_enemyList[i].transform.position.x > RightBoundary ||
	                    m_enemyList[i].transform.position.y < BottomBoundary ||
	                    m_enemyList[i].transform.position.y > TopBoundary)
	                {
	                    // Assume its holding an item that has been thrown outside the room, and clean it up
	                    Debug.LogError("在房间外发现敌人");
	                    // An out-of-bounds character is left out of the decision. Only its minimap
	                    // icon is destroyed; the character object itself stays in the list.
	                    if(m_enemyList[i].GetComponent<Enemy>() != null)
	                    {
	                        UnityEngine.Object.Destroy(m_enemyList[i].GetComponent<Enemy>().MinimapIconObject);
	                    }
	                    continue;
	                }

					// Check the enemy could be seen as one of the players
					if(m_enemyList[i].GetComponent<Character>().Faction != (int)Character.FactionType.FACTION_Player)
					{
                        // However all of the enemies need to be dead
						m_canExit = false;
                        break;
					}
	            }
	        }

            m_lastCheckExitTime = Time.time;
        }

        if(m_canExit && !SettingsManager.PlayerOverwroteAutoToggle && SettingsManager.GetAutoToggleMinimap())
        {
            SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_LevelMap;       
        }

		return m_canExit;
	}

    public void SpawnEnemies(int a_levelNumber)
    {
        // Starting with an empty enemy list also destroys any previous enemies, so the count built
        // up while spawning starts from zero.
        SetEnemyList(new List<GameObject>());

        ModuleInfo info = GeometryInstance.GetComponent<ModuleInfo>();
        float scaler = 1.0f;

		int minEnemies = 15;
		int maxEnemies = 55;

		// The budget range depends on living players: two players use 30 to 70, while one player,
		// or any other count, keeps 15 to 55.
		if(m_gameManager.LivingPlayers() == 1)
		{
			minEnemies = 15;
			maxEnemies = 55;
		}
		else if(m_gameManager.LivingPlayers() == 2)
		{
			minEnemies = 30;
			maxEnemies = 70;
		}


        // If the geometry has no ModuleInfo, the scaler stays 1.0 and an error is logged.
        if(info != null)
        {
            scaler = info.EnemySpawnPointScaler;
        }
        else
        {
            Debug.LogError("没有模组信息脚本连接到" + GeometryInstance.transform);
        }

        // Budget = min(floor(min + 5 × level × scaler), max). Example: one player at level 3 with
        // scaler 1.0 gives min(floor(15 + 15), 55) = 30; two players at level 8 give min(floor(30
        // + 40), 70) = 70.
        int maxEnemiesAllowed = Mathf.Min(Mathf.FloorToInt(minEnemies + 5 * (float) a_levelNumber * scaler), maxEnemies);

        // no enemy cap in the astral realm
        if(a_levelNumber == 9)
        {
            maxEnemiesAllowed = Int32.MaxValue;
        }

        // The tag search covers every active object in the scene, not only this room's geometry.
        // Spawn points are visited in the order left by Shuffle, and points without an
        // ArchetypeSpawner are passed over.
        GameObject[] spawnPointList = GameObject.FindGameObjectsWithTag("EnemySpawnPoint");
        int spawnPoint = 0;
        spawnPointList.Shuffle();

        // Each spawner returns how many enemies it used, and that number is subtracted from the
        // budget. The loop stops when the budget reaches zero or below, so the last spawner can
        // overshoot it, or when the points run out.
        while(spawnPoint < spawnPointList.Length && maxEnemiesAllowed > 0)
        {
            if(spawnPointList[spawnPoint].GetComponent<ArchetypeSpawner>())
            {
                maxEnemiesAllowed -= spawnPointList[spawnPoint].GetComponent<ArchetypeSpawner>().SpawnEnemy(this, (int) a_levelNumber, 1.0f);
            }

            ++spawnPoint;
        }
    }

	private void FillRoomExits()
    {
		// Appends the Collider of every ExitTrigger-tagged object in the scene. Instantiate calls
		// this only on a first visit, and a tagged object without a Collider adds a null entry.
		GameObject[] exitTriggers = GameObject.FindGameObjectsWithTag("ExitTrigger");

		foreach(GameObject trigger in exitTriggers)
        {
			m_exitTriggers.Add(trigger.GetComponent<Collider>());
		}
	}

    /// <summary>
    /// Method responsible for handling any
    /// temporary objects
    /// </summary>
    public void SetupPersistentObjects()
    {
        // On a first visit, containers are spawned at ContainerSpawnPoint markers. On later
        // visits, the objects stored in m_persistentRoomObjects are re-enabled, since
        // DeactivatePersistentObjects switched them off when the room was left.
        if (!m_previouslyVisitedRoom)
        {
            GameObject[] containerSpawnPoints = GameObject.FindGameObjectsWithTag("ContainerSpawnPoint");

            foreach (GameObject spawnPoint in containerSpawnPoints)
            {
                if(spawnPoint != null)
                {
                    if (spawnPoint.GetComponent<ContainerSpawn>())
                    {
                        // The theme passed is the second underscore-separated segment of the
                        // LevelType name. A name with no underscore would throw
                        // IndexOutOfRangeException here.
                        GameObject newContainer = spawnPoint.GetComponent<ContainerSpawn>().SpawnContainer(Theme.ToString().Split('_')[1]);
                        if(newContainer != null)
                        {
                            m_persistentRoomObjects.Add(newContainer);
                            MoveToOptimalPosition(newContainer, spawnPoint.transform.position);
                        }
                    }
                }
            }
        }
        else
        {
            // Walks backwards so that removing a destroyed entry doesn't shift the entries still
            // to be visited.
            for(int i = m_persistentRoomObjects.Count - 1; i >= 0; --i)
            {
                if(m_persistentRoomObjects[i] != null)
                {
                    m_persistentRoomObjects[i].SetActive(true);
                }
				else
				{
					m_persistentRoomObjects.Remove(m_persistentRoomObjects[i]);
					continue;
				}

                // Each reactivated object's child Pickup, if it has one, is told to
                // AwakeFromContainer.
                Pickup tempPickup = m_persistentRoomObjects[i].GetComponentInChildren<Pickup>();
                if (tempPickup != null)
                {
                    tempPickup.AwakeFromContainer();
                }
            }
        }
    }

    /// <summary>
    /// Deactivates persistent objects when this module is
    /// about to be removed from the scene
    /// </summary>
    private void DeactivatePersistentObjects()
    {
        // Uses the same backward walk as SetupPersistentObjects. Live objects are switched off
        // rather than destroyed so they survive until the next visit, and destroyed ones are
        // dropped.
        for(int i = m_persistentRoomObjects.Count - 1; i >= 0; --i )
        {
            if(m_persistentRoomObjects[i] != null)
            {
                m_persistentRoomObjects[i].SetActive(false);
            }
            else
            {
                m_persistentRoomObjects.Remove(m_persistentRoomObjects[i]);
            }
        }
    }

    private void MoveToOptimalPosition(GameObject a_object, Vector3 a_spawnPosition)
    {
        float xPos = a_spawnPosition.x;
        float yPos = 0.0f;

        // Use the lowest part of the room to put them
        RaycastHit hit;
        // Casts straight down from the spawn point at z 0 and places the object on the first
        // collider hit; with no hit, y falls back to 0. Example: a spawn at (4, 10, 2) above a
        // floor at y 1.5 puts the object at (4, 1.5, 0).
        if (Physics.Raycast(new Vector3(xPos, a_spawnPosition.y, 0.0f), Vector3.down, out hit, Mathf.Infinity))
        {
            yPos = hit.point.y;
        }

		a_object.transform.position = new Vector3(xPos, yPos, 0.0f);
    }

	/// <summary>
	/// Instantiates the geometry and items defined
	/// by the module
	/// </summary>
	public void Instantiate(int a_levelNumber)
    {
		// Loads the random values using a seed to guarantee that this
		// will be reproducable
		int currentSeed = UnityEngine.Random.seed;
		UnityEngine.Random.seed = m_localSeed;

        // Create the geometry
        GeometryInstance = (GameObject)UnityEngine.Object.Instantiate(Prefab);
        FindRoomBoundaries();
        FindWaypoints();
		// Runs while the local seed is still installed, so any UnityEngine.Random use inside
		// ApplyTheme repeats on each visit.
		ApplyTheme(Theme);

		// Store and reinit the seed
		UnityEngine.Random.seed = currentSeed;

        // The global random state is restored before containers and enemies are placed, so those
        // draw from the shared stream rather than the room seed.
        SetupPersistentObjects();

		// A first visit spawns enemies, gathers exit triggers, marks neighbours as adjacent and
		// updates visit statistics. Later visits get an empty enemy list, so a room once left
		// stays without enemies.
		if(!m_previouslyVisitedRoom)
        {
            // Spawn enemies
            SpawnEnemies(a_levelNumber);
            FillRoomExits();
			FindAdjacentRooms();
			GameStats.SetRoomsVisited();
			if(IsEventRoom)
			{
				GameStats.SetEventRoomsVisited();
			}
        }
        else
        {
            SetEnemyList(new List<GameObject>());
        }

        // Every room entry clears the player's manual minimap override. A room with enemies opens
        // on the room map, and RoomChangeAllowedHelper switches back to the level map once leaving
        // is allowed.
        SettingsManager.PlayerOverwroteAutoToggle = false;

        if (m_currentRoomEnemyCount > 0 && SettingsManager.GetAutoToggleMinimap())
        {
            SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_RoomMap;
        }

		// Initialize all events in the room
		InitializeEventScripts();
        // Set only after InitializeEventScripts, so events receive false on the first visit and
        // true on every later one.
        m_previouslyVisitedRoom = true;
	}

    /// <summary>
    /// Marks the rooms reachable through this room's exits
    /// as adjacent to a visited room
    /// </summary>
    private void FindAdjacentRooms()
    {
        // Boss and off-map rooms don't mark neighbours. For the rest, each exit marks the grid
        // cell on that side, and that index must be in range and hold a Module or the access
        // throws.
        if(IsBossRoom || IsOffMap)
        {
            return;
        }

        if (HasExitForward)
        {
            m_levelManager.Modules[X, Z + 1].IsAdjacentToVisistedRoom = true;
        }
        if(HasExitBack)
        {
            m_levelManager.Modules[X, Z - 1].IsAdjacentToVisistedRoom = true;
        }
        if(HasExitLeft)
        {
            m_levelManager.Modules[X - 1, Z].IsAdjacentToVisistedRoom = true;
        }
        if(HasExitRight)
        {
            m_levelManager.Modules[X + 1, Z].IsAdjacentToVisistedRoom = true;
        }

    }

	public void ApplyTheme(LevelManager.LevelType a_theme)
    {
		// Collects every Seasonal- and OneWay-tagged object in the scene. For each one, the
		// existing children are removed or turned into minimap geometry, then a piece loaded from
		// SeasonalAssets/LevelPieces/<theme>/<object name> is attached as a new child.
		List<GameObject> themedGeometry = new List<GameObject>();
		themedGeometry.AddRange(GameObject.FindGameObjectsWithTag("Seasonal"));
		themedGeometry.AddRange(GameObject.FindGameObjectsWithTag("OneWay"));
		
        foreach (GameObject parent in themedGeometry)
        {
            // Uses the same second-segment parsing of the LevelType name as
            // SetupPersistentObjects.
            string desiredTheme = a_theme.ToString().Split('_')[1];
            string assetName = parent.name;

            // silly workaround for legacy naming
            if(assetName.Equals("Background"))
            {
                continue;
            }

            // Object.Destroy takes effect only after the current update, so childCount stays
            // stable during this loop. The themed piece is added after the loop, so it is not
            // converted itself.
            for(int i = 0; i < parent.transform.childCount; ++i)
			{
				GameObject child = parent.transform.GetChild(i).gameObject;

                // Children whose name contains CUBE, under a parent whose name contains EXIT, are
                // removed outright; both names are compared in upper case.
                if(child.name.ToUpper().Contains("CUBE") && child.transform.parent.name.ToUpper().Contains("EXIT"))
                {
                    UnityEngine.Object.Destroy(child);
                    continue;
                }

				// For objects tagged to not be swapped
				if(child.CompareTag("NoSwap"))
				{
					continue;
				}
				
				// If this hasn't been destroyed yet, swap the material to the minimap one
				if(child.renderer != null && (Config.s_destroyRenderedMinimapGeometry == false))
				{
					child.layer = Layer.MinimapGui;
					
					child.renderer.material = MinimapManager.GetMinimapMaterial(m_levelManager.LevelTheme);
				}
				else
				{
					UnityEngine.Object.Destroy(child);
					if(Config.s_destroyRenderedMinimapGeometry == false)
					{
						Debug.LogWarning("摧毁一个模组几何部分rendered to minimap: " + child.transform.root.name + "/" + child.transform.parent.name + "/" + child.name);
					}
				}
			}

            string path = ResourcePaths.RandomResourceFromPath("SeasonalAssets/LevelPieces/" + desiredTheme + "/" + assetName);

            // A failed load or cast is caught and logged, leaving that object without themed
            // geometry; the remaining tagged objects are still processed.
            try
            {
                GameObject newGeometry = (GameObject) GameObject.Instantiate((GameObject) Resources.Load(path));
                newGeometry.transform.parent = parent.transform;
                newGeometry.transform.localPosition = Vector3.zero;
                newGeometry.transform.localRotation = Quaternion.identity;
                newGeometry.transform.localScale = Vector3.one;
            }
            catch
            {
                Debug.Log("载入出错" + path);
            }
        }

		themedGeometry.Clear();
        themedGeometry = null;
	}

	/// <summary>
	/// Method to cleanup the instantiated geometry
	/// </summary>
	public void Uninstantiate()
    {
        // Destroys this visit's enemies and nulls the list, so a later RoomChangeAllowed returns
        // true without scanning.
        if(m_enemyList != null)
        {
            foreach(GameObject enemy in m_enemyList)
            {
                UnityEngine.Object.Destroy(enemy);
            }

            m_enemyList = null;
        }

		// CleanUp-tagged objects anywhere in the scene are destroyed, not only those under this
		// room's geometry.
		GameObject[] cleanupObjects = GameObject.FindGameObjectsWithTag("CleanUp");
		
		foreach(GameObject cleanObject in cleanupObjects)
		{
            UnityEngine.Object.Destroy(cleanObject);
		}

        // Persistent objects are only deactivated, and event scripts hand their state to
        // m_eventSavedData, before the geometry is destroyed. A later Instantiate rebuilds the
        // geometry from Prefab and restores both.
        DeactivatePersistentObjects();
		ShutdownEventScripts();
        UnityEngine.Object.Destroy(GeometryInstance);
		GeometryInstance = null;
	}

	#region room events
	public void InitializeEventScripts()
	{
		GameObject[] eventObjects = GameObject.FindGameObjectsWithTag("RoomEvent");

		foreach(GameObject eventObject in eventObjects)
		{
			RoomEvent roomEvent = eventObject.GetComponent<RoomEvent>();

			if(roomEvent != null)
			{
				object savedData = null;

				// An event with no entry under its EventName receives null saved data.
				if(m_eventSavedData.ContainsKey(roomEvent.EventName))
				{
					savedData = m_eventSavedData[roomEvent.EventName];
				}

				roomEvent.Initialize(this, m_previouslyVisitedRoom, savedData);
			}
			else
			{
				Debug.LogWarning("Non-event object tagged as RoomEvent");
			}
		}
	}

	public void ShutdownEventScripts()
	{
		GameObject[] eventObjects = GameObject.FindGameObjectsWithTag("RoomEvent");
		
		foreach(GameObject eventObject in eventObjects)
		{
			RoomEvent roomEvent = eventObject.GetComponent<RoomEvent>();
			
			if(roomEvent != null)
			{
				object savedData = roomEvent.UnInitialize();

				// A null result leaves any earlier entry for that event in place instead of
				// erasing it.
				if(savedData != null)
				{
					m_eventSavedData[roomEvent.EventName] = savedData;
				}
			}
			else
			{
				Debug.LogWarning("Non-event object tagged as RoomEvent");
			}
		}
	}

	/// <summary>
	/// Shares the dictionary with the event scripts. A key equal to an event's EventName is handed
	/// to that event on initialization and replaced by its next non-null save.
	/// </summary>
	public void SaveRoomData(string a_key, object a_data)
	{
		m_eventSavedData[a_key] = a_data;
	}

	/// <summary>
	/// Returns null both for a missing key and for a key whose stored value is null.
	/// </summary>
	public object LoadRoomData(string a_key)
	{
		if(m_eventSavedData.ContainsKey(a_key))
		{
			return m_eventSavedData[a_key];
		}
		return null;
	}
	#endregion

	/// <summary>
	/// Method to find the spawn point in the instantiated geometry for the 
	/// opposite side to that specified.
	/// </summary>
	/// <param name="a_Direction">
	/// A <see cref="Direction"/>
	/// </param> 
	/// <returns>
	/// A <see cref="Vector3"/> for the spawn position.
	/// </returns>
	public Vector3 GetSpawnPosition(Direction a_Direction)
	{
		// The spawn uses the exit on the side opposite the requested direction: Back looks for a
		// Forward exit, Left for a Right exit, and so on. Only Normal or Astral exits qualify, the
		// first match wins, and no match throws.
		ExitPoints[] exitPoints = GeometryInstance.GetComponentsInChildren<ExitPoints>();

		switch(a_Direction)
		{
		case Direction.DIRECTION_Back:

			foreach(ExitPoints spawnPoints in exitPoints)
			{
				if(spawnPoints.m_controlDirection == Direction.DIRECTION_Forward)
                {
                    if (spawnPoints.m_transitionType == ExitPoints.TransitionType.TRANSITION_Normal || spawnPoints.m_transitionType == ExitPoints.TransitionType.TRANSITION_Astral)
                    {
                        // Forward and back spawns use the exit's x position and the top of its
                        // collider.
                        return new Vector3(spawnPoints.transform.position.x, spawnPoints.collider.bounds.max.y, 0.0f);
                    }
				}
			}
			
			throw new System.Exception("No forward spawn point found");
			
		case Direction.DIRECTION_Forward:
			
			foreach(ExitPoints spawnPoints in exitPoints)
			{
				if(spawnPoints.m_controlDirection == Direction.DIRECTION_Back)
				{
                    if (spawnPoints.m_transitionType == ExitPoints.TransitionType.TRANSITION_Normal || spawnPoints.m_transitionType == ExitPoints.TransitionType.TRANSITION_Astral)
                    {
						return new Vector3(spawnPoints.transform.position.x, spawnPoints.collider.bounds.max.y, 0.0f);
					}
				}
			}

			throw new System.Exception("No back spawn point found");
			
		case Direction.DIRECTION_Left:
			
			foreach(ExitPoints spawnPoints in exitPoints)
			{
				if(spawnPoints.m_controlDirection == Direction.DIRECTION_Right)
				{
                    if (spawnPoints.m_transitionType == ExitPoints.TransitionType.TRANSITION_Normal || spawnPoints.m_transitionType == ExitPoints.TransitionType.TRANSITION_Astral)
                    {
						// Side spawns sit on an edge of the collider: min x for the right-hand
						// exit and max x for the left-hand one, each at the collider's top.
						return new Vector3(spawnPoints.collider.bounds.min.x, spawnPoints.collider.bounds.max.y, 0.0f);
					}
				}
			}
			
			throw new System.Exception("No right spawn point found");
			
		case Direction.DIRECTION_Right:
			
			foreach(ExitPoints spawnPoints in exitPoints)
			{
				if(spawnPoints.m_controlDirection == Direction.DIRECTION_Left)
                {
                    if (spawnPoints.m_transitionType == ExitPoints.TransitionType.TRANSITION_Normal || spawnPoints.m_transitionType == ExitPoints.TransitionType.TRANSITION_Astral)
                    {
						return new Vector3(spawnPoints.collider.bounds.max.x, spawnPoints.collider.bounds.max.y, 0.0f);
					}
				}
			}
			
			throw new System.Exception("No left spawn point found");
		
		// Takes the first exit with any non-Normal transition, which includes Astral ones, then
		// falls back to the bonus room exit. Unlike the other cases, it returns the raw transform
		// position.
		case Direction.DIRECTION_Special:

			foreach (ExitPoints exit in exitPoints)
			{
				if ((exit.m_transitionType != ExitPoints.TransitionType.TRANSITION_Normal))
				{
					return exit.transform.position;
				}
			}

			if(m_bonusRoomExit != null)
			{
				return m_bonusRoomExit.transform.position;
			}

			throw new System.Exception("No special spawn point found");

		default:
			throw new System.Exception("Invalid direction");
		}
	}
	
	/// <summary>
	/// Searches the geometry and updates the room boundaries accordingly
	/// </summary>
	public void FindRoomBoundaries()
	{
		// Scans every transform under the geometry, including the root. If a tag appears more than
		// once the last one visited wins, and a missing tag leaves the previous value in place,
		// which is 0 for a new module.
		Transform[] gameObjects = GeometryInstance.GetComponentsInChildren<Transform>();
		
		foreach(Transform objTransform in gameObjects)
		{
			if(objTransform.tag == "LeftCameraBoundary")
			{
				LeftBoundary = objTransform.position.x;
			}
			else if(objTransform.tag == "RightCameraBoundary")
			{
				RightBoundary = objTransform.position.x;
			}
			else if(objTransform.tag == "TopCameraBoundary")
			{
				TopBoundary = objTransform.position.y;
			}
			else if(objTransform.tag == "BottomCameraBoundary")
			{
				BottomBoundary = objTransform.position.y;
			}
		}
	}

    /// <summary>
    /// Finds waypoint scripts they geometry
    /// </summary>
	public void FindWaypoints()
    {
        // The default overload includes a Waypoint on the root itself and leaves out inactive
        // children.
        Waypoints = GeometryInstance.GetComponentsInChildren<Waypoint>();
    }

    /// <summary>
    /// Method used to add or remove persistent objects like containers and pickups
    /// </summary>
    /// <param name="a_object"> Pickup we need to store</param>
    /// <param name="a_addingToList">True if we are adding the object, false if we are removing it</param>
	public void UpdatePersistentObjectList(GameObject a_object, bool a_addingToList)
    {
        // Container going into the 'forgotten list'
        if (a_object != null && a_addingToList && !m_persistentRoomObjects.Contains(a_object))
        {
            // A null object or a repeat add does nothing. An object is still stored, but without a
            // type record, when its child Pickup is missing or set to PICKUP_Invalid.
            m_persistentRoomObjects.Add(a_object);

            // Add item type
            Pickup pickup = a_object.GetComponentInChildren<Pickup>();
            if (pickup != null)
            {
                if (pickup.Type == Pickup.PickupType.PICKUP_Invalid)
                {
                    Debug.Log("Pickup Type Not Set For " + a_object);
                }
                else
                {
                    m_persistentObjectTypes.Add(new PersistentItemType(pickup.Type));
                }
            }
        }

        // Container being picked up from the ground
        else if (a_object != null && !a_addingToList && m_persistentRoomObjects.Contains(a_object))
        {
            // Removal drops the object and one type entry matching its pickup. Example: after
            // adding two objects of the same type and removing one, ContainsItemType still reports
            // that type.
            m_persistentRoomObjects.Remove(a_object);

            // Remove item type
            Pickup pickup = a_object.GetComponentInChildren<Pickup>();
            if (pickup != null)
            {
                for (int i = 0; i < m_persistentObjectTypes.Count; ++i)
                {
                    if (m_persistentObjectTypes[i].itemType == pickup.Type)
                    {
                        m_persistentObjectTypes.RemoveAt(i);
                        break;
                    }
                }
            }
        }
    }

    public void UpdateCurrentEnemyRoomCount(GameObject a_newEnemy = null)
    {
        // With an enemy, it is appended to m_enemyList, which must exist, so SetEnemyList has to
        // have run first. Its Character is told it entered this module, the counter rises, and the
        // check time is zeroed to force a fresh exit scan. Without one, only the counter drops and
        // the list is left as it is.
        if (a_newEnemy != null)
        {
            m_enemyList.Add(a_newEnemy);
            a_newEnemy.GetComponent<Character>().EnterModule(this);
            ++m_currentRoomEnemyCount;
            m_lastCheckExitTime = 0.0f;
        }
        else
        {
            --m_currentRoomEnemyCount;
        }
    }

    public bool ContainsItemType(Pickup.PickupType a_itemType)
    {
		for(int i = 0; i < m_persistentObjectTypes.Count; ++i)
		{
			if(m_persistentObjectTypes[i].itemType == a_itemType)
			{
				return true;
			}
		}
        return false;
    }

    public void LoadRandomPrefab()
    {
		// The folder lookup runs outside the try, so types without a folder throw to the caller
		// instead of being logged.
		string resourceFolder = Module.GetModuleResourceFolder(Type);
		string resourceToLoad = ResourcePaths.RandomResourceFromPath("Modules/" + resourceFolder);
		
		try
        {
			// Boss rooms take their prefab from BossManager for the current level number; for them
			// the random resource path is computed but not used.
			if(IsBossRoom)
			{
				Prefab = BossManager.GetBoss(m_levelManager.CurrentLevelNumber);
			}
			else
			{
                Prefab = (GameObject) Resources.Load(resourceToLoad);
            }
		}
		catch(System.Exception e)
		{
            // Anything thrown inside the try is logged with the type, folder, file and grid
            // coordinate, and Prefab keeps its previous value.
            Debug.LogError(e.Message);
			Debug.LogError("Type: " + Type.ToString());
			Debug.LogError("Folder: " + resourceFolder);
			Debug.LogError("File: " + resourceToLoad);
			Debug.LogError("Coordinate: x " + X + " y " + Z);
		}
    }
}
