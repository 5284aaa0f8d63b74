/*
 * Runs the game's immediate-mode GUI: it finds the HUD components on named child objects, keeps
 * one active flag per HUD, and each frame forwards Update and OnGUI only to the HUDs whose flag is
 * set. Each Activate method usually puts the GameManager into STATE_ActiveHUD, pauses the game and
 * hides or pauses the screen HUD. The matching Deactivate method either reopens the pause menu or
 * restores the screen HUD and unpauses one frame later through the UnPauseGame coroutine. Time
 * spent paused is measured with real time and reported to GameStats. Initialize must run before
 * any other call, because it builds the shared text style and the Journal and JoystickDetectorHUD
 * objects, and Update never rebuilds those.
 */
using UnityEngine;
using System;
using System.Collections;

public class GUIManager : MonoBehaviour
{
    /// <summary>
    /// Names the pause-menu entries. ActivatePausedHUD passes one to PausedHUD, and
    /// DeactivatePausedHUD switches on it to decide which screen opens next.
    /// </summary>
    public enum PausedControlDirection
    {
        CONTROL_Resume,
        CONTROL_PlayerInfo,
        CONTROL_Journal,
        CONTROL_Settings,
        CONTROL_Controls,
        CONTROL_Quit,
        CONTROL_Restart
    }

    /// <summary>
    /// Pixel count of a 1920x1080 screen (2,073,600), the reference size that GetDynamicTextSize
    /// scales text against.
    /// </summary>
    private const float BASE_SCREEN_SIZE = 1920f * 1080f;
    /// <summary>
    /// Rotation rate of the loading spinner in degrees per second, because DrawLoading multiplies
    /// it by Time.time to get the Euler z angle.
    /// </summary>
    private const float LOAD_ICON_SPEED = 500f;

    public Font m_font;

    public Texture2D m_loadingSpring;
    public Texture2D m_loadingSummer;
    public Texture2D m_loadingFall;
    public Texture2D m_loadingWinter;
    public Texture2D m_loadingAstral;
    public Texture2D m_loadingIcon;

    public Texture2D m_backgroundSmall;
    public Texture2D m_backgroundMedium;
    public Texture2D m_backgroundLarge;
    public Texture2D m_backgroundJournal;
    public Texture2D m_backgroundJournalNumbers;
    public Texture2D m_backgroundJournalIcon;
    public Texture2D m_backgroundJournalDescription;
    public Texture2D m_backgroundCharacterSelect;
    public Texture2D m_backgroundEquip;
    public Texture2D m_backgroundDescription;
    public Texture2D m_backgroundTitle;
    public Texture2D m_nameplate;
    public Texture2D m_background;

    public Texture2D m_borderSuperSmall;
    public Texture2D m_borderSmall;
    public Texture2D m_borderLarge;

    public Texture2D m_rightArrow;
    public Texture2D m_leftArrow;
    public Texture2D m_indicatorIcon;

    public Texture2D m_undiscoveredIcon;
    public Texture2D m_lockedIcon;
    public Texture2D m_currentGodIcon;

    // Styling elements
    private GUIStyle m_textStyle;
    /// <summary>
    /// Used only by DrawLoading, which swaps its background texture each time it draws to match
    /// m_currentLevel.
    /// </summary>
    private GUIStyle m_backgroundStyle;

    // Managers
    private GameManager m_gameManager;
    /// <summary>
    /// Cached lazily by tag in the minimap methods, which search again on each call until a tagged
    /// object exists.
    /// </summary>
    private GameObject m_minimapCamera;

    // HUDS
    private Journal m_journal;
    /// <summary>
    /// Journal and JoystickDetectorHUD are plain objects built in Initialize, not child components,
    /// so Update and OnGUI call them without null checks.
    /// </summary>
    private bool m_journalActive;

    private JoystickDetectorHUD m_joystickDetector;
    private bool m_joystickDetectorActive;

    private PlayerHUD m_playerHUD;
    private MiniMap m_miniMap;
    private AspectHUD m_aspectHUD;
    private WeaponHUD m_weaponHUD;
    private MessageHUD m_messageHUD;
    private SpellHUD m_spellHUD;
    private PausedHUD m_pausedHUD;
    private StatsHUD m_statsHUD;
    private SettingsHUD m_settingsHUD;
    private BossHealthBar m_bossBarHUD;
    private PlayerInfoHUD m_playerInfoHUD;
    private ControlsHUD m_controlsHUD;

    private bool m_playerHUDActive;
    private bool m_miniMapActive;
    private bool m_aspectHUDActive;
    private bool m_weaponHUDActive;
    private bool m_messageHUDActive;
    private bool m_spellHUDActive;
    private bool m_pausedHUDActive;
    private bool m_statsHUDActive;
    private bool m_settingsHUDActive;
    private bool m_bossBarActive;
    private bool m_playerInfoActive;
    private bool m_controlsHUDActive;

