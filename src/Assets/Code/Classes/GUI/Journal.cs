/*
 * Runs the journal screen, which lets one player browse pages grouped into five categories.
 * ActivateJournal picks the start page and stores who opened it. UpdateJournal, which GUIManager
 * calls each frame, turns dash, direction and cancel input into category jumps, page steps or
 * closing. DrawJournal draws the tabs, icon, counters and page text, and also acts on mouse clicks
 * on tabs and arrows. Both input paths change the same page/category pair and pass the same
 * m_acceptingInput gate: every move closes the gate, and UpdateJournal reopens it after
 * ACCEPT_INPUT_DELAY.
 */
using UnityEngine;
using System;

/// <summary>
/// Class and all functionality relating to the player journal, including all customization.
/// Journal contains information on all of the enemies, the aspects, customizations, and so on and so forth.
/// </summary>
public class Journal
{
    /// <summary>
    /// Time in seconds that input stays blocked after a move. It is counted with
    /// Time.unscaledDeltaTime, so it still runs out when Time.timeScale is zero.
    /// </summary>
    private const float ACCEPT_INPUT_DELAY = 0.2f;

    //GUIManager for drawing references.
    private GUIManager m_guiManager = null;

    //Variables used to determine what page is currently being viewed in the journal.
    private JournalCategory m_currentCategory = JournalCategory.CATEGORY_Aspect;
    /// <summary>
    /// Kept in step with m_currentCategory: every change to one of them recomputes the other, from
    /// the category's first page or from the page's category.
    /// </summary>
    private JournalPage m_currentPage = JournalPage.PAGE_AspectOfAgni;

    //Store the player that opened the journal, so we know who can use it.
    private Player m_pausePlayer = null;
    /// <summary>
    /// Not read by the journal itself; it is passed unchanged to GUIManager.DeactivateJournal when
    /// the journal closes.
    /// </summary>
    private bool m_cameFromPause = false;

    //Style container for the text.
    private GUIStyle m_textStyle;

    //Style container for the images.
    private GUIStyle m_iconStyle;

    //Used so that the player can't instantly skip three pages.
    private bool m_acceptingInput = false;
    /// <summary>
    /// Counts up only while input is blocked, and goes back to zero when input reopens.
    /// </summary>
    private float m_inputTimer = 0.0f;

	//Constructor.
	public Journal(GUIManager a_guiManager)
	{
        // The manager must not be null, because its font is read below.
        m_guiManager = a_guiManager;

        m_currentCategory = JournalCategory.CATEGORY_Aspect;
        m_currentPage = JournalPage.PAGE_AspectOfAgni;

        m_pausePlayer = null;
        m_cameFromPause = false;

        m_textStyle = new GUIStyle();
        // Both styles are created once and then changed while drawing. Settings made in one frame
        // stay until overwritten.
        m_textStyle.font = m_guiManager.m_font;

        m_iconStyle = new GUIStyle();
	}

    /// <summary>
    /// Activates the journal, taking in the player that is responsible for having so.
    /// </summary>
    /// <param name="a_pausePlayer"></param>
    /// <param name="a_cameFromPause"></param>
    /// <param name="a_startPage"></param>
    public void ActivateJournal(Player a_pausePlayer, bool a_cameFromPause, JournalPage a_startPage)
    {
        // An invalid start page falls back to the first Aspect page, so the journal never opens on
        // a page it cannot show.
        if (a_startPage.IsValidPage())
        {
            m_currentPage = a_startPage;
        }
        else
        {
            m_currentPage = JournalPage.PAGE_AspectOfAgni;
        }

        // The category is taken from the page, not from the caller, so the two always agree.
        m_currentCategory = m_currentPage.Category();
        // A null player means every input device can control the journal; see the else-if
        // conditions in UpdateJournal and the click checks in DrawJournal.
        m_pausePlayer = a_pausePlayer;
        m_cameFromPause = a_cameFromPause;

        PlaySoundOpenSFX();
    }

