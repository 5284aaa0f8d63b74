/*
 * Runs the title menus as a state machine: Update reads input and OnGUI draws for whichever of the
 * pre-title, title, character-select or options screens m_currentScreen holds, while coroutines
 * dissolve the logo in or out between screens. Start launches InitializeCharacterSelect, which
 * spawns two display copies of every playable character over several frames, blacks out locked
 * ones and, on its first run only, fades the camera in; the fade callback starts the intro
 * animation. ChangeTitleScreen resets all cursor, selection and input-delay state before each
 * switch. Every menu ignores input for 0.25 s after each handled press so a held key acts once.
 * Character select finally writes player count, character indices and input devices to the
 * GameManager and asks it for a new game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Needs a scene object tagged "GameManager" with a GameManager component, a logo with a child path
/// "ASTRAL_Swirls/GlowContainer", and inspector arrays of icons holding at least TOTAL_CHARACTERS
/// entries (two for the selector icons), because every lookup below indexes them without bounds
/// checks.
/// </summary>
public class TitleScreen : MonoBehaviour
{
    /// <summary>
    /// Update and OnGUI switch on these values; SCREEN_None holds from Start until the game
    /// manager's loading icon is hidden, and SCREEN_PreTitle doubles as the "logo animating, no
    /// menu" state while either dissolve coroutine runs.
    /// </summary>
    public enum TitleScreens : int
    {
        SCREEN_None = 0,
        SCREEN_PreTitle,
        SCREEN_Title,
        SCREEN_CharacterSelect,
        SCREEN_Options,
        SCREEN_Max,
    };

    /// <summary>
    /// The order of Back through Delete is the on-screen order, because up and down in
    /// CheckOptionsInput step the enum by one and wrap between Back and Delete. The text after
    /// "OPTION_" must match the tooltip strings in DrawOptionsGUI, since mouse hover maps tooltips
    /// back through Enum.Parse.
    /// </summary>
    public enum OptionsSelection : int
    {
        OPTION_None = 0,
        OPTION_Back,
        OPTION_Journal,
        OPTION_Settings,
        OPTION_Controls,
        OPTION_Credits,
        OPTION_Delete,
        OPTION_Max,
    };

    /// <summary>
    /// Left picks Decline and right picks Confirm; the text after "DELETE_" must match the dialog's
    /// button tooltips so mouse hover can be parsed back to a value.
    /// </summary>
    public enum DeleteConfirmation : int
    {
        DELETE_Confirm,
        DELETE_Decline,
    };

    /// <summary>
    /// Sizes TITLE_STRINGS and bounds the wrap-around in CheckTitleInput; the hard-coded cases 0 to
    /// 3 in both title switches follow the array order.
    /// </summary>
    private const int TOTAL_TITLE_OPTIONS = 4;
    /// <summary>
    /// Sizes the model and selection arrays; the navigation table in CheckCharacterSelectInput, the
    /// icon layout in CharacterSelect and PlayerSelection all hard-code indices 0 to 6, so changing
    /// this count means changing those switches as well.
    /// </summary>
    private const int TOTAL_CHARACTERS = 7;
    /// <summary>
    /// After a handled press the matching "accepting" flag goes false and a timer adds
    /// Time.deltaTime each frame until it reaches this value; at 60 frames per second that is about
    /// 15 frames of ignored input.
    /// </summary>
    private const float TIME_TILL_RESET_INPUT_ACCEPT = 0.25f;

    // Pre-title screen
    private const float LOGO_DISSOLVE_SPEED = 0.36f;
    /// <summary>
    /// Its renderer's material carries the "_Color" tint set in Awake and the "_Dissolve" float
    /// both dissolve coroutines animate between 0 and 1.
    /// </summary>
    public GameObject m_logo;
    /// <summary>
    /// Multiplies the sine in Update, so it is the vertical amplitude of the logo bob in world
    /// units, despite the name.
    /// </summary>
    public float m_bounceSpeed;
    /// <summary>
    /// Multiplies the time fed to the sine, so it sets the bob frequency; a value of 2 gives a
    /// period of about 3.14 s.
    /// </summary>
    public float m_bounceTime;
    /// <summary>
    /// Captured in Start; only its y is used, as the centre of the bob, while x and z are read from
    /// the logo each frame.
    /// </summary>
    private Vector3 m_logoInitialPosition;


    // Title screen
    private readonly string[] TITLE_STRINGS = new string[TOTAL_TITLE_OPTIONS] 
    {
        Localize.String("开始游戏"),
        Localize.String("教 程"),
        Localize.String("选 项"),
        Localize.String("退出"),
    };

    /// <summary>
    /// Drawn twice in each character panel, once before and once after the aspect slot numbers.
    /// </summary>
    public Texture2D m_aspectIcon;
    /// <summary>
    /// Drawn to the left of whichever title option is highlighted, with a horizontal wobble.
    /// </summary>
    public Texture2D m_selectorIcon;
    /// <summary>
    /// Shared between the title buttons and the options panel backgrounds; each draw sets the
    /// background it needs, so no method may rely on a value left by another.
    /// </summary>
    public GUIStyle m_titleStyle;
    public GUIStyle m_textStyle;
    public GUIStyle m_selectorStyle;

    // Character select
    public Transform m_playerOneSpawnPoint;
    /// <summary>
    /// MovePlayerOneModelIn tweens a model here; the spawn point is where every unfocused
    /// player-one model waits, so only the focused model ever sits at this point.
    /// </summary>
    public Transform m_playerOneMoveToPoint;

    /// <summary>
    /// Parking spot for all seven player-two models when they are not focused.
    /// </summary>
    public Transform m_playerTwoSpawnPoint;
    /// <summary>
    /// Target of MovePlayerTwoModelIn for the focused player-two model.
    /// </summary>
    public Transform m_playerTwoMoveToPoint;

    /// <summary>
    /// Index i matches GameManager.AllPlayers[i], m_characterSelections[i] and the icon arrays; the
    /// objects are created by InitializeCharacterSelect, replaced when save data is deleted, and
    /// destroyed in OnDestroy.
    /// </summary>
    private GameObject[] m_playerOneModels;
    /// <summary>
    /// Same prefabs as player one, but rotated the other way and mirrored by a negative x scale.
    /// </summary>
    private GameObject[] m_playerTwoModels;

    /// <summary>
    /// Assigned in Start but replaced every draw by the game manager's character-select background.
    /// </summary>
    public Texture2D m_characterInfoBackground;
    public Texture2D m_characterInfoBorder;
    /// <summary>
    /// Unlocked and locked icons are paired per index into each CharacterSelect.
    /// </summary>
    public Texture2D[] m_characterUnlockedIcons;
    public Texture2D[] m_characterLockedIcons;
    /// <summary>
    /// Element 0 is player one's cursor, element 1 player two's.
    /// </summary>
    public Texture2D[] m_characterSelectorIcons;

    /// <summary>
    /// Built in Start; its background is swapped between the panel background and the aspect icon
    /// while drawing.
    /// </summary>
    private GUIStyle m_characterInfoStyle;
    private GUIStyle m_characterIconStyle;
    private GUIStyle m_characterSelectorStyle;

    /// <summary>
    /// Array of a struct type, so writes such as m_characterSelections[i].selected = true change
    /// the element in place; copying an element into a local and setting it there would not affect
    /// the array.
    /// </summary>
    private CharacterSelect[] m_characterSelections;
    /// <summary>
    /// Cursor position of player one, 0 to 6; it moves freely and does not mean a character is
    /// confirmed.
    /// </summary>
    private int m_playerOneCurrentSelection;
    private int m_playerTwoCurrentSelection;
    /// <summary>
    /// Device player one uses; set from the device that pressed Start Game, or keyboard for mouse
    /// clicks.
    /// </summary>
    private InputType m_playerOneInputType;
    /// <summary>
    /// Stays INPUT_Invalid until a second, different device joins.
    /// </summary>
    private InputType m_playerTwoInputType;
    /// <summary>
    /// True while the player is still moving a cursor; false after confirming, and for player two
    /// also before joining.
    /// </summary>
    private bool m_playerOneActive;
    private bool m_playerTwoActive;

    /// <summary>
    /// Per-player copies of the input lockout, so one player's press does not delay the other.
    /// </summary>
    private bool m_characterSelectAcceptingInputOne;
    private bool m_characterSelectAcceptingInputTwo;
    private float m_acceptingInputOneTimer;
    private float m_acceptingInputTwoTimer;

    /// <summary>
    /// Confirmed character index, or -1 for none; together with the active flag it tells
    /// "choosing", "confirmed" and (for player two) "not joined" apart.
    /// </summary>
    private int m_playerOneSelection;
    private int m_playerTwoSelection;
    /// <summary>
    /// Once true, CheckCharacterSelectInput returns at once; only InitializeCharacterSelect sets it
    /// back to false.
    /// </summary>
    private bool m_characterSelectFinished;

    // Options
    public Texture2D m_optionsBackgroundTexture;
    public Texture2D m_optionsBorderTexture;
    public Texture2D m_optionsSmallBorderTexture;
    /// <summary>
    /// When null, the credits option does nothing from either keyboard or mouse.
    /// </summary>
    public MovieTexture m_creditsMovie;
    /// <summary>
    /// Set back to OPTION_Back by Start and by every ChangeTitleScreen call.
    /// </summary>
    private OptionsSelection m_currentOptionSelection;

    /// <summary>
    /// Same 0.25 s lockout used for the title menu, applied to the options screen, the delete
    /// dialog and the credits.
    /// </summary>
    private bool m_acceptingOptionsInput;
    private float m_acceptingOptionsInputTimer;

    /// <summary>
    /// While true, CheckOptionsInput only watches for the credits to end and DrawOptionsGUI draws
    /// only the movie.
    /// </summary>
    private bool m_playingCredits;

    private DeleteConfirmation m_currentDeleteSelection;
    /// <summary>
    /// While true, options navigation is replaced by the two-button Decline/Confirm dialog.
    /// </summary>
    private bool m_onDeleteConfirmation;


    /// <summary>
    /// Found in Awake so Start and the coroutine it launches can use it.
    /// </summary>
    private GameManager m_gameManager;
    private TitleScreens m_currentScreen;
    /// <summary>
    /// Highlighted title row, 0 to TOTAL_TITLE_OPTIONS - 1, written by keys and by mouse hover.
    /// </summary>
    private int m_currentTitleSelection;
    private bool m_acceptingTitleInput;
    private float m_acceptingTitleInputTimer;

    /// <summary>
    /// Distinguishes the first model spawn, which also fades the camera in, from a rebuild after
    /// save deletion, which replaces existing models instead.
    /// </summary>
    private bool m_initializedCharacters;

    void Awake()
    {
        // FindGameObjectWithTag returns null when nothing has the tag, so a scene without it fails
        // here with a NullReferenceException.
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // Tints the logo with the title colour of the current boss, before the first frame is
        // drawn.
        m_logo.renderer.material.SetColor("_Color", BossTypeExtension.TitleColor(StoryManager.GetAstralBoss()));
    }

    void Start()
    {
        m_initializedCharacters = false;
        // Started by name; StartCoroutine runs the body up to its first yield immediately, so the
        // arrays and the first character's models exist before the next line runs.
        StartCoroutine("InitializeCharacterSelect");

        m_characterInfoStyle = new GUIStyle();
        m_characterInfoStyle.normal.background = m_characterInfoBackground;

        m_characterIconStyle = new GUIStyle();
        // Only an initial value; DrawCharacterSelectGUI sets each icon's background before drawing
        // it.
        m_characterIconStyle.normal.background = m_characterUnlockedIcons[0];

        m_characterSelectorStyle = new GUIStyle();
        m_characterSelectorStyle.normal.background = m_characterSelectorIcons[0];

        // Update stays in this state until the game manager's loading icon is hidden.
        m_currentScreen = TitleScreens.SCREEN_None;
        m_currentTitleSelection = 0;
        m_acceptingTitleInputTimer = 0;

        m_currentOptionSelection = OptionsSelection.OPTION_Back;

        // Taken here, after Awake, as the fixed centre of the bob in Update.
        m_logoInitialPosition = m_logo.transform.position;

        // The dialog also resets to Decline each time it opens.
        m_currentDeleteSelection = DeleteConfirmation.DELETE_Decline;
        m_onDeleteConfirmation = false;
    }

    /// <summary>
    /// Builds one pair of display models per character, one character per frame, and a
    /// CharacterSelect entry for each; on a rebuild it destroys the old pairs first.
    /// </summary>
    private IEnumerator InitializeCharacterSelect()
    {
        if (!m_initializedCharacters)
        {
            m_playerOneModels = new GameObject[TOTAL_CHARACTERS];
            m_playerTwoModels = new GameObject[TOTAL_CHARACTERS];
            m_characterSelections = new CharacterSelect[TOTAL_CHARACTERS];
        }
        else
        {
            // Rebuild path, reached after save data is deleted; old models go so the new ones
            // reflect the new lock state.
            for (int i = 0; i < TOTAL_CHARACTERS; ++i)
            {
                Destroy(m_playerOneModels[i]);
                Destroy(m_playerTwoModels[i]);
            }
        }

        // Each pass handles one character index and then yields, so seven characters take seven
        // frames.
        for (int i = 0; i < TOTAL_CHARACTERS; ++i)
        {
            if (!m_initializedCharacters)
            {
                // On the first run both copies appear 15 units from the camera along world forward
                // rather than at the spawn points, and are moved to the spawn points only after
                // the yield below; the 150 and 210 degree yaws face each other across 180.
                m_playerOneModels[i] = Instantiate(m_gameManager.AllPlayers[i], Camera.main.transform.position + Vector3.forward * 15.0f, Quaternion.Euler(new Vector3(0.0f, 150.0f, 0.0f))) as GameObject;
                m_playerTwoModels[i] = Instantiate(m_gameManager.AllPlayers[i], Camera.main.transform.position + Vector3.forward * 15.0f, Quaternion.Euler(new Vector3(0.0f, 210.0f, 0.0f))) as GameObject;
            }
            else
            {
                // On a rebuild they are placed at the spawn points straight away.
                m_playerOneModels[i] = Instantiate(m_gameManager.AllPlayers[i], m_playerOneSpawnPoint.position, Quaternion.Euler(new Vector3(0.0f, 150.0f, 0.0f))) as GameObject;
                m_playerTwoModels[i] = Instantiate(m_gameManager.AllPlayers[i], m_playerTwoSpawnPoint.position, Quaternion.Euler(new Vector3(0.0f, 210.0f, 0.0f))) as GameObject;
            }

            // Only player one's copy supplies the Player component that the CharacterSelect entry
            // reads names, texts and lock state from.
            Player player = m_playerOneModels[i].GetComponent<Player>();
            m_characterSelections[i] = new CharacterSelect(m_characterUnlockedIcons[i], m_characterLockedIcons[i], i, player);


            // Removing input and movement keeps the display models from reacting to players;
            // Unity's Destroy takes effect at the end of the frame, so these components still
            // exist until after the yield.
            Destroy(m_playerOneModels[i].GetComponent<InputManager>());
            Destroy(m_playerOneModels[i].GetComponent<Movement>());

            Destroy(m_playerTwoModels[i].GetComponent<InputManager>());
            Destroy(m_playerTwoModels[i].GetComponent<Movement>());

            // Negative x scale mirrors player two's copy, so both sides face the centre.
            m_playerTwoModels[i].transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);

            // Spreads the spawning over several frames; by the time execution resumes, the
            // deferred component removals have happened.
            yield return null;

            if (!m_initializedCharacters)
            {
                // First run only: the models created in front of the camera are now moved to their
                // parking spots.
                m_playerOneModels[i].transform.position = m_playerOneSpawnPoint.position;
                m_playerTwoModels[i].transform.position = m_playerTwoSpawnPoint.position;
            }

            // Set them as black if they're a locked character
            if (!PlayerUnlocked(player))
            {
                // Reading .material gives each renderer its own material copy, so blacking out a
                // locked model leaves the shared assets untouched; the extra colours are set only
                // when the shader has "_PrimaryColor".
                foreach (Renderer r in m_playerOneModels[i].transform.GetComponentsInChildren<Renderer>())
                {
                    r.material.SetColor("_Color", Color.black);

                    if (r.material.HasProperty("_PrimaryColor"))
                    {
                        r.material.SetColor("_PrimaryColor", Color.black);
                        r.material.SetColor("_SecondaryColor", Color.black);
                        r.material.SetColor("_OutlineColor", Color.black);
                        r.material.SetColor("_EmisColor", Color.black);
                    }
                }

                foreach (Renderer r in m_playerTwoModels[i].transform.GetComponentsInChildren<Renderer>())
                {
                    r.material.SetColor("_Color", Color.black);

                    if (r.material.HasProperty("_PrimaryColor"))
                    {
                        r.material.SetColor("_PrimaryColor", Color.black);
                        r.material.SetColor("_SecondaryColor", Color.black);
                        r.material.SetColor("_OutlineColor", Color.black);
                        r.material.SetColor("_EmisColor", Color.black);
                    }
                }
            }
        }

        // Only the first run fades in; the callback then starts the intro, so a rebuild from the
        // options screen does not replay it.
        if (!m_initializedCharacters)
        {
            Camera.main.GetComponent<Fade>().FadeIn(0.5f, AfterFadeIn, 0.0f, false);
        }

        // Cursors go back to index 0 because the models were just parked at the spawn points.
        m_playerOneCurrentSelection = 0;
        m_playerTwoCurrentSelection = 0;
        m_characterSelectFinished = false;
        // Set last, so the rebuild branch above is taken only once a whole first pass has
        // finished.
        m_initializedCharacters = true;
    }

    /// <summary>
    /// Given to Fade.FadeIn in InitializeCharacterSelect as its callback; starts the intro with the
    /// 1.4 s opening delay.
    /// </summary>
    void AfterFadeIn()
    {
        StartCoroutine("AnimateIntro", true);   
    }

    /// <summary>
    /// Raises the logo's "_Dissolve" from its current value to 1 at LOGO_DISSOLVE_SPEED per second
    /// (about 2.8 s from 0), lets Accept or Start skip to the end, waits 0.3 s and then shows the
    /// title menu. With a_fromStart false (returning from another screen) it also fades the glow
    /// tint toward grey.
    /// </summary>
    private IEnumerator AnimateIntro(bool a_fromStart)
    {
        m_currentScreen = TitleScreens.SCREEN_PreTitle;
        // Keeps the two dissolve coroutines from driving "_Dissolve" in opposite directions at
        // once.
        StopCoroutine("DissolveOutLogo");

        Material logoShader = m_logo.GetComponent<Renderer>().material;

        // Starts from the current value, so an interrupted dissolve-out resumes from where it
        // stopped rather than jumping.
        float dissolve = logoShader.GetFloat("_Dissolve");

        // Assumes the child path exists and holds at least one renderer, because element 0 is read
        // next.
        Renderer[] glowMaterials = m_logo.transform.FindChild("ASTRAL_Swirls/GlowContainer").GetComponentsInChildren<Renderer>();
        // The glow colour at the start is the origin of the lerp below.
        Color tint = glowMaterials[0].material.GetColor("_TintColor");

        if (a_fromStart)
        {
            // The first showing holds the logo for 1.4 s before dissolving; later showings start
            // on the next frame.
            yield return new WaitForSeconds(1.4f);
        }
        else
        {
            yield return null;
        }

        while (dissolve < 1.0f)
        {
            if (InputManager.PressingAcceptAny() || InputManager.PressingStartAny())
            {
                // Jumping to 1 makes MoveTowards keep it at 1, so the loop ends after this frame's
                // yield.
                dissolve = 1.0f;
            }

            // At 60 frames per second each step adds about 0.016 × 0.36 ≈ 0.006.
            dissolve = Mathf.MoveTowards(dissolve, 1.0f, Time.deltaTime * LOGO_DISSOLVE_SPEED);
            logoShader.SetFloat("_Dissolve", dissolve);

            if (!a_fromStart)
            {
                for (int i = 0; i < glowMaterials.Length; ++i)
                {
                    // Halfway through the dissolve (0.5) the glow is halfway between its start
                    // colour and grey.
                    glowMaterials[i].material.SetColor("_TintColor", Color.Lerp(tint, Color.grey, dissolve));
                }
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.3f);

        // The screen is PreTitle here, so ChangeTitleScreen takes the Title branch and simply
        // switches state.
        ChangeTitleScreen(TitleScreens.SCREEN_Title);
    }

    /// <summary>
    /// Reverses the logo dissolve at twice the intro speed (about 1.4 s from 1 to 0) while fading
    /// the glow to black, then waits 0.3 s and switches to a_nextScreen.
    /// </summary>
    private IEnumerator DissolveOutLogo(TitleScreens a_nextScreen)
    {
        // Using PreTitle during the dissolve keeps the logo bobbing while no menu is drawn and no
        // menu input is read.
        m_currentScreen = TitleScreens.SCREEN_PreTitle;
        StopCoroutine("AnimateIntro");

        // Ensures the title menu starts with its lockout when it is next shown.
        m_acceptingTitleInput = false;

        Material logoShader = m_logo.GetComponent<Renderer>().material;
        float dissolve = logoShader.GetFloat("_Dissolve");

        Renderer[] glowMaterials = m_logo.transform.FindChild("ASTRAL_Swirls/GlowContainer").GetComponentsInChildren<Renderer>();
        Color tint = glowMaterials[0].material.GetColor("_TintColor");

        while (dissolve > 0.0f)
        {
            dissolve = Mathf.MoveTowards(dissolve, 0.0f, Time.deltaTime * LOGO_DISSOLVE_SPEED * 2.0f);
            logoShader.SetFloat("_Dissolve", dissolve);

            for (int i = 0; i < glowMaterials.Length; ++i)
            {
                // The glow weight is 1 - dissolve, so it reaches full black exactly as the logo
                // disappears.
                glowMaterials[i].material.SetColor("_TintColor", Color.Lerp(tint, Color.black, 1.0f - dissolve));
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.3f);

        m_currentScreen = a_nextScreen;

        // Slides in player one's current model, which is index 0 after ChangeTitleScreen, once the
        // logo is gone.
        if (m_currentScreen == TitleScreens.SCREEN_CharacterSelect)
        {
            MovePlayerOneModelIn(m_playerOneCurrentSelection);
        }
    }

    void Update()
    {
        switch (m_currentScreen)
        {
            case TitleScreens.SCREEN_PreTitle:
                {
                    // Uses realtimeSinceStartup, so the bob ignores Time.timeScale; only y is
                    // replaced, around the position captured in Start.
                    m_logo.transform.position = new Vector3(m_logo.transform.position.x, m_logoInitialPosition.y + Mathf.Sin(Time.realtimeSinceStartup * m_bounceTime) * m_bounceSpeed, m_logo.transform.position.z);
                    break;
                }

            case TitleScreens.SCREEN_Title:
                {
                    m_logo.transform.position = new Vector3(m_logo.transform.position.x, m_logoInitialPosition.y + Mathf.Sin(Time.realtimeSinceStartup * m_bounceTime) * m_bounceSpeed, m_logo.transform.position.z);
                    // Title input is read only in this state, never while either dissolve runs.
                    CheckTitleInput();
                    break;
                }

            case TitleScreens.SCREEN_CharacterSelect:
                {
                    CheckCharacterSelectInput();
                    break;
                }

            case TitleScreens.SCREEN_Options:
                {
                    CheckOptionsInput();
                    break;
                }

            case TitleScreens.SCREEN_None:
                {
                    // Leaves SCREEN_None once loading is over; the intro animation itself is
                    // started later by the fade-in callback, so this state only bobs the logo
                    // until then.
                    if (!m_gameManager.GUI.ShowLoadingIcon)
                    {
                        m_currentScreen = TitleScreens.SCREEN_PreTitle;
                        // Forces the camera Fade's alpha to 1 at the moment the pre-title screen
                        // begins.
                        Camera.main.GetComponent<Fade>().AlphaLevel = 1.0f;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame for different events; the draw methods also
    /// handle mouse clicks and hover through GUI.Button and GUI.tooltip.
    /// </summary>
    void OnGUI()
    {
        switch (m_currentScreen)
        {
            case TitleScreens.SCREEN_PreTitle:
                {
                    break;
                }

            case TitleScreens.SCREEN_Title:
                {
                    DrawTitleGUI();
                    break;
                }

            case TitleScreens.SCREEN_CharacterSelect:
                {
                    DrawCharacterSelectGUI();
                    break;
                }

            case TitleScreens.SCREEN_Options:
                {
                    DrawOptionsGUI();
                    break;
                }
        }
    }

    /// <summary>
    /// Clears every cursor, selection, flag and timer for all screens, makes a_type player one's
    /// device, and then picks how to reach a_screen: PreTitle either replays the intro (from any
    /// screen other than Title) or just switches state (from Title, where the logo is already
    /// shown); Title switches directly; any other screen first dissolves the logo out.
    /// </summary>
    void ChangeTitleScreen(TitleScreens a_screen, InputType a_type = InputType.INPUT_Invalid)
    {
        m_currentTitleSelection = 0;
        m_acceptingTitleInput = false;
        m_acceptingTitleInputTimer = 0;

        m_playerOneCurrentSelection = 0;
        m_playerTwoCurrentSelection = 0;
        m_playerOneInputType = a_type;
        // Player two always has to join again after any screen change.
        m_playerTwoInputType = InputType.INPUT_Invalid;
        m_playerOneActive = true;
        m_playerTwoActive = false;

        m_characterSelectAcceptingInputOne = false;
        m_characterSelectAcceptingInputTwo = false;
        m_acceptingInputOneTimer = 0.0f;
        m_acceptingInputTwoTimer = 0.0f;

        // -1 marks "no confirmed character" for both players.
        m_playerOneSelection = -1;
        m_playerTwoSelection = -1;

        m_currentOptionSelection = OptionsSelection.OPTION_Back;
        m_acceptingOptionsInput = false;
        m_acceptingOptionsInputTimer = 0.0f;

        if (a_screen == TitleScreens.SCREEN_PreTitle)
        {
            if (m_currentScreen != TitleScreens.SCREEN_Title)
            {
                // Coming back from character select or options the logo is dissolved, so the intro
                // runs again without the opening delay and then returns to Title.
                StartCoroutine("AnimateIntro", false);
            }
            else
            {
                // From Title, used before starting the tutorial or quitting, the logo is still
                // visible and only input is stopped.
                m_currentScreen = TitleScreens.SCREEN_PreTitle;
            }
        }
        else if (a_screen == TitleScreens.SCREEN_Title)
        {
            m_currentScreen = TitleScreens.SCREEN_Title;
        }
        else
        {
            // Character select and options are reached only after the logo has fully dissolved.
            StartCoroutine("DissolveOutLogo", a_screen);
        }
    }

    void OnDestroy()
    {
        // The models were instantiated as separate scene objects, so they are removed here
        // explicitly when this component is destroyed.
        for (int i = 0; i < TOTAL_CHARACTERS; ++i)
        {
            Destroy(m_playerOneModels[i]);
            Destroy(m_playerTwoModels[i]);
        }
    }

    private void CheckTitleInput()
    {
        if (m_acceptingTitleInput)
        {
            // Accept or Start from any device triggers the highlighted row; the lockout stays on
            // until a row acts or the cursor moves.
            if (InputManager.PressingAcceptAny() || InputManager.PressingStartAny())
            {
                switch (m_currentTitleSelection)
                {
                    case 0:
                        {
                            PlayConfirmSFX();
                            // Finds which device pressed, so that device becomes player one's:
                            // keyboard is tested for Accept only, joysticks for Accept or Start,
                            // in the order keyboard, joystick one, joystick two.
                            InputType type = InputType.INPUT_Invalid;

                            if (InputManager.PressingAccept(InputType.INPUT_Keyboard))
                            {
                                type = InputType.INPUT_Keyboard;
                            }
                            else if
                              (InputManager.PressingAccept(InputType.INPUT_JoystickOne)
                            || InputManager.PressingStart(InputType.INPUT_JoystickOne))
                            {
                                type = InputType.INPUT_JoystickOne;
                            }
                            else if
                              (InputManager.PressingAccept(InputType.INPUT_JoystickTwo)
                            || InputManager.PressingStart(InputType.INPUT_JoystickTwo))
                            {
                                type = InputType.INPUT_JoystickTwo;
                            }

                            // When the press came from a source none of the three tests covers,
                            // type stays invalid and nothing happens.
                            if (type != InputType.INPUT_Invalid)
                            {
                                ChangeTitleScreen(TitleScreens.SCREEN_CharacterSelect, type); 
                            }

                            break;
                        }

                    case 1:
                        {
                            PlayConfirmSFX();
                            // The tutorial is single-player; character 0 is used unless it cannot
                            // be selected, in which case character 1 is used.
                            m_gameManager.NumPlayers = 1;

                            // If we can't use Memnon, change to Theseus
                            if (m_characterSelections[0].CanSelect())
                            {
                                m_gameManager.PlayerIndices[0] = 0;
                            }
                            else
                            {
                                m_gameManager.PlayerIndices[0] = 1;
                            }

                            InputType type = InputType.INPUT_Invalid;

                            if (InputManager.PressingAccept(InputType.INPUT_Keyboard))
                            {
                                type = InputType.INPUT_Keyboard;
                            }
                            else if
                              (InputManager.PressingAccept(InputType.INPUT_JoystickOne)
                            || InputManager.PressingStart(InputType.INPUT_JoystickOne))
                            {
                                type = InputType.INPUT_JoystickOne;
                            }
                            else if
                              (InputManager.PressingAccept(InputType.INPUT_JoystickTwo)
                            || InputManager.PressingStart(InputType.INPUT_JoystickTwo))
                            {
                                type = InputType.INPUT_JoystickTwo;
                            }
                            
                            if (type != InputType.INPUT_Invalid)
                            {
                                m_gameManager.PlayerInputs[0] = type;
                                // Returns the screen state to PreTitle before asking the game
                                // manager to load the tutorial.
                                ChangeTitleScreen(TitleScreens.SCREEN_PreTitle);
                                m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_Tutorial);
                            }

                            break;
                        }

                    case 2:
                        {
                            PlayConfirmSFX();
                            ChangeTitleScreen(TitleScreens.SCREEN_Options);
                            break;
                        }

                    case 3:
                        {
                            PlayConfirmSFX();
                            // Same pattern as the tutorial: state first, then the level change
                            // that quits.
                            ChangeTitleScreen(TitleScreens.SCREEN_PreTitle);
                            m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_QuitGame);
                            break;
                        }
                }
            }
            else if (InputManager.PressingUpAny())
            {
                // Up from row 0 wraps to row 3; from row 2 it goes to row 1.
                if (m_currentTitleSelection == 0)
                {
                    PlayTickSFX();
                    m_currentTitleSelection = TOTAL_TITLE_OPTIONS - 1;
                }
                else
                {
                    PlayTickSFX();
                    --m_currentTitleSelection;
                }

                // Starts the lockout so the held key moves the cursor only once per 0.25 s.
                m_acceptingTitleInput = false;
            }
            else if (InputManager.PressingDownAny())
            {
                // Down from the last row (3) wraps to row 0.
                if (m_currentTitleSelection == TOTAL_TITLE_OPTIONS - 1)
                {
                    PlayTickSFX();
                    m_currentTitleSelection = 0;
                }
                else
                {
                    PlayTickSFX();
                    ++m_currentTitleSelection;
                }

                m_acceptingTitleInput = false;
            }
        }
        else
        {
            // Also runs right after every screen change, because ChangeTitleScreen clears the
            // flag, so the press that opened the title is not read again.
            m_acceptingTitleInputTimer += Time.deltaTime;

            if (m_acceptingTitleInputTimer >= TIME_TILL_RESET_INPUT_ACCEPT)
            {
                m_acceptingTitleInputTimer = 0.0f;
                m_acceptingTitleInput = true;
            }
        }
    }

    private void DrawTitleGUI()
    {
        // The shared style may still hold an options background, so the title buttons clear it.
        m_titleStyle.normal.background = null;
        m_titleStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(40);
        m_titleStyle.alignment = TextAnchor.MiddleRight;

        // With a 1920-wide screen: buttons are 288 px wide starting at x 988.8, and the 192 px
        // selector sits at 739.2 and wobbles by ±19.2 px at five radians per second.
        float width     = 0.15f   * Screen.width;
        float posX      = 0.5f * Screen.width + 0.015f * Screen.width;
        float selectX   = 0.1f   * Screen.width;
        float selectPos = 0.5f * Screen.width - selectX - 0.015f * Screen.width;
        selectPos += Mathf.Sin(Time.time * 5) * 0.01f * Screen.width;

        for (int i = 0; i < TOTAL_TITLE_OPTIONS; ++i)
        {
            if (m_currentTitleSelection == i)
            {
                m_titleStyle.normal.textColor = Color.green;
                m_selectorStyle.normal.background = m_selectorIcon;
                // Rows start at 65% of screen height and are 7.5% apart; on a 1080-high screen row
                // i is at 702 + 81i px, the selector drawn 1.35 px lower than its button.
                GUI.Label(new Rect(selectPos, 0.65125f * Screen.height + i * (0.075f * Screen.height), selectX, 0.0475f * Screen.height), string.Empty, m_selectorStyle);
            }
            else
            {
                m_titleStyle.normal.textColor = Color.white;
            }


            // The tooltip is the row index as text, which the hover code below turns back into a
            // number.
            if (GUI.Button(new Rect(posX, 0.65f * Screen.height + i * (0.075f * Screen.height), width, 0.05f * Screen.height), new GUIContent(TITLE_STRINGS[i], i.ToString()), m_titleStyle))
            {
                // The branch follows m_currentTitleSelection rather than i; mouse hover sets that
                // field through the tooltip code at the end of this method.
                switch (m_currentTitleSelection)
                {
                    case 0:
                        {
                            PlayConfirmSFX();
                            // A mouse click always gives player one the keyboard.
                            ChangeTitleScreen(TitleScreens.SCREEN_CharacterSelect, InputType.INPUT_Keyboard);
                            break;
                        }

                    case 1:
                        {
                            PlayConfirmSFX();
                            m_gameManager.NumPlayers = 1;

                            // If we can't use Memnon, change to Theseus
                            if (m_characterSelections[0].CanSelect())
                            {
                                m_gameManager.PlayerIndices[0] = 0;
                            }
                            else
                            {
                                m_gameManager.PlayerIndices[0] = 1;
                            }


                            // The tutorial started by mouse uses the keyboard as input.
                            m_gameManager.PlayerInputs[0] = InputType.INPUT_Keyboard;
                            ChangeTitleScreen(TitleScreens.SCREEN_PreTitle);
                            m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_Tutorial);
                            break;
                        } 

                    case 2:
                        {
                            PlayConfirmSFX();
                            ChangeTitleScreen(TitleScreens.SCREEN_Options);
                            break;
                        }

                    case 3:
                        {
                            // Quitting by mouse plays the cancel sound, while quitting by key
                            // plays the confirm sound.
                            PlayClipCancelSFX();
                            ChangeTitleScreen(TitleScreens.SCREEN_PreTitle);
                            m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_QuitGame);
                            break;
                        }
                }
            }
        }

        // Tooltips for sound
        if (GUI.tooltip.Length > 0)
        {
            // GUI.tooltip holds the tooltip of the control under the mouse; here only the title
            // buttons have one, so it is always a row index such as "2".
            int newIndex = System.Convert.ToInt32(GUI.tooltip);

            if (m_currentTitleSelection != newIndex)
            {
                // The tick plays only when hover moves the highlight to a different row.
                m_currentTitleSelection = newIndex;
                PlayTickSFX();
            }
        }
    }

    /// <summary>
    /// Runs each frame in character select in a fixed order: let a second device join, handle
    /// player one, handle player two, then finish once every joined player has confirmed.
    /// </summary>
    private void CheckCharacterSelectInput()
    {
        if (m_characterSelectFinished)
        {
            return;
        }

        // Activate player two
        if (!m_playerTwoActive && m_playerTwoSelection == -1)
        {
            // Player two must join with a device other than player one's: a keyboard player one
            // lets either joystick join with Start or Accept; a joystick player one lets the
            // keyboard join with Accept or the other joystick with Start or Accept.
            if (m_playerOneInputType == InputType.INPUT_Keyboard)
            {
                if (InputManager.PressingStart(InputType.INPUT_JoystickOne) || InputManager.PressingAccept(InputType.INPUT_JoystickOne))
                {
                    m_playerTwoInputType = InputType.INPUT_JoystickOne;
                    m_playerTwoActive = true;
                    // Clearing the flag starts player two's lockout, so the joining press is not
                    // also read as a confirm.
                    m_characterSelectAcceptingInputTwo = false;
                    PlayConfirmSFX();
                    // Player two's cursor is 0 after ChangeTitleScreen, so that model slides in.
                    MovePlayerTwoModelIn(m_playerTwoCurrentSelection);
                }
                else if (InputManager.PressingStart(InputType.INPUT_JoystickTwo) || InputManager.PressingAccept(InputType.INPUT_JoystickTwo))
                {
                    m_playerTwoInputType = InputType.INPUT_JoystickTwo;
                    m_playerTwoActive = true;
                    m_characterSelectAcceptingInputTwo = false;
                    PlayConfirmSFX();
                    MovePlayerTwoModelIn(m_playerTwoCurrentSelection);
                }
            }
            else if (m_playerOneInputType == InputType.INPUT_JoystickOne)
            {
                if (InputManager.PressingAccept(InputType.INPUT_Keyboard))
                {
                    m_playerTwoInputType = InputType.INPUT_Keyboard;
                    m_playerTwoActive = true;
                    m_characterSelectAcceptingInputTwo = false;
                    PlayConfirmSFX();
                    MovePlayerTwoModelIn(m_playerTwoCurrentSelection);
                }
                else if (InputManager.PressingStart(InputType.INPUT_JoystickTwo) || InputManager.PressingAccept(InputType.INPUT_JoystickTwo))
                {
                    m_playerTwoInputType = InputType.INPUT_JoystickTwo;
                    m_playerTwoActive = true;
                    m_characterSelectAcceptingInputTwo = false;
                    PlayConfirmSFX();
                    MovePlayerTwoModelIn(m_playerTwoCurrentSelection);
                }
            }
            else if (m_playerOneInputType == InputType.INPUT_JoystickTwo)
            {
                if (InputManager.PressingAccept(InputType.INPUT_Keyboard))
                {
                    m_playerTwoInputType = InputType.INPUT_Keyboard;
                    m_playerTwoActive = true;
                    m_characterSelectAcceptingInputTwo = false;
                    PlayConfirmSFX();
                    MovePlayerTwoModelIn(m_playerTwoCurrentSelection);
                }
                else if (InputManager.PressingStart(InputType.INPUT_JoystickOne) || InputManager.PressingAccept(InputType.INPUT_JoystickOne))
                {
                    m_playerTwoInputType = InputType.INPUT_JoystickOne;
                    m_playerTwoActive = true;
                    m_characterSelectAcceptingInputTwo = false;
                    PlayConfirmSFX();
                    MovePlayerTwoModelIn(m_playerTwoCurrentSelection);
                }
            }
        }

        if (m_characterSelectAcceptingInputOne)
        {
            if (m_playerOneActive)
            {
                // Hard-coded neighbour table for the three-row grid (0 1 / 2 3 4 / 5 6): right and
                // left step the index by ±1 with wrap (6 → 0, 0 → 6), while up and down jump
                // between rows, e.g. from 3 up goes to 0 and down goes to 5. Every move slides the
                // new model in, the old one out, updates the cursor, starts the lockout and ticks.
                switch (m_playerOneCurrentSelection)
                {
                    case 0:
                        {
                            // From 0: right 1, left 6, up 5, down 2.
                            if (InputManager.PressingRight(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(1);
                                MovePlayerOneModelOut(0);
                                m_playerOneCurrentSelection = 1;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(6);
                                MovePlayerOneModelOut(0);
                                m_playerOneCurrentSelection = 6;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(5);
                                MovePlayerOneModelOut(0);
                                m_playerOneCurrentSelection = 5;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(2);
                                MovePlayerOneModelOut(0);
                                m_playerOneCurrentSelection = 2;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }

                            break;
                        }

                    case 1:
                        {
                            // From 1: right 2, left 0, up 6, down 4.
                            if (InputManager.PressingRight(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(2);
                                MovePlayerOneModelOut(1);
                                m_playerOneCurrentSelection = 2;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(0);
                                MovePlayerOneModelOut(1);
                                m_playerOneCurrentSelection = 0;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(6);
                                MovePlayerOneModelOut(1);
                                m_playerOneCurrentSelection = 6;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(4);
                                MovePlayerOneModelOut(1);
                                m_playerOneCurrentSelection = 4;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            break;
                        }

                    case 2:
                        {
                            // From 2: right 3, left 1, up 0, down 5.
                            if (InputManager.PressingRight(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(3);
                                MovePlayerOneModelOut(2);
                                m_playerOneCurrentSelection = 3;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(1);
                                MovePlayerOneModelOut(2);
                                m_playerOneCurrentSelection = 1;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(0);
                                MovePlayerOneModelOut(2);
                                m_playerOneCurrentSelection = 0;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(5);
                                MovePlayerOneModelOut(2);
                                m_playerOneCurrentSelection = 5;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            break;
                        }

                    case 3:
                        {
                            // From 3 the up and down targets are the same as from 2 (0 and 5).
                            if (InputManager.PressingRight(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(4);
                                MovePlayerOneModelOut(3);
                                m_playerOneCurrentSelection = 4;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(2);
                                MovePlayerOneModelOut(3);
                                m_playerOneCurrentSelection = 2;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(0);
                                MovePlayerOneModelOut(3);
                                m_playerOneCurrentSelection = 0;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(5);
                                MovePlayerOneModelOut(3);
                                m_playerOneCurrentSelection = 5;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            break;
                        }

                    case 4:
                        {
                            // From 4: right 5, left 3, up 1, down 6.
                            if (InputManager.PressingRight(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(5);
                                MovePlayerOneModelOut(4);
                                m_playerOneCurrentSelection = 5;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(3);
                                MovePlayerOneModelOut(4);
                                m_playerOneCurrentSelection = 3;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(1);
                                MovePlayerOneModelOut(4);
                                m_playerOneCurrentSelection = 1;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(6);
                                MovePlayerOneModelOut(4);
                                m_playerOneCurrentSelection = 6;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            break;
                        }

                    case 5:
                        {
                            // From 5: right 6, left 4, up 2, down 0.
                            if (InputManager.PressingRight(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(6);
                                MovePlayerOneModelOut(5);
                                m_playerOneCurrentSelection = 6;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(4);
                                MovePlayerOneModelOut(5);
                                m_playerOneCurrentSelection = 4;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(2);
                                MovePlayerOneModelOut(5);
                                m_playerOneCurrentSelection = 2;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(0);
                                MovePlayerOneModelOut(5);
                                m_playerOneCurrentSelection = 0;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            break;
                        }

                    case 6:
                        {
                            // From 6: right wraps to 0, left 5, up 4, down 1.
                            if (InputManager.PressingRight(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(0);
                                MovePlayerOneModelOut(6);
                                m_playerOneCurrentSelection = 0;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(5);
                                MovePlayerOneModelOut(6);
                                m_playerOneCurrentSelection = 5;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(4);
                                MovePlayerOneModelOut(6);
                                m_playerOneCurrentSelection = 4;
                                m_characterSelectAcceptingInputOne = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerOneInputType))
                            {
                                MovePlayerOneModelIn(1);
                                MovePlayerOneModelOut(6);
                                
                                m_characterSelectAcceptingInputOne = false;
                                m_playerOneCurrentSelection = 1;
                                PlayTickSFX();
                            }
                            break;
                        }
                }

                // Cancel while player one is choosing leaves character select for the pre-title
                // screen: both players' current models slide out and both cursor entries lose
                // their selected flag before ChangeTitleScreen resets the rest.
                if (InputManager.PressingCancel(m_playerOneInputType))
                {
                    PlayClipCancelSFX();
                    MovePlayerOneModelOut(m_playerOneCurrentSelection);
                    MovePlayerTwoModelOut(m_playerTwoCurrentSelection);
                    m_characterSelections[m_playerOneCurrentSelection].selected = false;
                    m_characterSelections[m_playerTwoCurrentSelection].selected = false;
                    m_playerOneSelection = -1;
                    m_playerTwoSelection = -1;
                    m_characterSelectAcceptingInputOne = false;
                    m_characterSelectAcceptingInputTwo = false;
                    // Coming from character select, this replays the logo intro and then returns
                    // to the title.
                    ChangeTitleScreen(TitleScreens.SCREEN_PreTitle);
                }
                // A keyboard confirms with Accept only; a joystick accepts Accept or Start.
                if (m_playerOneInputType == InputType.INPUT_Keyboard)
                {
                    if (InputManager.PressingAccept(m_playerOneInputType))
                    {
                        // CanSelect is false for a locked character and for one the other player
                        // has already taken, which plays the fail sound instead.
                        if (m_characterSelections[m_playerOneCurrentSelection].CanSelect())
                        {
                            m_playerOneActive = false;
                            m_playerOneSelection = m_playerOneCurrentSelection;
                            m_characterSelectAcceptingInputOne = false;
                            // Marking the entry selected stops the other player from taking it and
                            // shows its locked icon.
                            m_characterSelections[m_playerOneCurrentSelection].selected = true;
                            // Plays the per-character confirm sound for the chosen index.
                            PlayerSelection(m_playerOneSelection);
                        }
                        else
                        {
                            PlayFailSFX();
                        }
                    }
                }
                else if (InputManager.PressingAccept(m_playerOneInputType) || InputManager.PressingStart(m_playerOneInputType))
                {
                    if (m_characterSelections[m_playerOneCurrentSelection].CanSelect())
                    {
                        m_playerOneActive = false;
                        m_playerOneSelection = m_playerOneCurrentSelection;
                        m_characterSelectAcceptingInputOne = false;
                        m_characterSelections[m_playerOneCurrentSelection].selected = true;
                        PlayerSelection(m_playerOneSelection);
                    }
                    else
                    {
                        PlayFailSFX();
                    }
                }
            }
            else
            {
                // Player One deselect
                if (InputManager.PressingCancel(m_playerOneInputType))
                {
                    // Player one is inactive here only after confirming, so m_playerOneSelection
                    // holds a valid index to release.
                    PlayClipCancelSFX();
                    m_playerOneActive = true;
                    m_characterSelections[m_playerOneSelection].selected = false;
                    m_playerOneSelection = -1;
                    m_characterSelectAcceptingInputOne = false;
                }
            }
        }
        else
        {
            // Counts up to the lockout time, then lets player one's input through again.
            m_acceptingInputOneTimer += Time.deltaTime;

            if (m_acceptingInputOneTimer >= TIME_TILL_RESET_INPUT_ACCEPT)
            {
                m_acceptingInputOneTimer = 0.0f;
                m_characterSelectAcceptingInputOne = true;
            }
        }

        if (m_characterSelectAcceptingInputTwo)
        {
            if (m_playerTwoActive)
            {
                // Same neighbour table as player one, driven by player two's device.
                switch (m_playerTwoCurrentSelection)
                {
                    case 0:
                        {
                            if (InputManager.PressingRight(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(1);
                                MovePlayerTwoModelOut(0);
                                m_playerTwoCurrentSelection = 1;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(6);
                                MovePlayerTwoModelOut(0);
                                m_playerTwoCurrentSelection = 6;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(5);
                                MovePlayerTwoModelOut(0);
                                m_playerTwoCurrentSelection = 5;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(2);
                                MovePlayerTwoModelOut(0);
                                m_playerTwoCurrentSelection = 2;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }

                            break;
                        }

                    case 1:
                        {
                            if (InputManager.PressingRight(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(2);
                                MovePlayerTwoModelOut(1);
                                m_playerTwoCurrentSelection = 2;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(0);
                                MovePlayerTwoModelOut(1);
                                m_playerTwoCurrentSelection = 0;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(6);
                                MovePlayerTwoModelOut(1);
                                m_playerTwoCurrentSelection = 6;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(4);
                                MovePlayerTwoModelOut(1);
                                m_playerTwoCurrentSelection = 4;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            break;
                        }

                    case 2:
                        {
                            if (InputManager.PressingRight(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(3);
                                MovePlayerTwoModelOut(2);
                                m_playerTwoCurrentSelection = 3;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(1);
                                MovePlayerTwoModelOut(2);
                                m_playerTwoCurrentSelection = 1;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(0);
                                MovePlayerTwoModelOut(2);
                                m_playerTwoCurrentSelection = 0;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(5);
                                MovePlayerTwoModelOut(2);
                                m_playerTwoCurrentSelection = 5;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            break;
                        }

                    case 3:
                        {
                            // From 3: right 4, left 2, up 0, down 5.
                            if (InputManager.PressingRight(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(4);
                                MovePlayerTwoModelOut(3);
                                m_playerTwoCurrentSelection = 4;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(2);
                                MovePlayerTwoModelOut(3);
                                
                                m_characterSelectAcceptingInputTwo = false;
                                m_playerTwoCurrentSelection = 2;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(0);
                                MovePlayerTwoModelOut(3);
                                
                                m_characterSelectAcceptingInputTwo = false;
                                m_playerTwoCurrentSelection = 0;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(5);
                                MovePlayerTwoModelOut(3);
                                m_playerTwoCurrentSelection = 5;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            break;
                        }

                    case 4:
                        {
                            if (InputManager.PressingRight(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(5);
                                MovePlayerTwoModelOut(4);
                                m_playerTwoCurrentSelection = 5;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(3);
                                MovePlayerTwoModelOut(4);
                                
                                m_characterSelectAcceptingInputTwo = false;
                                m_playerTwoCurrentSelection = 3;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(1);
                                MovePlayerTwoModelOut(4);
                                
                                m_characterSelectAcceptingInputTwo = false;
                                m_playerTwoCurrentSelection = 1;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(6);
                                MovePlayerTwoModelOut(4);
                                m_playerTwoCurrentSelection = 6;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            break;
                        }

                    case 5:
                        {
                            if (InputManager.PressingRight(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(6);
                                MovePlayerTwoModelOut(5);
                                m_playerTwoCurrentSelection = 6;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(4);
                                MovePlayerTwoModelOut(5);
                                
                                m_characterSelectAcceptingInputTwo = false;
                                m_playerTwoCurrentSelection = 4;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(2);
                                MovePlayerTwoModelOut(5);
                                m_playerTwoCurrentSelection = 2;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(0);
                                MovePlayerTwoModelOut(5);
                                m_playerTwoCurrentSelection = 0;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            break;
                        }

                    case 6:
                        {
                            if (InputManager.PressingRight(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(0);
                                MovePlayerTwoModelOut(6);
                                m_playerTwoCurrentSelection = 0;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingLeft(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(5);
                                MovePlayerTwoModelOut(6);
                                m_playerTwoCurrentSelection = 5;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingUp(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(4);
                                MovePlayerTwoModelOut(6);
                                m_playerTwoCurrentSelection = 4;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            else if (InputManager.PressingDown(m_playerTwoInputType))
                            {
                                MovePlayerTwoModelIn(1);
                                MovePlayerTwoModelOut(6);
                                m_playerTwoCurrentSelection = 1;
                                m_characterSelectAcceptingInputTwo = false;
                                PlayTickSFX();
                            }
                            break;
                        }
                }

                // Cancel while choosing un-joins player two instead of leaving the screen: with
                // player two inactive and its selection at -1, the join block above can bring it
                // back.
                if (InputManager.PressingCancel(m_playerTwoInputType))
                {
                    PlayClipCancelSFX();
                    m_characterSelectAcceptingInputTwo = false;
                    m_playerTwoSelection = -1;
                    m_playerTwoActive = false;
                    MovePlayerTwoModelOut(m_playerTwoCurrentSelection);
                }
                // Same confirm rules as player one: keyboard Accept only, joysticks Accept or
                // Start.
                if (m_playerTwoInputType == InputType.INPUT_Keyboard)
                {
                    if (InputManager.PressingAccept(m_playerTwoInputType))
                    {
                        if (m_characterSelections[m_playerTwoCurrentSelection].CanSelect())
                        {
                            m_playerTwoActive = false;
                            m_playerTwoSelection = m_playerTwoCurrentSelection;
                            m_characterSelectAcceptingInputTwo = false;
                            m_characterSelections[m_playerTwoCurrentSelection].selected = true;
                            PlayerSelection(m_playerTwoSelection);
                        }
                        else
                        {
                            PlayFailSFX();
                        }
                    }
                }
                else if (InputManager.PressingAccept(m_playerTwoInputType) || InputManager.PressingStart(m_playerTwoInputType))
                {
                    if (m_characterSelections[m_playerTwoCurrentSelection].CanSelect())
                    {
                        m_playerTwoActive = false;
                        m_playerTwoSelection = m_playerTwoCurrentSelection;
                        m_characterSelectAcceptingInputTwo = false;
                        m_characterSelections[m_playerTwoCurrentSelection].selected = true;
                        PlayerSelection(m_playerTwoSelection);
                    }
                    else
                    {
                        PlayFailSFX();
                    }
                }
            }
            else
            {
                // Player Two deselect
                if (m_playerTwoSelection != -1 && InputManager.PressingCancel(m_playerTwoInputType))
                {
                    PlayClipCancelSFX();
                    m_playerTwoActive = true;
                    m_characterSelections[m_playerTwoSelection].selected = false;
                    m_playerTwoSelection = -1;
                    m_characterSelectAcceptingInputTwo = false;
                }
            }
        }
        else
        {
            // Player two's lockout runs separately from player one's.
            m_acceptingInputTwoTimer += Time.deltaTime;

            if (m_acceptingInputTwoTimer >= TIME_TILL_RESET_INPUT_ACCEPT)
            {
                m_acceptingInputTwoTimer = 0.0f;
                m_characterSelectAcceptingInputTwo = true;
            }
        }

        // Done when player one has confirmed and player two is not choosing, which covers both
        // "confirmed" and "never joined"; e.g. player one confirms 2 and player two never joins
        // gives NumPlayers 1 and PlayerIndices[0] = 2.
        if (!m_playerOneActive && m_playerOneSelection != -1 && !m_playerTwoActive) // All joined players selected
        {
            // Setting this first stops every later frame from handling input while the level
            // loads.
            m_characterSelectFinished = true;
            m_characterSelectAcceptingInputOne = false;
            m_characterSelectAcceptingInputTwo = false;

            if (m_playerTwoSelection != -1)
            {
                m_gameManager.NumPlayers = 2;
            }
            else
            {
                m_gameManager.NumPlayers = 1;
            }

            m_gameManager.PlayerIndices[0] = m_playerOneSelection;

            if (m_playerTwoSelection != -1)
            {
                // Player two's entries are written only when player two confirmed; otherwise the
                // game manager's second slots are left as they were.
                m_gameManager.PlayerIndices[1] = m_playerTwoSelection;
            }

            m_gameManager.PlayerInputs[0] = m_playerOneInputType;

            if (m_playerTwoSelection != -1)
            {
                m_gameManager.PlayerInputs[1] = m_playerTwoInputType;
            }

            // Requests the new game only after counts, indices and devices are all stored.
            m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_NewGame);
        }
    }

    private void DrawCharacterSelectGUI()
    {
        m_textStyle.normal.textColor = Color.white;

        // Player one info
        m_characterInfoStyle.normal.background = m_gameManager.GUI.m_backgroundCharacterSelect;
        // Left panel at 4%–46% of screen width and 4%–29% of height; on 1920×1080 it is 806.4 by
        // 270 px at (76.8, 43.2).
        Rect infoRect = new Rect(0.04f * Screen.width, 0.04f * Screen.height, 0.42f * Screen.width, 0.25f * Screen.height);
        GUI.Label(infoRect, string.Empty, m_characterInfoStyle);

        // The inner area is inset by 2.5% of the panel width on all four sides, vertical included;
        // in the example that is 20.16 px, leaving 766.08 by 229.68 px.
        Rect playerOneRect = new Rect(infoRect.xMin + 0.025f * infoRect.width, infoRect.yMin + 0.025f * infoRect.width, 0.95f * infoRect.width, infoRect.height - 0.05f * infoRect.width);
        // Inside the group all rectangles are relative to the inner area's top-left corner.
        GUI.BeginGroup(playerOneRect);

        // The panel shows one of three layouts for the hovered character: a current-god
        // description, a locked notice, or name, aspect slots, description and flavour text.
        if (m_characterSelections[m_playerOneCurrentSelection].IsCurrentGod())
        {
            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(36);
            m_textStyle.alignment = TextAnchor.MiddleLeft;
            m_textStyle.fontStyle = FontStyle.Normal;
            // Formats the character name into the localized heading.
            GUI.Label(new Rect(0.0f, 0.0f, playerOneRect.width, 0.2f * playerOneRect.height), string.Format(Localize.String("升天{0}"), m_characterSelections[m_playerOneCurrentSelection].GetCharacterName()), m_textStyle);

            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(24);
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            GUI.Label(new Rect(0.0f, 0.25f * playerOneRect.height, playerOneRect.width, 0.8f * playerOneRect.height), m_characterSelections[m_playerOneCurrentSelection].GetCurrentGodDescription(), m_textStyle);
        }
        else if (m_characterSelections[m_playerOneCurrentSelection].IsLocked())
        {
            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(40);
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            m_textStyle.fontStyle = FontStyle.Italic;
            GUI.Label(new Rect(0.0f, 0.0f, playerOneRect.width, playerOneRect.height), Localize.String("锁定"), m_textStyle);
        }
        else
        {
            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(36);
            m_textStyle.alignment = TextAnchor.MiddleLeft;
            m_textStyle.fontStyle = FontStyle.Normal;
            GUI.Label(new Rect(0.0f, 0.0f, playerOneRect.width, 0.2f * playerOneRect.height), m_characterSelections[m_playerOneCurrentSelection].GetCharacterName(), m_textStyle);

            // iconSize is the line height of "H" at the 36 px-based font size, so the aspect icons
            // match the text; slotsWidth measures the slot string plus one extra character, so the
            // second icon lands just past the text.
            float iconSize = m_textStyle.CalcSize(new GUIContent("H")).y;
            float slotsWidth = m_textStyle.CalcSize(new GUIContent(m_characterSelections[m_playerOneCurrentSelection].GetCharacterAspectSlots() + "0")).x;
            // The shared info style now draws the aspect icon; the player-two panel sets the
            // background back before drawing.
            m_characterInfoStyle.normal.background = m_aspectIcon;
            // Both icons are centred vertically in the top 20% band: (band height − iconSize) / 2.
            GUI.Label(new Rect(0.6f * playerOneRect.width, (0.2f * playerOneRect.height - iconSize) / 2.0f, iconSize, iconSize), string.Empty, m_characterInfoStyle);
            GUI.Label(new Rect(0.6f * playerOneRect.width + iconSize + slotsWidth, (0.2f * playerOneRect.height - iconSize) / 2.0f, iconSize, iconSize), string.Empty, m_characterInfoStyle);
            GUI.Label(new Rect(0.6f * playerOneRect.width + iconSize, 0.0f, playerOneRect.width, 0.2f * playerOneRect.height), m_characterSelections[m_playerOneCurrentSelection].GetCharacterAspectSlots(), m_textStyle);

            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(24);
            GUI.Label(new Rect(0.0f, 0.25f * playerOneRect.height, playerOneRect.width, 0.5f * playerOneRect.height), m_characterSelections[m_playerOneCurrentSelection].GetCharacterDescription(), m_textStyle);

            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(18);
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            m_textStyle.fontStyle = FontStyle.Italic;
            GUI.Label(new Rect(0.0f, 0.78f * playerOneRect.height, playerOneRect.width, 0.25f * playerOneRect.height), m_characterSelections[m_playerOneCurrentSelection].GetCharacterFlavor(), m_textStyle);
        }

        GUI.EndGroup();

        // Player two info
        m_characterInfoStyle.normal.background = m_gameManager.GUI.m_backgroundCharacterSelect;
        // Right panel, mirrored at 54% of screen width; its inner area uses the same 2.5% inset.
        infoRect = new Rect(0.54f * Screen.width, 0.04f * Screen.height, 0.42f * Screen.width, 0.25f * Screen.height);
        GUI.Label(infoRect, string.Empty, m_characterInfoStyle);

        Rect playerTwoRect = new Rect(infoRect.xMin + 0.025f * infoRect.width, infoRect.yMin + 0.025f * infoRect.width, 0.95f * infoRect.width, infoRect.height - 0.05f * infoRect.width);
        GUI.BeginGroup(playerTwoRect);

        // Not joined yet: the whole panel shows the join prompt instead of character details.
        if (!m_playerTwoActive && m_playerTwoSelection == -1)
        {
            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(40);
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            m_textStyle.fontStyle = FontStyle.Italic;
            GUI.Label(new Rect(0.0f, 0.0f, playerTwoRect.width, playerTwoRect.height), Localize.String("按开始加入"), m_textStyle);
        }
        else if (m_characterSelections[m_playerTwoCurrentSelection].IsCurrentGod())
        {
            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(36);
            m_textStyle.alignment = TextAnchor.MiddleLeft;
            m_textStyle.fontStyle = FontStyle.Normal;
            GUI.Label(new Rect(0.0f, 0.0f, playerTwoRect.width, 0.2f * playerTwoRect.height), string.Format(Localize.String("升天{0}"), m_characterSelections[m_playerTwoCurrentSelection].GetCharacterName()), m_textStyle);

            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(24);
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            GUI.Label(new Rect(0.0f, 0.25f * playerTwoRect.height, playerTwoRect.width, 0.8f * playerTwoRect.height), m_characterSelections[m_playerTwoCurrentSelection].GetCurrentGodDescription(), m_textStyle);
        }
        else if (m_characterSelections[m_playerTwoCurrentSelection].IsLocked())
        {
            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(40);
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            m_textStyle.fontStyle = FontStyle.Italic;
            GUI.Label(new Rect(0.0f, 0.0f, playerTwoRect.width, playerTwoRect.height), Localize.String("锁定"), m_textStyle);
        }
        else
        {
            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(36);
            m_textStyle.alignment = TextAnchor.MiddleLeft;
            m_textStyle.fontStyle = FontStyle.Normal;
            GUI.Label(new Rect(0.0f, 0.0f, playerTwoRect.width, 0.2f * playerTwoRect.height), m_characterSelections[m_playerTwoCurrentSelection].GetCharacterName(), m_textStyle);

            float iconSize = m_textStyle.CalcSize(new GUIContent("H")).y;
            float slotsWidth = m_textStyle.CalcSize(new GUIContent(m_characterSelections[m_playerTwoCurrentSelection].GetCharacterAspectSlots() + "0")).x;
            m_characterInfoStyle.normal.background = m_aspectIcon;
            GUI.Label(new Rect(0.6f * playerTwoRect.width, (0.2f * playerTwoRect.height - iconSize) / 2.0f, iconSize, iconSize), string.Empty, m_characterInfoStyle);
            GUI.Label(new Rect(0.6f * playerTwoRect.width + iconSize + slotsWidth, (0.2f * playerTwoRect.height - iconSize) / 2.0f, iconSize, iconSize), string.Empty, m_characterInfoStyle);
            GUI.Label(new Rect(0.6f * playerTwoRect.width + iconSize, 0.0f, playerTwoRect.width, 0.2f * playerTwoRect.height), m_characterSelections[m_playerTwoCurrentSelection].GetCharacterAspectSlots(), m_textStyle);

            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(24);
            GUI.Label(new Rect(0.0f, 0.25f * playerTwoRect.height, playerTwoRect.width, 0.5f * playerTwoRect.height), m_characterSelections[m_playerTwoCurrentSelection].GetCharacterDescription(), m_textStyle);

            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(18);
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            m_textStyle.fontStyle = FontStyle.Italic;
            GUI.Label(new Rect(0.0f, 0.78f * playerTwoRect.height, playerTwoRect.width, 0.25f * playerTwoRect.height), m_characterSelections[m_playerTwoCurrentSelection].GetCharacterFlavor(), m_textStyle);
        }

        GUI.EndGroup();

        // Character icons
        for (int i = 0; i < TOTAL_CHARACTERS; ++i)
        {
            // GetCharacterIcon returns the locked texture for a locked character and for one that
            // is already selected.
            m_characterIconStyle.normal.background = m_characterSelections[i].GetCharacterIcon();

            // The tooltip is the character index, used by the hover code at the end of this
            // method.
            if (GUI.Button(m_characterSelections[i].GetCharacterIconPosition(), new GUIContent(string.Empty, i.ToString()), m_characterIconStyle))
            {
                // A click affects the keyboard player who is still choosing, player one taking
                // precedence.
                if (m_playerOneActive && m_playerOneInputType == InputType.INPUT_Keyboard)
                {
                    // The check uses the cursor index, which the hover code below moves onto the
                    // hovered icon.
                    if (m_characterSelections[m_playerOneCurrentSelection].CanSelect())
                    {
                        m_playerOneActive = false;
                        m_playerOneCurrentSelection = i;
                        m_playerOneSelection = m_playerOneCurrentSelection;
                        m_characterSelectAcceptingInputOne = false;
                        m_characterSelections[m_playerOneCurrentSelection].selected = true;
                        PlayerSelection(m_playerOneSelection);
                    }
                    else
                    {
                        PlayFailSFX();
                    }
                }
                else if (m_playerTwoActive && m_playerTwoInputType == InputType.INPUT_Keyboard)
                {
                    if (m_characterSelections[m_playerTwoCurrentSelection].CanSelect())
                    {
                        m_playerTwoActive = false;
                        m_playerTwoCurrentSelection = i;
                        m_playerTwoSelection = m_playerTwoCurrentSelection;
                        m_characterSelectAcceptingInputTwo = false;
                        m_characterSelections[m_playerTwoCurrentSelection].selected = true;
                        PlayerSelection(m_playerTwoSelection);
                    }
                    else
                    {
                        PlayFailSFX();
                    }
                }
            }

            // Overlay on the icon: current-god marker or lock marker.
            if (m_characterSelections[i].IsCurrentGod())
            {
                // On a 1080-high screen an icon is 162 px; the god marker is 145.8 by 81 px, 8.1
                // px from the left and 40.5 px from the top. Raising xMin and yMin moves the left
                // and top edges, and width and height are then set explicitly, so the result is an
                // offset rectangle.
                float iconWidth = 0.15f * Screen.height;
                Rect godRect = m_characterSelections[i].GetCharacterIconPosition();
                godRect.xMin += 0.05f * iconWidth;
                godRect.yMin += 0.25f * iconWidth;
                godRect.width = 0.9f * iconWidth;
                godRect.height = 0.5f * iconWidth;
                m_characterIconStyle.normal.background = m_gameManager.GUI.m_currentGodIcon;
                GUI.Label(godRect, string.Empty, m_characterIconStyle);
            }
            else if (m_characterSelections[i].IsLocked())
            {
                // The lock marker is an 80% square inset by 10%, i.e. 129.6 px inset 16.2 px on a
                // 1080-high screen.
                float iconWidth = 0.15f * Screen.height;
                Rect lockRect = m_characterSelections[i].GetCharacterIconPosition();
                lockRect.xMin += 0.1f * iconWidth;
                lockRect.yMin += 0.1f * iconWidth;
                lockRect.width = 0.8f * iconWidth;
                lockRect.height = 0.8f * iconWidth;
                m_characterIconStyle.normal.background = m_gameManager.GUI.m_lockedIcon;
                GUI.Label(lockRect, string.Empty, m_characterIconStyle);
            }
        }

        // Selectors
        if (m_playerOneActive)
        {
            // Cursors are drawn only for players still choosing, so a confirmed or unjoined player
            // shows none.
            m_characterSelectorStyle.normal.background = m_characterSelectorIcons[0];
            GUI.Label(m_characterSelections[m_playerOneCurrentSelection].GetPlayerOneSelectorPosition(), string.Empty, m_characterSelectorStyle);
        }

        if (m_playerTwoActive)
        {
            m_characterSelectorStyle.normal.background = m_characterSelectorIcons[1];
            GUI.Label(m_characterSelections[m_playerTwoCurrentSelection].GetPlayerTwoSelectorPosition(), string.Empty, m_characterSelectorStyle);
        }

        // Mouse hover
        if (GUI.tooltip.Length > 0)
        {
            // Mouse hover moves only a keyboard player who is still choosing, player one first,
            // and only when the index changes.
            int newIndex = System.Convert.ToInt32(GUI.tooltip);

            if (m_playerOneActive && m_playerOneInputType == InputType.INPUT_Keyboard && m_playerOneCurrentSelection != newIndex)
            {
                // The new model slides in before the old one is sent out, as with key navigation.
                MovePlayerOneModelIn(newIndex);
                MovePlayerOneModelOut(m_playerOneCurrentSelection);
                PlayTickSFX();
                m_playerOneCurrentSelection = newIndex;
            }
            else if (m_playerTwoActive && m_playerTwoInputType == InputType.INPUT_Keyboard && m_playerTwoCurrentSelection != newIndex)
            {
                MovePlayerTwoModelIn(newIndex);
                MovePlayerTwoModelOut(m_playerTwoCurrentSelection);
                PlayTickSFX();
                m_playerTwoCurrentSelection = newIndex;
            }
        }
    }

    private void MovePlayerOneModelIn(int a_index)
    {
        // Tween length is 0.25 s, the same as the input lockout, so one slide ends about when the
        // next move is accepted.
        iTween.MoveTo(m_playerOneModels[a_index], iTween.Hash("position", m_playerOneMoveToPoint.position, "time", 0.25f));
    }

    private void MovePlayerOneModelOut(int a_index)
    {
        iTween.MoveTo(m_playerOneModels[a_index], iTween.Hash("position", m_playerOneSpawnPoint.position, "time", 0.25f));
    }

    private void MovePlayerTwoModelIn(int a_index)
    {
        iTween.MoveTo(m_playerTwoModels[a_index], iTween.Hash("position", m_playerTwoMoveToPoint.position, "time", 0.25f));
    }

    private void MovePlayerTwoModelOut(int a_index)
    {
        iTween.MoveTo(m_playerTwoModels[a_index], iTween.Hash("position", m_playerTwoSpawnPoint.position, "time", 0.25f));
    }

    /// <summary>
    /// Per-character data for the select screen: its index in the grid, its two icons, a Player
    /// component to read text from, and whether a player has taken it.
    /// </summary>
    struct CharacterSelect
    {
        /// <summary>
        /// Set when a player confirms and cleared on deselect or back-out; it blocks the other
        /// player through CanSelect.
        /// </summary>
        public bool selected;
        /// <summary>
        /// Element 0 is the unlocked icon, element 1 the locked icon.
        /// </summary>
        private Texture2D[] icons;
        /// <summary>
        /// Grid position 0 to 6; chooses the layout case in each position method.
        /// </summary>
        private int index;
        /// <summary>
        /// A display model's Player component, read for name, texts, aspect slots, type and lock
        /// state.
        /// </summary>
        private Player character;

        public CharacterSelect(Texture2D a_unlockedIcon, Texture2D a_lockedIcon, int a_index, Player a_character)
        {
            icons = new Texture2D[] { a_unlockedIcon, a_lockedIcon };
            index = a_index;
            character = a_character;
            selected = false;
        }

        /// <summary>
        /// Selectable only when unlocked and not already taken by the other player.
        /// </summary>
        public bool CanSelect()
        {
            if (IsLocked() || selected)
            {
                return false;
            }

            return true;
        }

        public Texture2D GetCharacterIcon()
        {
            if (CanSelect())
            {
                return icons[0];
            }
            else
            {
                return icons[1];
            }
        }

        /// <summary>
        /// Icons are squares 15% of screen height on a side, in rows at 37%, 57% and 77% of screen
        /// height; playerOneX is the left column of the two-icon rows (0 1 and 5 6), playerTwoX the
        /// left of the three-icon row (2 3 4), and columns are one icon plus 5% of screen width
        /// apart. On 1920×1080: width 162, playerOneX 750, second column 1008; playerTwoX 621, then
        /// 879 and 1137, so both rows are centred on x 960.
        /// </summary>
        public Rect GetCharacterIconPosition()
        {
            float width = 0.15f * Screen.height;
            float playerOneX = 0.5f * Screen.width - width - 0.025f * Screen.width;
            float playerTwoX = (0.5f * Screen.width) - (1.5f * width) - (0.05f * Screen.width);

            switch (index)
            {
                case 0:
                    return new Rect(playerOneX, 0.37f * Screen.height, width, width);
                case 1:
                    return new Rect(playerOneX + 0.05f * Screen.width + width, 0.37f * Screen.height, width, width);
                case 2:
                    return new Rect(playerTwoX, 0.57f * Screen.height, width, width);
                case 3:
                    return new Rect(playerTwoX + 0.05f * Screen.width + width, 0.57f * Screen.height, width, width);
                case 4:
                    return new Rect(playerTwoX + 0.1f * Screen.width + (2.0f * width), 0.57f * Screen.height, width, width);
                case 5:
                    return new Rect(playerOneX, 0.77f * Screen.height, width, width);
                case 6:
                    return new Rect(playerOneX + 0.05f * Screen.width + width, 0.77f * Screen.height, width, width);
                default:
                    // Any index outside 0–6 throws here, so a grid larger than TOTAL_CHARACTERS
                    // must add cases.
                    throw new System.Exception("人物搜索超出人物选择器范围");
            }
        }

        /// <summary>
        /// Player one's cursor is 5% of screen width by 6% of height, centred over its icon and
        /// vertically centred in a 7%-tall band that ends where the icon row begins (30%, 50%,
        /// 70%). On 1920×1080: 96 by 64.8 px, x 783 for index 0, whose icon centre is 831, and y
        /// 324 + 5.4.
        /// </summary>
        public Rect GetPlayerOneSelectorPosition()
        {
            float width = 0.05f * Screen.width;
            float height = 0.06f * Screen.height;
            float charWidth = 0.15f * Screen.height;
            float playerOneX = 0.5f * Screen.width - 0.025f * Screen.width - 0.5f * (charWidth - width) - width;
            float playerTwoX = 0.5f * Screen.width - 0.5f * charWidth - (0.05f * Screen.width) - 0.5f * (charWidth - width) - width;

            switch (index)
            {
                case 0:
                    return new Rect(playerOneX, 0.3f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                case 1:
                    return new Rect(playerOneX + 0.05f * Screen.width + charWidth, 0.3f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                case 2:
                    return new Rect(playerTwoX, 0.5f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                case 3:
                    return new Rect(playerTwoX + 0.05f * Screen.width + charWidth, 0.5f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                case 4:
                    return new Rect(playerTwoX + 0.1f * Screen.width + (2.0f * charWidth), 0.5f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                case 5:
                    return new Rect(playerOneX, 0.7f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                case 6:
                    return new Rect(playerOneX + 0.05f * Screen.width + charWidth, 0.7f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                default:
                    // Out-of-range indices throw, as in the icon layout.
                    throw new System.Exception("人物搜索超出一个玩家特性cter Selector");
            }
        }
        /// <summary>
        /// Player two's cursor uses the same sizes and columns, but its bands start where each icon
        /// ends (52%, 72%, 92%), so it sits below the icon while player one's sits above.
        /// </summary>
        public Rect GetPlayerTwoSelectorPosition()
        {
            float width = 0.05f * Screen.width;
            float height = 0.06f * Screen.height;
            float charWidth = 0.15f * Screen.height;
            float playerOneX = 0.5f * Screen.width - 0.025f * Screen.width - 0.5f * (charWidth - width) - width;
            float playerTwoX = 0.5f * Screen.width - 0.5f * charWidth - (0.05f * Screen.width) - 0.5f * (charWidth - width) - width;

            switch (index)
            {
                case 0:
                    return new Rect(playerOneX, 0.52f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                case 1:
                    return new Rect(playerOneX + 0.05f * Screen.width + charWidth, 0.52f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                case 2:
                    return new Rect(playerTwoX, 0.72f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                case 3:
                    return new Rect(playerTwoX + 0.05f * Screen.width + charWidth, 0.72f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                case 4:
                    return new Rect(playerTwoX + 0.1f * Screen.width + (2.0f * charWidth), 0.72f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                case 5:
                    return new Rect(playerOneX, 0.92f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                case 6:
                    return new Rect(playerOneX + 0.05f * Screen.width + charWidth, 0.92f * Screen.height + 0.5f * ((0.07f * Screen.height) - height), width, height);
                default:
                    throw new System.Exception("人物搜索超出两个玩家特性cter Selector");
            }
        }

        public string GetCharacterName()
        {
            return character.CharacterName;
        }

        public string GetCharacterDescription()
        {
            return character.GetPlayerDescriptionText();
        }

        public string GetCharacterFlavor()
        {
            return character.GetPlayerFlavorText();
        }

        public string GetCharacterAspectSlots()
        {
            // Weapon, player and spell slot counts separated by spaces; the extra spaces widen the
            // string measured by the draw code, which places the aspect icons around it.
            return string.Format("  {0}   {1}   {2}", character.WeaponAspectSlots, character.PlayerAspectSlots, character.SpellAspectSlots);
        }

        public string GetCurrentGodDescription()
        {
            return character.GetCurrentGodDesciptionText();
        }

        /// <summary>
        /// Locked is simply the opposite of PlayerUnlocked, so the config override unlocks every
        /// character here too.
        /// </summary>
        public bool IsLocked()
        {
            return !TitleScreen.PlayerUnlocked(character);
        }

        /// <summary>
        /// True only once the game has been defeated and this character's PlayerType matches the
        /// current boss's same-named BossType; before that every character returns false.
        /// </summary>
        public bool IsCurrentGod()
        {
            if (PersistentManager.GetGameDefeated())
            {
                switch (character.TypeOfPlayer)
                {
                    case PlayerType.PLAYER_Memnon:
                        if (StoryManager.GetAstralBoss() == BossType.BOSS_Memnon)
                            return true;   
                        return false;
                    case PlayerType.PLAYER_Theseus:
                        if (StoryManager.GetAstralBoss() == BossType.BOSS_Theseus)
                            return true;
                        return false;
                    case PlayerType.PLAYER_Gilgamesh:
                        if (StoryManager.GetAstralBoss() == BossType.BOSS_Gilgamesh)
                            return true;
                        return false;
                    case PlayerType.PLAYER_Chulainn:
                        if (StoryManager.GetAstralBoss() == BossType.BOSS_Chulainn)
                            return true;
                        return false;
                    case PlayerType.PLAYER_Ghat:
                        if (StoryManager.GetAstralBoss() == BossType.BOSS_Ghat)
                            return true;
                        return false;
                    case PlayerType.PLAYER_Midas:
                        if (StoryManager.GetAstralBoss() == BossType.BOSS_Midas)
                            return true;
                        return false;
                    case PlayerType.PLAYER_Hanuman:
                        if (StoryManager.GetAstralBoss() == BossType.BOSS_Hanuman)
                            return true;
                        return false;
                    default:
                        return false;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Handles at most one action per frame, in order: lockout, credits, delete dialog, up, down,
    /// accept, cancel.
    /// </summary>
    private void CheckOptionsInput()
    {
        // While the journal, settings or controls HUD is open, the game manager's HUD handles
        // input and this screen reads none.
        if (m_gameManager.State == GameManager.GameState.STATE_ActiveHUD)
        {
            return;
        }

        if (!m_acceptingOptionsInput)
        {
            m_acceptingOptionsInputTimer += Time.deltaTime;

            if (m_acceptingOptionsInputTimer >= TIME_TILL_RESET_INPUT_ACCEPT)
            {
                m_acceptingOptionsInputTimer = 0.0f;
                m_acceptingOptionsInput = true;
            }
        }
        else if (m_playingCredits)
        {
            UpdateCredits();
        }
        else if (m_onDeleteConfirmation)
        {
            // Right selects Confirm and left Decline, and only when that changes the choice, so a
            // held key does not tick repeatedly.
            if (InputManager.PressingRightAny() && m_currentDeleteSelection != DeleteConfirmation.DELETE_Confirm)
            {
                PlayTickSFX();
                m_acceptingOptionsInput = false;
                m_currentDeleteSelection = DeleteConfirmation.DELETE_Confirm;
            }
            else if (InputManager.PressingLeftAny() && m_currentDeleteSelection != DeleteConfirmation.DELETE_Decline)
            {
                PlayTickSFX();
                m_acceptingOptionsInput = false;
                m_currentDeleteSelection = DeleteConfirmation.DELETE_Decline;
            }
            else if (InputManager.PressingAcceptAny())
            {
                // Accept always closes the dialog with the cancel sound; choosing Confirm adds the
                // confirm sound and deletes the save data.
                PlayClipCancelSFX();
                m_acceptingOptionsInput = false;
                m_onDeleteConfirmation = false;

                if (m_currentDeleteSelection == DeleteConfirmation.DELETE_Confirm)
                {
                    PlayConfirmSFX();
                    PersistentManager.DeleteAllSaveData();
                    // With m_initializedCharacters already true this takes the rebuild path: old
                    // models are destroyed and new ones spawned with lock colours from the
                    // now-empty save, and no fade-in is started.
                    StartCoroutine("InitializeCharacterSelect");
                }
            }
            else if (InputManager.PressingCancelAny())
            {
                PlayClipCancelSFX();
                m_acceptingOptionsInput = false;
                m_onDeleteConfirmation = false;
            } 
        }
        else if (InputManager.PressingUpAny())
        {
            m_acceptingOptionsInput = false;
            PlayTickSFX();

            // Up from Back wraps to Delete; otherwise the enum is decremented, e.g. Journal (2)
            // becomes Back (1).
            if (m_currentOptionSelection == OptionsSelection.OPTION_Back)
            {
                m_currentOptionSelection = OptionsSelection.OPTION_Delete;
            }
            else
            {
                --m_currentOptionSelection;
            }
        }
        else if (InputManager.PressingDownAny())
        {
            m_acceptingOptionsInput = false;
            PlayTickSFX();

            // Down from Delete wraps to Back; otherwise the enum is incremented.
            if (m_currentOptionSelection == OptionsSelection.OPTION_Delete)
            {
                m_currentOptionSelection = OptionsSelection.OPTION_Back;
            }
            else
            {
                ++m_currentOptionSelection;
            }
        }
        else if (InputManager.PressingAcceptAny())
        {
            m_acceptingOptionsInput = false;

            switch (m_currentOptionSelection)
            {
                case OptionsSelection.OPTION_Back:
                    m_acceptingOptionsInput = false;
                    PlayClipCancelSFX();
                    ChangeTitleScreen(TitleScreens.SCREEN_PreTitle);
                    break;

                case OptionsSelection.OPTION_Journal:
                    // Opens the game manager's journal; while its HUD is active the early return
                    // above keeps this screen idle.
                    m_gameManager.GUI.ActivateJournal(null, false);
                    break;

                case OptionsSelection.OPTION_Settings:
                    m_gameManager.GUI.ActivateSettingsHUD();
                    break;

                case OptionsSelection.OPTION_Controls:
                    // Same device detection as the title menu; if none of the tests match,
                    // INPUT_Invalid is passed on to the controls HUD.
                    InputType type = InputType.INPUT_Invalid;

                    if (InputManager.PressingAccept(InputType.INPUT_Keyboard))
                    {
                        type = InputType.INPUT_Keyboard;
                    }
                    else if (InputManager.PressingAccept(InputType.INPUT_JoystickOne) || InputManager.PressingStart(InputType.INPUT_JoystickOne))
                    {
                        type = InputType.INPUT_JoystickOne;
                    }
                    else if (InputManager.PressingAccept(InputType.INPUT_JoystickTwo) || InputManager.PressingStart(InputType.INPUT_JoystickTwo))
                    {
                        type = InputType.INPUT_JoystickTwo;
                    }

                    m_gameManager.GUI.ActivateControlsHUD(type, false);
                    break;

                case OptionsSelection.OPTION_Credits:
                    if (m_creditsMovie != null)
                    {
                        StartCoroutine("PlayCredits");
                    }
                    break;

                case OptionsSelection.OPTION_Delete:
                    // The dialog always opens on Decline, so an immediate second Accept deletes
                    // nothing.
                    m_onDeleteConfirmation = true;
                    m_currentDeleteSelection = DeleteConfirmation.DELETE_Decline;
                    PlayClipMenuOpenSFX();
                    break;
            } 
        }
        else if (InputManager.PressingCancelAny())
        {
            // Cancel anywhere in the list returns to the pre-title screen, same as choosing Back.
            m_acceptingOptionsInput = false;
            PlayClipCancelSFX();
            ChangeTitleScreen(TitleScreens.SCREEN_PreTitle);
        }
    }

    private void DrawOptionsGUI()
    {
        // Nothing is drawn here while a game-manager HUD is open.
        if (m_gameManager.State == GameManager.GameState.STATE_ActiveHUD)
        {
            return;
        }

        // During credits the movie replaces the whole options screen.
        if (m_playingCredits)
        {
            DrawCredits();
            return;
        }

        m_titleStyle.normal.background = m_gameManager.GUI.m_backgroundMedium;
        // Panel centred horizontally, 35% of screen width by 60% of height from 15% down; on 1080
        // high it is 648 px tall.
        Rect bigRect = new Rect(0.325f * Screen.width, 0.15f * Screen.height, 0.35f * Screen.width, 0.6f * Screen.height);
        GUI.Label(bigRect, string.Empty, m_titleStyle);

        // Inset by 5% of the panel height on every side, 32.4 px in that example.
        Rect padRect = new Rect(bigRect.xMin + 0.05f * bigRect.height, bigRect.yMin + 0.05f * bigRect.height, bigRect.width - 0.1f * bigRect.height, 0.9f * bigRect.height);
        GUI.BeginGroup(padRect);

        // Title container
        m_titleStyle.normal.background = m_gameManager.GUI.m_backgroundTitle;
        GUI.Label(new Rect(0.15f * padRect.width, 0.025f * padRect.height, 0.7f * padRect.width, 0.15f * padRect.height), string.Empty, m_titleStyle);
        m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(44);
        m_textStyle.normal.textColor = Color.black;
        m_textStyle.alignment = TextAnchor.MiddleCenter;
        m_textStyle.fontStyle = FontStyle.Normal;
        // Title text spans the top 20% of the padded area, on top of the title background drawn
        // above it.
        GUI.Label(new Rect(0.0f, 0.0f, padRect.width, 0.2f * padRect.height), Localize.String("选项"), m_textStyle);

        // Back
        m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(34);
        if (m_currentOptionSelection == OptionsSelection.OPTION_Back)
        {
            m_textStyle.normal.textColor = Color.green;
        }
        else
        {
            m_textStyle.normal.textColor = Color.white;
        }

        // Rows are 13% of the padded height each, starting at 21% (21, 34, 47, 60, 73, 86%); each
        // tooltip is the enum name without "OPTION_", used for hover below.
        if (GUI.Button(new Rect(0, 0.21f * padRect.height, padRect.width, 0.13f * padRect.height), new GUIContent(Localize.String("返回"), "Back"), m_textStyle))
        {
            m_acceptingOptionsInput = false;
            PlayClipCancelSFX();
            ChangeTitleScreen(TitleScreens.SCREEN_PreTitle);
        } 

        // Journal
        if (m_currentOptionSelection == OptionsSelection.OPTION_Journal)
        {
            m_textStyle.normal.textColor = Color.green;
        }
        else
        {
            m_textStyle.normal.textColor = Color.white;
        }

        // Buttons act directly on click; hover, not the click, changes the highlight.
        if (GUI.Button(new Rect(0, 0.34f * padRect.height, padRect.width, 0.13f * padRect.height), new GUIContent(Localize.String("发现"), "Journal"), m_textStyle))
        {
            m_acceptingOptionsInput = false;
            m_gameManager.GUI.ActivateJournal(null, false);
        }

        // Settings
        if (m_currentOptionSelection == OptionsSelection.OPTION_Settings)
        {
            m_textStyle.normal.textColor = Color.green;
        }
        else
        {
            m_textStyle.normal.textColor = Color.white;
        }

        if (GUI.Button(new Rect(0, 0.47f * padRect.height, padRect.width, 0.13f * padRect.height), new GUIContent(Localize.String("设置"), "Settings"), m_textStyle))
        {
            m_acceptingOptionsInput = false;
            m_gameManager.GUI.ActivateSettingsHUD();
        }

        // Controls
        if (m_currentOptionSelection == OptionsSelection.OPTION_Controls)
        {
            m_textStyle.normal.textColor = Color.green;
        }
        else
        {
            m_textStyle.normal.textColor = Color.white;
        }

        if (GUI.Button(new Rect(0, 0.6f * padRect.height, padRect.width, 0.13f * padRect.height), new GUIContent(Localize.String("控制"), "Controls"), m_textStyle))
        {
            m_acceptingOptionsInput = false;
            // A mouse click always opens the controls for the keyboard.
            m_gameManager.GUI.ActivateControlsHUD(InputType.INPUT_Keyboard, false);
        }

        // Credits
        if (m_currentOptionSelection == OptionsSelection.OPTION_Credits)
        {
            m_textStyle.normal.textColor = Color.green;
        }
        else
        {
            m_textStyle.normal.textColor = Color.white;
        }

        if (GUI.Button(new Rect(0, 0.73f * padRect.height, padRect.width, 0.13f * padRect.height), new GUIContent(Localize.String("示例汉化组"), "Credits"), m_textStyle))
        {
            m_acceptingOptionsInput = false;

            if (m_creditsMovie != null)
            {
                StartCoroutine("PlayCredits");
            }
        }

        // Delete
        if (m_currentOptionSelection == OptionsSelection.OPTION_Delete && !m_onDeleteConfirmation)
        {
            // While the dialog is open, Delete is drawn white so only the dialog choice is green.
            m_textStyle.normal.textColor = Color.green;
        }
        else
        {
            m_textStyle.normal.textColor = Color.white;
        }

        if (GUI.Button(new Rect(0, 0.86f * padRect.height, padRect.width, 0.13f  * padRect.height), new GUIContent(Localize.String("删除储存数据"), "Delete"), m_textStyle))
        {
            m_acceptingOptionsInput = false;
            PlayClipMenuOpenSFX();
            m_onDeleteConfirmation = true;
            m_currentDeleteSelection = DeleteConfirmation.DELETE_Decline;
        }

        GUI.EndGroup();

        // Delete confirmation
        if (m_onDeleteConfirmation)
        {
            m_titleStyle.normal.background = m_gameManager.GUI.m_backgroundSmall;
            // Dialog strip from 77.5% to 97.5% of screen height, half the screen wide and centred,
            // just below the main panel.
            Rect medRect = new Rect(0.25f * Screen.width, 0.775f * Screen.height, 0.5f * Screen.width, 0.2f * Screen.height);
            GUI.Label(medRect, string.Empty, m_titleStyle);

            // Its padding is derived from the main panel's height, not its own: 64.8 px sideways
            // and 32.4 px vertically on a 1080-high screen.
            Rect medPadRect = new Rect(medRect.xMin + 0.1f * bigRect.height, medRect.yMin + 0.05f * bigRect.height, medRect.width - 0.2f * bigRect.height, medRect.height - 0.1f * bigRect.height);
            GUI.BeginGroup(medPadRect);

            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(34);
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            m_textStyle.normal.textColor = Color.white;
            GUI.Label(new Rect(0.0f, 0.0f, medPadRect.width, 0.6f * medPadRect.height), Localize.String("注意：删除储存数据会抹去所有进度！"), m_textStyle);
            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(32);

            // Both branches draw the same two buttons; only which one is green differs.
            if (m_currentDeleteSelection == DeleteConfirmation.DELETE_Decline)
            {
                m_textStyle.normal.textColor = Color.green;

                // The labels go through Localize.String; the English tooltips must match
                // DeleteConfirmation names.
                if (GUI.Button(new Rect(0.1f * medPadRect.width, 0.65f * medPadRect.height, 0.4f * medPadRect.width, 0.35f * medPadRect.height), new GUIContent(Localize.String("Decline"), "Decline"), m_textStyle))
                {
                    m_onDeleteConfirmation = false;
                    PlayClipCancelSFX();
                }

                m_textStyle.normal.textColor = Color.white;

                if (GUI.Button(new Rect(0.5f * medPadRect.width, 0.65f * medPadRect.height, 0.4f * medPadRect.width, 0.35f * medPadRect.height), new GUIContent(Localize.String("Confirm"), "Confirm"), m_textStyle))
                {
                    m_onDeleteConfirmation = false;
                    PlayConfirmSFX();
                    // Same deletion and rebuild as the keyboard path in CheckOptionsInput.
                    PersistentManager.DeleteAllSaveData();
                    StartCoroutine("InitializeCharacterSelect");
                }
            }
            else
            {
                m_textStyle.normal.textColor = Color.white;

                if (GUI.Button(new Rect(0.1f * medPadRect.width, 0.65f * medPadRect.height, 0.4f * medPadRect.width, 0.35f * medPadRect.height), new GUIContent(Localize.String("Decline"), "Decline"), m_textStyle))
                {
                    m_onDeleteConfirmation = false;
                    PlayClipCancelSFX();
                }

                m_textStyle.normal.textColor = Color.green;

                if (GUI.Button(new Rect(0.5f * medPadRect.width, 0.65f * medPadRect.height, 0.4f * medPadRect.width, 0.35f * medPadRect.height), new GUIContent(Localize.String("Confirm"), "Confirm"), m_textStyle))
                {
                    m_onDeleteConfirmation = false;
                    PlayConfirmSFX();
                    PersistentManager.DeleteAllSaveData();
                    StartCoroutine("InitializeCharacterSelect");
                }
            }

            GUI.EndGroup();
        }

        // Hover maps the tooltip back to an enum value by adding the prefix and calling
        // Enum.Parse, which throws ArgumentException on no match; the empty catch ignores those,
        // e.g. a list tooltip such as "Back" read as "DELETE_Back" while the dialog is open.
        if (GUI.tooltip.Length > 0)
        {
            if (!m_onDeleteConfirmation)
            {
                try
                {
                    // Tooltips are the enum names after "OPTION_", so "Credits" parses to
                    // OPTION_Credits.
                    OptionsSelection selection = (OptionsSelection)System.Enum.Parse(typeof(OptionsSelection), "OPTION_" + GUI.tooltip);

                    switch (selection)
                    {
                        case OptionsSelection.OPTION_Back:
                            {
                                // Each case moves the highlight and ticks only when the hovered
                                // row differs from the current one.
                                if (m_currentOptionSelection != OptionsSelection.OPTION_Back)
                                {
                                    m_currentOptionSelection = OptionsSelection.OPTION_Back;
                                    PlayTickSFX();
                                }

                                break;
                            }

                        case OptionsSelection.OPTION_Journal:
                            {
                                if (m_currentOptionSelection != OptionsSelection.OPTION_Journal)
                                {
                                    m_currentOptionSelection = OptionsSelection.OPTION_Journal;
                                    PlayTickSFX();
                                }
                                break;
                            }

                        case OptionsSelection.OPTION_Settings:
                            {
                                if (m_currentOptionSelection != OptionsSelection.OPTION_Settings)
                                {
                                    m_currentOptionSelection = OptionsSelection.OPTION_Settings;
                                    PlayTickSFX();
                                }

                                break;
                            }

                        case OptionsSelection.OPTION_Controls:
                            {
                                if (m_currentOptionSelection != OptionsSelection.OPTION_Controls)
                                {
                                    m_currentOptionSelection = OptionsSelection.OPTION_Controls;
                                    PlayTickSFX();
                                }

                                break;
                            }

                        case OptionsSelection.OPTION_Credits:
                            {
                                if (m_currentOptionSelection != OptionsSelection.OPTION_Credits)
                                {
                                    m_currentOptionSelection = OptionsSelection.OPTION_Credits;
                                    PlayTickSFX();
                                }

                                break;
                            }

                        case OptionsSelection.OPTION_Delete:
                            {
                                if (m_currentOptionSelection != OptionsSelection.OPTION_Delete)
                                {
                                    m_currentOptionSelection = OptionsSelection.OPTION_Delete;
                                    PlayTickSFX();
                                }

                                break;
                            }
                    }
                }
                catch
                {
                    // Don't do anything
                }
            }
            else
            {
                try
                {
                    // While the dialog is open only "Decline" and "Confirm" parse; every other
                    // tooltip falls into the catch.
                    DeleteConfirmation selection = (DeleteConfirmation)System.Enum.Parse(typeof(DeleteConfirmation), "DELETE_" + GUI.tooltip);

                    if (selection == DeleteConfirmation.DELETE_Decline && selection != m_currentDeleteSelection)
                    {
                        m_currentDeleteSelection = selection;
                        PlayTickSFX();
                    }
                    else if (selection == DeleteConfirmation.DELETE_Confirm && selection != m_currentDeleteSelection)
                    {
                        m_currentDeleteSelection = selection;
                        PlayTickSFX();
                    }
                }
                catch
                {
                    // Don't do anything
                }
            }
        }
    }

    private IEnumerator PlayCredits()
    {
        // MovieTexture.Stop rewinds, so Stop then Play always restarts the credits from the
        // beginning.
        m_creditsMovie.Stop();
        m_creditsMovie.Play();

        // A 0.125 s fade out, a wait of the same length, then a fade back in; the flag is set
        // afterwards, so the menu stays drawn until then.
        Camera.main.GetComponent<Fade>().FadeOut(0.125f, null, 0.0f, true);
        yield return new WaitForSeconds(0.125f);
        Camera.main.GetComponent<Fade>().FadeIn(0.125f, null, 0.0f, true);

        m_playingCredits = true;
    }

    /// <summary>
    /// Clears the flag first so the options list is drawn again immediately, then stops the movie
    /// and fades in.
    /// </summary>
    private IEnumerator StopCredits()
    {
        m_playingCredits = false;
        m_creditsMovie.Stop();

        Camera.main.GetComponent<Fade>().FadeIn(0.125f, null);
        yield return new WaitForSeconds(0.125f);

        // Set after the 0.125 s wait, so the options list starts a fresh lockout.
        m_acceptingOptionsInput = false;
    }

    private void UpdateCredits()
    {
        // Ends on Accept, Cancel, or when the movie is no longer playing; clearing the accepting
        // flag routes the following frames to the lockout branch, so StopCredits is started only
        // once.
        if (InputManager.PressingAcceptAny() || InputManager.PressingCancelAny() || !m_creditsMovie.isPlaying)
        {
            m_acceptingOptionsInput = false;
            StartCoroutine("StopCredits");
        }
    }

    private void DrawCredits()
    {
        // Stretches the movie over the whole screen regardless of its aspect ratio.
        GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), m_creditsMovie, ScaleMode.StretchToFill);
    }

    private void PlayConfirmSFX()
    {
        // Each sound helper passes one SoundType to SoundManager as a one-shot menu sound.
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuConfirm);
    }

    private void PlayTickSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuTick);
    }

    private void PlayClipMenuOpenSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuOpen);
    }

    private void PlayClipCancelSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuCancel);
    }

    private void PlayFailSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_Fail);
    }

    /// <summary>
    /// Each of the seven per-character helpers plays the same menu-confirm sound.
    /// </summary>
    private void PlayMemnonSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuConfirm);
    }

    private void PlayTheseusSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuConfirm);
    }

    private void PlayGilgameshFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuConfirm);
    }

    private void PlayChulainnSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuConfirm);
    }

    private void PlayGhatSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuConfirm);
    }

    private void PlayMidasSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuConfirm);
    }

    private void PlayHanumanSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuConfirm);
    }

    /// <summary>
    /// Maps a confirmed character index 0–6 to its helper; any other value plays nothing.
    /// </summary>
    private void PlayerSelection(int Selection)
    {
        switch(Selection)
        {
            case 0:
                PlayMemnonSFX();
                break;
            case 1:
                PlayTheseusSFX();
                break;
            case 2:
                PlayGilgameshFX();
                break;
            case 3:
                PlayChulainnSFX();
                break;
            case 4:
                PlayGhatSFX();
                break;
            case 5:
                PlayMidasSFX();
                break;
            case 6:
                PlayHanumanSFX();
                break;
        }
  
    }
    

    /// <summary>
    /// Config.s_unlockAllPlayers overrides the save; otherwise the runtime type of a_player chooses
    /// which saved unlock flag to read, and a type not in the list counts as locked.
    /// </summary>
    private static bool PlayerUnlocked(Character a_player)
    {
        if (Config.s_unlockAllPlayers)
        {
            return true;
        }
        else if (a_player is Memnon)
        {
            return PersistentManager.GetMemnonUnlocked();
        }
        else if (a_player is Theseus)
        {
            return PersistentManager.GetTheseusUnlocked();
        }
        else if (a_player is Gilgamesh)
        {
            return PersistentManager.GetGilgameshUnlocked();
        }
        else if (a_player is Chulainn)
        {
            return PersistentManager.GetChulainnUnlocked();
        }
        else if (a_player is Ghat)
        {
            return PersistentManager.GetGhatUnlocked();
        }
        else if (a_player is Midas)
        {
            return PersistentManager.GetMidasUnlocked();
        }
        else if (a_player is Hanuman)
        {
            return PersistentManager.GetHanumanUnlocked();
        }

        return false;
    }
}