    private bool m_paused;
    /// <summary>
    /// Holds the Time.realtimeSinceStartup value at the moment the screen HUD was hidden or paused,
    /// and is 0 while not paused.
    /// </summary>
    private float m_timeOnPause;

    private bool m_showLoadingIcon;
    /// <summary>
    /// Set through LevelNum and read only by DrawLoading to choose the seasonal loading art.
    /// </summary>
    private int m_currentLevel;



    // Implement
    public void Initialize(GameManager a_gameManager, LevelManager a_levelManager)
    {
        // Gui styling for the components that use it
        m_textStyle = new GUIStyle();
        // This style is handed out through TextStyle, so HUDs and DrawLoading share one instance,
        // and font size or alignment set by one user stays set for the next.
        m_textStyle.font = m_font;
        m_textStyle.normal.textColor = Color.white;
        m_textStyle.alignment = TextAnchor.MiddleCenter;

        m_backgroundStyle = new GUIStyle();

        // Hold a reference to the GameManager
        m_gameManager = a_gameManager;

        // Setup the PlayerHUD manager
        m_playerHUD = transform.FindChild("PlayerHUD").GetComponent<PlayerHUD>();
        // Each named child must exist under this object, because the result of FindChild is
        // dereferenced directly. Each HUD gets this manager so it can call back into it.
        m_playerHUD.Initialize();

        // Setup the MiniMap manager
        m_miniMap = transform.FindChild("MiniMap").GetComponent<MiniMap>();
        m_miniMap.Initialize(a_levelManager);

        // Setup the AspectHUD manager
        m_aspectHUD = transform.FindChild("AspectHUD").GetComponent<AspectHUD>();
        m_aspectHUD.Initialize(this);

        // Setup the WeaponHUD manager
        m_weaponHUD = transform.FindChild("WeaponHUD").GetComponent<WeaponHUD>();
        m_weaponHUD.Initialize(this);

        // Setup the MessageHUD manager
        m_messageHUD = transform.FindChild("MessageHUD").GetComponent<MessageHUD>();
        m_messageHUD.Initialize(this);

        // Setup the SpellHUD manager
        m_spellHUD = transform.FindChild("SpellHUD").GetComponent<SpellHUD>();
        m_spellHUD.Initialize(this);

        // Setup the PausedHUD manager
        m_pausedHUD = transform.FindChild("PausedHUD").GetComponent<PausedHUD>();
        m_pausedHUD.Initialize(this);

        // Setup the StatsHUD manager
        m_statsHUD = transform.FindChild("StatsHUD").GetComponent<StatsHUD>();
        m_statsHUD.Initialize(this);

        // Setup the SettingsHUD manager
        m_settingsHUD = transform.FindChild("SettingsHUD").GetComponent<SettingsHUD>();
        m_settingsHUD.Initialize(this);

        // Setup the BossHealthBar manager
        m_bossBarHUD = transform.FindChild("BossHealthBar").GetComponent<BossHealthBar>();
        m_bossBarHUD.Initialize(this);

        // Setup the PlayerInfoHUD manager
        m_playerInfoHUD = transform.FindChild("PlayerInfoHUD").GetComponent<PlayerInfoHUD>();
        m_playerInfoHUD.Initialize(this);

        // Setup the ControlsHUD manager
        m_controlsHUD = transform.FindChild("ControlsHUD").GetComponent<ControlsHUD>();
        m_controlsHUD.Initialize(this);

        // All HUDs start inactive
        m_playerHUDActive = false;
        m_miniMapActive = false;
        m_aspectHUDActive = false;
        m_weaponHUDActive = false;
        m_messageHUDActive = false;
        m_spellHUDActive = false;
        m_pausedHUDActive = false;
        m_statsHUDActive = false;
        m_settingsHUDActive = false;
        m_bossBarActive = false;
        m_playerInfoActive = false;
        m_controlsHUDActive = false;

        // Setup the Journal manager
        m_journal = new Journal(this);
        // Every HUD flag starts false here, so nothing is drawn until a caller activates it.
        m_journalActive = false;

        // Setup Detector HUD manager
        m_joystickDetector = new JoystickDetectorHUD(this);
        m_joystickDetectorActive = false;


        // m_paused guards the pause timer, so repeated pause calls keep the first start time.
        m_paused = false;
        m_timeOnPause = 0f;

        m_showLoadingIcon = false;
    }


