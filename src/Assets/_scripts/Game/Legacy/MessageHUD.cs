/*
 * Shows a message banner at the bottom of the screen and a separate discovery banner that slides
 * in from the right, both drawn with Unity's immediate-mode GUI. The GiveMessage overloads and
 * GiveMovieMessage store the message, call CalcRect to lay out a three-piece background, and start
 * a coroutine that animates m_messageGroup's y (or, for movie messages, widens m_scrollGroup to
 * reveal the text). Coroutines are started and stopped by name, so KillMessage and Pause stop all
 * five message coroutines before starting another. The owner must call DrawMessageHUD from an
 * OnGUI pass and UpdateHUD each frame. Static properties expose cut-scene and discovery state to
 * other code.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MessageHUD : MonoBehaviour
{
    /// <summary>
    /// Splits a message into text segments; an icon is drawn at each delimiter, between the
    /// segments on either side of it.
    /// </summary>
    public const char ICON_DELIMETER = '|';

    private const float TEXT_SCROLL_SPEED = 300.0f; // The speed at which cut scene messages scroll across the screen.
    private const string NEW_DISCOVERY_TEXT = "New Discovery";
    /// <summary>
    /// Seconds the discovery banner holds still before sliding out.
    /// </summary>
    private const float DISCOVERY_STILL_TIME = 2.5f;
    /// <summary>
    /// Seconds each discovery text color shows before switching to the next.
    /// </summary>
    private const float ON_COLOR_TIME = 0.2f;

    /// <summary>
    /// Left and right textures are end caps; the center texture stretches to fit the text.
    /// </summary>
    public Texture2D m_centerBackgroundTexture;
    public Texture2D m_leftBackgroundTexture;
    public Texture2D m_rightBackgroundTexture;

    public GUIStyle m_textStyle;

    private GUIManager m_guiManager;

    private Rect m_centerMessageRect;
    private Rect m_leftMessageRect;
    private Rect m_rightMessageRect;
    /// <summary>
    /// Whole banner position; y of twice the screen height is the parked, off-screen state.
    /// </summary>
    private Rect m_messageGroup;
    /// <summary>
    /// Clip region for movie messages; its width grows to reveal the text from left to right.
    /// </summary>
    private Rect m_scrollGroup;

    private GUIStyle m_backgroundStyle;

    // Message variables.
    private float m_moveSpeed;
    private float m_stillTime;
    private float m_stillTimer;
    /// <summary>
    /// Pixel gap between the banner's bottom and the screen's bottom when at rest.
    /// </summary>
    private float m_rectOffset;
    private string m_message;
    /// <summary>
    /// Segments between delimiters, e.g. "A|B" gives two segments with one icon between them.
    /// </summary>
    private string[] m_iconMessage;
    private List<Texture2D> m_messageIcons;
    private bool m_hasIcons;
    private Texture2D m_speakerIcon;
    /// <summary>
    /// When true the banner stays after the still period and is brought back by UnpauseMessage.
    /// </summary>
    private bool m_stayAlive;
    /// <summary>
    /// This flag and m_playingMovieMessage pick the draw mode; movie messages set it false so
    /// DrawMessageHUD's second branch draws them.
    /// </summary>
    private bool m_messageActive;
    private bool m_playingMovieMessage;
    /// <summary>
    /// Static so CutSceneMessageFinished can be read without an instance.
    /// </summary>
    private static bool s_movieMessageFinished;

    // Discovery variables.
    private bool m_discoveryActive;

    private static readonly Color[] s_discoveryColors = { Color.white, Color.yellow };
    private Rect m_leftDiscoveryRect;
    private Rect m_rightDiscoveryRect;
    private Rect m_discoveryGroup;

    private float m_colorTimer;
    private int m_colorIndex;
    /// <summary>
    /// Read through DiscoveryPage; PAGE_Invalid whenever no discovery banner is up.
    /// </summary>
    private static JournalPage s_discoveryPage;
    private static bool s_discoveryActive;

    /// <summary>
    /// Must run before any other member: it creates m_backgroundStyle and m_messageIcons and caches
    /// the manager that CalcRect and the draw code use. It also resets the statics, which are
    /// shared by every instance.
    /// </summary>
    public void Initialize(GUIManager a_manager)
    {
        m_guiManager = a_manager;

        m_moveSpeed = 200.0f;
        m_stillTime = 1.75f;
        m_stillTimer = 0.0f;
        m_rectOffset = 5.0f;

        m_backgroundStyle = new GUIStyle();
        m_messageIcons = new List<Texture2D>();
        m_messageActive = false;
        
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(40);

        s_movieMessageFinished = false;

        s_discoveryPage = JournalPage.PAGE_Invalid;
        s_discoveryActive = false;
    }

    /// <summary>
    /// No icons: m_hasIcons is false, so the whole string, delimiters included, is drawn centered
    /// and m_messageIcons is left as it was.
    /// </summary>
    public void GiveMessage(string a_message, bool a_stayAlive)
    {
        // Stops any running animation so no two coroutines move m_messageGroup at once, and parks
        // the banner so the new one slides up from below.
        KillMessage(false);

        m_message = a_message;
        m_iconMessage = a_message.Split(ICON_DELIMETER);
        m_stayAlive = a_stayAlive;
        m_stillTimer = 0.0f;
        m_hasIcons = false;

        m_messageActive = true;
        m_playingMovieMessage = false;

        // CalcRect reads m_hasIcons, so that flag must be set first.
        CalcRect(a_message);
        StartCoroutine("ShowMessage");
    }

    /// <summary>
    /// One icon: the draw code clamps the icon index to the last entry, so every delimiter shows
    /// this icon.
    /// </summary>
    public void GiveMessage(string a_message, Texture2D a_messageIcon, bool a_stayAlive)
    {
        KillMessage(false);

		m_message = a_message;
		m_iconMessage = a_message.Split(ICON_DELIMETER);
        m_messageIcons.Clear();
        m_messageIcons.Add(a_messageIcon); 
        m_stayAlive = a_stayAlive;
        m_stillTimer = 0.0f;
        m_hasIcons = true;

        m_messageActive = true;
        m_playingMovieMessage = false;

        CalcRect(a_message);
        StartCoroutine("ShowMessage");
    }

    /// <summary>
    /// Icons are used in delimiter order; if there are fewer icons than delimiters the last one is
    /// repeated.
    /// </summary>
    public void GiveMessage(string a_message, List<Texture2D> a_messageIcons, bool a_stayAlive)
    {
        KillMessage(false);

		m_message = a_message;
		m_iconMessage = a_message.Split(ICON_DELIMETER);
        m_messageIcons.Clear();
        m_messageIcons.AddRange(a_messageIcons);
        m_stayAlive = a_stayAlive;
        m_stillTimer = 0.0f;
        m_hasIcons = true;

        m_messageActive = true;
        m_playingMovieMessage = false;

        CalcRect(a_message);
        StartCoroutine("ShowMessage");
    }

    /// <summary>
    /// The text is revealed left to right, stays until killed, and a speaker icon is drawn above
    /// the left end.
    /// </summary>
    public void GiveMovieMessage(string a_message, Texture2D a_speakerIcon)
    {
        KillMessage(false);

        m_message = a_message;
        m_speakerIcon = a_speakerIcon;
        m_stayAlive = true;
        m_stillTimer = 0.0f;

        m_messageActive = false;
        m_playingMovieMessage = true;
        // Reset so CutSceneMessageFinished reports false until the reveal completes.
        s_movieMessageFinished = false;

        CalcRect(a_message);
        StartCoroutine("ShowMovieMessage");
    }

    /// <summary>
    /// With a_slowKill the banner slides down before its flags are cleared; otherwise it vanishes
    /// at once. Either way s_movieMessageFinished ends true.
    /// </summary>
    public void KillMessage(bool a_slowKill = false)
    {
        StopCoroutine("ShowMessage");
        StopCoroutine("SlowKillMessage");
        StopCoroutine("ShowMovieMessage");
        StopCoroutine("PauseMessage");
        StopCoroutine("UnpauseMessage");

        if (a_slowKill)
        {
            // SlowKillMessage clears the flags only when it finishes, so the banner keeps drawing
            // while it leaves.
            StartCoroutine("SlowKillMessage");
        }
        else
        {
            m_messageGroup.y = Screen.height * 2.0f;
            m_stayAlive = false;
            m_messageActive = false;
            m_playingMovieMessage = false;
            s_movieMessageFinished = true;
        }
    }

    /// <summary>
    /// Rects are relative to m_messageGroup. Example at 1920x1080: caps are 192 wide; text 800 wide
    /// gives 800 - 172.8 = 627.2, inside the clamp range 96..1440, so the center starts at x 646.4
    /// and all pieces are 91.8 tall.
    /// </summary>
    private void CalcRect(string a_message)
    {
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(40);
        float _endWidth = 0.1f * Screen.width;
        float _width = m_textStyle.CalcSize(new GUIContent(a_message)).x - 0.9f * _endWidth;

        // Add width of icons if there are any.
        if (m_hasIcons)
        {
            // Each delimiter adds room for one icon of 6% screen height, e.g. three segments add 2
            // × 64.8.
            _width += (m_iconMessage.Length - 1) * (0.06f * Screen.height);
        }

        _width = Mathf.Max(0.05f * Screen.width, Mathf.Min(_width, 0.95f * Screen.width - 2.0f * _endWidth));

        m_centerMessageRect = new Rect(0.5f * (Screen.width - _width), 0.0f, _width, 0.085f * Screen.height);
        m_leftMessageRect = new Rect(m_centerMessageRect.xMin - _endWidth, 0.0f, _endWidth, 0.085f * Screen.height);
        m_rightMessageRect = new Rect(m_centerMessageRect.xMax, 0.0f, _endWidth, 0.085f * Screen.height);

        // Create group.
        m_messageGroup = new Rect(0.0f, Screen.height * 2.0f, Screen.width, 0.085f * Screen.height);
    }

    /// <summary>
    /// Slides up from the bottom edge at m_moveSpeed pixels per second until it rests m_rectOffset
    /// above the bottom, holds for m_stillTime, then slides out unless m_stayAlive. Example: a
    /// 91.8-tall banner rises 96.8 px in about 0.48 s.
    /// </summary>
    private IEnumerator ShowMessage()
    {
        m_messageGroup.y = Screen.height;

        while (m_messageGroup.yMax > Screen.height - m_rectOffset)
        {
            m_messageGroup.y -= m_moveSpeed * DeltaTime();

            if (m_messageGroup.yMax < Screen.height - m_rectOffset)
            {
                // Snaps to the exact rest position so a large frame step cannot leave it higher.
                m_messageGroup.y = Screen.height - m_messageGroup.height - m_rectOffset;
                break;
            }

            yield return null;
        }

        // Next do the stillness.
        while (m_stillTimer < m_stillTime)
        {
            m_stillTimer += DeltaTime();

            yield return null;
        }

        // Disappear.
        if (m_stayAlive == false)
            StartCoroutine("SlowKillMessage");
    }

    /// <summary>
    /// Moves down until the top reaches the screen bottom, then parks the banner and clears all
    /// message flags.
    /// </summary>
    private IEnumerator SlowKillMessage()
    {
        while (m_messageGroup.y < Screen.height)
        {
            m_messageGroup.y += m_moveSpeed * DeltaTime();

            yield return null;
        }

        m_messageGroup.y = Screen.height * 2.0f;
        m_stayAlive = false;
        m_messageActive = false;
        m_playingMovieMessage = false;
        s_movieMessageFinished = true;
    }

    /// <summary>
    /// Puts the banner straight at rest and grows the clip width from zero at TEXT_SCROLL_SPEED.
    /// Example: a span of 627.2 + 384 = 1011.2 px takes about 3.4 s.
    /// </summary>
    private IEnumerator ShowMovieMessage()
    {
        // Set display location.
        m_messageGroup.y = Screen.height - m_messageGroup.height - m_rectOffset;
        m_scrollGroup = new Rect(m_leftMessageRect.x, 0.0f, 0.0f, m_messageGroup.height);

        while (m_scrollGroup.width < m_messageGroup.width)
        {
            if (InputManager.PressingAcceptAny())
            {
                // Skips the reveal; the add below overshoots and the check after it clamps and
                // marks finished in the same frame.
                m_scrollGroup.width = m_rightMessageRect.xMax - m_leftMessageRect.xMin;
            }

            m_scrollGroup.width += TEXT_SCROLL_SPEED * DeltaTime();

            if (m_scrollGroup.width >= m_rightMessageRect.xMax - m_leftMessageRect.xMin)
            {
                m_scrollGroup.width = m_rightMessageRect.xMax - m_leftMessageRect.xMin;
                s_movieMessageFinished = true;
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Pausing slides the banner away but keeps its flags; unpausing an unfinished movie message
    /// restarts the reveal from zero width, anything else goes through UnpauseMessage.
    /// </summary>
    public void Pause(bool a_pause)
    {
        StopCoroutine("ShowMessage");
        StopCoroutine("SlowKillMessage");
        StopCoroutine("ShowMovieMessage");
        StopCoroutine("PauseMessage");
        StopCoroutine("UnpauseMessage");

        if (a_pause == true)
            StartCoroutine("PauseMessage");
        else if (m_playingMovieMessage == true && s_movieMessageFinished == false)
            StartCoroutine("ShowMovieMessage");
        else
            StartCoroutine("UnpauseMessage");
    }

    /// <summary>
    /// Same motion as SlowKillMessage but leaves m_messageActive and the other flags set, so the
    /// message can return.
    /// </summary>
    public IEnumerator PauseMessage()
    {
        while (m_messageGroup.y < Screen.height)
        {
            m_messageGroup.y += m_moveSpeed * DeltaTime();

            yield return null;
        }

        m_messageGroup.y = Screen.height * 2.0f;
    }

    /// <summary>
    /// Only stay-alive messages return; others stay parked off screen while still flagged active.
    /// </summary>
    public IEnumerator UnpauseMessage()
    {
        if (m_stayAlive == true)
        {
            // Relayout picks up any screen size change; CalcRect parks the group, so y is set
            // right after.
            CalcRect(m_message);

            m_messageGroup.y = Screen.height;

            while (m_messageGroup.yMax > Screen.height - m_rectOffset)
            {
                m_messageGroup.y -= m_moveSpeed * DeltaTime();

                if (m_messageGroup.yMax < Screen.height - m_rectOffset)
                {
                    m_messageGroup.y = Screen.height - m_messageGroup.height - m_rectOffset;
                    break;
                }

                yield return null;
            }
        }
    }

    /// <summary>
    /// Uses GUI calls, so it is only valid inside OnGUI. All pieces sit inside m_messageGroup, so
    /// moving the group moves everything.
    /// </summary>
    public void DrawMessageHUD()
    {
        if (m_messageActive == true)
        {
            GUI.BeginGroup(m_messageGroup);

            // Draw backgrounds.
            m_backgroundStyle.normal.background = m_leftBackgroundTexture;
            GUI.Label(m_leftMessageRect, string.Empty, m_backgroundStyle);
            m_backgroundStyle.normal.background = m_centerBackgroundTexture;
            GUI.Label(m_centerMessageRect, string.Empty, m_backgroundStyle);
            m_backgroundStyle.normal.background = m_rightBackgroundTexture;
            GUI.Label(m_rightMessageRect, string.Empty, m_backgroundStyle);

            // Setup the text style.
            m_textStyle.normal.textColor = Color.white;
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(40);
            m_textStyle.fontStyle = FontStyle.Normal;

            // Draw message.
            if (m_hasIcons == true)
            {
                // Matches the per-icon width CalcRect allowed for.
                float _iconSize = 0.06f * Screen.height;

                // Get word lengths.
                float[] _wordLengths = new float[m_iconMessage.Length];
                // Total row width is icon space plus each segment's measured width, so the row can
                // be centered on screen.
                float _textLength = (m_iconMessage.Length - 1) * _iconSize;
                for (int i = 0; i < m_iconMessage.Length; ++i)
                {
                    _wordLengths[i] = m_textStyle.CalcSize(new GUIContent(m_iconMessage[i])).x;
                    _textLength += _wordLengths[i];
                }

                // Calc starting location
                float _xLoc = (Screen.width - _textLength) / 2.0f;

                // Draw text and icons.
                for (int i = 0; i < m_iconMessage.Length * 2 - 1; ++i)
                {
                    // Even i draws segment i/2, odd i draws the icon after it. Three segments give
                    // i 0..4: text0, icon0, text1, icon1, text2.
                    int _textIndex = i / 2;

                    // Write text.
                    if (i % 2 == 0)
                    {
                        GUI.Label(new Rect(_xLoc, 0.0f, _wordLengths[_textIndex], m_messageGroup.height), m_iconMessage[_textIndex], m_textStyle);
                        _xLoc += _wordLengths[_textIndex];
                    }

                    // Write icon.
                    else
                    {
                        // Clamps to the last icon so a single icon serves every delimiter.
                        if (_textIndex >= m_messageIcons.Count)
                            _textIndex = m_messageIcons.Count - 1;

                        m_backgroundStyle.normal.background = m_messageIcons[_textIndex];
                        GUI.Label(new Rect(_xLoc, (m_messageGroup.height - _iconSize) / 2.0f, _iconSize, _iconSize), string.Empty, m_backgroundStyle);
                        _xLoc += _iconSize;
                    }
                }
            }
            else
            {
                GUI.Label(m_centerMessageRect, m_message, m_textStyle);
            }

            GUI.EndGroup();
        }

        else if (m_playingMovieMessage == true)
        {
            GUI.BeginGroup(m_messageGroup);

            // Draw backgrounds.
            m_backgroundStyle.normal.background = m_leftBackgroundTexture;
            GUI.Label(m_leftMessageRect, string.Empty, m_backgroundStyle);
            m_backgroundStyle.normal.background = m_centerBackgroundTexture;
            GUI.Label(m_centerMessageRect, string.Empty, m_backgroundStyle);
            m_backgroundStyle.normal.background = m_rightBackgroundTexture;
            GUI.Label(m_rightMessageRect, string.Empty, m_backgroundStyle);

            // Setup the text style.
            m_textStyle.normal.textColor = Color.white;
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(40);
            m_textStyle.fontStyle = FontStyle.Italic;

            // Nested group clips the full-width label to the revealed width; the label starts at
            // the group's left, so the text does not shift as it grows.
            GUI.BeginGroup(m_scrollGroup);
            GUI.Label(new Rect(0.0f, 0.0f, m_rightMessageRect.xMax - m_leftMessageRect.xMin, m_messageGroup.height), m_message, m_textStyle);
            GUI.EndGroup();

            GUI.EndGroup();

            // Draw speaker icon.
            float _iconSize = 0.085f * Screen.height;
            m_backgroundStyle.normal.background = m_speakerIcon;
            // Drawn outside the group in screen coordinates: half an icon right of the left cap,
            // overlapping the banner's top edge.
            GUI.Label(new Rect(m_leftMessageRect.xMin + 0.5f * _iconSize, m_messageGroup.yMin - 0.825f * _iconSize, _iconSize, _iconSize), string.Empty, m_backgroundStyle);
        }

        // Draw new discovery if active.
        DrawDiscovery();
    }
    
    /// <summary>
    /// Unscaled time keeps animations running when Time.timeScale is zero.
    /// </summary>
    private float DeltaTime()
    {
        return Time.unscaledDeltaTime;
    }

    /// <summary>
    /// False while a movie message is revealing; true once it finishes or the message is killed.
    /// </summary>
    public static bool CutSceneMessageFinished
    {
        get { return s_movieMessageFinished; }
    }

    /*
     *********************************
     * All the stuff for the Discovery Message.
     *********************************
     */

    public void UpdateHUD()
    {
        // Runs whether or not a discovery is shown. Every 0.2 s the color index steps through
        // s_discoveryColors, wrapping to zero.
        m_colorTimer += DeltaTime();

        // Change color.
        if (m_colorTimer >= ON_COLOR_TIME)
        {
            m_colorIndex = (m_colorIndex + 1) % s_discoveryColors.Length;
            m_colorTimer = 0.0f;
        }
    }

    /// <summary>
    /// Replaces any current discovery at once, resets the color to the first entry, lays out and
    /// records the page.
    /// </summary>
    public void NewDiscovery(JournalPage a_page)
    {
        KillDiscovery(true);

        m_colorIndex = 0;
        CalcDiscoveryRect();

        s_discoveryPage = a_page;
        s_discoveryActive = true;
        StartCoroutine("ShowDiscoveryText");
    }

    public void KillDiscovery(bool a_fastKill)
    {
        StopCoroutine("ShowDiscoveryText");
        StopCoroutine("SlowKillDiscovery");

        if(a_fastKill)
        {
            // Setting xMin keeps xMax fixed, so the group narrows to zero width at twice the
            // screen width and nothing shows.
            m_discoveryGroup.xMin = Screen.width * 2.0f;
            s_discoveryPage = JournalPage.PAGE_Invalid;
            s_discoveryActive = false;
        }
        else
            StartCoroutine("SlowKillDiscovery");
    }

    /// <summary>
    /// Left cap is 10% of width, body 40% after it, both 6% of height; the group starts at the
    /// right edge with y at ON_COLOR_TIME times the height.
    /// </summary>
    public void CalcDiscoveryRect()
    {
        float _endWidth = 0.1f * Screen.width;
        m_leftDiscoveryRect = new Rect(0.0f, 0.0f, _endWidth, 0.06f * Screen.height);
        m_rightDiscoveryRect = new Rect(_endWidth, 0.0f, 0.4f * Screen.width, 0.06f * Screen.height);
        m_discoveryGroup = new Rect(Screen.width, ON_COLOR_TIME * Screen.height, Screen.width, 0.06f * Screen.height);
    }

    /// <summary>
    /// Slides left at three times m_moveSpeed until its left edge is at 75% of width, holds for
    /// DISCOVERY_STILL_TIME, then slides out. At 1920 wide it covers 480 px in 0.8 s.
    /// </summary>
    private IEnumerator ShowDiscoveryText()
    {
        yield return new WaitForSeconds(0.01f);
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_NewDiscovery);

        m_discoveryGroup.xMin = Screen.width;

        while (m_discoveryGroup.xMin > 0.75f * Screen.width)
        {
            m_discoveryGroup.xMin -= m_moveSpeed * DeltaTime() * 3.0f;

            if (m_discoveryGroup.xMin < 0.75f * Screen.width)
            {
                m_discoveryGroup.xMin = 0.75f * Screen.width;
                break;
            }

            yield return null;
        }

        // Next do the stillness.
        float _stillTimer = 0.0f;
        while (_stillTimer < DISCOVERY_STILL_TIME)
        {
            _stillTimer += DeltaTime();

            yield return null;
        }

        // Disappear.
        StartCoroutine("SlowKillDiscovery");
    }

    /// <summary>
    /// Slides right; on reaching the screen edge it parks the group and clears the discovery state.
    /// </summary>
    private IEnumerator SlowKillDiscovery()
    {
        while (m_discoveryGroup.xMin < Screen.width)
        {
            m_discoveryGroup.xMin += m_moveSpeed * DeltaTime() * 3.0f;

            if (m_discoveryGroup.xMin >= Screen.width)
            {
                m_discoveryGroup.xMin = Screen.width * 2.0f;
                s_discoveryPage = JournalPage.PAGE_Invalid;
                s_discoveryActive = false;
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Called on every DrawMessageHUD regardless of s_discoveryActive; when parked the group is off
    /// screen.
    /// </summary>
    private void DrawDiscovery()
    {
        GUI.depth = 0;

        GUI.BeginGroup(m_discoveryGroup);

        // Draw backgrounds.
        m_backgroundStyle.normal.background = m_leftBackgroundTexture;
        GUI.Label(m_leftDiscoveryRect, string.Empty, m_backgroundStyle);
        m_backgroundStyle.normal.background = m_centerBackgroundTexture;
        GUI.Label(m_rightDiscoveryRect, string.Empty, m_backgroundStyle);

        // Setup the text style.
        m_textStyle.normal.textColor = s_discoveryColors[m_colorIndex];
        m_textStyle.alignment = TextAnchor.MiddleLeft;
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(32);
        m_textStyle.fontStyle = FontStyle.Normal;

        // Draw text.
        GUI.Label(new Rect(0.05f * Screen.width, 0.0f, 0.5f * Screen.width, 0.06f * Screen.height), "新发现", m_textStyle);
        GUI.EndGroup();

        GUI.depth = 10;
    }

    public static JournalPage DiscoveryPage
    {
        get { return s_discoveryPage; }
    }

    public static bool DiscoveryActive
    {
        get { return s_discoveryActive; }
    }
}