    /// <summary>
    /// Deactivates the journal.
    /// </summary>
	public void DeactivateJournal()
    {
        System.GC.Collect();

        // GUIManager gets the opener and the pause flag before they are cleared below.
        m_guiManager.DeactivateJournal(m_pausePlayer, m_cameFromPause);
        m_pausePlayer = null;
        m_cameFromPause = false;

        //Clear the current page to free up at least something.
        JournalPageExtensions.s_currentPage = null;
    }

    //Update is not called since it's not a component of anything. It is however updated in GUIManager.
    public void UpdateJournal()
    {
        //Wait a short delay before accepting input again.
        if (!m_acceptingInput)
        {
            // At 60 fps each frame adds about 0.0167 s, so 0.2 s blocks input for about 12 frames.
            m_inputTimer += Time.unscaledDeltaTime;
            if (m_inputTimer >= ACCEPT_INPUT_DELAY)
            {
                // Input is not read on the frame the gate reopens; presses count from the next
                // frame.
                m_inputTimer = 0.0f;
                m_acceptingInput = true;
            }
        }
        else
        {
            // Only one action can happen per frame. The else-if chain checks them in this order:
            // right dash, left dash, right, left, cancel. Each test uses the opening player's
            // controller, or any device when no player is stored.
            if ((m_pausePlayer != null && InputManager.PressingRightDash(m_pausePlayer.ControllerType)) || (m_pausePlayer == null && InputManager.PressingRightDash(InputType.INPUT_Any)))
            {
                // Only discovered pages are marked viewed when the player leaves them;
                // undiscovered ones keep their state.
                if (m_currentPage.Discovered())
                {
                    m_currentPage.SetViewed();
                }

                // A dash jumps a whole category and always lands on that category's first page.
                m_currentCategory = m_currentCategory.NextCategory();
                m_currentPage = m_currentCategory.GetFirstPageInCategory();

                // Closes the gate, so holding the button steps once per delay instead of once per
                // frame.
                m_acceptingInput = false;

                PlaySoundTick();
            }
            else if ((m_pausePlayer != null && InputManager.PressingLeftDash(m_pausePlayer.ControllerType)) || (m_pausePlayer == null && InputManager.PressingLeftDash(InputType.INPUT_Any)))
            {
                if (m_currentPage.Discovered())
                {
                    m_currentPage.SetViewed();
                }

                m_currentCategory = m_currentCategory.PreviousCategory();
                m_currentPage = m_currentCategory.GetFirstPageInCategory();

                m_acceptingInput = false;

                PlaySoundTick();
            }
            else if ((m_pausePlayer != null && InputManager.PressingRightRaw(m_pausePlayer.ControllerType)) || (m_pausePlayer == null && InputManager.PressingRightRaw(InputType.INPUT_Any)))
            {
                if (m_currentPage.Discovered())
                {
                    m_currentPage.SetViewed();
                }

                // Stepping a page can cross into the next category, so the category is read back
                // from the new page.
                m_currentPage = m_currentPage.NextPage();
                m_currentCategory = m_currentPage.Category();
                m_acceptingInput = false;

                PlaySoundTick();
            }
            else if ((m_pausePlayer != null && InputManager.PressingLeftRaw(m_pausePlayer.ControllerType)) || (m_pausePlayer == null && InputManager.PressingLeftRaw(InputType.INPUT_Any)))
            {
                if (m_currentPage.Discovered())
                {
                    m_currentPage.SetViewed();
                }

                m_currentPage = m_currentPage.PreviousPage();
                m_currentCategory = m_currentPage.Category();
                m_acceptingInput = false;

                PlaySoundTick();
            }
            else if ((m_pausePlayer != null && InputManager.PressingCancel(m_pausePlayer.ControllerType)) || (m_pausePlayer == null && InputManager.PressingCancelAny()))
            {
                if (m_currentPage.Discovered())
                {
                    m_currentPage.SetViewed();
                }

                m_acceptingInput = false;
                // DeactivateJournal clears the stored player, so the cancel sound is played after
                // the journal is already closed.
                DeactivateJournal();

                PlaySoundCancel();
            }
        }
    }