    // Implement
    void Update()
    {
        // If these are null, lets find them again
        if (m_miniMap == null)
        {
            // A reference that Unity reports as null, for example after its object is destroyed,
            // is looked up again by the same child name before the update pass.
            m_miniMap = transform.FindChild("MiniMap").GetComponent<MiniMap>();
        }
        if (m_playerHUD == null)
        {
            m_playerHUD = transform.FindChild("PlayerHUD").GetComponent<PlayerHUD>();
        }
        if (m_aspectHUD == null)
        {
            m_aspectHUD = transform.FindChild("AspectHUD").GetComponent<AspectHUD>();
        }
        if (m_weaponHUD == null)
        {
            m_weaponHUD = transform.FindChild("WeaponHUD").GetComponent<WeaponHUD>();
        }
        if (m_messageHUD == null)
        {
            m_messageHUD = transform.FindChild("MessageHUD").GetComponent<MessageHUD>();
        }
        if (m_spellHUD == null)
        {
            m_spellHUD = transform.FindChild("SpellHUD").GetComponent<SpellHUD>();
        }
        if (m_pausedHUD == null)
        {
            m_pausedHUD = transform.FindChild("PausedHUD").GetComponent<PausedHUD>();
        }
        if (m_statsHUD == null)
        {
            m_statsHUD = transform.FindChild("StatsHUD").GetComponent<StatsHUD>();
        }
        if (m_settingsHUD == null)
        {
            m_settingsHUD = transform.FindChild("SettingsHUD").GetComponent<SettingsHUD>();
        }
        if (m_bossBarHUD == null)
        {
            m_bossBarHUD = transform.FindChild("BossHealthBar").GetComponent<BossHealthBar>();
        }
        if (m_playerInfoHUD == null)
        {
            m_playerInfoHUD = transform.FindChild("PlayerInfoHUD").GetComponent<PlayerInfoHUD>();
        }
        if (m_controlsHUD == null)
        {
            m_controlsHUD = transform.FindChild("ControlsHUD").GetComponent<ControlsHUD>();
        }

        // Update HUDs if they're active
        if (m_playerHUD != null && m_playerHUDActive)
        {
            // MiniMap has no per-frame update here and only draws in OnGUI, and the boss bar uses
            // UpdateBossBar instead of UpdateHUD.
            m_playerHUD.UpdateHUD();
        }
        if (m_aspectHUD != null && m_aspectHUDActive)
        {
            m_aspectHUD.UpdateHUD();
        }
        if (m_weaponHUD != null && m_weaponHUDActive)
        {
            m_weaponHUD.UpdateHUD();
        }
        if (m_spellHUD != null && m_spellHUDActive)
        {
            m_spellHUD.UpdateHUD();
        }
        if (m_pausedHUD != null && m_pausedHUDActive)
        {
            m_pausedHUD.UpdateHUD();
        }
        if (m_statsHUD != null && m_statsHUDActive)
        {
            m_statsHUD.UpdateHUD();
        }
        if (m_settingsHUD != null && m_settingsHUDActive)
        {
            m_settingsHUD.UpdateHUD();
        }
        if (m_bossBarHUD != null && m_bossBarActive)
        {
            m_bossBarHUD.UpdateBossBar();
        }
        if (m_playerInfoHUD != null && m_playerInfoActive)
        {
            m_playerInfoHUD.UpdateHUD();
        }
        if (m_controlsHUD != null && m_controlsHUDActive)
        {
            m_controlsHUD.UpdateHUD();
        }
        if (m_messageHUD != null && m_messageHUDActive)
        {
            m_messageHUD.UpdateHUD();
        }
        if (m_journalActive)
        {
            // These two are not null-checked because Initialize always creates them.
            m_journal.UpdateJournal();
        }
        if (m_joystickDetectorActive)
        {
            m_joystickDetector.UpdateDetector();
        }
    }


    // Implement
    void OnGUI()
    {
        // Reorder the HUD objects onto the GUI
        GUI.depth = 10;

        // The story layer is drawn before any HUD. IMGUI draws later calls on top, so every active
        // HUD overlays it.
        StoryManager.DrawStory();

        // Then draw the HUD objects onto the GUI if they're active
        if (m_miniMapActive && m_miniMap != null)
        {
            // The order of these checks is the drawing order, so later HUDs appear over earlier
            // ones and the loading screen, drawn last, covers them all.
            m_miniMap.DrawMap();
        }
        if (m_playerHUDActive && m_playerHUD != null)
        {
            m_playerHUD.DrawHUD();
        }
        if (m_aspectHUDActive && m_aspectHUD != null)
        {
            m_aspectHUD.DrawAspectHUD();
        }
        if (m_weaponHUDActive && m_weaponHUD != null)
        {
            m_weaponHUD.DrawWeaponHUD();
        }
        if (m_messageHUDActive && m_messageHUD != null)
        {
            m_messageHUD.DrawMessageHUD();
        }
        if (m_spellHUDActive && m_spellHUD != null)
        {
            m_spellHUD.DrawSpellHUD();
        }
        if (m_pausedHUDActive && m_pausedHUD != null)
        {
            m_pausedHUD.DrawHUD();
        }
        if (m_statsHUDActive && m_statsHUD != null)
        {
            m_statsHUD.DrawHUD();
        }
        if (m_settingsHUDActive && m_settingsHUD != null)
        {
            m_settingsHUD.DrawHUD();
        }
        if (m_bossBarActive && m_bossBarHUD != null)
        {
            m_bossBarHUD.DrawBossBar();
        }
        if (m_playerInfoActive && m_playerInfoHUD != null)
        {
            m_playerInfoHUD.DrawHUD();
        }
        if (m_controlsHUDActive && m_controlsHUD != null)
        {
            m_controlsHUD.DrawHUD();
        }
        if (m_journalActive)
        {
            m_journal.DrawJournal();
        }
        if (m_joystickDetectorActive)
        {
            m_joystickDetector.DrawDetector();
        }
        if (m_showLoadingIcon)
        {
            // Shown only while ShowLoadingIcon is true. The flag is set from outside through that
            // property.
            DrawLoading();
        }
    }


