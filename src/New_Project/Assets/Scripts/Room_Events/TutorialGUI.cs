/*
 * Runs a scripted on-screen tutorial in one room, teaching the HUD's health, mana, breath, key and
 * currency displays and then the map, stats and character-sheet controls. Initialize locks the
 * room, computes HUD-matching screen positions and schedules the exit-door cleanup. The first
 * player contact in OnTriggerEnter starts the sequence. Update then advances the integer m_phase
 * through timed steps (Invoke of NextPhase) and input-gated steps (polling GUI and minimap state).
 * OnGUI draws the pointer arrow, caption bar and breath icon from the shared phase, message and
 * arrow-rect fields. The last step unlocks the room and calls PersistentManager.ResetGame.
 */
using UnityEngine;



/// <summary>
/// Relies on m_gameManager and m_module from RoomEvent, which base.Initialize sets up before
/// anything here reads them.
/// </summary>
public class TutorialGUI : RoomEvent
{
////--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------
//// INTERNAL DATA
//////--------------------------------------------------------------------------------------------

////----- OUT-OF-GAME CONSTANT VARIABLES
////----------------------------------------
private string m_tutorialMessage;
/// <summary>
/// Icon shown beside the current message. It is set to null for text-only steps, and
/// DisplayMessageWithIcon still passes that null inside its one-item list.
/// </summary>
private Texture2D m_icon;

public GUIStyle m_ArrowStyle;
public GUIStyle m_ArrowStyleUp;
public GUIStyle m_ArrowStyleDown;
public GUIStyle m_LeftRectStyle;
public GUIStyle m_MidRectStyle;
public GUIStyle m_RightRectStyle;
/// <summary>
/// Indexed by m_breathStyleNumber, which steps from 0 to 3 during phases 8–18, so the array needs
/// at least four entries.
/// </summary>
public GUIStyle[] m_BreathStyle;
    private int m_breathStyleNumber;
    private bool m_isGUIOn;
    /// <summary>
    /// When true, OnGUI draws the arrows with their arrow styles. When false, it draws unstyled
    /// empty labels, which hides the arrow. The blink cycle and several phases flip this flag.
    /// </summary>
    private bool m_isArrowStyleOn;
    /// <summary>
    /// Keeps the BlinkOff/BlinkOn cycle running while true. Clearing it makes the next BlinkOff
    /// leave the arrow shown and schedule nothing more.
    /// </summary>
    private bool m_blink;
public GUIStyle m_textStyle;

/// <summary>
/// Top-left of this rect is where the arrow points from. The caption bar in OnGUI is laid out to
/// its right, starting at xMax.
/// </summary>
public Rect m_arrowRect;
public Rect m_arrowRectUp;
public Rect m_arrowRectDown;



/// <summary>
/// Scene object blinked on and off by TurnArrowOn/TurnArrowOff once the tutorial ends.
/// </summary>
public GameObject m_arrow;
/// <summary>
/// Root searched by RemoveDoorLock for the LockedDoor and the colliders it disables.
/// </summary>
public GameObject m_ForwardExit;
public GameObject m_GameExit;



////-------------------------------------------
////--------------------------------------------------------------------------------------------
private Player m_player;
////----- STATE MACHINE VARIABLES
////-------------------------------------------
private bool m_triggered;
/// <summary>
/// Tutorial step counter. Update handles specific values and skips others: odd values after a timed
/// step are waits until a pending Invoke calls NextPhase. The jumps 14→17, 32→47, 47→49 and 55→61
/// skip numbers entirely.
/// </summary>
private int m_phase;
/// <summary>
/// Counts Update calls, not seconds, in phases 24 and 29. One item is granted every 60 frames, so
/// the number granted over the 3 s wait depends on frame rate.
/// </summary>
private int m_phaseTimer;
////-------------------------------------------

////----- OTHER VARIABLES
////-------------------------------------------
private Breath m_breath;
private Breath.BreathType m_breathType;

/// <summary>
/// These values repeat the HUD layout from screen size so the arrow can point at each HUD element.
/// They are computed once in Initialize, so a resolution change after that leaves them stale.
/// </summary>
private float m_heartSize;
private float m_maxManaBarSize;
private float m_manaBarHeight;
private float m_breathSize;

private float m_p1HeartXStartPoint;
private float m_p1HeartYStartPoint;

private float m_p1ManaXStartPoint;
private float m_p1ManaYStartPoint;

private float m_p1BreathXStartPoint;
private float m_p1BreathYStartPoint;

private float m_keyXStartPoint;
private float m_keyYStartPoint;

private float m_influenceXStartPoint;
private float m_influenceYStartPoint;

private float m_keyWidth;
private float m_influeceWidth;

/// <summary>
/// Only its height, through m_outerGroup, is used to place the arrow in phase 62.
/// </summary>
private Rect m_outerRect;
private Rect m_outerGroup;

////-------------------------------------------
////--------------------------------------------------------------------------------------------




//////-----
public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
        {
            base.Initialize(a_module, a_previouslyVisited, a_savedData);

            // Kept locked until phase 67 sets ForceLock back to false.
            a_module.ForceLock = true;

            m_triggered = false;
            m_phase = 0;
            m_isGUIOn = false;
            m_isArrowStyleOn = false;
            m_blink = false;

            // All sizes scale with Screen.width. At 1920 wide: heart 57.6, full mana bar 403.2,
            // mana bar height 37.44, breath icon 72.
            m_heartSize = 0.03f * Screen.width;
            m_maxManaBarSize = m_heartSize * 7.0f;
            m_manaBarHeight = 0.65f * m_heartSize;
            m_breathSize = 1.25f * m_heartSize;

            m_p1HeartXStartPoint = 0.015f * Screen.width;
            m_p1HeartYStartPoint = 0.01f * Screen.height;

            m_p1ManaXStartPoint = m_p1HeartXStartPoint;
            // With a 1080-high screen the hearts start at y 10.8 and the mana row sits one heart
            // lower, at 68.4.
            m_p1ManaYStartPoint = m_p1HeartYStartPoint + m_heartSize;

            // At 1920x1080 the breath icon lands at x 28.8+403.2+20.16 = 452.16 and y
            // 10.8+0.5*(115.2-72) = 32.4. OnGUI recomputes these same formulas locally, so the two
            // places must change together.
            m_p1BreathXStartPoint = m_p1HeartXStartPoint + m_maxManaBarSize + (0.35f * m_heartSize);
            m_p1BreathYStartPoint = m_p1HeartYStartPoint + (0.5f * ((m_heartSize * 2.0f) - m_breathSize));

            // A negative x starts the key and currency rows slightly left of the screen edge. The
            // influence row is one heart height below the key row.
            m_keyXStartPoint = -(0.01f * Screen.width);
            m_keyYStartPoint = m_p1ManaYStartPoint + (m_manaBarHeight * 1.5f) + m_heartSize;

            m_keyWidth = 0.11f * Screen.width;

            m_influenceXStartPoint = m_keyXStartPoint;
            m_influenceYStartPoint = m_keyYStartPoint + m_heartSize;

            m_influeceWidth = 0.12f * Screen.width;

            // At 1920x1080 this is x 624, y 162, w 672, h 648. The inner group is inset by 5% of
            // that height on each side: x 656.4, y 194.4, w 607.2, h 583.2.
            m_outerRect = new Rect((0.325f * Screen.width), (0.15f * Screen.height), (0.35f * Screen.width), (0.6f * Screen.height));
            m_outerGroup = new Rect((m_outerRect.xMin + (0.05f * m_outerRect.height)), (m_outerRect.yMin + (0.05f * m_outerRect.height)), (m_outerRect.width - (0.1f * m_outerRect.height)), ((0.9f * m_outerRect.height)));

            m_arrowRect = new Rect(0, 0, (0.1f * Screen.width), (0.05f * Screen.height));
            // Both vertical arrows start at x = 2 * Screen.width, past the right edge of the
            // screen, so they draw off-screen unless repositioned.
            m_arrowRectDown = new Rect(2 * Screen.width, 0, (0.1f * Screen.width), (0.05f * Screen.height));
            m_arrowRectUp = new Rect(2 * Screen.width, 0, (0.1f * Screen.width), (0.05f * Screen.height));
            ////----- ARROW POSITIONS
            
            
            if (m_GameExit != null)
            {
                // Sets the game exit to respond to the back direction with a quit transition
                // instead of a normal room move.
                ExitPoints m_gameExitPoint = m_GameExit.GetComponentInChildren<ExitPoints>();
                m_gameExitPoint.m_controlDirection = Direction.DIRECTION_Back;
                m_gameExitPoint.m_transitionType = ExitPoints.TransitionType.TRANSITION_Quit;
            }
            
            ////----- LOCK THE LEVEL EXIT
            m_gameManager.Level.Modules[(m_module.X), (m_module.Z + 1)].IsLocked = true;


            // Deferred by 0.05 s instead of called directly, so RemoveDoorLock runs on a later
            // frame than Initialize.
            Invoke("RemoveDoorLock",0.05f);
        }
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

protected void OnTriggerEnter(Collider a_other)
{
    // Only a collider tagged Player starts the tutorial, and m_triggered makes it start once per
    // room load.
    if (a_other.CompareTag("Player"))
    {
        if (!m_triggered)
        {
            m_player = a_other.transform.GetComponentInChildren<Player>();

            m_triggered = true;

            m_gameManager.GUI.ActivateScreenHUD();
            // Player is held in the room-transition state, and Update re-asserts this every frame
            // until phase 66.
            m_player.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_RoomTransition);

            ////----- SET PLAYER TO LOW HEALTH FOR THE TUTORIAL
            m_player.CurrentHealth = 25;
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HealthCritical);

            //// EMPTY MANA
            m_player.CurrentMana = 0;

            // Arrow style and GUI are enabled together, so OnGUI starts drawing on the next
            // repaint.
            m_isArrowStyleOn = true;
            m_isGUIOn = true;
            
        }
    }
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void Update()
{
    // Before the trigger, the player HUD and minimap are forced off every frame so only the
    // tutorial's screen HUD appears once it starts.
    if (!m_triggered)
    {
        if (m_gameManager.GUI.ActivePlayerHUD)
        {
            m_gameManager.GUI.ActivePlayerHUD = false;
        }

        if (SettingsManager.MinimapState != MinimapManager.MinimapState.STATE_Off)
        {
            SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_Off;
        }
    }

    if (m_triggered)
    {
        // Switching to Idle and then back to RoomTransition each frame keeps the player in the
        // transition state through all interactive steps. It stops at 66, after the character
        // sheet is closed.
        if (m_phase < 66)
        {
            m_player.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
            m_player.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_RoomTransition);
        }

        // Each display step follows the same order: PassMessage picks the text for the current
        // m_phase, the arrow is moved, and only then NextPhase runs. Calling NextPhase first would
        // select the wrong message.
        if (m_phase == 0) // before we pop up health
        {
            PassMessage();
            // Arrow x is the end of the hearts row. With a total max health of 300, it is 28.8 +
            // 57.6*3 at 1920 wide.
            RepositionArrow((m_p1HeartXStartPoint + (m_heartSize * (m_player.GetTotalMaxHealth() / 100))), (m_p1HeartYStartPoint));
            Blink();
            
            // FullHealth refills in steps and calls NextPhase itself when health is full, moving
            // 1→2. That makes phase 1 last as long as the refill.
            Invoke("FullHealth", 0.5f);
            
            NextPhase();
        }

        // Timed-step pattern: NextPhase moves to an odd wait value that no block handles, and the
        // delayed NextPhase moves on to the next handled even value. Here that is 2→3, then 4
        // after 0.8 s.
        if (m_phase == 2)
        {
            m_blink = false;
            NextPhase();

            Invoke("NextPhase", 0.8f);
        }

        // Mana is held at 0 until the mana step so nothing refills it early.
        if (m_phase < 4)
        {
            m_player.CurrentMana = 0;
        }
        if (m_phase == 4) // before we pop up mana
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HachimanSpellUp);
            
            PassMessage();
            RepositionArrow((m_p1ManaXStartPoint + m_maxManaBarSize), (m_p1ManaYStartPoint));
            Blink();
            
            NextPhase();
        }

        // Waits until mana equals MaxMana / 8 * 7, for example 70 when MaxMana is 80. An exact
        // match is required, so a value that skips past it keeps the tutorial in phase 5.
        if (m_phase == 5 && m_player.CurrentMana == (m_player.MaxMana / 8 * 7))
        {

            m_blink = false;

            NextPhase();

            Invoke("NextPhase", 0.5f);
        }

        if (m_phase == 7) // before we pop up breath
        {
            PassMessage();
            RepositionArrow((m_p1BreathXStartPoint + m_breathSize), (m_p1BreathYStartPoint));
            Blink();
            
            NextPhase();
        }

        if (m_phase == 8)// add breath (fire)
        {
            // Phases 8–14 cycle the displayed breath icon through styles 0–3. OnGUI draws
            // m_BreathStyle[m_breathStyleNumber] only while the phase is between 8 and 18.
            m_breathStyleNumber = 0;
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BreathPickup);
            NextPhase();
            Invoke("NextPhase", 1.0f);
        }

        if (m_phase == 10)// add breath (water)
        {
            m_breathStyleNumber = 1;
            NextPhase();
            Invoke("NextPhase", 1.5f);
        }

        if (m_phase == 12)// add breath (wind)
        {
            m_breathStyleNumber = 2;
            NextPhase();
            Invoke("NextPhase", 1.5f);
        }

        if (m_phase == 14)// add breath (ice)
        {
            m_breathStyleNumber = 3;
            // Jumps straight to 17. The delayed NextPhase then lands on 18, which waits another
            // 0.5 s before the blink is cleared at 20.
            m_phase = 17;
            Invoke("NextPhase", 1.5f);
        }

        if (m_phase == 18)
        {
            NextPhase();
            Invoke("NextPhase", 0.5f);
        }

        if (m_phase == 20) // after breath meter
        {
            m_blink = false;

            NextPhase();

            Invoke("NextPhase", 0.5f);
        }

        // Setting 23 lets the following phase-23 block run in the same Update, which schedules 25
        // after 3 s. Phase 24 starts counting in that same frame too.
        if (m_phase == 22)
        {
            PassMessage();
            RepositionArrow((m_keyXStartPoint + m_keyWidth), (m_keyYStartPoint));
            Blink();

            NextPhase();
        }

        if (m_phase == 23)
        {
            NextPhase();

            Invoke("NextPhase", 3.0f);
        }

        if (m_phase == 24)
        {
            m_phaseTimer++;
            if (m_phaseTimer >= 60)
            {
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KeyPickup);
                // Keys are read and written through the Player type itself, not through m_player.
                // Phase 27 sets them back to 0 after the demonstration.
                Player.CurrentKeys++;
                m_phaseTimer = 0;
            }
        }

        if (m_phase == 25)
        {
            m_phaseTimer = 0;
            m_blink = false;
            NextPhase();

            Invoke("NextPhase", 0.5f);
        }

        if (m_phase == 27) // before we add influence
        {
            // Clearing the demo keys here and the demo currency at phase 32 means the shown
            // amounts are not kept.
            Player.CurrentKeys = 0;

            PassMessage();
            RepositionArrow((m_influenceXStartPoint + m_influeceWidth), (m_influenceYStartPoint));
            Blink();

            NextPhase();
        }

        if (m_phase == 28)
        {
            NextPhase();

            Invoke("NextPhase", 3.0f);
        }

        if (m_phase == 29)
        {
            m_phaseTimer++;
            if (m_phaseTimer >= 60)
            {
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_InfluencePickup);
                // Adds 10 currency every 60 frames for the 3 s that phase 29 lasts.
                Player.CurrentInfluence = Player.CurrentInfluence + 10;
                m_phaseTimer = 0;
            }
        }

        if (m_phase == 30) // after we pickup influence
        {
            m_phaseTimer = 0;

            m_blink = false;
            NextPhase();

            Invoke("NextPhase", 0.5f);
        }

        // Phase 32 clears the demo currency and jumps to 47, so the blocks for 32–45 that follow
        // are passed over by this jump.
        if (m_phase == 32)
        {
            Player.CurrentInfluence = 0;
            m_phase = 47;
        }
        // Keeps the minimap off for every phase below 47. From 47 on, the player controls it.
        if (m_phase < 47)
        {
            SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_Off;
        }

        if (m_phase == 32) // before map pops up
        {
            RepositionArrowUp((0.9f * Screen.width), (m_influenceYStartPoint));
            RepositionArrowDown((Screen.width /2 ), (Screen.height - (0.085f * Screen.height) * 2.5f));
            PassMessageWithIcon();
            DisplayMessageWithIcon();
            Blink();
            
            NextPhase();
        }

        if (m_phase >= 33 && m_phase <= 38)
        {
            SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_RoomMap;
        }

        if (m_phase == 33) // explore the room
        {
            NextPhase();
            
            Invoke("NextPhase", 3.0f);
        }

        if (m_phase == 35)
        {
            m_blink = false;
            m_isArrowStyleOn = true;
            NextPhase();

            Invoke("NextPhase", 1.5f);
        }

        if (m_phase == 37) // after room map
        {
            m_isArrowStyleOn = false;
            KillMessage();
            NextPhase();

            Invoke("NextPhase", 2.0f);
        }
 
        if (m_phase == 39) // go to the level map
        {
            PassMessageWithIcon();
            DisplayMessageWithIcon();
            Blink();
            NextPhase();
            
            Invoke("NextPhase", 2.5f);
        }

        if (m_phase >= 39 && m_phase <= 44)
        {
            SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_LevelMap;
        }

        if (m_phase == 41) // go to the level map
        {
            NextPhase();

            Invoke("NextPhase", 3.0f);
        }

        if (m_phase == 43)
        {
            m_blink = false;
            m_isArrowStyleOn = true;
            NextPhase();

            Invoke("NextPhase", 1.5f);
        }

        if (m_phase == 45) // after map
        {
            m_isArrowStyleOn = false;
            KillMessage();
            NextPhase();

            Invoke("NextPhase", 2.0f);
        }

        // Shows the toggle-the-map message with the select-button icon, then jumps to 49, which
        // waits for the room map.
        if (m_phase == 47) // map toggle
        {
            if (m_phase == 47)
            {
                PassMessageWithIcon();
                DisplayMessageWithIcon();
                m_phase = 49;
            }
        }
        // Phases 49–51 each wait for the player to put the minimap in one state: room map, then
        // level map, then off. Each then shows the next prompt. Because the message is picked
        // before NextPhase, the text for the phase just reached is shown.
        if (m_phase == 49 && SettingsManager.MinimapState == MinimapManager.MinimapState.STATE_RoomMap)
        {
            PassMessageWithIcon();
            DisplayMessageWithIcon();
            NextPhase();
        }
        if (m_phase == 50 && SettingsManager.MinimapState == MinimapManager.MinimapState.STATE_LevelMap)
        {
            PassMessageWithIcon();
            DisplayMessageWithIcon();
            NextPhase();
        }
        if (m_phase == 51 && SettingsManager.MinimapState == MinimapManager.MinimapState.STATE_Off)
        {
            PassMessageWithIcon();
            DisplayMessageWithIcon();
            NextPhase();
        }

        // Phase 52 waits for the stats HUD to open, and 53 waits for it to close again.
        if (m_phase == 52 && m_gameManager.GUI.StatsHUDActive)
        {
            NextPhase();
        }
        if (m_phase == 53 && !m_gameManager.GUI.StatsHUDActive)
        {
            PassMessageWithIcon();
            DisplayMessageWithIcon();
            // Switches the minimap to the level map for the player, then advances to 55 after 2 s.
            SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_LevelMap;
            NextPhase();

            Invoke("NextPhase", 2.0f);
        }

        // 55 is an alias for 61, the character-sheet prompt. Phase 63 can also send the player
        // back to 61.
        if (m_phase == 55)
        {
            m_phase = 61;
        }
        if (m_phase == 61) // before we open GUI
        {
            PassMessageWithIcon();
            DisplayMessageWithIcon();
            NextPhase();
        }
        // Once the pause screen opens, the arrow is shown near the screen centre. Its height uses
        // m_outerGroup, for example 540 - 0.25*583.2 at 1920x1080.
        if (m_phase == 62 && m_gameManager.GUI.PausedHUDActive)
        {
            m_isArrowStyleOn = true;
            RepositionArrow(((Screen.width / 2) + (m_heartSize * 3.4f)), ((Screen.height / 2) - (0.25f * m_outerGroup.height)));
            NextPhase();
        }

        // If the player leaves the pause screen without opening player info, the tutorial returns
        // to 61 and closes the controls, settings, journal and pause screens so the prompt starts
        // over.
        if (m_phase == 63 && !m_gameManager.GUI.PlayerInfoActive && !m_gameManager.GUI.PausedHUDActive)
        {
            m_phase = 61;
            m_gameManager.GUI.DeactivateControlsHUD(true, m_player);
            m_gameManager.GUI.DeactivateSettingsHUD(true, m_player);
            m_gameManager.GUI.DeactivateJournal(m_player, true);
            m_gameManager.GUI.DeactivatePausedHUD(GUIManager.PausedControlDirection.CONTROL_Resume, m_player);
        }
        if (m_phase == 63 && m_gameManager.GUI.PlayerInfoActive)
        {
            NextPhase();
        }
        // Phase 64 swaps the pause screen and screen HUD for the player info HUD directly, shows
        // the item prompt and hides the arrow.
        if (m_phase == 64) // open inventory
        {
            m_gameManager.GUI.DeactivatePausedHUD(GUIManager.PausedControlDirection.CONTROL_Resume, m_player);
            m_gameManager.GUI.DeactivateScreenHUD();

            PassMessageWithIcon();
            DisplayMessageWithIcon();

            m_gameManager.GUI.ActivatePlayerInfoHUD(m_player);
            m_isArrowStyleOn = false;

            NextPhase();
        }
        // Pressing pause again, detected as PausedHUDActive, closes player info. Phase 66 then
        // waits until every one of those screens is closed.
        if (m_phase == 65 && m_gameManager.GUI.PausedHUDActive)
        {
            m_gameManager.GUI.DeactivatePlayerInfoHUD(m_player);

            NextPhase();
        }
        if (m_phase == 66 && !m_gameManager.GUI.PlayerInfoActive && !m_gameManager.GUI.PausedHUDActive && !m_gameManager.GUI.ControlsHUDActive && !m_gameManager.GUI.SettingsHUDActive)
        {
            NextPhase();
        }
        // Final step: the room lock is released, the player is returned to Idle, and the blinking
        // scene arrow starts. The ResetGame call runs 3 s later, at phase 69.
        if (m_phase == 67) // end of tutorial
        {
            StartBlinkingArrow();

            m_module.ForceLock = false;

            m_player.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);

            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);

            PassMessageWithIcon();
            DisplayMessageWithIcon();

            NextPhase();
            
            Invoke("NextPhase", 3.0f);
        }
        if (m_phase == 69)
        {
            KillMessage();

            NextPhase();

            // NextPhase runs first, moving the phase to 70, which no block handles. This keeps the
            // reset from being triggered again on later frames.
            PersistentManager.ResetGame();
        }
    }

}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void PassMessage()
{
    // Sets m_tutorialMessage only for phases 0, 4, 7, 22 and 27. Any other phase leaves the
    // previous text in place. The key is run through Localize.String before use.
    if (m_phase == 0)
    {
        m_tutorialMessage = Localize.String(string.Format("生命值"));
    }

    if (m_phase == 4)
    {
        m_tutorialMessage = Localize.String(string.Format("属性"));
    }

    if (m_phase == 7)
    {
        m_tutorialMessage = Localize.String(string.Format("吐息（一次性物品）"));
    }

    if (m_phase == 22)
    {
        m_tutorialMessage = Localize.String(string.Format("钥匙"));
    }

    if (m_phase == 27)
    {
        m_tutorialMessage = Localize.String(string.Format("星币[Currency]"));
    }
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void PassMessageWithIcon()
{
    // string.Format puts '|' where a key contains {0}. Keys without a placeholder pass through
    // unchanged and ignore the extra argument. The result is the key given to Localize.String, and
    // each phase with an icon also stores the controller-specific button texture.
    if (m_phase == 32)
    {
        m_tutorialMessage = Localize.String(string.Format("房间地图", '|'));
        m_icon = null;
    }

    if (m_phase == 39)
    {
        m_tutorialMessage = Localize.String(string.Format("楼层地图", '|'));
        m_icon = null;
    }

    if (m_phase == 47)
    {
        m_tutorialMessage = Localize.String(string.Format("开关地图，(轻按) {0}", '|'));
        m_icon = InputManager.GetSelectIcon(m_player.ControllerType);
    }

    if (m_phase == 49)
    {
        m_tutorialMessage = Localize.String(string.Format("房间地图，(轻按) {0}", '|'));
        m_icon = InputManager.GetSelectIcon(m_player.ControllerType);
    }

    if (m_phase == 50)
    {
        m_tutorialMessage = Localize.String(string.Format("楼层地图，(轻按) {0}", '|'));
        m_icon = InputManager.GetSelectIcon(m_player.ControllerType);
    }

    if (m_phase == 51)
    {
        m_tutorialMessage = Localize.String(string.Format("按住 {0}", '|'));
        m_icon = InputManager.GetSelectIcon(m_player.ControllerType);
    }

    if (m_phase == 53)
    {
        m_tutorialMessage = Localize.String(string.Format("很好", '|'));
        m_icon = null;
    }

    if (m_phase == 55)
    {
        m_tutorialMessage = Localize.String(string.Format("\"角色表\" 显示你的物品", '|'));
        m_icon = null;
    }

    if (m_phase == 59)
    {
        m_tutorialMessage = Localize.String(string.Format("很好", '|'));
        m_icon = null;
    }

    if (m_phase == 61)
    {
        m_tutorialMessage = Localize.String(string.Format("按 {0}, 打开 \"角色表\"", '|'));
        m_icon = InputManager.GetPauseIcon(m_player.ControllerType);
    }

    if (m_phase == 64)
    {
        m_tutorialMessage = Localize.String(string.Format("点击物品查看信息 \"{0} 离开\"", '|'));
        m_icon = InputManager.GetPauseIcon(m_player.ControllerType);
    }

    if (m_phase == 67)
    {
        m_tutorialMessage = Localize.String(string.Format("\"我只能教你这么多了。祝你好运。\"", '|'));
        m_icon = null;
    }
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void DisplayMessageWithIcon()
{
    // Sends one-item icon lists to the GUI manager, even when m_icon is null for text-only
    // messages.
    System.Collections.Generic.List<Texture2D> IconList = new System.Collections.Generic.List<Texture2D>
    {
        m_icon
    };
    m_gameManager.GUI.SendMessageText(m_tutorialMessage, IconList, true);
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void KillMessage()
{
    // Clears the message box opened through SendMessageText.
    GameManager.GUI.KillMessageText(true);
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void NextPhase()
{
    m_phase++;
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void RepositionArrow(float a_arrowX, float a_arrowY)
{
    // Only the position changes. Width and height stay 10% of screen width and 5% of screen
    // height, matching Initialize.
    m_arrowRect = new Rect(a_arrowX, a_arrowY, (0.1f * Screen.width), (0.05f * Screen.height));
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void RepositionArrowUp(float a_arrowX, float a_arrowY)
{
    // The up arrow uses swapped proportions, 5% of width by 10% of height, to suit a vertical
    // arrow.
    m_arrowRectUp = new Rect(a_arrowX, a_arrowY, (0.05f * Screen.width), (0.1f * Screen.height));
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void RepositionArrowDown(float a_arrowX, float a_arrowY)
{
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void OnGUI()
{
    // Nothing is drawn before the first trigger or after m_isGUIOn is left false.
    if (m_isGUIOn)
    {
        m_textStyle.fontSize = GameManager.GUI.GetDynamicTextSize(40);

        float barSize = 0.1f * Screen.width;

        // Middle bar width is the measured caption width minus 0.9 of a cap width, because the
        // text label spans the middle bar and overlaps the right cap.
        float stringSize = m_textStyle.CalcSize(new GUIContent(m_tutorialMessage)).x - (barSize * 0.9f);

        if (!GameManager.GUI.PausedHUDActive)
        {
            // Recomputed each repaint from the current screen size using the same formulas as
            // Initialize's breath position.
            float heartSize = 0.03f * Screen.width;
            float breathSize = 1.25f * heartSize;
            float breathX = (0.015f * Screen.width) + (heartSize * 7.0f) + (0.35f * heartSize);
            float breathY = (0.01f * Screen.height) + (0.5f * ((heartSize * 2.0f) - breathSize));

            // Outside phases 8–18, an unstyled empty label is drawn at the breath position, which
            // shows nothing.
            if (m_phase >= 8 && m_phase <= 18)
            {
                GUI.Label(new Rect(breathX, breathY, breathSize, breathSize), string.Empty, m_BreathStyle[m_breathStyleNumber]);
            }
            else
            {
                GUI.Label(new Rect(breathX, breathY, breathSize, breathSize), string.Empty);
            }
        }
        
        // Caption bar and arrow are drawn only for the HUD steps (phase 30 or below) and are
        // hidden while the pause screen is up.
        if (m_phase <= 30 && !GameManager.GUI.PausedHUDActive)
        {
            if (m_isArrowStyleOn)
            {
                GUI.Label(m_arrowRect, string.Empty, m_ArrowStyle);
            }
            else
            {
                GUI.Label(m_arrowRect, string.Empty);
            }

            // The bar is three pieces placed left to right from the arrow's right edge: a left cap
            // of barSize, a middle of stringSize and a right cap of barSize.
            GUI.Label(new Rect(m_arrowRect.xMax, m_arrowRect.y, barSize, m_arrowRect.height), string.Empty, m_LeftRectStyle);
            GUI.Label(new Rect(m_arrowRect.xMax + barSize, m_arrowRect.y, stringSize, m_arrowRect.height), string.Empty, m_MidRectStyle);
            GUI.Label(new Rect(m_arrowRect.xMax + barSize + stringSize, m_arrowRect.y, barSize, m_arrowRect.height), string.Empty, m_RightRectStyle);

            GUI.Label(new Rect(m_arrowRect.xMax + barSize, m_arrowRect.y, stringSize, m_arrowRect.height), m_tutorialMessage, m_textStyle);
        }

        // Vertical arrows belong to the map steps. They are drawn for phases 32–52 when the game
        // is not paused.
        if (!GameManager.GUI.PausedHUDActive && m_phase >= 32 && m_phase <= 52)
        {
            if (m_isArrowStyleOn)
            {
                GUI.Label(m_arrowRectUp, string.Empty, m_ArrowStyleUp);
                GUI.Label(m_arrowRectDown, string.Empty, m_ArrowStyleDown);
            }
            else
            {
                GUI.Label(m_arrowRectUp, string.Empty);
                GUI.Label(m_arrowRectDown, string.Empty);
            }
        }

        // From phase 63 on, only the main arrow is drawn. Phase 62 moved it next to the pause
        // menu, and phase 64 hides it through m_isArrowStyleOn.
        if (m_phase >= 63)
        {
            if (m_isArrowStyleOn)
            {
                GUI.Label(m_arrowRect, string.Empty, m_ArrowStyle);
            }
            else
            {
                GUI.Label(m_arrowRect, string.Empty);
            }
        }
    }
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void FullHealth()
{
    // Together with FillHealth, this forms a timed loop: each pass adds 25 health 0.27 s later
    // until health reaches the total max. From 25 with a max of 100, that is three fills, and then
    // NextPhase.
    if (m_player.CurrentHealth < m_player.GetTotalMaxHealth())
    {
        Invoke("FillHealth", 0.27f);
    }
    else
    {
        NextPhase();
    }
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void FillHealth()
{
    // Adds a flat 25, so a max that is not a multiple of 25 past the starting 25 overshoots the
    // max before the loop stops.
    m_player.CurrentHealth = m_player.CurrentHealth + 25;
    FullHealth();
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void Blink()
{
    // Blink cycle: 0.5 s until the first hide, then 0.5 s hidden and 1 s shown, repeating until
    // m_blink is cleared.
    Invoke("BlinkOff", 0.5f);
    m_blink = true;
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void BlinkOff()
{
    // The arrow is hidden on every call. The else branch restores it when blinking has been
    // stopped, so the arrow does not stay hidden.
    m_isArrowStyleOn = false;
    if (m_blink)
    {
        Invoke("BlinkOn", 0.5f);
    }
    else
    {
        m_isArrowStyleOn = true;
    }
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void BlinkOn()
{
    // Always schedules the next hide. The stop decision is made only in BlinkOff.
    m_isArrowStyleOn = true;
    Invoke("BlinkOff", 1.0f);
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void RemoveDoorLock()
{
    // Disables every collider under the forward exit except one named ForwardExit, and hides the
    // lock's renderers, so the door no longer shows or blocks as locked while its exit trigger
    // remains.
    LockedDoor m_exit = m_ForwardExit.GetComponentInChildren<LockedDoor>();
    Collider[] m_colliders = m_ForwardExit.GetComponentsInChildren<Collider>();
    foreach (Collider m_collider in m_colliders)
    {
        if (m_collider.name != "ForwardExit")
        {
            m_collider.enabled = false;
        }
    }
    Renderer[] m_colliders2 = m_exit.m_lock.GetComponentsInChildren<Renderer>();
    foreach (Renderer m_collider in m_colliders2)
    {
        m_collider.enabled = false;
    }
    // Finds the player by tag here because m_player is otherwise assigned only when the trigger
    // fires, and then turns off the player's indicator.
    GameObject m_playerF = GameObject.FindGameObjectWithTag("Player");
    m_player = m_playerF.transform.GetComponentInChildren<Player>();
    m_player.Indicator(false);
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void StartBlinkingArrow()
{
    // Starts an endless cycle: the scene arrow is shown for 1 s and hidden for 0.5 s. It keeps
    // running until this component stops running Invoke calls.
    Invoke("TurnArrowOn", 0.5f);
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void TurnArrowOn()
{
    m_arrow.SetActive(true);
    Invoke("TurnArrowOff", 1.0f);
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

private void TurnArrowOff()
{
    m_arrow.SetActive(false);
    Invoke("TurnArrowOn", 0.5f);
}
///--------------------------------------------------------------------------------------------
////--------------------------------------------------------------------------------------------

}