    /// <summary>
    /// Draws the journal to the screen.
    /// </summary>
	public void DrawJournal()
	{
        // Positions and sizes are fractions of Screen.width or Screen.height, so the layout scales
        // with resolution. Fonts are scaled through GetDynamicTextSize.
        float t_currentScreenMarker = 0.02f * Screen.height;

        // The tab index i is cast straight to JournalCategory and compared with
        // (int)m_currentCategory. The loop therefore depends on the category values being 1 to 5.
        int t_numCategories = 5;
        for (int i = 1; i <= t_numCategories; i++)
        {
            m_iconStyle.normal.background = m_guiManager.m_backgroundJournal;
            // Tab i starts at Screen.width / 5 * (i - 1). For example, at 1920 wide, tab 3 starts
            // at x 768 and is 384 wide.
            GUI.Label(new Rect((((float)Screen.width / (float)t_numCategories) * ((float)i - 1.0f)), 0, (float)Screen.width / t_numCategories, 0.07f * Screen.height), string.Empty, m_iconStyle);

            m_textStyle.fontStyle = FontStyle.Normal;
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(28);
            
            // The active category's tab is white; the others are grey.
            if ((int)m_currentCategory == i)
            {
                m_textStyle.normal.textColor = Color.white;
            }
            else
            {
                m_textStyle.normal.textColor = Color.grey;
            }

            // GUI.Button is called first, so it is drawn every frame even while input is blocked;
            // m_acceptingInput only decides whether a click counts. Clicks count only for a
            // keyboard opener or when there is no stored player.
            if (GUI.Button(new Rect((((float)Screen.width / (float)t_numCategories) * ((float)i - 1.0f)), 0, (float)Screen.width / t_numCategories, 0.07f * Screen.height), ((JournalCategory)i).GetCategoryName(), m_textStyle) && m_acceptingInput)
            {
                if ((m_pausePlayer != null && m_pausePlayer.ControllerType == InputType.INPUT_Keyboard) || (m_pausePlayer == null))
                {
                    m_currentCategory = (JournalCategory)i;
                    m_currentPage = m_currentCategory.GetFirstPageInCategory();
                    
                    m_acceptingInput = false;
                    PlaySoundTick();
                }
            }

            // A category with a new discovery gets a pulsing indicator near the left edge of its
            // tab.
            if (((JournalCategory)i).GetCategoryHasNewDiscovery())
            {
                m_iconStyle.normal.background = m_guiManager.m_indicatorIcon;

                // Moves the GUI origin to the tab corner and scales around it. PingPong(t / 12,
                // 0.05) runs 0 → 0.05 → 0, so the scale swings from 0.975 to 1.025, with one full
                // cycle every 2 × 0.05 × 12 = 1.2 s of real time.
                GUI.matrix = Matrix4x4.TRS
                (
                    (new Vector3((((float)Screen.width / (float)t_numCategories) * ((float)i - 1.0f)) + (0.02f * Screen.height), 0.005f * Screen.height)),
                    Quaternion.identity,
                    new Vector3((0.975f + Mathf.PingPong(Time.realtimeSinceStartup / 12.0f, 0.05f)), (0.975f + Mathf.PingPong(Time.realtimeSinceStartup / 12.0f, 0.05f)), 1.0f)
                );
                GUI.Label(new Rect(0, 0, 0.06f * Screen.height, 0.06f * Screen.height), string.Empty, m_iconStyle);
                // Resetting the matrix keeps the following controls from being shifted or scaled.
                GUI.matrix = Matrix4x4.identity;
            }
        }

        t_currentScreenMarker = 0.07f * Screen.height;
        m_iconStyle.normal.background = m_guiManager.m_backgroundJournal;
        GUI.Label(new Rect(0, t_currentScreenMarker, Screen.width, Screen.height - t_currentScreenMarker), string.Empty, m_iconStyle);

        t_currentScreenMarker = 0.1f * Screen.height;
        m_iconStyle.normal.background = m_guiManager.m_backgroundJournalIcon;
        GUI.Label(new Rect((0.33f * Screen.width) - (0.04f * Screen.height), t_currentScreenMarker, (0.34f * Screen.width) + (0.08f * Screen.height), 0.42f * Screen.height), string.Empty, m_iconStyle);

        t_currentScreenMarker = 0.125f * Screen.height;
        // Undiscovered and locked shows the locked icon. Undiscovered but unlocked shows the
        // undiscovered icon. Discovered shows the page's own icon, with the locked icon drawn over
        // it if the page is still locked.
        if (!m_currentPage.Discovered())
        {
            if (!m_currentPage.Unlocked())
            {
                m_iconStyle.normal.background = m_guiManager.m_lockedIcon;
                // This is a centred square 0.35 × Screen.height wide: its x is (Screen.width −
                // size) / 2.
                GUI.Label(new Rect(((Screen.width - (0.35f * Screen.height)) / 2.0f), t_currentScreenMarker + (0.01f * Screen.height), 0.35f * Screen.height, 0.35f * Screen.height), string.Empty, m_iconStyle);
            }
            else
            {
                m_iconStyle.normal.background = m_guiManager.m_undiscoveredIcon;
                GUI.Label(new Rect(((Screen.width - (0.35f * Screen.height)) / 2.0f), t_currentScreenMarker + (0.01f * Screen.height), 0.35f * Screen.height, 0.35f * Screen.height), string.Empty, m_iconStyle);
            }
        }
        else
        {
            m_iconStyle.normal.background = m_currentPage.GetIcon();
            GUI.Label(new Rect(((Screen.width - (0.35f * Screen.height)) / 2.0f), t_currentScreenMarker + (0.01f * Screen.height), 0.35f * Screen.height, 0.35f * Screen.height), string.Empty, m_iconStyle);
            if (!m_currentPage.Unlocked())
            {
                m_iconStyle.normal.background = m_guiManager.m_lockedIcon;
                GUI.Label(new Rect(((Screen.width - (0.35f * Screen.height)) / 2.0f), t_currentScreenMarker + (0.01f * Screen.height), 0.35f * Screen.height, 0.35f * Screen.height), string.Empty, m_iconStyle);
            }
        }

        t_currentScreenMarker = 0.53f * Screen.height;
        m_iconStyle.normal.background = m_guiManager.m_backgroundJournalDescription;
        GUI.Label(new Rect(0.03f * Screen.height, t_currentScreenMarker, Screen.width - (0.06f * Screen.height), 0.44f * Screen.height), string.Empty, m_iconStyle);
        
        //Discovered numbers text.
        t_currentScreenMarker = 0.555f * Screen.height;
        m_iconStyle.normal.background = m_guiManager.m_backgroundJournalNumbers;
        // This panel is placed at fixed fractions; t_currentScreenMarker is not used for it.
        GUI.Label(new Rect(0.04f * Screen.height, 0.1f * Screen.height, 0.15f * Screen.width, 0.1f * Screen.height), string.Empty, m_iconStyle); 
        m_textStyle.normal.textColor = Color.white;
        m_textStyle.alignment = TextAnchor.MiddleCenter;
        m_textStyle.fontStyle = FontStyle.Normal;
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(30);
        GUI.Label(new Rect(0.04f * Screen.height, 0.12f * Screen.height, 0.15f * Screen.width, 0.03f * Screen.height), Localize.String("已发现"), m_textStyle);
        // Counts discovered pages in the current page's category, not in the whole journal.
        GUI.Label(new Rect(0.04f * Screen.height, 0.15f * Screen.height, 0.15f * Screen.width, 0.03f * Screen.height), m_currentPage.Category().GetTotalDiscovered().ToString(), m_textStyle);

        //Pages numbers text.
        m_iconStyle.normal.background = m_guiManager.m_backgroundJournalNumbers;
        GUI.Label(new Rect((0.85f * Screen.width) - (0.04f * Screen.height), 0.1f * Screen.height, 0.15f * Screen.width, 0.1f * Screen.height), string.Empty, m_iconStyle); 
        m_textStyle.normal.textColor = Color.white;
        m_textStyle.alignment = TextAnchor.MiddleCenter;
        m_textStyle.fontStyle = FontStyle.Normal;
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(30);
        GUI.Label(new Rect((0.85f * Screen.width) - (0.04f * Screen.height), 0.12f * Screen.height, 0.15f * Screen.width, 0.03f * Screen.height), Localize.String("页面"), m_textStyle);
        GUI.Label(new Rect((0.85f * Screen.width) - (0.04f * Screen.height), 0.15f * Screen.height, 0.15f * Screen.width, 0.03f * Screen.height), m_currentPage.PageNum(), m_textStyle);

        // Only the Aspect category shows this extra counter of aspect definitions unlocked.
        if (m_currentCategory == JournalCategory.CATEGORY_Aspect)
        {
            m_iconStyle.normal.background = m_guiManager.m_backgroundJournalNumbers;
            GUI.Label(new Rect(0.04f * Screen.height, 0.42f * Screen.height, 0.15f * Screen.width, 0.1f * Screen.height), string.Empty, m_iconStyle);
            m_textStyle.normal.textColor = Color.white;
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            m_textStyle.fontStyle = FontStyle.Normal;
            m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(30);
            GUI.Label(new Rect(0.04f * Screen.height, 0.44f * Screen.height, 0.15f * Screen.width, 0.03f * Screen.height), Localize.String("释义"), m_textStyle);
            GUI.Label(new Rect(0.04f * Screen.height, 0.47f * Screen.height, 0.15f * Screen.width, 0.03f * Screen.height), string.Format("{0}/{1}", PersistentManager.GetTotalAspectDefinitionsUnlocked(), 60), m_textStyle);
        }

        // Both arrows are squares 0.09 × Screen.height, centred vertically on 0.32 ×
        // Screen.height. The right arrow starts at 70% of the width, and the left arrow ends at
        // 30%.
        float t_arrowSize = 0.09f * Screen.height;
        m_iconStyle.normal.background = m_guiManager.m_rightArrow;
        // Works the same as the keyboard "right" step in UpdateJournal, with the same opener check
        // as the tab clicks.
        if (GUI.Button(new Rect((0.7f * Screen.width) , (0.32f * Screen.height) - (0.5f * t_arrowSize), t_arrowSize, t_arrowSize), string.Empty, m_iconStyle) && m_acceptingInput)
        {
            if ((m_pausePlayer != null && m_pausePlayer.ControllerType == InputType.INPUT_Keyboard) || (m_pausePlayer == null))
            {
                if (m_currentPage.Discovered())
                {
                    m_currentPage.SetViewed();
                }

                m_currentPage = m_currentPage.NextPage();
                m_currentCategory = m_currentPage.Category();
                m_acceptingInput = false;

                PlaySoundTick();
            }
        }

        m_iconStyle.normal.background = m_guiManager.m_leftArrow;
        if (GUI.Button(new Rect((0.3f * Screen.width) - (t_arrowSize) , (0.32f * Screen.height) - (0.5f * t_arrowSize), t_arrowSize, t_arrowSize), string.Empty, m_iconStyle) && m_acceptingInput)
        {
            if ((m_pausePlayer != null && m_pausePlayer.ControllerType == InputType.INPUT_Keyboard) || (m_pausePlayer == null))
            {
                if (m_currentPage.Discovered())
                {
                    m_currentPage.SetViewed();
                }

                m_currentPage = m_currentPage.PreviousPage();
                m_currentCategory = m_currentPage.Category();
                m_acceptingInput = false;

                PlaySoundTick();
            }
        }

        // An undiscovered page shows only a grey title and no description. Its real name appears
        // once it is unlocked; before that a localized placeholder is shown.
        if (!m_currentPage.Discovered())
        {
            t_currentScreenMarker = 0.58f * Screen.height;
            m_textStyle.normal.textColor = Color.grey;
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(54);

            if (!m_currentPage.Unlocked())
            {
                GUI.Label(new Rect(0, t_currentScreenMarker, Screen.width, 0.08f * Screen.height), Localize.String("???"), m_textStyle);
            }
            else
            {
                GUI.Label(new Rect(0, t_currentScreenMarker, Screen.width, 0.08f * Screen.height), m_currentPage.GetName(), m_textStyle);
            }
        }
        else
        {
            // A discovered but locked page shows its full text with the title in grey.
            if (!m_currentPage.Unlocked())
            {
                m_textStyle.normal.textColor = Color.grey;
            }
            else
            {
                m_textStyle.normal.textColor = Color.white;
            }
            t_currentScreenMarker = 0.58f * Screen.height;
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(54);
            GUI.Label(new Rect(0, t_currentScreenMarker, Screen.width, 0.08f * Screen.height), m_currentPage.GetName(), m_textStyle);

            t_currentScreenMarker = 0.66f * Screen.height;
            // wordWrap is set only here and is never reset, so it stays on for all later text
            // drawn with m_textStyle, in this frame and in later frames.
            m_textStyle.wordWrap = true;
            // Aspect descriptions use a smaller size (31 against 36), which leaves room for longer
            // text in the same box.
            if (m_currentPage.Category() == JournalCategory.CATEGORY_Aspect)
            {
                m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(31);
            }
            else
            {
                m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(36);
            }
            GUI.Label(new Rect(0.09f * Screen.height, t_currentScreenMarker, Screen.width - (0.18f * Screen.height), 0.21f * Screen.height), m_currentPage.GetDescription(), m_textStyle);

            t_currentScreenMarker = 0.87f * Screen.height;
            m_textStyle.alignment = TextAnchor.MiddleCenter;
            // The italic style lasts until the tab loop sets FontStyle.Normal again at the start
            // of the next DrawJournal call.
            m_textStyle.fontStyle = FontStyle.Italic;
            m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(22);
            GUI.Label(new Rect(0.09f * Screen.height, t_currentScreenMarker, Screen.width - (0.18f * Screen.height), 0.07f * Screen.height), m_currentPage.GetFlavor(), m_textStyle);

            // A discovered page that has not been viewed yet gets a larger pulsing indicator. Its
            // scale runs from 0.95 to 1.05, with one cycle every 2 × 0.1 × 12 = 2.4 s.
            if (!m_currentPage.GetViewed())
            {
                m_iconStyle.normal.background = m_guiManager.m_indicatorIcon;
                GUI.matrix = Matrix4x4.TRS
                (
                    (new Vector3(0.365f * Screen.width, 0.075f * Screen.height)),
                    Quaternion.identity,
                    new Vector3((0.95f + Mathf.PingPong(Time.realtimeSinceStartup / 12.0f, 0.1f)), (0.95f + Mathf.PingPong(Time.realtimeSinceStartup / 12.0f, 0.1f)), 1.0f)
                );
                GUI.Label(new Rect(0, 0, 0.15f * Screen.height, 0.15f * Screen.height), string.Empty, m_iconStyle);
                GUI.matrix = Matrix4x4.identity;
            }
        }
    }

    /// <summary>
    /// Each sound helper plays a single one-shot menu sound through SoundManager.
    /// </summary>
    private void PlaySoundTick()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuTick);
    }

    private void PlaySoundCancel()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuCancel);
    }

    private void PlaySoundOpenSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuOpen);
    }
}