    /// <summary>
    /// Draws a full loading screen: seasonal art over the top 85% of the screen, a tip in the
    /// bottom strip, and a spinning icon at the lower right.
    /// </summary>
    private void DrawLoading()
    {
        GUI.depth = -30;
        // Levels map in pairs to seasons: 0-1 spring, 2-3 summer, 4-5 fall, 6-7 winter, 8 astral.
        // Any other number, negative or above 8, falls back to spring.
        switch (m_currentLevel)
        {
            case 0:
            case 1:
                m_backgroundStyle.normal.background = m_loadingSpring;
                break;
            case 2:
            case 3:
                m_backgroundStyle.normal.background = m_loadingSummer;
                break;
            case 4:
            case 5:
                m_backgroundStyle.normal.background = m_loadingFall;
                break;
            case 6:
            case 7:
                m_backgroundStyle.normal.background = m_loadingWinter;
                break;
            case 8:
                m_backgroundStyle.normal.background = m_loadingAstral;
                break;
            default:
                m_backgroundStyle.normal.background = m_loadingSpring;
                break;
        }
        // The art fills x from 5% to 95% of the width and y from 0 to 85% of the height. The label
        // has no text and only shows the style's background.
        GUI.Label(new Rect(0.05f * Screen.width, 0f * Screen.height,
                            0.9f * Screen.width, 0.85f * Screen.height), string.Empty, m_backgroundStyle);

        m_textStyle.normal.textColor = Color.white;
        // Because the style is shared, every property the tip depends on is set here before
        // drawing. At 1920x1080 the size stays 32.
        m_textStyle.fontSize = GetDynamicTextSize(32);
        m_textStyle.fontStyle = FontStyle.Normal;
        m_textStyle.alignment = TextAnchor.MiddleCenter;
        m_textStyle.wordWrap = true;
        // The tip fills the strip from 5% to 80% of the width below the art. LoadingTips.TipsIndex
        // must be a valid index into TIPS.
        GUI.Label(new Rect(0.05f * Screen.width, 0.85f * Screen.height,
                            0.75f * Screen.width, 0.15f * Screen.height),
                            LoadingTips.TIPS[LoadingTips.TipsIndex],
                            m_textStyle);

        // Moves the GUI origin to (0.9w, 0.85h) and rotates it by Time.time*500 degrees, so after
        // 0.72 s the icon has turned 360 degrees.
        GUI.matrix = Matrix4x4.TRS(new Vector3(0.9f * Screen.width, 0.85f * Screen.height), Quaternion.Euler(new Vector3(0, 0, Time.time * LOAD_ICON_SPEED)), Vector3.one);
        // The rect is offset by minus half its size, so the icon spins around its own centre. At
        // 1920x1080 it is 192x54 pixels, centred on (1728, 918).
        GUI.DrawTexture(new Rect(-0.05f * Screen.width, -0.025f * Screen.height,
                                    0.1f * Screen.width, 0.05f * Screen.height),
                                    m_loadingIcon, ScaleMode.StretchToFill);
        // Resets the matrix so GUI drawing after this point is not rotated or shifted.
        GUI.matrix = Matrix4x4.identity;
    }

    /// <summary>
    /// Only the player HUD and the boss bar recompute their layout here. Both must already be
    /// assigned.
    /// </summary>
    public void RecalculateRects()
    {
        m_playerHUD.CalcHUDRect();
        m_bossBarHUD.CalcPositions();
    }

    public void ActivateMinimapCamera()
    {
        // If no object carries the MinimapCamera tag, the activate, deactivate and toggle methods
        // do nothing.
        if (m_minimapCamera == null)
        {
            m_minimapCamera = GameObject.FindGameObjectWithTag("MinimapCamera");
        }
        if (m_minimapCamera != null)
        {
            m_minimapCamera.GetComponent<MinimapManager>().enabled = true;
        }
    }


    public void DeactivateMinimapCamera()
    {
        if (m_minimapCamera == null)
        {
            m_minimapCamera = GameObject.FindGameObjectWithTag("MinimapCamera");
        }
        if (m_minimapCamera != null)
        {
            m_minimapCamera.GetComponent<MinimapManager>().enabled = false;
        }
    }


