/*
 * A Unity component that persists across scenes and drives the game's scene flow: title, tutorial,
 * the chain of generated levels, and the game-over or victory screen. Callers request a change
 * through ChangeLevel, which either loads a scene directly or starts a fade coroutine that ends in
 * Application.LoadLevel. When the new scene arrives, OnLevelWasLoaded resets the HUD and audio and
 * branches on the scene name to spawn players, advance the level counter, start level generation
 * and award achievements and stats. The player count, chosen prefab indices and input types are
 * stored here and shared by spawning, resurrection, joystick-disconnect detection and the
 * living-player count. Pausing, timed slow motion and the death screenshot are also handled here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Awake marks this object DontDestroyOnLoad, so its fields carry one run from level to level, and
/// Unity calls OnLevelWasLoaded on it after each LoadLevel.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Writes through the State property are dropped while GameStateIsLocked is true. The
    /// coroutines in this class assign m_gameState directly, so they ignore the lock.
    /// </summary>
    public enum GameState
    {
        STATE_Invalid = 0,
        STATE_Active,
        STATE_Transitioning,
        STATE_ActiveHUD,
        STATE_Max
    }
    
    /// <summary>
    /// Reasons passed to ChangeLevel. PostVictory, PostGameOver and QuitToTitle all share the same
    /// fade back to the title scene.
    /// </summary>
    public enum LevelChangeType
    {
        CHANGE_Invalid = 0,
        CHANGE_NewGame,
        CHANGE_Tutorial,
        CHANGE_NextLevel,
        CHANGE_Victory,
        CHANGE_PostVictory,
        CHANGE_GameOver,
        CHANGE_PostGameOver,
        CHANGE_QuitToTitle,
        CHANGE_QuitGame,
        CHANGE_Restart,
        CHANGE_Max
    }
    
    /// <summary>
    /// Chooses which texture SetCursor applies. Every value other than CURSOR_Swing falls back to
    /// the default icon.
    /// </summary>
    public enum CursorState
    {
        CURSOR_Invalid = 0,
        CURSOR_Default,
        CURSOR_Swing,
        CURSOR_Max
    }

    /// <summary>
    /// Sizes the index, input and boss-filter arrays. ResurrectPlayer also uses it as the modulus
    /// that picks the partner slot.
    /// </summary>
    private const int MAX_PLAYERS = 2;
    /// <summary>
    /// ChangeToNextLevel loads another GameLevel while m_currLevel + 1 &lt;= 9. From level 9 it
    /// loads GameOver as a win instead.
    /// </summary>
    private const int MAX_LEVEL = 9;

    /// <summary>
    /// Snapshot appends this to Application.persistentDataPath, so the screenshot is written into
    /// the persistent data folder.
    /// </summary>
    public const string DEATH_SHOT_STRING = "/Deathshot.png";

    /// <summary>
    /// PreLoad instantiates each of these prefabs briefly, one per frame, and destroys it again.
    /// </summary>
    public GameObject[] m_preLoadMeshes = null;

    /// <summary>
    /// If this is null, Start never schedules the first cursor setup.
    /// </summary>
    public Texture m_cursorIcon = null;
    public Texture m_cursorSwingIcon = null;

    /// <summary>
    /// The texture most recently handed to Cursor.SetCursor.
    /// </summary>
    private Texture m_currentCursorIcon = null;

    // All Available Players
    public GameObject[] m_players = null;

    // Active Players For This Game
    private GameObject[] m_activePlayers = null;

    // Index of Active Players From m_players
    private int[] m_playerIndices = null;

    // Input Device Types for Active Players
    private InputType[] m_playerInputs = null;

    // Any Boss Types that Must be Filtered Out of Boss Pools
    private BossType[] m_invalidPlayerBosses = null;

    /// <summary>
    /// Holds at most one fallen player while a partner survives. PlayerDead clears any earlier one
    /// before storing a new one, ResurrectPlayer consumes it, and ResetGame clears it.
    /// </summary>
    private DeadCharacter m_deadCharacter = null;

    // Number of Active Players
    private int m_numPlayers = 0;

    // Number of Dead Players
    private int m_deadPlayers = 0;

    // Level Manager
    private LevelManager m_levelManager = null;

    // GUI Manager
    private GUIManager m_guiManager = null;

    // Current Level
    private int m_currLevel = 0;

    // Level Transition In Progress
    private bool m_inTransition = false;

    // Game Paused
    private bool m_gamePaused = false;

    // Sound Effect for Opening Clips was played
    private bool m_clipOpenMenuPlayed = false;

    // State Variables //
    private GameManager.GameState m_gameState = GameManager.GameState.STATE_Invalid;
    /// <summary>
    /// Guards only the State setter. Start clears it.
    /// </summary>
    private bool m_gameStateIsLocked = false;

    // Win / Loss Conditions //
    private bool m_lostToDeath = false;

    // Joystick checks //
    private bool m_checkForJoystickDisconnect = false;
    /// <summary>
    /// Joystick count captured when the disconnect check is armed. Update compares the live count
    /// against it.
    /// </summary>
    private int m_numberOfJoysticks = 0;

    // Stat Tracking for Starters
    private bool m_equippedAspectThisRun = false;
    /// <summary>
    /// Set from outside through the matching properties. They are read on the GameOver scene for
    /// the win achievements and cleared in Awake and on loading Title.
    /// </summary>
    private bool m_equippedWeaponThisRun = false;
    private bool m_equippedSpellThisRun = false;

    public GameState State
    {
        get { return m_gameState; }
        set { if (!GameStateIsLocked) m_gameState = value; }
    }

    public bool GameStateIsLocked
    {
        get { return m_gameStateIsLocked; }
        set { m_gameStateIsLocked = value; }
    }

    /// <summary>
    /// Creates the level manager before the GUI manager is initialized, because
    /// GUIManager.Initialize is given both this and the level manager.
    /// </summary>
    private void Awake()
    {
        // Keeps this object and its children, including the GUIManager child found below, alive
        // across LoadLevel calls.
        DontDestroyOnLoad(gameObject);

        // Caps rendering at 60 frames per second.
        Application.targetFrameRate = 60;

        // Parent All Game Related Stuff Here
        transform.parent = null;

        // Create Level Manager
        m_levelManager = new LevelManager(this);

        // Find GUI Manager
        m_guiManager = transform.FindChild("GUIManager").GetComponent<GUIManager>();
        m_guiManager.Initialize(this, m_levelManager);

        // Load Game Data
        PersistentManager.LoadGameData();

        // Settings Manager
        SettingsManager.Initialize(this);
        // Controls are loaded after SettingsManager.Initialize has been given this manager.
        ControlsManager.LoadControls();

        m_deadCharacter = null;

        m_equippedAspectThisRun = false;
        m_equippedWeaponThisRun = false;
        m_equippedSpellThisRun = false;
    }

    /// <summary>
    /// Allocates the per-slot index and input arrays at MAX_PLAYERS length; other code fills them
    /// through PlayerIndices and PlayerInputs. Start also clears the transition, lock and pause
    /// flags. When the scene name contains "BattleRoom", it sets up that room and allocates a boss
    /// filter of default values.
    /// </summary>
    private void Start()
    {
        // Initialize Players
        m_playerIndices = new int[MAX_PLAYERS];
        m_playerInputs = new InputType[MAX_PLAYERS];

        // Re-Activate
        m_inTransition = false;
        m_gameStateIsLocked = false;
        m_gamePaused = false;

        // Battle Room Check
        if (Application.loadedLevelName.Contains("BattleRoom"))
        {
            m_levelManager.BattleRoomInitialize();
            m_guiManager.ActiveMessageHUD = true;
            m_invalidPlayerBosses = new BossType[MAX_PLAYERS];
        }

        m_deadPlayers = 0;

        if (m_cursorIcon != null)
        {
            // Delayed by 0.05 s through Invoke, which calls a method by name and cannot pass
            // SetCursor's default argument, hence the wrapper below.
            Invoke("SetCursorForReal", 0.05f);
        }
    }

    private void SetCursorForReal()
    {
        SetCursor();
    }

    /// <summary>
    /// The hotspot sits 2 pixels right and 2 down from the top-left of the texture. The "as
    /// Texture2D" cast gives null when the assigned Texture is not a Texture2D.
    /// </summary>
    public void SetCursor(CursorState a_cursorState = CursorState.CURSOR_Default)
    {
        switch (a_cursorState)
        {
            case CursorState.CURSOR_Default:
                m_currentCursorIcon = m_cursorIcon;
                break;

            case CursorState.CURSOR_Swing:
                m_currentCursorIcon = m_cursorSwingIcon;
                break;

            default:
                m_currentCursorIcon = m_cursorIcon;
                break;
        }

        Cursor.SetCursor(m_currentCursorIcon as Texture2D, new Vector2(2, 2), CursorMode.Auto);
    }

    private void Update()
    {
        // Update the Sound Manager
        SoundManager.UpdateSound();

        // Swaps icons only while the cursor is visible: pressing the left button shows the swing
        // icon, and releasing it restores the default.
        if (Screen.showCursor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                SetCursor(CursorState.CURSOR_Swing);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                SetCursor();
            }
        }

        // Runs only in the GameLevel scene and only while armed. For example, armed with 2
        // joysticks and one unplugged, 1 < 2 shows the cursor and the detector HUD. The check then
        // disarms until ResetCheckForJoystickDisconnect arms it again.
        if (m_checkForJoystickDisconnect && Application.loadedLevelName.Equals("GameLevel") && Input.GetJoystickNames().Length < m_numberOfJoysticks)
        {
            Screen.showCursor = true;

            // Activat the detector HUD
            m_guiManager.ActivateDetectorHUD();
            m_checkForJoystickDisconnect = false;
        }
    }

    private void LateUpdate()
    {
        // for static input manager
        InputManager.StaticLateUpdate();
    }

    /// <summary>
    /// Unity starts this as a coroutine after each scene load. Clearing m_inTransition lets
    /// ChangeLevel accept NextLevel and Restart requests again.
    /// </summary>
    private IEnumerator OnLevelWasLoaded(int a_levelNum)
    {
        // Reset the Bools
        m_inTransition = false;

        // Reset HUD States
        m_guiManager.ActivePlayerHUD = false;
        m_guiManager.ActiveMessageHUD = false;
        m_guiManager.ActiveBossBar = false;

        // Reset Volumes
        SoundManager.ResetAudioSources();

        // New Game / No Pooling
        switch (Application.loadedLevelName)
        {
            // Returning to the title disarms the joystick check, shows the cursor and ends the run
            // through ResetGame.
            case "Title":
                m_numberOfJoysticks = 0;
                m_checkForJoystickDisconnect = false;
                Screen.showCursor = true;
                SoundManager.PlayBGMAudio(SoundType.SOUND_Intro, true);
                ResetGame();

                m_equippedAspectThisRun = false;
                m_equippedWeaponThisRun = false;
                m_equippedSpellThisRun = false;
                break;

            case "Tutorial":
                // Waits until the particle pools and preload meshes are primed. PreLoad leaves the
                // screen covered and the loading icon on, so it is switched off right after.
                yield return StartCoroutine("PreLoad");
                
                m_guiManager.ShowLoadingIcon = false;
                ResetGame();
                Player.ResetResources();

                // Initialize Game Stats
                GameStats.InitializeStats(1);

                // Audio
                SoundManager.PlayBGMAudio(SoundType.SOUND_Spring, true);

                // Players are spawned before TutorialInitialize, using the m_numPlayers and
                // m_playerIndices chosen earlier.
                SpawnPlayers();
                m_levelManager.TutorialInitialize();

                // Rendering Ready
                Camera.main.GetComponent<CameraFollow>().FindRoomEdges();
                Camera.main.GetComponent<Fade>().FadeIn(3.0f);
                m_guiManager.ActivePlayerHUD = true;
                m_guiManager.ActiveMessageHUD = true;
                
                m_gameState = GameState.STATE_Active;
                break;

            case "GameLevel":
                LoadingTips.SetTipsToRandomIndex();
                
                // The GUI receives the level number before the increment below.
                m_guiManager.LevelNum = m_currLevel;

                // Pre-load
                yield return StartCoroutine("PreLoad");

                // A value of 0 means a fresh run: entry from the title, or Restart. Later levels
                // keep the existing player objects and only force each one to Idle and then
                // RoomTransition.
                if (m_currLevel == 0)
                {
                    ResetGame();

                    // Reset Active Players
                    SpawnPlayers();

                    // Reset Aspects
                    Player.ResetResources();
                    UnlockManager.Reset();
                    BossManager.Reset();

                    // Initialize Game Stats
                    GameStats.InitializeStats(m_numPlayers);
                    GameStats.SetTimeStart();

                    // The cursor is hidden unless at least one player uses the keyboard.
                    Screen.showCursor = false;

                    for (int i = 0; i < m_numPlayers; ++i)
                    {
                        // Game State Stats
                        GameStats.SetStatsFor(i, m_activePlayers[i].GetComponent<Player>().CharacterName);

                        // Keyboard Check
                        if (m_playerInputs[i] == InputType.INPUT_Keyboard)
                        {
                            Screen.showCursor = true;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_numPlayers; ++i)
                    {
                        if (m_activePlayers[i] != null && m_activePlayers[i].GetComponent<Player>() != null)
                        {
                            m_activePlayers[i].GetComponent<Player>().StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
                            m_activePlayers[i].GetComponent<Player>().StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_RoomTransition);
                        }
                    }
                }

                // Initialize Game State Variables
                m_currLevel++;
                if (m_currLevel < Config.s_startingLevel)
                {
                    m_currLevel = Config.s_startingLevel;
                }

                // Initialize Level Generation
                m_levelManager.Initialize(m_currLevel, new System.Action(OnLevelWasLoadedCallback));

                // Checks for Seasonal Achievements
                switch (m_currLevel)
                {
                    // Spring Level
                    case 3:
                        Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_SPRING);
                        break;

                    // Summer Level
                    case 5:
                        Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_SUMMER);
                        break;

                    // Fall Level
                    case 7:
                        Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_FALL);
                        break;

                    // Winter Level
                    case 9:
                        Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_WINTER);
                        break;
                }

                break;

            case "GameOver":
                SoundManager.BGMOverrideActive = false;
                GameStats.SetTimeEnd();

                // A win is counted when the run did not end by death and the level counter passed
                // 8, meaning level 9 was reached.
                if (!m_lostToDeath && m_currLevel > 8)
                {
                    if (!m_equippedAspectThisRun)
                    {
                        Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_BEAT_GAME_ZERO_BLESSINGS);
                    }

                    if (!m_equippedSpellThisRun && !m_equippedWeaponThisRun)
                    {
                        Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_BEAT_GAME_WITH_STARTER_ITEMS);
                    }

                    // 60 * 60 = 3600 seconds, so any finish under one hour counts as a speed run.
                    if (GameStats.GetTotalTimeInSeconds() < 60 * 60)
                    {
                        Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_BEAT_GAME_SPEED_RUN);
                    }

                    if (GameStats.GetInfluenceSpentAsInt() == 0)
                    {
                        Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_SPEND_0_INFLUENCE);
                    }

                    Stats.SetStat(StatsType.STATS_TOTAL_WINS, 1);
                    Stats.SetStat(StatsType.STATS_WORLDWIDE_WINS, 1);
                    // Stored in minutes; for example, 2700 s becomes 45.0.
                    Stats.SetLowestStat(StatsType.STATS_QUICKEST_WIN, GameStats.GetTotalTimeInSeconds() / 60.0f);

                    Leaderboards.UpdateLeaderboard(LeaderboardType.LEADERBOARD_FastestTime, GameStats.GetTotalTimeInSeconds());
                }
                else if (m_lostToDeath)
                {
                    Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_DIE);
                    Stats.SetStat(StatsType.STATS_DEATHS, 1);
                    Stats.SetStat(StatsType.STATS_WORLDWIDE_DEATHS, 1);
                }

                // Runs after the stats above, because ResetGame zeroes m_currLevel and destroys
                // the players.
                ResetGame();
                break;

            case "Victory":
                ResetGame();
                break;

            default:
                // Logs an error for any scene name not handled above.
                Debug.LogError("并非预先设定的关卡！");
                break;
        }
    }

    /// <summary>
    /// Runs once level generation reports completion. Music is picked by the generated level's
    /// theme, and a theme outside the five listed plays no new track.
    /// </summary>
    private void OnLevelWasLoadedCallback()
    {
        m_guiManager.ActivePlayerHUD = true;
        m_guiManager.ActiveMessageHUD = true;

        StartCoroutine(m_levelManager.SeasonalIntro());

        Camera.main.GetComponent<CameraFollow>().FindRoomEdges();

        m_guiManager.ShowLoadingIcon = false;
        Camera.main.GetComponent<Fade>().FadeIn(3.0f, null, 1.5f);

        // Play Seasonal Loop BGM
        switch (m_levelManager.LevelTheme)
        {
            case LevelManager.LevelType.LEVEL_Spring:
                SoundManager.PlayBGMAudio(SoundType.SOUND_Spring, true);
                break;

            case LevelManager.LevelType.LEVEL_Summer:
                SoundManager.PlayBGMAudio(SoundType.SOUND_Summer, true);
                break;

            case LevelManager.LevelType.LEVEL_Fall:
                SoundManager.PlayBGMAudio(SoundType.SOUND_Fall, true);
                break;

            case LevelManager.LevelType.LEVEL_Winter:
                SoundManager.PlayBGMAudio(SoundType.SOUND_Winter, true);
                break;

            case LevelManager.LevelType.LEVEL_Astral:
                SoundManager.PlayBGMAudio(SoundType.SOUND_Astral, true);
                break;
        }
    }

    /// <summary>
    /// Builds a fresh player array of m_numPlayers entries. Slot i gets prefab
    /// m_players[m_playerIndices[i]], a 1-based PlayerNum (slot 0 is player 1) and its stored input
    /// type. Each character's own boss type is recorded per slot for filtering out of boss pools. A
    /// character matching none of the types leaves the default value and logs an error.
    /// </summary>
    private void SpawnPlayers()
    {
        // Create Active Players
        m_activePlayers = new GameObject[m_numPlayers];
        m_invalidPlayerBosses = new BossType[MAX_PLAYERS];

        // Initialize Players
        for (int i = 0; i < m_numPlayers; ++i)
        {
            m_activePlayers[i] = Instantiate(m_players[m_playerIndices[i]], Vector3.zero, Quaternion.identity) as GameObject;

            Player player = m_activePlayers[i].GetComponent<Player>();
            player.PlayerNum = i + 1;
            player.ControllerType = m_playerInputs[i];
            player.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
            player.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_RoomTransition);

            // Invalidate the Boss on their first level
            if (player is Memnon)
            {
                m_invalidPlayerBosses[i] = BossType.BOSS_Memnon;
            }
            else if (player is Theseus)
            {
                m_invalidPlayerBosses[i] = BossType.BOSS_Theseus;
            }
            else if (player is Gilgamesh)
            {
                m_invalidPlayerBosses[i] = BossType.BOSS_Gilgamesh;
            }
            else if (player is Chulainn)
            {
                m_invalidPlayerBosses[i] = BossType.BOSS_Chulainn;
            }
            else if (player is Ghat)
            {
                m_invalidPlayerBosses[i] = BossType.BOSS_Ghat;
            }
            else if (player is Midas)
            {
                m_invalidPlayerBosses[i] = BossType.BOSS_Midas;
            }
            else if (player is Hanuman)
            {
                m_invalidPlayerBosses[i] = BossType.BOSS_Hanuman;
            }
            else
            {
                Debug.LogError("产生的玩家中没有有效的玩家脚本");
            }
        }

        // Re-arms the disconnect check only after every ControllerType has been assigned.
        ResetCheckForJoystickDisconnect();
    }
    
    /// <summary>
    /// Restores time scale 1, which a pause or slow motion may have changed. It then destroys
    /// spawned players, clears the boss filter, dead character and level counter, and shuts down
    /// the level manager.
    /// </summary>
    private void ResetGame()
    {
        // Reset Active Player Pointers
        Time.timeScale = 1.0f;
        
        if (m_activePlayers != null)
        {
            for (int i = 0; i < m_numPlayers; ++i)
            {
                Destroy(m_activePlayers[i]);
            }
            m_activePlayers = null;
        }

        // Reset
        m_invalidPlayerBosses = null;

        // Reset Current Level
        m_currLevel = 0;

        // Reset Level Manager
        m_levelManager.Shutdown();

        // Persistent State
        PersistentManager.ResetGame();

        // Minimap State
        SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_RoomMap;

        // Dead Players
        m_deadPlayers = 0;
        if (m_deadCharacter != null)
        {
            m_deadCharacter.ClearDeadCharacter(true);
            m_deadCharacter = null;
        }
    }

    /// <summary>
    /// First clears message and discovery text and every player's indicator. NextLevel and Restart
    /// are ignored while m_inTransition is set, so repeated requests during a fade start only one
    /// coroutine. Victory and GameOver load the same scene and differ only in m_lostToDeath.
    /// </summary>
    public void ChangeLevel(LevelChangeType a_reason)
    {
        if (m_guiManager != null)
        {
            m_guiManager.KillMessageText(false);
            m_guiManager.KillDiscoveyText(true);
        }

        if (m_activePlayers != null)
        {
            for (int i = 0; i < m_numPlayers; ++i)
            {
                if (m_activePlayers[i] != null && m_activePlayers[i].GetComponent<Player>() != null)
                {
                    m_activePlayers[i].GetComponent<Player>().Indicator( false );
                }
            }
        }

        switch (a_reason)
        {
            // Change to New Game
            case LevelChangeType.CHANGE_NewGame:
                StartCoroutine("StartNewGame");
                break;

            // Change to Tutorial
            case LevelChangeType.CHANGE_Tutorial:
                StartCoroutine("StartTutorial");
                break;

            // Change to Next Level
            case LevelChangeType.CHANGE_NextLevel:
                if (!m_inTransition)
                {
                    m_inTransition = true;
                    StartCoroutine("ChangeToNextLevel");
                }
                break;

            // On Game Over
            case LevelChangeType.CHANGE_GameOver:
                m_lostToDeath = true;
                Application.LoadLevel("GameOver");
                break;

            // On Victory
            case LevelChangeType.CHANGE_Victory:
                m_lostToDeath = false;
                Application.LoadLevel("GameOver");
                break;

            // Post Victory / Quit
            case LevelChangeType.CHANGE_PostVictory:
            case LevelChangeType.CHANGE_PostGameOver:
            case LevelChangeType.CHANGE_QuitToTitle:
                StartCoroutine("TransitionToTitle");
                break;

            // Quit From Title
            case LevelChangeType.CHANGE_QuitGame:
                Application.Quit();
                break;

            // All Scenes - Restart
            case LevelChangeType.CHANGE_Restart:
                if (!m_inTransition)
                {
                    m_inTransition = true;
                    StartCoroutine("Restart");
                }
                break;

            default:
                Debug.LogError("请求改变关卡，原因未知：" + a_reason);
                break;
        }
    }

    /// <summary>
    /// Timeline: fade starts at 1 s, music stops at 3.25 s, and GameLevel loads at 4 s.
    /// </summary>
    private IEnumerator StartNewGame()
    {
        yield return new WaitForSeconds(1f);

        Camera.main.GetComponent<Fade>().FadeOut(3.0f, null, 0.0f, true);

        yield return new WaitForSeconds(2.25f);

        SoundManager.StopBGMAudio();

        yield return new WaitForSeconds(0.75f);

        Application.LoadLevel("GameLevel");
    }

    /// <summary>
    /// The fade starts at 1 s, and the music stops and Tutorial loads at 4 s.
    /// </summary>
    private IEnumerator StartTutorial()
    {
        yield return new WaitForSeconds(1f);

        Camera.main.GetComponent<Fade>().FadeOut(3.0f, null, 0.0f, true);

        yield return new WaitForSeconds(3f);

        SoundManager.StopBGMAudio();
        Application.LoadLevel("Tutorial");
    }

    /// <summary>
    /// Puts every character into RoomTransition, fades, and shuts down the level manager at 3 s.
    /// For example, m_currLevel 8 gives 9 &lt;= 9 and loads GameLevel; 9 gives 10 &gt; 9 and loads
    /// GameOver with m_lostToDeath false, so the win path runs.
    /// </summary>
    private IEnumerator ChangeToNextLevel()
    {
        // Disable Characters
        for (int i = 0; i < m_activePlayers.Length; ++i)
        {
            if (m_activePlayers[i] != null && m_activePlayers[i].GetComponent<Character>() != null)
            {
                m_activePlayers[i].GetComponent<Character>().StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_RoomTransition);
            }
        }

        Camera.main.GetComponent<Fade>().FadeOut(3.0f, null, 0.0f, true);

        yield return new WaitForSeconds(2.25f);

        SoundManager.StopBGMAudio();

        yield return new WaitForSeconds(0.75f);

        m_levelManager.Shutdown();

        if (m_currLevel + 1 <= MAX_LEVEL)
        {
            m_gameState = GameState.STATE_Transitioning;
            Application.LoadLevel("GameLevel");
        }
        else
        {
            m_gameState = GameState.STATE_Transitioning;
            m_lostToDeath = false;
            Application.LoadLevel("GameOver");
        }
    }

    /// <summary>
    /// Unpauses first: WaitForSeconds runs on scaled time and would never finish while timeScale is
    /// 0.
    /// </summary>
    private IEnumerator TransitionToTitle()
    {
        if (m_gamePaused)
        {
            PauseGame(false);
        }

        m_gameState = GameState.STATE_Transitioning;

        Camera.main.GetComponent<Fade>().FadeOut(2.0f, null, 0.0f, true);

        yield return new WaitForSeconds(1.25f);

        SoundManager.StopBGMAudio();

        yield return new WaitForSeconds(0.75f);

        Application.LoadLevel("Title");
    }

    /// <summary>
    /// Zeroing m_currLevel before the load sends OnLevelWasLoaded down the fresh-run branch with
    /// the same player count, prefab indices and inputs.
    /// </summary>
    private IEnumerator Restart()
    {
        m_gameState = GameState.STATE_Transitioning;

        Camera.main.GetComponent<Fade>().FadeOut(2.0f, null, 0.0f, true);

        yield return new WaitForSeconds(1.25f);

        SoundManager.StopBGMAudio();

        yield return new WaitForSeconds(0.75f);

        m_currLevel = 0;
        Application.LoadLevel("GameLevel");
    }

    /// <summary>
    /// Passing a_time of 0 or less leaves the new scale in place until something else changes it.
    /// </summary>
    public void SetTimeScale(float a_scale, float a_time = 1.0f)
    {
        Time.timeScale = a_scale;
        if (a_time > 0.0f)
        {
            StartCoroutine("UpdateTimeScale",  a_time );
        }
    }

    /// <summary>
    /// Time.deltaTime is scaled, so the target is also scaled. For example, with scale 0.5 and
    /// a_time 1, the timer must reach 0.5, which takes about one real second. The first frame is
    /// skipped without counting, then the scale returns to 1.
    /// </summary>
    private IEnumerator UpdateTimeScale(float a_time)
    {
        // ARTIFICIAL DELAY
        float _timer = 0.0f;
        bool _firstFrame = true;
        float _scale = Time.timeScale;
        while (_timer < a_time * _scale)
        {
            if (_firstFrame) // skip frame for preceeding frame flash effect
            {
                _firstFrame = false;
                yield return null;
            }
            else
            {
                _timer += Time.deltaTime;
                yield return null;
            }
        }

        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// The menu sound plays only while m_clipOpenMenuPlayed is false. A pause sets the flag, and it
    /// is still set when resuming, so the sound plays on opening and not on closing. It is cleared
    /// 0.01 s after resuming; Invoke uses scaled time, which is why timeScale is restored to 1
    /// first.
    /// </summary>
    public void PauseGame(bool a_pause)
    {
        m_gamePaused = a_pause;

        // Play SFX On Clip Open
        if (!m_clipOpenMenuPlayed)
        {
            PlayClipOpenSFX();
        }

        if (m_gamePaused)
        {
            Time.timeScale = 0.0f;
            SoundManager.PauseAudio();
            
            m_clipOpenMenuPlayed = true;

            // Character Camera Effects
            if (m_activePlayers != null)
            {
                for (int i = 0; i < m_numPlayers; ++i)
                {
                    if (m_activePlayers[i] != null && m_activePlayers[i].GetComponent<Character>() != null && m_activePlayers[i].GetComponent<Character>().StateMachine != null)
                    {
                        // Switches controller rumble off for every living character while paused.
                        m_activePlayers[i].GetComponent<Character>().StateMachine.Rumble = false;
                    }
                }
            }
        }
        else
        {
            Time.timeScale = 1.0f;
            SoundManager.UnpauseAudio();
            Invoke("WaitToMakeMenuPlayedBoolFalse", 0.01f);
        }
    }

    /// <summary>
    /// LivingPlayers excludes a_player, so the dying player counts as gone even if its object still
    /// exists. With none left, the GameOver sequence starts; otherwise a DeadCharacter replaces any
    /// earlier one.
    /// </summary>
    public void PlayerDead(Player a_player)
    {
        m_deadPlayers++;

        if (LivingPlayers(a_player) == 0)
        {
            StartCoroutine("GameOver");
        }
        else
        {
            if (m_deadCharacter != null)
            {
                m_deadCharacter.ClearDeadCharacter(true);
                m_deadCharacter = null;
            }

            m_deadCharacter = new DeadCharacter(transform, a_player);
        }
    }

    /// <summary>
    /// Does nothing without a stored dead character. Otherwise it refills the first empty slot with
    /// the same prefab and input. The partner is slot (i + 1) % 2: slot 0 pairs with 1, and slot 1
    /// with 0. The altar is destroyed afterwards.
    /// </summary>
    public void ResurrectPlayer(Vector3 a_position, ResurrectionAltar a_alter)
    {
        if (m_deadCharacter != null)
        {
            m_deadPlayers--;

            for (int i = 0; i < m_numPlayers; ++i)
            {
                if (m_activePlayers[i] == null)
                {
                    m_activePlayers[i] = Instantiate(m_players[m_playerIndices[i]], Vector3.zero, Quaternion.identity) as GameObject;

                    Player player = m_activePlayers[i].GetComponent<Player>();
                    player.PlayerNum = i + 1;
                    player.ControllerType = m_playerInputs[i];

                    StartCoroutine(m_deadCharacter.Resurrect(player, m_activePlayers[(i + 1) % MAX_PLAYERS].GetComponent<Player>(), a_position));
                    SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_KaliBody);

                    break;
                }
            }

            m_deadCharacter = null;

            a_alter.DestroyAltar();
        }
    }

    /// <summary>
    /// Timeline: screenshot at 0.3 s, a 5 s fade starting at 2 s, music stops at 6.25 s, and the
    /// GameOver scene is requested at 7 s.
    /// </summary>
    private IEnumerator GameOver()
    {
        yield return new WaitForSeconds(0.3f);

        TakeSnapshot();

        yield return new WaitForSeconds(1.7f);

        Camera.main.GetComponent<Fade>().FadeOut(5.0f, null, 0.0f, true);

        yield return new WaitForSeconds(4.25f);

        SoundManager.StopBGMAudio();

        yield return new WaitForSeconds(0.75f);

        ChangeLevel(LevelChangeType.CHANGE_GameOver);
    }

    /// <summary>
    /// Called by name through Invoke from PauseGame.
    /// </summary>
    private void WaitToMakeMenuPlayedBoolFalse()
    {
        m_clipOpenMenuPlayed = false;
    }

    private void PlayClipOpenSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuOpen);
    }

    public void TakeSnapshot()
    {
        StartCoroutine("Snapshot");
    }

    /// <summary>
    /// Hides the HUD and waits for the end of the frame, so the captured image is the rendered
    /// scene without the HUD. The HUD is restored afterwards.
    /// </summary>
    private IEnumerator Snapshot()
    {
        m_guiManager.DeactivateScreenHUD();

        yield return new WaitForEndOfFrame();

        Application.CaptureScreenshot(Application.persistentDataPath + DEATH_SHOT_STRING);
        
        m_guiManager.ActivateScreenHUD();
    }

    /// <summary>
    /// Setting the fade alpha to 1 keeps priming out of view. Each mesh prefab appears 25 units in
    /// front of the camera and is destroyed after 0.01 s, one per frame.
    /// </summary>
    private IEnumerator PreLoad()
    {
        Camera.main.GetComponent<Fade>().AlphaLevel = 1.0f;
        m_guiManager.ShowLoadingIcon = true;

        // Prime Particle Pools //
        yield return StartCoroutine(ParticleManager.InstantiateAll());

        // Prime Filter Mesh Pool //
        for (int i = 0; i < m_preLoadMeshes.Length; ++i)
        {
            Object.Destroy(Object.Instantiate(m_preLoadMeshes[i], Camera.main.transform.position + (Vector3.forward * 25), Quaternion.identity), 0.01f);

            yield return null;
        }
    }

    /// <summary>
    /// Runs the given coroutine on this object, which persists across scene loads.
    /// </summary>
    public void CoroutineStarter(IEnumerator a_coroutine)
    {
        StartCoroutine(a_coroutine);
    }

    /// <summary>
    /// With a player array, counts slots holding a Player other than a_player; destroyed objects
    /// compare equal to null and are skipped. For example, with 2 players, PlayerDead passing one
    /// of them gives 1. Without an array, the count falls back to m_numPlayers - m_deadPlayers.
    /// </summary>
    public int LivingPlayers(Player a_player = null)
    {
        if (m_activePlayers != null)
        {
            int num = 0;
            for (int i = 0; i < m_numPlayers; ++i)
            {
                if (m_activePlayers[i] != null && m_activePlayers[i].GetComponent<Player>() != null && m_activePlayers[i].GetComponent<Player>() != a_player)
                {
                    ++num;
                }
            }
            return num;
        }

        return m_numPlayers - m_deadPlayers;
    }

    /// <summary>
    /// Arms the check when any active player uses joystick one or two, recording the joystick count
    /// at that moment. It stops at the first such player.
    /// </summary>
    public void ResetCheckForJoystickDisconnect()
    {
        m_checkForJoystickDisconnect = false;
        for (int i = 0; i < m_numPlayers; ++i)
        {
            // Check For Joystick Disconnect
            if (m_activePlayers[i] != null && m_activePlayers[i].GetComponent<Player>() != null)
            {
                if (m_activePlayers[i].GetComponent<Player>().ControllerType == InputType.INPUT_JoystickOne || m_activePlayers[i].GetComponent<Player>().ControllerType == InputType.INPUT_JoystickTwo)
                {
                    m_checkForJoystickDisconnect = true;
                    m_numberOfJoysticks = Input.GetJoystickNames().Length;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The setter replaces the whole array that spawning, resurrection and counting index into.
    /// </summary>
    public GameObject[] ActivePlayers
    {
        get { return m_activePlayers; }
        set { m_activePlayers = value; }
    }

    public GameObject[] AllPlayers
    {
        get { return m_players; }
    }

    public int[] PlayerIndices
    {
        get { return m_playerIndices; }
    }

    public InputType[] PlayerInputs
    {
        get { return m_playerInputs; }
    }

    /// <summary>
    /// Must be set before SpawnPlayers, which sizes the player array and loops by it.
    /// </summary>
    public int NumPlayers
    {
        get { return m_numPlayers; }
        set { m_numPlayers = value; }
    }

    public int DeadPlayers
    {
        get { return m_deadPlayers; }
    }

    public BossType[] InvalidPlayerBosses
    {
        get { return m_invalidPlayerBosses; }
    }

    /// <summary>
    /// Writable from outside; a value of 0 makes the next GameLevel load start a fresh run.
    /// </summary>
    public int LevelNum
    {
        get { return m_currLevel; }
        set { m_currLevel = value; }
    }

    public LevelManager Level
    {
        get { return m_levelManager; }
    }

    public GUIManager GUI
    {
        get { return m_guiManager; }
    }

    public bool GamePaused
    {
        get { return m_gamePaused; }
    }

    public bool LostToDeath
    {
        get { return m_lostToDeath; }
    }

    public bool EquippedAspectThisRun
    {
        get { return m_equippedAspectThisRun; }
        set { m_equippedAspectThisRun = value; }
    }

    public bool EquippedWeaponThisRun
    {
        get { return m_equippedWeaponThisRun; }
        set { m_equippedWeaponThisRun = value; }
    }

    public bool EquippedSpellThisRun
    {
        get { return m_equippedSpellThisRun; }
        set { m_equippedSpellThisRun = value; }
    }
};
