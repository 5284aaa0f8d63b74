/*
 * Builds and runs one floor of the game as a 5 by 5 grid of Module rooms. Initialize fills the
 * grid with empty modules, then starts a coroutine that lays out a random connected floor, the
 * fixed Astral floor or an event test cross, loads each room's prefab and hands control to
 * InitializeCallback, which instantiates the starting room and places the players. After that only
 * one module is instantiated at a time: ChangeModule, ChangeModuleToSpecialRoom and
 * ChangeModuleToBonusRoom choose m_nextModule and its entry direction, StartRoomTransition freezes
 * the players and fades out, and DoRoomTransition swaps the rooms and fades back in before
 * SetActiveGameState releases the players. The shop and bonus rooms live outside the grid and are
 * entered and left through m_returnModule. TutorialInitialize and BattleRoomInitialize are
 * separate entry points that set up a fixed route or wrap a single room already in the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using XInputDotNetPure;

public class LevelManager
{
    public delegate void ModuleChangedEvent();
    public delegate void StartModuleChangeEvent();
    /// <summary>
    /// Raised at the end of DoRoomTransition, once the new room is instantiated and the cameras
    /// have been given its edges.
    /// </summary>
    public event ModuleChangedEvent ModuleChanged;
    /// <summary>
    /// Raised in DoRoomTransition after the players are parked away but before the old room is
    /// uninstantiated, so handlers still see the old CurrentModule.
    /// </summary>
    public event StartModuleChangeEvent StartModuleChange;

    /// <summary>
    /// Grid size; every loop over m_levelModules and every bounds check in ChangeModule and
    /// AddRoomConnections uses these two values.
    /// </summary>
    public readonly int LEVEL_WIDTH = 5;
    public readonly int LEVEL_HEIGHT = 5;
    /// <summary>
    /// Bounds for the start room's column: GenerateLevel passes PLAYER_SPAWN_MIN-1 and
    /// PLAYER_SPAWN_MAX-1 to the integer Random.Range, whose upper bound is exclusive, so the start
    /// X is 1 or 2.
    /// </summary>
    private readonly int PLAYER_SPAWN_MIN = 2;
    private readonly int PLAYER_SPAWN_MAX = 4;

    /// <summary>
    /// Compared with Random.Range(0f, 1f) when the shop is placed from the frontier; at 1 the shop
    /// is locked on every roll below 1.
    /// </summary>
    private const float SHOP_LOCK_CHANCE=1f;
    /// <summary>
    /// Also passed as the fade duration in StartRoomTransition and DoRoomTransition, so changing it
    /// changes the fade time as well as the event lock roll.
    /// </summary>
    private const float EVENT_LOCK_CHANCE = 0.3f; // 活动房锁定几率
    private const float MIDAS_GOD_EVENT_BONUS = 0.5f; // Midas God doesn't spawn enough events, I do it manually

    //Info variables
    private int m_currentLevel;
    /// <summary>
    /// Theme of the floor; every grid module copies it when Initialize fills the grid, and it picks
    /// the season name, title and music.
    /// </summary>
    private LevelType m_levelType;
    /// <summary>
    /// Indexed [x, z]; each cell also stores its own X and Z, and a cell whose Type is MODULE_None
    /// is not a room.
    /// </summary>
    private Module[,] m_levelModules;
    /// <summary>
    /// The one module whose geometry is instantiated; it may also be the shop or a bonus module,
    /// which have no place in the grid.
    /// </summary>
    private Module m_currentModule;

    //Station variables
    private Module m_storeModule;

    //Generation Variables
    private int m_numRooms;
    /// <summary>
    /// Stored by Initialize and run as the last step of InitializeCallback.
    /// </summary>
    private Action m_levelBuiltCallback;

    //Transition Variables
    private Module m_nextModule;
    /// <summary>
    /// Direction of travel into m_nextModule; DoRoomTransition asks the new room for the spawn
    /// position of this direction, and DIRECTION_Special is used for the shop and bonus rooms.
    /// </summary>
    private Direction m_nextModuleDir;
    /// <summary>
    /// Room to go back to from the shop or a bonus room; cleared when SPECIALROOM_Return uses it.
    /// </summary>
    private Module m_returnModule;

    /// <summary>
    /// LEVEL_None marks an unset theme, and GetSeasonName throws on it.
    /// </summary>
    public enum LevelType
    {
        LEVEL_None = 0,
        LEVEL_Winter,
        LEVEL_Spring,
        LEVEL_Summer,
        LEVEL_Fall,
        LEVEL_Astral,
        LEVEL_Max
    }

    /// <summary>
    /// Only Shop and Return are handled by ChangeModuleToSpecialRoom.
    /// </summary>
    public enum SpecialRooms
    {
        SPECIALROOM_None = 0,
        SPECIALROOM_Return,
        SPECIALROOM_Shop,
        SPECIALROOM_Max
    }

    public LevelType LevelTheme { get { return m_levelType; } set { m_levelType = value; } }
    public Module[,] Modules { get { return m_levelModules; } }
    public Module CurrentModule { get { return m_currentModule; } set { m_currentModule = value; } }
    public Direction NextModuleDirection { get {return m_nextModuleDir; } }
    public int CurrentLevelNumber { get { return m_currentLevel; } }
    /// <summary>
    /// Set only by the constructor; supplies the players, GUI, game state and the coroutine runner
    /// used throughout.
    /// </summary>
    private GameManager GameManager { get; set; }
    private GameObject Player { get; set; }

    /// <summary>
    /// Only records the GameManager; the grid stays null until Initialize or TutorialInitialize
    /// runs.
    /// </summary>
    public LevelManager(GameManager a_gameManager)
    {
        // initialize constructor
        m_levelType = LevelType.LEVEL_None;
        m_levelModules = null;

        m_numRooms = 0;
        GameManager = a_gameManager;
    }

    /// <summary>
    /// Loads a random prefab from the shop type's resource folder and gives the shop the Astral
    /// theme whatever the floor's theme is. InitializeCallback runs this after generation, so a
    /// shop visit needs Initialize to have finished first.
    /// </summary>
    public void SpecialModuleInitialize()
    {
        m_storeModule = new Module(this);
        m_storeModule.Theme = LevelType.LEVEL_Astral;
        m_storeModule.Type = Module.ModuleType.MODULE_ShopRoom;
        m_storeModule.Prefab = Resources.Load(ResourcePaths.RandomResourceFromPath("Modules/" + Module.GetModuleResourceFolder(m_storeModule.Type))) as GameObject;
    }

    /// <summary>
    /// Wraps geometry already present in the scene instead of a generated grid: the root of the
    /// object tagged BottomCameraBoundary becomes the current module's geometry, and its boundaries
    /// and waypoints are read from it. No grid is built here, and players are released at once with
    /// no intro.
    /// </summary>
    public void BattleRoomInitialize()
    {
        CurrentModule = new Module(this);
        CurrentModule.GeometryInstance = GameObject.FindGameObjectWithTag("BottomCameraBoundary").transform.root.gameObject;
        CurrentModule.FindRoomBoundaries();
        CurrentModule.FindWaypoints();
    
        // Setting the enemy list for a battle room encounter.
        CurrentModule.SetEnemyList(new List<GameObject>());

        // SFX / VFX
        SoundManager.LoadAll();
        ParticleManager.LoadAll();

        // Active Game State
        SetActiveGameState();
    }

    /// <summary>
    /// Order matters: the theme must be set before the grid is filled because every new module
    /// copies m_levelType, and CalcNumRooms must run before GenerateLevel reads m_numRooms.
    /// Generation runs as a coroutine over several frames, so this method returns before the floor
    /// exists and the caller learns of completion only through a_finishCallback.
    /// </summary>
    public void Initialize(int a_currLevel, Action a_finishCallback)
    {
        m_levelBuiltCallback = a_finishCallback;
        
        MinimapManager.RevealEntireMap = false;

        //Setting up the LevelManager
        m_currentLevel = a_currLevel;
        SetLevelTheme(a_currLevel);

        CalcNumRooms(a_currLevel);

        //Initializing our level
        m_levelModules = new Module[LEVEL_WIDTH, LEVEL_HEIGHT];

        for (int i = 0; i < LEVEL_WIDTH; i++)
        {
            for (int j = 0; j < LEVEL_HEIGHT; j++)
            {
                m_levelModules[i, j] = new Module(this);
                m_levelModules[i, j].Theme = m_levelType;
                m_levelModules[i, j].Type = Module.ModuleType.MODULE_None;
                m_levelModules[i, j].X = i;
                m_levelModules[i, j].Z = j;

            }
        }
        
        // The event test flag in Config takes precedence over the Astral theme check.
        if(Config.s_generateEventRoomMap)
        {
            GameManager.CoroutineStarter(GenerateEventTestLevel(InitializeCallback));
        }
        // generate the astral level
        else if (m_levelType == LevelType.LEVEL_Astral)
        {
            GameManager.CoroutineStarter(GenerateAstralLevel(InitializeCallback));
        }
        // generate the normal level
        else
        {
            GameManager.CoroutineStarter(GenerateLevel(InitializeCallback));
        }
    }

    /// <summary>
    /// Runs once a generator has set CurrentModule to the start room, then builds the shop module,
    /// instantiates the start room, places the players and frames the minimap camera before calling
    /// the caller's callback.
    /// </summary>
    private void InitializeCallback()
    {
        SpecialModuleInitialize();
        // Entry direction kept until the first transition replaces it.
        m_nextModuleDir = Direction.DIRECTION_Back;
        CurrentModule.Instantiate(m_currentLevel);


        // Entries that are null or have no Character component are skipped.
        for (int i = 0; i < GameManager.NumPlayers; i++)
        {
            if (GameManager.ActivePlayers[i] != null && GameManager.ActivePlayers[i].GetComponent<Character>() != null)
            {
                MovePlayerToRoomSpawnPosition(GameManager.ActivePlayers[i].GetComponent<Character>());
            }
        }

        GameObject.FindGameObjectWithTag("MinimapCamera").GetComponent<CameraFollow>().FindRoomEdges(CurrentModule);
        
        if(m_levelBuiltCallback != null)
            m_levelBuiltCallback();
    }

    //Season Functions
    public string GetSeasonName()
    {
        if (m_currentModule != null && m_currentModule.IsOffMap)
            return Localize.String("???");

        switch (m_levelType)
        {
            case LevelType.LEVEL_Spring:
                if (m_currentLevel % 2 == 1)
                    return Localize.String("早春");
                return Localize.String("晚春");
            case LevelType.LEVEL_Summer:
                if (m_currentLevel % 2 == 1)
                    return Localize.String("初夏");
                return Localize.String("夏末");
            case LevelType.LEVEL_Fall:
                if (m_currentLevel % 2 == 1)
                    return Localize.String("初秋");
                return Localize.String("深秋");
            case LevelType.LEVEL_Winter:
                if (m_currentLevel % 2 == 1)
                    return Localize.String("初冬");
                return Localize.String("深冬");
            case LevelType.LEVEL_Astral:
                return Localize.String("Astral");
            default:
                throw new Exception("No Level Theme Set");
        }
    }

    // Seasons
    public IEnumerator SeasonalIntro()
    {
        GameManager.GUI.DeactivateScreenHUD();
        yield return null;
        GameObject _titlePrefab;

        switch (m_levelType)
        {
            case LevelType.LEVEL_Spring:
                if (m_currentLevel % 2 == 1)
                    _titlePrefab = Resources.Load("SeasonTitles/EarlySpring") as GameObject;
                else
                    _titlePrefab = Resources.Load("SeasonTitles/LateSpring") as GameObject;
                break;
            case LevelType.LEVEL_Summer:
                if (m_currentLevel % 2 == 1)
                    _titlePrefab = Resources.Load("SeasonTitles/EarlySummer") as GameObject;
                else
                    _titlePrefab = Resources.Load("SeasonTitles/LateSummer") as GameObject;
                break;
            case LevelType.LEVEL_Fall:
                if (m_currentLevel % 2 == 1)
                    _titlePrefab = Resources.Load("SeasonTitles/EarlyFall") as GameObject;
                else
                    _titlePrefab = Resources.Load("SeasonTitles/LateFall") as GameObject;
                break;
            case LevelType.LEVEL_Winter:
                if (m_currentLevel % 2 == 1)
                    _titlePrefab = Resources.Load("SeasonTitles/EarlyWinter") as GameObject;
                else
                    _titlePrefab = Resources.Load("SeasonTitles/LateWinter") as GameObject;
                break;
            case LevelType.LEVEL_Astral:
                _titlePrefab = Resources.Load("SeasonTitles/Astral") as GameObject;
                break;
            default:
                // Falls back to the EarlySpring title with a warning, where GetSeasonName would
                // throw.
                Debug.LogWarning("未设定应季介绍的关卡主题，默认to early spring");
                _titlePrefab = Resources.Load("SeasonTitles/EarlySpring") as GameObject;
                break;
        }

        // The title appears at the world point under the screen's bottom-left corner with Z
        // zeroed, raised 10 units, keeping the prefab's own rotation; it is not destroyed here.
        GameObject.Instantiate(_titlePrefab, UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).ZeroZ() + Vector3.up*10f, _titlePrefab.transform.rotation);

        yield return new WaitForSeconds(4.5F);
        GameManager.GUI.ActivateScreenHUD();
        // Players stay frozen until this runs after the intro.
        SetActiveGameState();
    }

    //Tutorial Level Gen Function
    public void TutorialInitialize()
    {
        m_currentLevel = 1;

        m_levelModules = new Module[LEVEL_WIDTH, LEVEL_HEIGHT];

        for (int i = 0; i < LEVEL_WIDTH; i++)
        {
            for (int j = 0; j < LEVEL_HEIGHT; j++)
            {
                m_levelModules[i, j] = new Module(this);
                m_levelModules[i, j].Theme = LevelType.LEVEL_Spring;
                m_levelModules[i, j].Type = Module.ModuleType.MODULE_None;
                m_levelModules[i, j].X = i;
                m_levelModules[i, j].Z = j;
            }
        }
        
        // Set after the loop, so the loop writes the Spring theme into each module directly.
        m_levelType = LevelType.LEVEL_Spring;

        // hard wire tutorial map
        m_levelModules[0, 2].Type = Module.ModuleType.MODULE_ExitRight;
        m_levelModules[0, 2].Prefab = Resources.Load("Modules/SpecialRooms/TutorialRoom/1_Tutorial_Movement") as GameObject;

        m_levelModules[1, 2].Type = Module.ModuleType.MODULE_BothExits;
        m_levelModules[1, 2].Prefab = Resources.Load("Modules/SpecialRooms/TutorialRoom/2_Tutorial_Pots") as GameObject;

        m_levelModules[2, 2].Type = Module.ModuleType.MODULE_ExitLeftIntersectionForward;
        m_levelModules[2, 2].Prefab = Resources.Load("Modules/SpecialRooms/TutorialRoom/3_Tutorial_Combat_&_Launching") as GameObject;

        m_levelModules[2, 3].Type = Module.ModuleType.MODULE_ExitRightIntersectionBack;
        m_levelModules[2, 3].Prefab = Resources.Load("Modules/SpecialRooms/TutorialRoom/4_Tutorial_AdvCombat") as GameObject;

        m_levelModules[3, 3].Type = Module.ModuleType.MODULE_BothExits;
        m_levelModules[3, 3].Prefab = Resources.Load("Modules/SpecialRooms/TutorialRoom/4.5_Tutorial_Dash") as GameObject;

        m_levelModules[4, 3].Type = Module.ModuleType.MODULE_ExitLeftIntersectionBack;
        m_levelModules[4, 3].Prefab = Resources.Load("Modules/SpecialRooms/TutorialRoom/5_Tutorial_Spell_&_Parry") as GameObject;

        m_levelModules[4, 2].Type = Module.ModuleType.MODULE_BothIntersections;
        m_levelModules[4, 2].Prefab = Resources.Load("Modules/SpecialRooms/TutorialRoom/6_Tutorial_Breaths_Spirits_Aspects") as GameObject;
        
        m_levelModules[4, 1].Type = Module.ModuleType.MODULE_BothIntersections;
        m_levelModules[4, 1].Prefab = Resources.Load("Modules/SpecialRooms/TutorialRoom/7_Tutorial_GUI") as GameObject;


        // Assigned through the field before the first room is instantiated.
        m_currentModule = m_levelModules[0, 2];
        CurrentModule.Instantiate(m_currentLevel);

        GameObject spawn = GameObject.FindGameObjectWithTag("PlayerSpawnPoint");
        for (int i = 0; i < GameManager.NumPlayers; i++)
            GameManager.ActivePlayers[i].GetComponent<Character>().MoveToOptimalPosition(spawn.transform.position, Direction.DIRECTION_None);

      
    }

    /// <summary>
    /// Tears the floor down: active-player entries with no Player component are destroyed while
    /// real players are kept, the current room's geometry is removed, and the grid is dropped. Each
    /// cell is nulled before the array itself is released.
    /// </summary>
    public void Shutdown()
    {
        if (GameManager.ActivePlayers != null)
        {
            for (int i = 0; i < GameManager.ActivePlayers.Length; i++)
            {
                if (GameManager.ActivePlayers[i] != null && GameManager.ActivePlayers[i].GetComponent<Player>() == null)
                    UnityEngine.Object.Destroy(GameManager.ActivePlayers[i]);
            }
        }

        if (CurrentModule != null)
        {
            CurrentModule.Uninstantiate();
        }

        if (m_levelModules != null)
        {
            for (int i = 0; i < LEVEL_WIDTH; i++)
            {
                for (int j = 0; j < LEVEL_HEIGHT; j++)
                {
                    m_levelModules[i, j] = null;
                }
            }
            m_levelModules = null;
        }
    }

    /// <summary>
    /// Chooses a spawn from the room's exits in a fixed priority: forward, back, left, right. Each
    /// branch spawns the player at the side opposite the exit it found, so a room with a forward
    /// exit uses its DIRECTION_Back position. A room with none of the four exits throws.
    /// </summary>
    public void MovePlayerToRoomSpawnPosition(Character a_player)
    {
    	if ( CurrentModule.HasExitForward )
    	{
    		Vector3 spawnPoint = CurrentModule.GetSpawnPosition( Direction.DIRECTION_Back );
    		a_player.MoveToOptimalPosition( spawnPoint, Direction.DIRECTION_Back );
    	}
    	else if ( CurrentModule.HasExitBack )
    	{
            Vector3 spawnPoint = CurrentModule.GetSpawnPosition( Direction.DIRECTION_Forward );
    		a_player.MoveToOptimalPosition( spawnPoint, Direction.DIRECTION_Forward );
    	}
        else if ( CurrentModule.HasExitLeft )
        {
            Vector3 spawnPoint = CurrentModule.GetSpawnPosition( Direction.DIRECTION_Right );
            a_player.MoveToOptimalPosition( spawnPoint, Direction.DIRECTION_Right );
        }
        else if ( CurrentModule.HasExitRight )
        {
            Vector3 spawnPoint = CurrentModule.GetSpawnPosition( Direction.DIRECTION_Left );
            a_player.MoveToOptimalPosition( spawnPoint, Direction.DIRECTION_Left );
        }
    	else
    	{
    		throw new Exception();
    	}
    }

    /// <summary>
    /// Maps a direction to one grid step: Back is z-1, Forward z+1, Left x-1, Right x+1, so from
    /// (2,2) Left leads to (1,2). It throws instead of moving when the step leaves the 5 by 5 grid
    /// or lands on a MODULE_None cell, so callers must only pass directions of exits the room has.
    /// On success the entry direction is stored for the spawn lookup in DoRoomTransition.
    /// </summary>
    public void ChangeModule(Direction a_direction)
    {
        int newX;
        int newZ;

        switch (a_direction)
        {
            case Direction.DIRECTION_Back :
                newX = CurrentModule.X;
                newZ = CurrentModule.Z - 1;
                break;
            case Direction.DIRECTION_Forward :
                newX = CurrentModule.X;
                newZ = CurrentModule.Z + 1;
                break;
            case Direction.DIRECTION_Left :
                newX = CurrentModule.X - 1;
                newZ = CurrentModule.Z;
                break;
            case Direction.DIRECTION_Right :
                newX = CurrentModule.X + 1;
                newZ = CurrentModule.Z;
                break;
            default :
                throw new Exception("Invalid change module direction");
        }

        if (newX >= 0 && newX < LEVEL_WIDTH && newZ >= 0 && newZ < LEVEL_HEIGHT)
        {
            if (m_levelModules[newX, newZ].Type == Module.ModuleType.MODULE_None)
            {
                throw new Exception("Trying to transition to nonexistant room");
            }

            m_nextModule = m_levelModules[newX, newZ];
            m_nextModuleDir = a_direction;
            StartRoomTransition();
        }
        else
        {
            throw new Exception("Trying to transition out of bounds");
        }
    }

    /// <summary>
    /// Shop saves the current room in m_returnModule and switches the camera effects to Astral;
    /// Return goes back to the saved room, clears it, and restores the effects of that room's own
    /// theme. Both use DIRECTION_Special as the entry direction, so the new room's special spawn
    /// position is used.
    /// </summary>
    public void ChangeModuleToSpecialRoom(SpecialRooms a_room, Direction a_direction)
    {
        switch (a_room)
        {
            case SpecialRooms.SPECIALROOM_Shop:
                m_nextModule = m_storeModule;
                // Overwritten on every shop entry, so only one return point is kept.
                m_returnModule = m_currentModule;

                if (Camera.main != null && Camera.main.GetComponent<SeasonalEffects>() != null)
                {
                    Camera.main.GetComponent<SeasonalEffects>().DisableAllEffects();
                    Camera.main.GetComponent<SeasonalEffects>().EnableAstralEffects();
                }

                break;
            case SpecialRooms.SPECIALROOM_Return:
                m_nextModule = m_returnModule;
                m_returnModule = null;

                if (Camera.main != null && Camera.main.GetComponent<SeasonalEffects>() != null)
                {
                    Camera.main.GetComponent<SeasonalEffects>().DisableAllEffects();

                    // Effects follow the returned room's Theme; LEVEL_None or LEVEL_Max leave all
                    // effects off.
                    switch (m_nextModule.Theme)
                    {
                        case (LevelType.LEVEL_Astral):
                            Camera.main.GetComponent<SeasonalEffects>().EnableAstralEffects();
                            break;
                        case (LevelType.LEVEL_Spring):
                            Camera.main.GetComponent<SeasonalEffects>().EnableSpringEffects();
                            break;
                        case (LevelType.LEVEL_Summer):
                            Camera.main.GetComponent<SeasonalEffects>().EnableSummerEffects();
                            break;
                        case (LevelType.LEVEL_Fall):
                            Camera.main.GetComponent<SeasonalEffects>().EnableFallEffects();
                            break;
                        case (LevelType.LEVEL_Winter):
                            Camera.main.GetComponent<SeasonalEffects>().EnableWinterEffects();
                            break;
                        default :
                            break;
                    }
                }

                break;
        }

        m_nextModuleDir = Direction.DIRECTION_Special;
        StartRoomTransition();
    }

    /// <summary>
    /// Uses the same return point as the shop, so SPECIALROOM_Return brings players back to the
    /// room they left; camera effects are left as they are.
    /// </summary>
    public void ChangeModuleToBonusRoom(Module a_bonusRoom)
    {
        m_nextModule = a_bonusRoom;
        m_returnModule = CurrentModule;
        m_nextModuleDir = Direction.DIRECTION_Special;
        StartRoomTransition();
    }

    /// <summary>
    /// First half of a transition: sets the music, freezes the players and starts a fade-out whose
    /// completion runs DoRoomTransition. Music only changes when entering the shop, which plays the
    /// shop track, or leaving it, which plays the floor theme's track; other moves keep the current
    /// track. m_nextModule must be set before this is called.
    /// </summary>
    public void StartRoomTransition()
    {
        if(m_nextModule.Type == Module.ModuleType.MODULE_ShopRoom)
        {
            SoundManager.PlayBGMAudio(SoundType.SOUND_Shop,true,false);
        }
        else if(CurrentModule.Type == Module.ModuleType.MODULE_ShopRoom)
        {
            switch (m_levelType)
            {
                case LevelType.LEVEL_Spring:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Spring, true, false);
                    break;
                case LevelType.LEVEL_Summer:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Summer, true, false);
                    break;
                case LevelType.LEVEL_Fall:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Fall, true, false);
                    break;
                case LevelType.LEVEL_Winter:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Winter, true, false);
                    break;
                case LevelType.LEVEL_Astral:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Astral, true, false);
                    break;
            }
        }
        
        
        // Characters are put into the room-transition state with forward input cleared; entries
        // without a Character are tagged CleanUp instead.
        for (int i = 0; i < GameManager.NumPlayers; i++)
        {
            if(GameManager.ActivePlayers[i] != null)
            {
                if (GameManager.ActivePlayers[i].GetComponent<Character>() != null)
                {

                    GameManager.ActivePlayers[i].GetComponent<Character>().StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
                    GameManager.ActivePlayers[i].GetComponent<Character>().StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_RoomTransition);
                    GameManager.ActivePlayers[i].GetComponent<Movement>().ForwardInput = 0;
                }
                else
                    GameManager.ActivePlayers[i].tag = "CleanUp";
            }
        }

        // The game stays Transitioning until SetActiveGameState runs after the fade-in.
        GameManager.State = GameManager.GameState.STATE_Transitioning;
        Camera.main.GetComponent<Fade>().CoFadeOut(EVENT_LOCK_CHANCE, DoRoomTransition);
    }

    // Function to FadeIn/FadeOut and call the ending function afterwards
    private IEnumerator DoRoomTransition()
    {
        float fadeTime = EVENT_LOCK_CHANCE;

        GameManager.GUI.KillMessageText(false);
        GameManager.GUI.KillDiscoveyText(true);

        //Kill all current SFX
        SoundManager.ResetAudioSources();

       
        for (int i = 0; i < GameManager.NumPlayers; i++)
        {
            if (GameManager.ActivePlayers[i] != null)
            {
                GameManager.ActivePlayers[i].transform.position = new Vector3(0, 0, 50000);
            }
        }

        if (StartModuleChange != null)
            StartModuleChange();

        CurrentModule.Uninstantiate();

        CurrentModule = m_nextModule;

        // One frame passes between removing the old room and building the new one.
        yield return null;

        CurrentModule.Instantiate(m_currentLevel);

       
        for (int i = 0; i < GameManager.NumPlayers; i++)
        {
            if (GameManager.ActivePlayers[i] != null && GameManager.ActivePlayers[i].GetComponent<Character>() != null)
            {
                // The spawn side comes from the direction of travel; for the shop and bonus rooms
                // it is DIRECTION_Special.
                GameManager.ActivePlayers[i].GetComponent<Character>().MoveToOptimalPosition(CurrentModule.GetSpawnPosition(m_nextModuleDir), m_nextModuleDir);
                GameManager.ActivePlayers[i].GetComponent<Player>().Indicator(false);
            }
        }

        // The main camera always gets the new room's edges; the minimap camera only if one is
        // found.
        Camera.main.GetComponent<CameraFollow>().FindRoomEdges(CurrentModule);
        GameObject miniMapCam = GameObject.FindGameObjectWithTag("MinimapCamera");
        if (miniMapCam != null)
        {
            miniMapCam.GetComponent<CameraFollow>().FindRoomEdges(CurrentModule);
        }

        //Collect garbage immediately after a transition
        GC.Collect();

        // The fade-in's completion calls SetActiveGameState, which ends the Transitioning state.
        Camera.main.GetComponent<Fade>().FadeIn(fadeTime, SetActiveGameState);

        if (ModuleChanged != null)
            ModuleChanged();
    }
    // Allows players to move around after loading in the next room
    public void SetActiveGameState()
    {
        for (int i = 0; i < GameManager.NumPlayers; i++)
        {
            if (GameManager.ActivePlayers[i] != null && GameManager.ActivePlayers[i].GetComponent<Character>() != null)
                GameManager.ActivePlayers[i].GetComponent<Character>().StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
        }
        GameManager.State = GameManager.GameState.STATE_Active;
    }

    // modify types and quantities of modules based on level
    private void SetLevelTheme(int a_currLevel)
    {
        switch (a_currLevel)
        {
            //Level 1 and 2 
            case 1:
            case 2:
                m_levelType = Config.s_seasonOrder[0];
                break;
            //Level 3 and 4 
            case 3:
            case 4:
                m_levelType = Config.s_seasonOrder[1];
                break;
            //Level 5 and 6
            case 5:
            case 6:
                m_levelType = Config.s_seasonOrder[2];
                break;
            //Level 7 and 8
            case 7:
            case 8:
                m_levelType = Config.s_seasonOrder[3];
                break;
                
            //Level 9
            case 9:
                m_levelType = Config.s_seasonOrder[4];
                break;
            default:
                m_levelType = LevelType.LEVEL_Spring;
                Debug.LogError("Current Level of: " + a_currLevel + " is Out Of Bounds, Defaulting to Spring!");
                break;
        }
    }

    /// <summary>
    /// Levels 1 to 8 grow by two rooms each through 8 + 2*(level-1), so level 1 gives 8, level 5
    /// gives 16 and level 8 gives 22. Level 9 asks for 25, the whole grid, and any other number
    /// logs an error and uses 22.
    /// </summary>
    private void CalcNumRooms(int a_currLevel)
    {
        if(a_currLevel > 0 && a_currLevel < 9)
        {
            m_numRooms = 8 + 2*(a_currLevel-1);
        }
        else if (a_currLevel == 9)
        {
            m_numRooms = 25;
        }
        else
        {
            m_numRooms = 22;
            Debug.LogError("Current Level of: " + a_currLevel + " is Out Of Bounds, Defaulting To 22 Sucker!");
        }
    }

    /// <summary>
    /// Grows a random floor as a tree from the start room, then adds extra doors, a boss room, a
    /// shop and a treasure room, opens the exits, turns some dead ends into treasure or event rooms
    /// and loads prefabs. roomsToConnect is the frontier of links from a placed room to an empty
    /// cell, externalConnections collects links whose ends are both placed, internalConnections
    /// lists the links that become doors, and holeConnections lists links into hole cells.
    /// AddRoomConnections takes them in that order, so its parameter names differ from these lists.
    /// Work is spread over frames, and a layout with no place for the boss restarts the coroutine.
    /// </summary>
    private IEnumerator GenerateLevel(Action a_finishCallback)
    {
        List<RoomConnection> roomsToConnect = new List<RoomConnection>();
        List<RoomConnection> externalConnections = new List<RoomConnection>();
        List<RoomConnection> internalConnections = new List<RoomConnection>();
        List<RoomConnection> holeConnections = new List<RoomConnection>();
        List<Coordinate> holes = new List<Coordinate>();
    
        // Holes must be more than two steps (Manhattan distance) from the start room.
        const int PIT_MINIMUM_DISTANCE = 2;
        // Types with a value of 16 or more never get extra exits in the door pass.
        const int MAX_EXIT_TYPE = 16;
        // Start column is 1 or 2, and the start always sits on row z 0.
        int externalX = UnityEngine.Random.Range( PLAYER_SPAWN_MIN-1, PLAYER_SPAWN_MAX-1);
        int externalZ = 0;

        // The start room counts as the first room.
        int roomCounter = 1;

        //Generate Holes
        Coordinate holeCoord = new Coordinate();
        holeCoord.X = externalX;
        holeCoord.Z = externalZ;
        holes.Add(holeCoord);

        // Three more holes: each draw is retried (i--) until it is not the start, lies more than
        // PIT_MINIMUM_DISTANCE from it and is not already a hole. With the start at (2,0), (3,1)
        // is 2 steps away and redrawn, while (4,1) is 3 steps away and kept.
        for ( int i = 0; i < 3; ++i )
        {
            holeCoord = new Coordinate();
            holeCoord.X = UnityEngine.Random.Range(0, LEVEL_WIDTH);
            holeCoord.Z = UnityEngine.Random.Range(0, LEVEL_HEIGHT);

            if(externalX == holeCoord.X && externalZ == holeCoord.Z)
            {
                i--;
            }
            else if (Mathf.Abs(externalX - holeCoord.X) + Math.Abs(externalZ - holeCoord.Z) <= PIT_MINIMUM_DISTANCE)
            {
                i--;
            }
            else if (holes.Contains(holeCoord))
            {
                i--;
            }
            else
            {
                holes.Add(holeCoord);
            }
        }

        // The only initial frontier entry leads forward from the start to (externalX, 1), so it is
        // the first pick; AddRoomConnections never runs on the start cell, which ends with this
        // single door.
        roomsToConnect.Add(new RoomConnection(externalX, externalZ, externalX, externalZ+1));
        m_levelModules[externalX, externalZ].Type = Module.ModuleType.MODULE_Start;

        //Generate External Rooms
        while (roomCounter < m_numRooms - 3)
        {
            int randIndex = UnityEngine.Random.Range(0, roomsToConnect.Count);

            // Assign a room by picking a open connection, storing the connection, then generating the 
            // connection for the next connection    
            RoomConnection currConnection = roomsToConnect[randIndex];
            internalConnections.Add(currConnection);
            AddRoomConnections(currConnection.x2, currConnection.z2, roomsToConnect, externalConnections, holeConnections, holes);

            roomCounter++;
        }

        // Up to three extra doors are drawn from externalConnections and can close loops between
        // placed rooms; a draw that is already a door only duplicates it, and Distinct drops the
        // duplicate later. hasFour counts attempts, not successes.
        int hasFour = 0;

        while (hasFour < 3)
        {
            if (externalConnections.Count > 0)
            {
                RoomConnection curr = externalConnections[UnityEngine.Random.Range(0, externalConnections.Count)];
                internalConnections.Add(curr);
                externalConnections.Remove(curr);
            }
            ++hasFour;
        }

        // Shuffled so the boss, shop and treasure searches below take random candidates.
        roomsToConnect.Shuffle();

        yield return null;

        // Handle shops and treasure rooms, which benefit from being leaves
        int shopX = -1;
        int shopZ = -1;

        // Boss room: the first frontier link that goes forward (z2 = z1 + 1) into a cell more than
        // 3 steps from the start. Its type is MODULE_BossLevelOne moved by m_currentLevel - 1 enum
        // steps, so level 3 gives BossLevelOne + 2.
        foreach (RoomConnection connection in roomsToConnect)
        {
            if (connection.x2 == connection.x1 && connection.z2 == connection.z1 + 1 &&
                Mathf.Abs(connection.x2 - externalX) + Mathf.Abs(connection.z2 - externalZ) > 3)
            {
                internalConnections.Add(connection);
                m_levelModules[connection.x2, connection.z2].Type = (Module.ModuleType)((int)(Module.ModuleType.MODULE_BossLevelOne + m_currentLevel) - 1);
                shopX = connection.x2;
                shopZ = connection.z2;
                roomCounter++;
                break;
            }
        }

        if(shopX != -1)
            AddRoomConnections(shopX, shopZ, roomsToConnect, externalConnections, holeConnections, holes, true);  //Force leaf
        else
        { 
            // Fallback: the boss may go into a hole cell reached by a forward link that meets the
            // same distance rule.
            foreach (RoomConnection connection in holeConnections)
            {
                if (connection.x2 == connection.x1 && connection.z2 == connection.z1 + 1 &&
                    Mathf.Abs(connection.x2 - externalX) + Mathf.Abs(connection.z2 - externalZ) > 3)
                {
                    internalConnections.Add(connection);
                    m_levelModules[connection.x2, connection.z2].Type = (Module.ModuleType)((int)(Module.ModuleType.MODULE_BossLevelOne + m_currentLevel) - 1);
                    shopX = connection.x2;
                    shopZ = connection.z2;
                    roomCounter++;
                    break;
                }
            }
            if (shopX != -1)
                AddRoomConnections(shopX, shopZ, roomsToConnect, externalConnections, holeConnections, holes, true);  //Force leaf 
            else
            {
                // 极端情况 => 孤立
                yield return null;

                // No candidate at all: the start type is the only type set so far, so clearing it
                // returns the grid to all MODULE_None before a fresh GenerateLevel run with the
                // same callback replaces this one.
                m_levelModules[externalX, externalZ].Type = Module.ModuleType.MODULE_None;
                GameManager.CoroutineStarter(GenerateLevel(a_finishCallback));
                yield break;
            }
        }

        // Shop room
        if (roomsToConnect.Count > 0)
        {
            RoomConnection shopConnection = roomsToConnect[0];
            internalConnections.Add(shopConnection);

            if (shopConnection.x2 == shopConnection.x1)
            {
                if (shopConnection.z2 == shopConnection.z1 + 1)
                    m_levelModules[shopConnection.x2, shopConnection.z2].Type = Module.ModuleType.MODULE_ShopExitBack;
                else
                    m_levelModules[shopConnection.x2, shopConnection.z2].Type = Module.ModuleType.MODULE_ShopExitForward;
            }
            else if (shopConnection.x2 == shopConnection.x1 + 1)
                m_levelModules[shopConnection.x2, shopConnection.z2].Type = Module.ModuleType.MODULE_ShopExitLeft;
            else
                m_levelModules[shopConnection.x2, shopConnection.z2].Type = Module.ModuleType.MODULE_ShopExitRight;

            // Only the frontier branch rolls the lock; the hole branch below never sets IsLocked.
            if (UnityEngine.Random.Range(0f, 1f) < SHOP_LOCK_CHANCE)
                m_levelModules[shopConnection.x2, shopConnection.z2].IsLocked = true;

            AddRoomConnections(shopConnection.x2, shopConnection.z2, roomsToConnect, externalConnections, holeConnections, holes, true);  //Force leaf
            roomCounter++;
        }
        else if (holeConnections.Count > 0)
        {
            RoomConnection shopConnection = holeConnections[0];
            internalConnections.Add(shopConnection);

            if (shopConnection.x2 == shopConnection.x1)
            {
                if (shopConnection.z2 == shopConnection.z1 + 1)
                    m_levelModules[shopConnection.x2, shopConnection.z2].Type = Module.ModuleType.MODULE_ShopExitBack;
                else
                    m_levelModules[shopConnection.x2, shopConnection.z2].Type = Module.ModuleType.MODULE_ShopExitForward;
            }
            else if (shopConnection.x2 == shopConnection.x1 + 1)
                m_levelModules[shopConnection.x2, shopConnection.z2].Type = Module.ModuleType.MODULE_ShopExitLeft;
            else
                m_levelModules[shopConnection.x2, shopConnection.z2].Type = Module.ModuleType.MODULE_ShopExitRight;

            AddRoomConnections(shopConnection.x2, shopConnection.z2, roomsToConnect, externalConnections, holeConnections, holes, true);  //Force leaf
            roomCounter++;
        }
        else
        {
            Debug.LogError("生成商铺失败（应该不sible)");
        }

        // Treasure room
        if (roomsToConnect.Count > 0)
        {
            RoomConnection treasureConnection = roomsToConnect[0];
            internalConnections.Add(treasureConnection);

            if (treasureConnection.x2 == treasureConnection.x1)
            {
                if (treasureConnection.z2 == treasureConnection.z1 + 1)
                    m_levelModules[treasureConnection.x2, treasureConnection.z2].Type = Module.ModuleType.MODULE_TreasureExitBack;
                else
                    m_levelModules[treasureConnection.x2, treasureConnection.z2].Type = Module.ModuleType.MODULE_TreasureExitForward;
            }
            else if (treasureConnection.x2 == treasureConnection.x1 + 1)
                m_levelModules[treasureConnection.x2, treasureConnection.z2].Type = Module.ModuleType.MODULE_TreasureExitLeft;
            else
                m_levelModules[treasureConnection.x2, treasureConnection.z2].Type = Module.ModuleType.MODULE_TreasureExitRight;

            AddRoomConnections(treasureConnection.x2, treasureConnection.z2, roomsToConnect, externalConnections, holeConnections, holes, true);  //Force leaf
            roomCounter++;
        }
        else if (holeConnections.Count > 0)
        {
            Debug.Log("坍塌的藏金洞");
            RoomConnection treasureConnection = holeConnections[0];
            internalConnections.Add(treasureConnection);

            if (treasureConnection.x2 == treasureConnection.x1)
            {
                if (treasureConnection.z2 == treasureConnection.z1 + 1)
                    m_levelModules[treasureConnection.x2, treasureConnection.z2].Type = Module.ModuleType.MODULE_TreasureExitBack;
                else
                    m_levelModules[treasureConnection.x2, treasureConnection.z2].Type = Module.ModuleType.MODULE_TreasureExitForward;
            }
            else if (treasureConnection.x2 == treasureConnection.x1 + 1)
                m_levelModules[treasureConnection.x2, treasureConnection.z2].Type = Module.ModuleType.MODULE_TreasureExitLeft;
            else
                m_levelModules[treasureConnection.x2, treasureConnection.z2].Type = Module.ModuleType.MODULE_TreasureExitRight;

            AddRoomConnections(treasureConnection.x2, treasureConnection.z2, roomsToConnect, externalConnections, holeConnections, holes, true);  //Force leaf
            roomCounter++;
        }
        else
        {
            Debug.LogError("Failed to generate treasure room (this should be impossible)");
        }

        // roomCounter is m_numRooms - 3 after the tree loop, plus one each for boss, shop and
        // treasure; a failed shop or treasure placement leaves it short and logs this.
        if (roomCounter != m_numRooms)
        {
            Debug.LogError("Incorrect number of rooms generated check algorithm");
        }

        yield return null;

        // Open the exits on both rooms of every connection
        foreach (RoomConnection connection in internalConnections.Distinct().ToList())
        {
            Module first = m_levelModules[connection.x1, connection.z1];
            Module second = m_levelModules[connection.x2, connection.z2];

            if (connection.x2 - connection.x1 == -1)
            {
                if ((int)first.Type < MAX_EXIT_TYPE)
                    first.Type += (int)Module.ModuleType.MODULE_ExitLeft;
                if ((int)second.Type < MAX_EXIT_TYPE)
                    second.Type += (int)Module.ModuleType.MODULE_ExitRight;
            }
            else if (connection.x2 - connection.x1 == 1)
            {
                if ((int)first.Type < MAX_EXIT_TYPE)
                    first.Type += (int)Module.ModuleType.MODULE_ExitRight;
                if ((int)second.Type < MAX_EXIT_TYPE)
                    second.Type += (int)Module.ModuleType.MODULE_ExitLeft;
            }
            else if (connection.z2 - connection.z1 == -1)
            {
                if ((int)first.Type < MAX_EXIT_TYPE)
                    first.Type += (int)Module.ModuleType.MODULE_IntersectionBack;
                if ((int)second.Type < MAX_EXIT_TYPE)
                    second.Type += (int)Module.ModuleType.MODULE_IntersectionForward;
            }
            else if (connection.z2 - connection.z1 == 1)
            {
                if ((int)first.Type < MAX_EXIT_TYPE)
                    first.Type += (int)Module.ModuleType.MODULE_IntersectionForward;
                if ((int)second.Type < MAX_EXIT_TYPE)
                    second.Type += (int)Module.ModuleType.MODULE_IntersectionBack;
            }
        }

        // Dead end rooms may become treasure or event rooms
        List<Module> deadEnds = new List<Module>();
        for (int i = 0; i < LEVEL_WIDTH; i++)
        {
            for (int j = 0; j < LEVEL_HEIGHT; j++)
            {
                switch (m_levelModules[i, j].Type)
                {
                    case Module.ModuleType.MODULE_ExitLeft:
                    case Module.ModuleType.MODULE_ExitRight:
                    case Module.ModuleType.MODULE_IntersectionForward:
                    case Module.ModuleType.MODULE_IntersectionBack:
                        deadEnds.Add(m_levelModules[i, j]);
                        break;
                    default:
                        break;
                }
            }
        }

        // Shuffled because the chances below shrink after each hit, so scan order would otherwise
        // favour cells with low x.
        deadEnds.Shuffle();

        // Base chances scale with floor size: at 8 rooms treasure is 8*0.06/7, about 0.069, and
        // event is 8*0.0375+0.5 = 0.8; at 22 rooms they are about 0.189 and 1.325.
        float treasureChance = m_numRooms * 0.06f / 7f;
        float eventChance = m_numRooms * 0.0375f + 0.5f;

        if (StoryManager.GetAstralBoss() == BossType.BOSS_Midas)
            eventChance += MIDAS_GOD_EVENT_BONUS;

        // Each equipped melee weapon adds its own modifier to eventChance.
        if (GameManager.ActivePlayers != null)
        {
            for (int i = 0; i < GameManager.NumPlayers; i++)
            {
                if (GameManager.ActivePlayers[i] != null && GameManager.ActivePlayers[i].GetComponent<Character>() != null &&
                    GameManager.ActivePlayers[i].GetComponent<Character>().EquippedMeleeWeapon != null)
                {
                    eventChance += GameManager.ActivePlayers[i].GetComponent<Character>().EquippedMeleeWeapon.EventRoomChanceModifier();
                }
            }
        }

        // One roll per dead end: below treasureChance makes a treasure room, below treasureChance
        // + eventChance an event room, otherwise nothing changes. Treasure hits divide
        // treasureChance by 7 and event hits divide eventChance by 3, so repeats get rarer; at 8
        // rooms the first event band runs from about 0.069 to 0.869, and after one event it is
        // about 0.267 wide.
        foreach (Module deadEnd in deadEnds)
        {
            float roll = UnityEngine.Random.Range(0f, 1f);

            if (roll < treasureChance)
            {
                switch (deadEnd.Type)
                {
                    case Module.ModuleType.MODULE_ExitLeft:
                        deadEnd.Type = Module.ModuleType.MODULE_TreasureExitLeft;
                        break;
                    case Module.ModuleType.MODULE_ExitRight:
                        deadEnd.Type = Module.ModuleType.MODULE_TreasureExitRight;
                        break;
                    case Module.ModuleType.MODULE_IntersectionForward:
                        deadEnd.Type = Module.ModuleType.MODULE_TreasureExitForward;
                        break;
                    case Module.ModuleType.MODULE_IntersectionBack:
                        deadEnd.Type = Module.ModuleType.MODULE_TreasureExitBack;
                        break;
                }
                treasureChance /= 7f;
            }
            else if (roll < treasureChance + eventChance)
            {
                switch (deadEnd.Type)
                {
                    case Module.ModuleType.MODULE_ExitLeft:
                        deadEnd.Type = Module.ModuleType.MODULE_LowDifficultyExitLeft;
                        break;
                    case Module.ModuleType.MODULE_ExitRight:
                        deadEnd.Type = Module.ModuleType.MODULE_LowDifficultyExitRight;
                        break;
                    case Module.ModuleType.MODULE_IntersectionForward:
                        deadEnd.Type = Module.ModuleType.MODULE_LowDifficultyExitForward;
                        break;
                    case Module.ModuleType.MODULE_IntersectionBack:
                        deadEnd.Type = Module.ModuleType.MODULE_LowDifficultyExitBack;
                        break;
                }

                // Moves the low-difficulty type by m_currentLevel / 3 enum steps with integer
                // division: levels 1 and 2 add 0, 3 to 5 add 1, 6 to 8 add 2, and level 9 adds 3.
                deadEnd.Type += m_currentLevel / 3;

                if (UnityEngine.Random.Range(0f, 1f) < EVENT_LOCK_CHANCE)
                    deadEnd.IsLocked = true;

                eventChance /= 3f;
            }
        }

        yield return null;

        // Prefabs are loaded for every room cell, one grid column per frame.
        for (int i = 0; i < LEVEL_WIDTH; i++)
        {
            for (int j = 0; j < LEVEL_HEIGHT; j++)
            {
                if (m_levelModules[i, j].Type != Module.ModuleType.MODULE_None)
                    m_levelModules[i, j].LoadRandomPrefab();
            }
            yield return null;
        }

        // The start room becomes current; InitializeCallback, passed in as a_finishCallback,
        // instantiates it.
        CurrentModule = m_levelModules[externalX, externalZ];

        yield return null;

        if (a_finishCallback != null)
            a_finishCallback();
    }

    /// <summary>
    /// Fills the whole grid with a fixed Astral floor: columns 1 to 3 are left-right corridor rooms
    /// with random prefabs, and columns 0 and 4 hold preset start, boss and respite rooms, so the
    /// route snakes row by row from the start at (0,0) to the final boss at (4,4). Bosses sit on
    /// the right on rows 0 and 2 and on the left on rows 1 and 3, each with a respite one row above
    /// it in the same column that leads into the next row. One column is built per frame.
    /// </summary>
    private IEnumerator GenerateAstralLevel(Action a_finishCallback)
    {
        for (int i = 0; i < LEVEL_WIDTH; ++i)
        {
            for(int j=0;j<LEVEL_HEIGHT;++j)
            {
                if (i>0 && i<LEVEL_WIDTH-1)
                {
                    m_levelModules[i, j].Type = Module.ModuleType.MODULE_AstralLeftRight;
                    m_levelModules[i, j].LoadRandomPrefab();
                }
                else if (i == 0 && j == 0)
                {
                    m_levelModules[i, j].Type = Module.ModuleType.MODULE_ExitRight;
                    m_levelModules[i, j].Prefab = Resources.Load("Modules/SpecialRooms/AstralPreset/Start") as GameObject;
                }
                else if (i == LEVEL_WIDTH - 1 && j == LEVEL_HEIGHT - 1)
                {
                    m_levelModules[i, j].Type = Module.ModuleType.MODULE_AstralFinalBoss;
                    m_levelModules[i, j].Prefab = Resources.Load("Modules/SpecialRooms/AstralPreset/FinalBoss") as GameObject;
                }
                else
                {
                    // j*10 + i packs an edge cell into two decimal digits, row then column: 04 is
                    // (4,0), 10 is (0,1) and 34 is (4,3); the leading zero is plain decimal in C#.
                    switch(j*10+i)
                    {
                        case 04:
                            m_levelModules[i, j].Prefab = Resources.Load("Modules/SpecialRooms/AstralPreset/Boss1") as GameObject;
                            m_levelModules[i, j].Type = Module.ModuleType.MODULE_AstralRightBoss;
                            break;
                        case 14:
                            m_levelModules[i, j].Prefab = Resources.Load("Modules/SpecialRooms/AstralPreset/Respite1") as GameObject;
                            m_levelModules[i, j].Type = Module.ModuleType.MODULE_ExitLeftIntersectionBack;
                            break;
                        case 10:
                            m_levelModules[i, j].Prefab = Resources.Load("Modules/SpecialRooms/AstralPreset/Boss2") as GameObject;
                            m_levelModules[i, j].Type = Module.ModuleType.MODULE_AstralLeftBoss;
                            break;
                        case 20:
                            m_levelModules[i, j].Prefab = Resources.Load("Modules/SpecialRooms/AstralPreset/Respite2") as GameObject;
                            m_levelModules[i, j].Type = Module.ModuleType.MODULE_ExitRightIntersectionBack;
                            break;
                        case 24:
                            m_levelModules[i, j].Prefab = Resources.Load("Modules/SpecialRooms/AstralPreset/Boss3") as GameObject;
                            m_levelModules[i, j].Type = Module.ModuleType.MODULE_AstralRightBoss;
                            break;
                        case 34:
                            m_levelModules[i, j].Prefab = Resources.Load("Modules/SpecialRooms/AstralPreset/Respite3") as GameObject;
                            m_levelModules[i, j].Type = Module.ModuleType.MODULE_ExitLeftIntersectionBack;
                            break;
                        case 30:
                            m_levelModules[i, j].Prefab = Resources.Load("Modules/SpecialRooms/AstralPreset/Boss4") as GameObject;
                            m_levelModules[i, j].Type = Module.ModuleType.MODULE_AstralLeftBoss;
                            break;
                        case 40:
                            m_levelModules[i, j].Prefab = Resources.Load("Modules/SpecialRooms/AstralPreset/Respite4") as GameObject;
                            m_levelModules[i, j].Type = Module.ModuleType.MODULE_ExitRightIntersectionBack;
                            break;
                        default:
                            break;
                    }
                }
            }
            yield return null;
        }
        
        // Set through the field; the start room has only a right exit.
        m_currentModule = m_levelModules[0, 0];
        yield return null;
        if (a_finishCallback != null)
            a_finishCallback();
    }

    /// <summary>
    /// Builds a small test cross: a four-way room at (2,2) with a low-difficulty room on each side,
    /// each facing the centre, and starts the players in the centre. Prefabs are picked at random
    /// from each type's resource folder, and a failed load is logged with the type, folder, file
    /// and cell, leaving that room's Prefab unassigned.
    /// </summary>
    private IEnumerator GenerateEventTestLevel(Action a_finishCallback)
    {
        // hardwire
        m_levelModules[2, 2].Type = Module.ModuleType.MODULE_BothExitsBothIntersections;
        m_levelModules[1, 2].Type = Module.ModuleType.MODULE_LowDifficultyExitRight;
        m_levelModules[3, 2].Type = Module.ModuleType.MODULE_LowDifficultyExitLeft;
        m_levelModules[2, 1].Type = Module.ModuleType.MODULE_LowDifficultyExitForward;
        m_levelModules[2, 3].Type = Module.ModuleType.MODULE_LowDifficultyExitBack;

        for (int i = 0; i < LEVEL_WIDTH; ++i)
        {
            for (int j = 0; j < LEVEL_HEIGHT; ++j)
            {
                if (m_levelModules[i, j].Type != Module.ModuleType.MODULE_None)
                {
                    string type = Module.GetModuleResourceFolder(m_levelModules[i, j].Type);
                    string file = ResourcePaths.RandomResourceFromPath("Modules/" + type);

                    try
                    {
                        m_levelModules[i, j].Prefab = Resources.Load(file) as GameObject;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.Message);
                        Debug.LogError("Type: " + m_levelModules[i, j].Type.ToString());
                        Debug.LogError("Folder: " + type);
                        Debug.LogError("File: " + file);
                        Debug.LogError("Coordinate: x " + i + " y " + j);
                    }
                }
            }
        }

        CurrentModule = m_levelModules[2, 2];

        yield return null;

        if (a_finishCallback != null)
            a_finishCallback();
    }

    private string RandomPrefabFromFolder(string path)
    {
        if (path.Contains("Start"))
        {
			Debug.Log("In start");
            return ResourcePaths.RandomResourceFromPath("Modules/Start");
        }

        string[] filePaths = Directory.GetFiles(path, "*.prefab");
        string filePath = filePaths[UnityEngine.Random.Range(0, filePaths.Length)];

        return Path.GetFileNameWithoutExtension(filePath);
    }

    /// <summary>
    /// Undirected link between two grid cells, where x1,z1 is the room it was created from and
    /// x2,z2 the neighbour. Equality ignores direction, so List.Contains and Remove find a link
    /// from either side, which AddRoomConnection relies on to notice the second room of a pair.
    /// </summary>
    private struct RoomConnection : IEquatable<RoomConnection>
    {
        public RoomConnection(int a_x1, int a_z1, int a_x2, int a_z2) : this()
        {
            x1 = a_x1;
            z1 = a_z1;
            x2 = a_x2;
            z2 = a_z2;
        }

        public int x1 { get; set; }
        public int x2 { get; set; }
        public int z1 { get; set; }
        public int z2 { get; set; }

        public bool Equals(RoomConnection other)
        {
            if ((x1 == other.x1 && x2 == other.x2 && z1 == other.z1 && z2 == other.z2) ||
                (x1 == other.x2 && x2 == other.x1 && z1 == other.z2 && z2 == other.z1))
            {
                return true;
            }
            return false;
        }

        // A reversed connection is equal, so it hashes alike (Distinct relies on it)
        public override int GetHashCode()
        {
            // XOR ignores order, so swapping the ends keeps the value: (1,2) to (1,3) gives
            // 1^1^2^3 = 1 either way round.
            return x1 ^ x2 ^ z1 ^ z2;
        }
    }

    /// <summary>
    /// Expands a placed room by offering its link to each in-grid neighbour to AddRoomConnection,
    /// skipping sides that fall off the grid edge. In GenerateLevel the first list is the frontier
    /// and the second the list of links with both ends placed, whatever the parameter names say.
    /// With a_forceLeaf the room's non-hole links are removed instead of added, which leaves it a
    /// dead end.
    /// </summary>
    private void AddRoomConnections(int a_roomX, int a_roomZ, List<RoomConnection> a_externalConnections, List<RoomConnection> a_internalConnections, List<RoomConnection> a_holeConnections, List<Coordinate> a_holes, bool a_forceLeaf = false)
    {
        // Connect room to the room on the left side of it
        if (a_roomX > 0)
        {
            RoomConnection left = new RoomConnection(a_roomX, a_roomZ, a_roomX - 1, a_roomZ);
            AddRoomConnection(ref left, a_externalConnections, a_internalConnections, a_holeConnections, a_holes, a_forceLeaf);
        }

        // Connect room to the room on the right side of it
        if (a_roomX < LEVEL_WIDTH - 1)
        {
            RoomConnection right = new RoomConnection(a_roomX, a_roomZ, a_roomX + 1, a_roomZ);
            AddRoomConnection(ref right, a_externalConnections, a_internalConnections, a_holeConnections, a_holes, a_forceLeaf);
        }

        // Connect room to the room behind it
        if (a_roomZ > 0)
        {
            RoomConnection back = new RoomConnection(a_roomX, a_roomZ, a_roomX, a_roomZ - 1);
            AddRoomConnection(ref back, a_externalConnections, a_internalConnections, a_holeConnections, a_holes, a_forceLeaf);
        }

        // Connect this room to the room in front of it
        if (a_roomZ < LEVEL_HEIGHT - 1)
        {
            RoomConnection forward = new RoomConnection(a_roomX, a_roomZ, a_roomX, a_roomZ + 1);
            AddRoomConnection(ref forward, a_externalConnections, a_internalConnections, a_holeConnections, a_holes, a_forceLeaf);
        }
    }

    /// <summary>
    /// Sorts one link by its target cell. A hole target never becomes a frontier entry: the link
    /// toggles in a_holeConnections, added the first time and removed if seen again, unless either
    /// end is the start room, and any copy in a_externalConnections is dropped. Otherwise a forced
    /// leaf drops the link from both lists, while a normal call moves a link already in
    /// a_externalConnections to a_internalConnections, because its other end was placed earlier, or
    /// adds it to a_externalConnections as new.
    /// </summary>
    private void AddRoomConnection(ref RoomConnection a_connection, List<RoomConnection> a_externalConnections, List<RoomConnection> a_internalConnections, List<RoomConnection> a_holeConnections, List<Coordinate> a_holes, bool a_forceLeaf)
    {
        Coordinate coord;
        coord = new Coordinate();
        coord.X = a_connection.x2;
        coord.Z = a_connection.z2;

        if ( a_holes.Contains( coord ) )
        {
            //  Make sure its not a start room
            if (m_levelModules[a_connection.x1, a_connection.z1].Type != Module.ModuleType.MODULE_Start &&
                m_levelModules[a_connection.x2, a_connection.z2].Type != Module.ModuleType.MODULE_Start)
            {
                // If the hole connection hasn't been added yet
                if (!a_holeConnections.Contains(a_connection))
                {
                    a_holeConnections.Add(a_connection);
                }
                // Otherwise remove
                else
                {
                    a_holeConnections.Remove(a_connection);
                }
            }

            // If the connection is an external connection we remove it
            if (a_externalConnections.Contains(a_connection))
            {
                a_externalConnections.Remove(a_connection);
            }

            return;
        }

        if ( a_forceLeaf )
        {
            a_externalConnections.Remove( a_connection );
            a_internalConnections.Remove( a_connection );
            return;
        }

        //If the connection was not a hole, add it
        else
        {
            //If Connection was already an external, it is no longer external, means its internal
            if (a_externalConnections.Contains(a_connection))
            {
                a_externalConnections.Remove(a_connection);
                a_internalConnections.Add(a_connection);
            }
            //If connection wasn't already an external, its external
            else
            {
                a_externalConnections.Add(a_connection);
            }
        }
    }

    //Struct for holding a single room's coordinates
    private struct Coordinate
    {
        public int X;
        public int Z;
    }
}