    /// <summary>
    /// Flips the MinimapManager's own state instead of its enabled flag, unlike the two methods
    /// above.
    /// </summary>
    public void ToggleMinimap()
    {
        if (m_minimapCamera == null)
        {
            m_minimapCamera = GameObject.FindGameObjectWithTag("MinimapCamera");
        }
        if (m_minimapCamera != null)
        {
            m_minimapCamera.GetComponent<MinimapManager>().ToggleState();
        }
    }


    /// <summary>
    /// Restores the view after a pickup-style HUD closes. It is the counterpart of
    /// DeactivateScreenHUD.
    /// </summary>
    public void ActivateScreenHUD()
    {
        // Activate Minimap manager
        ActivateMinimapCamera();

        // Activate Player HUD
        if (!Application.loadedLevelName.Contains("BattleRoom"))
        {
            // In any level whose loaded name contains "BattleRoom", the player HUD stays hidden.
            m_playerHUDActive = true;
        }

        // Check if the game is paused
        if (m_paused)
        {
            m_paused = false;
            // Real time is used so the measured pause does not depend on time scale. Paused at 100
            // s and resumed at 112.5 s, this reports 12.5 to GameStats.
            GameStats.SetPausedTime(Time.realtimeSinceStartup - m_timeOnPause);
            m_timeOnPause = 0f;
        }
    }


    /// <summary>
    /// Used when a pickup HUD opens. Unlike PauseScreenHUD, it ends the current message with
    /// KillMessageText(true) instead of pausing it.
    /// </summary>
    public void DeactivateScreenHUD()
    {
        // Deactivate Minimap
        DeactivateMinimapCamera();

        // Deactivate player HUD
        m_playerHUDActive = false;
        KillMessageText(true);

        // Check if the game is paused
        if (!m_paused)
        {
            // Only the first hide records the start time, so hiding twice does not reset the pause
            // timer.
            m_paused = true;
            m_timeOnPause = Time.realtimeSinceStartup;
        }
    }


    /// <summary>
    /// Used by the pause menu, the stats screen, the journal and the detector. Messages are frozen
    /// with Pause(true) and later resume, instead of being ended.
    /// </summary>
    private void PauseScreenHUD()
    {
        // Deactivate Minimap
        DeactivateMinimapCamera();

        // Deactivate Player HUD
        m_playerHUDActive = false;
        // Unlike KillMessageText, this call has no null check, so the message HUD must already be
        // assigned.
        m_messageHUD.Pause(true);

        // Check if the game is paused
        if (!m_paused)
        {
            m_paused = true;
            m_timeOnPause = Time.realtimeSinceStartup;
        }
    }


    /// <summary>
    /// Counterpart of PauseScreenHUD. It also resumes messages, which ActivateScreenHUD does not
    /// touch.
    /// </summary>
    private void UnpauseScreenHUD()
    {
        // Activate Minimap manager
        ActivateMinimapCamera();

        // Activate Player HUD
        if (!Application.loadedLevelName.Contains("BattleRoom"))
        {
            m_playerHUDActive = true;
        }
        m_messageHUD.Pause(false);

        // Check if the game is paused
        if (m_paused)
        {
            m_paused = false;
            GameStats.SetPausedTime(Time.realtimeSinceStartup - m_timeOnPause);
            m_timeOnPause = 0f;
        }
    }


    /// <summary>
    /// Opens the joystick detector over a paused game. DeactivateDetectorHUD closes it again.
    /// </summary>
    public void ActivateDetectorHUD()
    {
        m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;
        m_gameManager.PauseGame(true);

        PauseScreenHUD();
        m_joystickDetectorActive = true;
    }


    public void DeactivateDetectorHUD()
    {
        m_joystickDetectorActive = false;
        // Started by method name, so renaming UnPauseGame breaks every StartCoroutine call that
        // uses it. The unpause and the state change happen on the next frame.
        StartCoroutine("UnPauseGame");
        UnpauseScreenHUD();
    }


    // AspectHUD
    public void ActivateAspectHUD(Player a_player, Pickup_Aspect a_pickup)
    {
        // The aspect, weapon and spell pickup HUDs all follow the same sequence: set
        // STATE_ActiveHUD, pause the game, hide the screen HUD, then hand the player and pickup to
        // the HUD.
        m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;
        m_gameManager.PauseGame(true);

        DeactivateScreenHUD();
        m_aspectHUD.ActivateHUD(a_player, a_pickup);
        m_aspectHUDActive = true;
    }

    public void DeactivateAspectHUD()
    {
        m_aspectHUDActive = false;
        StartCoroutine("UnPauseGame");
        ActivateScreenHUD();
    }

    // WeaponHUD
    public void ActivateWeaponHUD(Player a_player, Pickup_Weapon a_pickup, Weapon a_newWeapon)
    {
        m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;
        m_gameManager.PauseGame(true);

        DeactivateScreenHUD();
        m_weaponHUD.ActivateHUD(a_player, a_pickup, a_newWeapon);
        m_weaponHUDActive = true;
    }

    /// <summary>
    /// When a_conflicts is true, the screen HUD returns but the game stays paused and the state is
    /// not reset to Active, because UnPauseGame is not started.
    /// </summary>
    public void DeactivateWeaponHUD(bool a_conflicts)
    {
        m_weaponHUDActive = false;
        if (!a_conflicts)
        {
            StartCoroutine("UnPauseGame");
        }
        ActivateScreenHUD();
    }

    // SpellHUD
    public void ActivateSpellHUD(Player a_player, Pickup_Spell a_pickup, Spell a_newSpell)
    {
        m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;
        m_gameManager.PauseGame(true);

        DeactivateScreenHUD();
        m_spellHUD.ActivateHUD(a_player, a_pickup, a_newSpell);
        m_spellHUDActive = true;
    }

    public void DeactivateSpellHUD(bool a_conflicts)
    {
        m_spellHUDActive = false;
        if (!a_conflicts)
        {
            StartCoroutine("UnPauseGame");
        }
        ActivateScreenHUD();
    }

    // PausedHUD
    public void ActivatePausedHUD(Player a_player, PausedControlDirection a_direction = PausedControlDirection.CONTROL_Resume)
    {
        // Called both from input and when a sub-screen returns. a_direction tells PausedHUD which
        // entry to start on, such as CONTROL_Journal after the journal closes.
        m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;
        m_gameManager.PauseGame(true);

        PauseScreenHUD();
        m_pausedHUD.ActivateHUD(a_player, a_direction);
        m_pausedHUDActive = true;
    }

    /// <summary>
    /// Closes the pause menu and acts on the chosen entry. Sub-screen entries keep the game paused
    /// and open that screen, while Quit and Restart leave the HUD state for a level change.
    /// </summary>
    public void DeactivatePausedHUD(PausedControlDirection a_direction, Player a_player = null)
    {
        switch (a_direction)
        {
            // Each sub-screen case needs a player. Without one, it falls back to closing the menu,
            // unpausing next frame and restoring the screen HUD.
            case PausedControlDirection.CONTROL_PlayerInfo:
                if (a_player != null)
                {
                    m_pausedHUDActive = false;
                    ActivatePlayerInfoHUD(a_player);
                }
                else
                {
                    m_pausedHUDActive = false;
                    StartCoroutine("UnPauseGame");
                    ActivateScreenHUD();
                }
                break;
            case PausedControlDirection.CONTROL_Journal:
                if (a_player != null)
                {
                    m_pausedHUDActive = false;
                    ActivateJournal(a_player, true, JournalPage.PAGE_Invalid);
                }
                else
                {
                    m_pausedHUDActive = false;
                    StartCoroutine("UnPauseGame");
                    ActivateScreenHUD();
                }
                break;
            case PausedControlDirection.CONTROL_Settings:
                if (a_player != null)
                {
                    m_pausedHUDActive = false;
                    ActivateSettingsHUD(a_player, true);
                }
                else
                {
                    m_pausedHUDActive = false;
                    StartCoroutine("UnPauseGame");
                    ActivateScreenHUD();
                }
                break;
            case PausedControlDirection.CONTROL_Controls:
                if (a_player != null)
                {
                    m_pausedHUDActive = false;
                    // The controls screen is opened for the player's current controller type.
                    ActivateControlsHUD(a_player.ControllerType, true, a_player);
                }
                else
                {
                    m_pausedHUDActive = false;
                    StartCoroutine("UnPauseGame");
                    ActivateScreenHUD();
                }
                break;
            // Quit and Restart unpause at once, without the coroutine, and set STATE_Transitioning
            // before ChangeLevel, so UnPauseGame never resets the state to Active here.
            case PausedControlDirection.CONTROL_Quit:
                m_pausedHUDActive = false;
                m_gameManager.State = GameManager.GameState.STATE_Transitioning;
                m_gameManager.PauseGame(false);
                m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_QuitToTitle);
                break;
            case PausedControlDirection.CONTROL_Restart:
                m_pausedHUDActive = false;
                m_gameManager.State = GameManager.GameState.STATE_Transitioning;
                m_gameManager.PauseGame(false);
                m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_Restart);
                break;
            // CONTROL_Resume and any unlisted value land here and use UnpauseScreenHUD, so frozen
            // messages resume.
            default:
                m_pausedHUDActive = false;
                StartCoroutine("UnPauseGame");
                UnpauseScreenHUD();
                break;
        }
    }

    // Journal
    public void ActivateJournal(Player a_player, bool a_cameFromPause, JournalPage a_startPage = JournalPage.PAGE_Invalid)
    {
        m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;

        // The game is paused only when opened from the pause menu. Otherwise only the state
        // changes. PauseScreenHUD runs again, but m_paused keeps the earlier pause start time.
        if (a_cameFromPause)
        {
            m_gameManager.PauseGame(true);
            PauseScreenHUD();
        }
        m_journal.ActivateJournal(a_player, a_cameFromPause, a_startPage);
        m_journalActive = true;
    }

    public void DeactivateJournal(Player a_player, bool a_returnToPause)
    {
        m_journalActive = false;
        // Returning to pause reopens the menu on its Journal entry. Otherwise only the state goes
        // back to Active, with no PauseGame(false) call.
        if (a_returnToPause)
        {
            ActivatePausedHUD(a_player, PausedControlDirection.CONTROL_Journal);
        }
        else
        {
            m_gameManager.State = GameManager.GameState.STATE_Active;
        }
    }

    // StatsHUD
    public void ActivateStatsHUD(Player a_player)
    {
        m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;
        m_gameManager.PauseGame(true);

        PauseScreenHUD();
        // The stats screen also receives the GameManager's current level value.
        m_statsHUD.ActivateHUD(a_player, m_gameManager.Level);
        m_statsHUDActive = true;
    }

    public void DeactivateStatsHUD()
    {
        m_statsHUDActive = false;
        StartCoroutine("UnPauseGame");
        UnpauseScreenHUD();
    }

    // SettingsHUD
    public void ActivateSettingsHUD(Player a_player = null, bool a_cameFromPause = false)
    {
        m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;
        // No PauseScreenHUD call is made here, so coming from the pause menu leaves the screen HUD
        // as that menu set it.
        if (a_cameFromPause)
        {
            m_gameManager.PauseGame(true);
        }
        // The player may be null when the screen is not opened from pause, since both parameters
        // default.
        m_settingsHUD.ActivateHUD(a_cameFromPause, a_player);
        m_settingsHUDActive = true;
    }

    public void DeactivateSettingsHUD(bool a_returnToPause, Player a_player)
    {
        m_settingsHUDActive = false;
        if (a_returnToPause)
        {
            ActivatePausedHUD(a_player, PausedControlDirection.CONTROL_Settings);
        }
        else
        {
            m_gameManager.State = GameManager.GameState.STATE_Active;
        }
    }

    // BossHUD
    public void ActivateBossHUD(string a_bossName, Character a_boss, Character a_secondBoss = null)
    {
        // Hides the message HUD while the boss bar is set up. The bar only updates and draws once
        // ActiveBossBar is set true.
        m_bossBarHUD.Activate(a_bossName, a_boss, a_secondBoss);
        m_messageHUDActive = false;
    }

    public void DeactivateBossHUD()
    {
        // Clears the bar and gives the screen back to the message HUD.
        m_bossBarActive = false;
        m_messageHUDActive = true;
    }

    // PlayerInfoHUD
    public void ActivatePlayerInfoHUD(Player a_player)
    {
        // Always pauses, and closing this screen always returns to the pause menu.
        m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;
        m_gameManager.PauseGame(true);

        m_playerInfoHUD.ActivateHUD(a_player);
        m_playerInfoActive = true;
    }

    public void DeactivatePlayerInfoHUD(Player a_player)
    {
        m_playerInfoActive = false;
        // The pause menu reopens with its cursor on the PlayerInfo entry.
        ActivatePausedHUD(a_player, PausedControlDirection.CONTROL_PlayerInfo);
    }

    // ControlsHUD
    public void ActivateControlsHUD(InputType a_type, bool a_fromPauseMenu, Player a_player = null)
    {
        m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;
        // As with settings, the game is paused only when the screen is opened from the pause menu.
        if (a_fromPauseMenu)
        {
            m_gameManager.PauseGame(true);
        }
        m_controlsHUD.ActivateHUD(a_type, a_fromPauseMenu, a_player);
        m_controlsHUDActive = true;
    }

    /// <summary>
    /// Same return pattern as the journal and settings: reopen the pause menu on its Controls
    /// entry, or just set STATE_Active.
    /// </summary>
    public void DeactivateControlsHUD(bool a_returnToPause, Player a_player)
    {
        m_controlsHUDActive = false;
        if (a_returnToPause)
        {
            ActivatePausedHUD(a_player, PausedControlDirection.CONTROL_Controls);
        }
        else
        {
            m_gameManager.State = GameManager.GameState.STATE_Active;
        }
    }

    /// <summary>
    /// Shared close step for HUDs that unpause. It waits one frame, then unpauses, plays the menu
    /// cancel sound and sets STATE_Active.
    /// </summary>
    private IEnumerator UnPauseGame()
    {
        // Yielding null defers everything below to the next frame, after the current frame's
        // Update and OnGUI have finished.
        yield return null;
        m_gameManager.PauseGame(false);
        PlaySoundCalcelSelection();
        m_gameManager.State = GameManager.GameState.STATE_Active;
    }



    /// <summary>
    /// Each overload forwards to MessageHUD. With a_stayAlive left false, the message is given with
    /// stayAlive off.
    /// </summary>
    public void SendMessageText(string a_message, bool a_stayAlive = false)
    {
        m_messageHUD.GiveMessage(a_message, a_stayAlive);
    }

    public void SendMessageText(string a_message, Texture2D a_messageIcon, bool a_stayAlive = false)
    {
        m_messageHUD.GiveMessage(a_message, a_messageIcon, a_stayAlive);
    }

    public void SendMessageText(string a_message, System.Collections.Generic.List<Texture2D> a_messageIcons, bool a_stayAlive = false)
    {
        m_messageHUD.GiveMessage(a_message, a_messageIcons, a_stayAlive);
    }

    public void SendMovieMessageText(string a_message, Texture2D a_speakerIcon)
    {
        m_messageHUD.GiveMovieMessage(a_message, a_speakerIcon);
    }

    public void SendDiscoveryText(JournalPage a_page)
    {
        m_messageHUD.NewDiscovery(a_page);
    }

    /// <summary>
    /// These direct forwards expect the message HUD to be assigned, while KillMessageText below
    /// checks for null.
    /// </summary>
    public void KillDiscoveyText(bool a_fastKill)
    {
        m_messageHUD.KillDiscovery(a_fastKill);
    }

    /// <summary>
    /// Does nothing before the message HUD is assigned, so DeactivateScreenHUD can call it at any
    /// time.
    /// </summary>
    public void KillMessageText(bool a_slowKill = false)
    {
        if (m_messageHUD != null)
        {
            m_messageHUD.KillMessage(a_slowKill);
        }
    }

    /// <summary>
    /// Scales a font size by screen area. The multiplier is r + (1 - r)/2.2 with r = area /
    /// 1920x1080 area, and the result is rounded up. At 1920x1080, r = 1 and 32 stays 32. At
    /// 1280x720, r ≈ 0.444, the multiplier ≈ 0.697 and 32 becomes 23. At 3840x2160, r = 4, the
    /// multiplier ≈ 2.636 and 32 becomes 85.
    /// </summary>
    public int GetDynamicTextSize(int a_optimalSize)
    {
        // Get current resolution
        float currentSize = Screen.width * Screen.height;

        // Calculate multiplier
        float multiplier = (currentSize / BASE_SCREEN_SIZE) + (1f - (currentSize / BASE_SCREEN_SIZE)) / 2.2f;

        // Return new size
        return Mathf.CeilToInt(a_optimalSize * multiplier);
    }

    /// <summary>
    /// Called by UnPauseGame, so each HUD closed through the coroutine plays the cancel sound.
    /// </summary>
    private void PlaySoundCalcelSelection()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuCancel);
    }


    // Accessors
    public GameManager GameManager
    {
        get { return m_gameManager; }
    }

    /// <summary>
    /// Returns the one shared style, not a copy, so changes made by callers affect all other users.
    /// </summary>
    public GUIStyle TextStyle
    {
        get { return m_textStyle; }
    }

    /// <summary>
    /// Some flags have setters so outside code can show or hide those HUDs without the pause
    /// handling above. The rest are read-only and change only through the Activate and Deactivate
    /// methods.
    /// </summary>
    public bool ActivePlayerHUD
    {
        get { return m_playerHUDActive; }
        set { m_playerHUDActive = value; }
    }

    public bool ActiveMiniMap
    {
        get { return m_miniMapActive; }
        set { m_miniMapActive = value; }
    }

    public bool ActiveAspectHUD
    {
        get { return m_aspectHUDActive; }
    }

    public bool ActiveWeaponHUD
    {
        get { return m_weaponHUDActive; }
    }

    public bool ActiveMessageHUD
    {
        get { return m_messageHUDActive; }
        set { m_messageHUDActive = value; }
    }

    public bool ActiveSpellHUD
    {
        get { return m_spellHUDActive; }
    }

    public bool PausedHUDActive
    {
        get { return m_pausedHUDActive; }
    }

    public bool StatsHUDActive
    {
        get { return m_statsHUDActive; }
    }

    public bool SettingsHUDActive
    {
        get { return m_settingsHUDActive; }
    }

    /// <summary>
    /// Setting this true is what makes the boss bar update and draw. ActivateBossHUD alone does not
    /// set it.
    /// </summary>
    public bool ActiveBossBar
    {
        get { return m_bossBarActive; }
        set { m_bossBarActive = value; }
    }

    public bool PlayerInfoActive
    {
        get { return m_playerInfoActive; }
    }

    public bool ControlsHUDActive
    {
        get { return m_controlsHUDActive; }
    }

    public bool JournalActive
    {
        get { return m_journalActive; }
    }

    public bool JoystickDetectorActive
    {
        get { return m_joystickDetectorActive; }
        set { m_joystickDetectorActive = value; }
    }

    /// <summary>
    /// Turns the full-screen loading view in OnGUI on or off.
    /// </summary>
    public bool ShowLoadingIcon
    {
        get { return m_showLoadingIcon; }
        set { m_showLoadingIcon = value; }
    }

    public BossHealthBar BossBar
    {
        get { return m_bossBarHUD; }
    }

    /// <summary>
    /// Stores the level number that DrawLoading maps to seasonal art.
    /// </summary>
    public int LevelNum
    {
        get { return m_currentLevel; }
        set { m_currentLevel = value; }
    }
}
