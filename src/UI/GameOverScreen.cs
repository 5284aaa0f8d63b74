/*
 * Runs the end-of-run screen. On start it either plays the death music or starts the credits
 * movie, saves unlocks and stats, and loads a saved death screenshot; only after that does it set
 * m_drawScene, which lets Update and OnGUI respond. While the scene is shown, pad or keyboard
 * input in Update and mouse hover or clicks in OnGUI both move a two-way Quit/Restart selection,
 * and in two-player games they switch whose stats are shown. The first confirm starts the unlock
 * and locked-character pages in LoopUnlocks if there are any. Later confirms skip to the next
 * page, and a confirm after the last page asks GameManager to change level.
 */
using UnityEngine;
using System.Collections;

public class GameOverScreen : MonoBehaviour 
{
	/// <summary>
	/// Which bottom button is highlighted; Quit is drawn on the left and Restart on the right,
	/// which is why a right press goes from Quit to Restart.
	/// </summary>
	private enum Selection
	{
		SELECTION_Quit,
		SELECTION_Restart,
	}

    private const float ZOOM_AMOUNT = .25f;
    /// <summary>
    /// Seconds each unlock page stays up in LoopUnlocks; a confirm sets m_unlockTimer straight to
    /// this value so the next LoopUnlocks step advances a page.
    /// </summary>
    private const float TIME_ON_UNLOCK = 5.0f;
	private const float TIME_TILL_RESET_INPUT_ACCEPT = .25f;

    public Texture2D m_backgroundTexture = null;
    public Texture2D m_bigBorderTexture = null;
    public Texture2D m_smallBorderTexture = null;
    public Texture2D m_parchmentTexture = null;
    /// <summary>
    /// Shared text style whose color, size, alignment and wrapping OnGUI changes many times, so
    /// each label uses whatever settings were made last and the drawing order matters.
    /// </summary>
    public GUIStyle m_textStyle = null;
    /// <summary>
    /// Optional; when null, PlayCredits does nothing and EnterScene does not wait on a movie.
    /// </summary>
    public MovieTexture m_creditsMovie = null;

    private GameManager m_gameManager = null;
    /// <summary>
    /// One style reused for every image; its background is replaced before each label, so each
    /// label shows the texture assigned just before it.
    /// </summary>
    private GUIStyle m_imageStyle = null;
    /// <summary>
    /// Null until EnterScene finishes loading the screenshot.
    /// </summary>
    private Texture2D m_deathShot = null;
    private string m_unlockString;
    private Rect m_unlockRect = new Rect();
    /// <summary>
    /// Gates all input handling in Update and the journal drawing in OnGUI; set only at the end of
    /// EnterScene.
    /// </summary>
    private bool m_drawScene = false;
    /// <summary>
    /// Set by LoopUnlocks and cleared only in Awake, so once the unlock pages start, the stats page
    /// is not shown again.
    /// </summary>
    private bool m_drawUnlocks = false;
    /// <summary>
    /// True while the locked-character page is showing; cleared on the first page step in
    /// LoopUnlocks.
    /// </summary>
    private bool m_drawLocks = false;
    /// <summary>
    /// Cleared just before a level change so that later keyboard or pad confirms do not ask for a
    /// second one.
    /// </summary>
    private bool m_canChangeLevel = false;
    /// <summary>
    /// Index into UnlockManager.Unlocks of the page on screen; -1 while the locked-character page
    /// comes first.
    /// </summary>
    private int m_unlockIndex = 0;
    private float m_unlockTimer = 0f;

	/// <summary>
	/// Which player's stats are shown, 0 or 1.
	/// </summary>
	private int m_currentStatPlayer = 0;

	private Selection m_currentSelection;


    private void Awake()
    {
        // Needs an object tagged GameManager that has a GameManager component; if there is none,
        // this line throws.
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        m_drawScene = false;
        m_drawUnlocks = false;
        m_drawLocks = false;
        m_unlockIndex = 0;
        m_unlockTimer = 0f;
		m_currentStatPlayer = 0;
    }


    private void Start()
    {
        m_canChangeLevel = true;
        // m_deathShot is still null here; EnterScene assigns the real texture once the file has
        // loaded.
        m_imageStyle = new GUIStyle();
        m_imageStyle.normal.background = m_deathShot;
		m_currentSelection = Selection.SELECTION_Quit;

        // Started by name; it runs the entry sequence and ends by setting m_drawScene.
        StartCoroutine("EnterScene");
    }


    private void Update()
    {
        // No input is handled until EnterScene has finished loading the screenshot.
        if (m_drawScene)
        {
			// The else-if chain handles at most one action per frame; switching players is checked
			// before moving the selection or confirming.
			if (m_gameManager.NumPlayers > 1 && m_currentStatPlayer == 0 && InputManager.PressingRightDash(InputType.INPUT_Any))
			{
				m_currentStatPlayer = 1;
				PlaySoundTick();
			}
			else if (m_gameManager.NumPlayers > 1 && m_currentStatPlayer == 1 && InputManager.PressingLeftDash(InputType.INPUT_Any))
			{
				m_currentStatPlayer = 0;
				PlaySoundTick();
			}
			else if (m_canChangeLevel && InputManager.PressingRightAny() && m_currentSelection == Selection.SELECTION_Quit)
			{
				PlaySoundTick();
				m_currentSelection = Selection.SELECTION_Restart;
			}
			else if (m_canChangeLevel && InputManager.PressingLeftAny() && m_currentSelection == Selection.SELECTION_Restart)
			{
				PlaySoundTick();
				m_currentSelection = Selection.SELECTION_Quit;
			}
            else if (m_canChangeLevel && (InputManager.PressingAcceptAny() || InputManager.PressingStartAny()))
            {
                // Three-stage confirm. If unlock pages exist and have not started, start them. If
                // more unlock pages remain, force the timer to its limit so LoopUnlocks steps on.
                // Otherwise change level. Example with a locked character and 2 unlocks: confirm 1
                // starts at index -1, confirm 2 goes to 0, confirm 3 goes to 1, confirm 4 changes
                // level.
                if (!m_drawUnlocks && (UnlockManager.Unlocks.Count > 0 || UnlockManager.LockedCharacter != UnlockType.UNLOCK_Invalid))
                {
                    StartCoroutine("LoopUnlocks");
                }
                else if (m_drawUnlocks && m_unlockIndex + 1 < UnlockManager.Unlocks.Count)
                {
                    m_unlockTimer = TIME_ON_UNLOCK;
                }
                else
                {
                    // Cleared before ChangeLevel so confirms in later frames are ignored.
                    m_canChangeLevel = false;
					if (m_currentSelection == Selection.SELECTION_Quit)
					{
						m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_PostGameOver);
					}
					else 
					{
						m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_Restart);
					}
                }
            }
        }
    }


    void OnGUI()
    {
        // Lower depth draws on top in immediate-mode GUI, so this screen sits behind GUI that uses
        // a smaller depth.
        GUI.depth = 10;

        // While the credits movie plays, it fills the screen and nothing else is drawn, including
        // the hover check at the end.
        if (m_creditsMovie != null && m_creditsMovie.isPlaying)
        {
            DrawCredits();
            return;
        }
        else if (m_drawScene)
        {
            // Journal frame drawn 0.02 of screen height larger on every side than the screenshot
            // area drawn later at (0.295w, 0.045h, 0.41w, 0.41h).
            m_imageStyle.normal.background = m_gameManager.GUI.m_backgroundJournalIcon;
            GUI.Label(new Rect((.295f * Screen.width) - (.02f * Screen.height), (.025f * Screen.height), (.41f * Screen.width) + (.04f * Screen.height), .45f * Screen.height), string.Empty, m_imageStyle);
            m_imageStyle.normal.background = m_gameManager.GUI.m_backgroundJournalDescription;
            GUI.Label(new Rect(.1f * Screen.width, .5f * Screen.height, .8f * Screen.width, .49f * Screen.height), string.Empty, m_imageStyle);

            m_textStyle.normal.textColor = Color.white;
            m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(30);
            m_textStyle.alignment = TextAnchor.MiddleCenter;

			// The selected button's text is drawn green and the other white.
			if (m_currentSelection == Selection.SELECTION_Quit)
			{
				m_textStyle.normal.textColor = Color.green;
			}
			else
			{
				m_textStyle.normal.textColor = Color.white;
			}

            // The tooltip "Quit" lets the hover check at the end of OnGUI tell that the mouse is
            // over this button. A click runs the same three-stage confirm as Update, but it always
            // takes this button's level change rather than the current selection.
            if (GUI.Button(new Rect(0.2f * Screen.width, (.915f * Screen.height), .3f * Screen.width, (.05f * Screen.height)), new GUIContent(Localize.String("退出"), "Quit"), m_textStyle))
            {
                if (!m_drawUnlocks && (UnlockManager.Unlocks.Count > 0 || UnlockManager.LockedCharacter != UnlockType.UNLOCK_Invalid))
                {
                    StartCoroutine("LoopUnlocks");
                }
                else if (m_drawUnlocks && m_unlockIndex + 1 < UnlockManager.Unlocks.Count)
                {
                    m_unlockTimer = TIME_ON_UNLOCK;
                }
                else
                {
                    m_canChangeLevel = false;
					m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_PostGameOver);
                }
            }

			if (m_currentSelection == Selection.SELECTION_Restart)
			{
				m_textStyle.normal.textColor = Color.green;
			}
			else
			{
				m_textStyle.normal.textColor = Color.white;
			}

            // Same as the Quit button, but its last stage restarts.
            if (GUI.Button(new Rect(0.5f * Screen.width, (.915f * Screen.height), .3f * Screen.width, (.05f * Screen.height)), new GUIContent(Localize.String("Restart"),"Restart"), m_textStyle))
            {
                if (!m_drawUnlocks && (UnlockManager.Unlocks.Count > 0 || UnlockManager.LockedCharacter != UnlockType.UNLOCK_Invalid))
                {
                    StartCoroutine("LoopUnlocks");
                }
                else if (m_drawUnlocks && m_unlockIndex + 1 < UnlockManager.Unlocks.Count)
                {
                    m_unlockTimer = TIME_ON_UNLOCK;
                }
                else
                {
                    m_canChangeLevel = false;
					m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_Restart);
                }
            }


            m_textStyle.normal.textColor = Color.white;

            // The stats page is shown only until the unlock pages begin.
            if (!m_drawUnlocks)
            {
                float buttonSize = .09f * Screen.height;
                // The right arrow appears only in a two-player game while player 0 is shown; the
                // left arrow leads back from player 1.
                if (m_currentStatPlayer == 0 && m_gameManager.NumPlayers == 2)
                {
                    m_imageStyle.normal.background = m_gameManager.GUI.m_rightArrow;
                    if (GUI.Button(new Rect(.91f * Screen.width, .7f * Screen.height, buttonSize, buttonSize), string.Empty, m_imageStyle))
                    {
                        m_currentStatPlayer = 1;
                    }
                }
                else if (m_currentStatPlayer == 1)
                {
                    m_imageStyle.normal.background = m_gameManager.GUI.m_leftArrow;
                    if (GUI.Button(new Rect(.09f * Screen.width - buttonSize, .7f * Screen.height, buttonSize, buttonSize), string.Empty, m_imageStyle))
                    {
                        m_currentStatPlayer = 0;
                    }
                }

                Rect r = new Rect(.295f * Screen.width, (.045f * Screen.height), .41f * Screen.width, .41f * Screen.height);

                // The group clips to r. The screenshot is drawn 1.25 times as large and shifted
                // back by 0.125 on each axis, so it stays centred with 12.5% of each edge cut off.
                // Example: r is 400 wide, so the image is 500 wide starting at -50, and its middle
                // 400 pixels show.
                GUI.BeginGroup(r);
                m_imageStyle.normal.background = m_deathShot;
                GUI.Label(new Rect(-.125f * r.width, -.125f * r.height, 1.25f * r.width, 1.25f * r.height), string.Empty, m_imageStyle);
                GUI.EndGroup();

                // Parchment banner with the season name drawn over it in black; the same pair
                // below shows the header for the current player's stats.
                m_imageStyle.normal.background = m_parchmentTexture;
                GUI.Label(new Rect(.35f * Screen.width, .005f * Screen.height, .3f * Screen.width, (.06f * Screen.height)), string.Empty, m_imageStyle);

                m_textStyle.normal.textColor = Color.black;
                m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(40);
				m_textStyle.alignment = TextAnchor.MiddleCenter;
                GUI.Label(new Rect(.35f * Screen.width, .005f * Screen.height, .3f * Screen.width, (.06f * Screen.height)), 
						m_gameManager.Level.GetSeasonName(), m_textStyle);

                m_imageStyle.normal.background = m_parchmentTexture;
                GUI.Label(new Rect(.35f * Screen.width, .475f * Screen.height, .3f * Screen.width, (.06f * Screen.height)), string.Empty, m_imageStyle);

                GUI.Label(new Rect(.35f * Screen.width, .475f * Screen.height, .3f * Screen.width, (.06f * Screen.height)), GameStats.GetStatsFor(m_currentStatPlayer), m_textStyle);

                m_textStyle.normal.textColor = Color.white;
                m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(30);
				m_textStyle.alignment = TextAnchor.MiddleLeft;

				// Width of a sample string measured with the 30-size style; values in the left
				// column are placed this far right of their labels so they line up in one column.
				float offset = m_textStyle.CalcSize(new GUIContent("0最高伤害："))[0];
				// The same kind of offset for the right column, measured from a different sample
				// string.
				float offsetParryLabel = m_textStyle.CalcSize(new GUIContent("0成功躲避："))[0];

                GUI.Label(new Rect(.14f * Screen.width, .56f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						Localize.String("时间:"), m_textStyle);
                GUI.Label(new Rect(.14f * Screen.width + offset, .56f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetTotalTime(), m_textStyle);

                GUI.Label(new Rect(.14f * Screen.width, .61f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						Localize.String("最高伤害："), m_textStyle);
                GUI.Label(new Rect(.14f * Screen.width + offset, .61f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetHighestDamage(m_currentStatPlayer), m_textStyle);

                GUI.Label(new Rect(.14f * Screen.width, .66f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						Localize.String("总伤害："), m_textStyle);
                GUI.Label(new Rect(.14f * Screen.width + offset, .66f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetDamageDealt(m_currentStatPlayer), m_textStyle);

                GUI.Label(new Rect(.14f * Screen.width, .71f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						Localize.String("杀死敌人数："), m_textStyle);
                GUI.Label(new Rect(.14f * Screen.width + offset, .71f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetKills(m_currentStatPlayer), m_textStyle);

                GUI.Label(new Rect(.14f * Screen.width, .76f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						Localize.String("刺穿敌人数："), m_textStyle);
                GUI.Label(new Rect(.14f * Screen.width + offset, .76f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetEnemySpiked(m_currentStatPlayer), m_textStyle);

                GUI.Label(new Rect(.14f * Screen.width, .81f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						Localize.String("受到的伤害："), m_textStyle);
                // A localized suffix is added after the damage-taken value.
                GUI.Label(new Rect(.14f * Screen.width + offset, .81f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetDamageTaken(m_currentStatPlayer) + Localize.String("次"), m_textStyle);

                GUI.Label(new Rect(.14f * Screen.width, .86f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), Localize.String("涅墨西斯:"), m_textStyle);
                GUI.Label(new Rect(.14f * Screen.width + offset, .86f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetNemesis(m_currentStatPlayer), m_textStyle);

				// Right column
                GUI.Label(new Rect(.52f * Screen.width, .56f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						Localize.String("成功躲避："), m_textStyle);
                GUI.Label(new Rect(.52f * Screen.width + offsetParryLabel, .56f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetParrySuccess(m_currentStatPlayer), m_textStyle);

                GUI.Label(new Rect(.52f * Screen.width, .61f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						Localize.String("所到房间数："), m_textStyle);
                GUI.Label(new Rect(.52f * Screen.width + offsetParryLabel, .61f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetRoomsVisited(), m_textStyle);

                GUI.Label(new Rect(.52f * Screen.width, .66f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						Localize.String("参与事件数："), m_textStyle);
                GUI.Label(new Rect(.52f * Screen.width + offsetParryLabel, .66f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetEventRoomsVisited(), m_textStyle);

                GUI.Label(new Rect(.52f * Screen.width, .71f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						Localize.String("获得星币数："), m_textStyle);
                GUI.Label(new Rect(.52f * Screen.width + offsetParryLabel, .71f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetInfluenceGained(), m_textStyle);

                GUI.Label(new Rect(.52f * Screen.width, .76f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						Localize.String("花费星币数："), m_textStyle);
                GUI.Label(new Rect(.52f * Screen.width + offsetParryLabel, .76f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetInfluenceSpent(), m_textStyle);

                GUI.Label(new Rect(.52f * Screen.width, .81f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						Localize.String("使用吐息数："), m_textStyle);
                GUI.Label(new Rect(.52f * Screen.width + offsetParryLabel, .81f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetBreathsUsed(m_currentStatPlayer), m_textStyle);

                GUI.Label(new Rect(.52f * Screen.width, .86f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						Localize.String("摧毁罐子数："), m_textStyle);
                GUI.Label(new Rect(.52f * Screen.width + offsetParryLabel, .86f * Screen.height, .7f * Screen.width, (.05f * Screen.height)), 
						GameStats.GetPotsDestroyed(m_currentStatPlayer), m_textStyle);
            }
            else if (m_drawLocks)
            {
                // Locked-character page: a square image centred across the screen, then the lock
                // title, the unlock condition and a closing line, with word wrap on.
                float size = .38f * Screen.height;
                m_imageStyle.normal.background = UnlockManager.LockedCharacter.GetLockTexture();
                GUI.Label(new Rect((Screen.width - size) / 2f, .06f * Screen.height , size, size), string.Empty, m_imageStyle);
                m_textStyle.wordWrap = true;
                m_textStyle.alignment = TextAnchor.MiddleCenter;
                m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(50);
				GUI.Label(new Rect(.13f * Screen.width, .56f * Screen.height, .74f * Screen.width, .1f * Screen.height),
						Localize.String("锁定人物"), m_textStyle);
				GUI.Label(new Rect(.13f * Screen.width, .66f * Screen.height, .74f * Screen.width, .1f * Screen.height),
						UnlockManager.LockedCharacter.GetUnlockString(), m_textStyle);
                m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(30);
                GUI.Label(new Rect(.13f * Screen.width, .76f * Screen.height, .74f * Screen.width, .12f * Screen.height), 
						Localize.String("新神升天"), m_textStyle);
            }
            else
            {
                float size = .38f * Screen.height;
                // m_unlockIndex is at least 0 here, because the -1 state goes with m_drawLocks,
                // and LoopUnlocks never moves it past Count - 1.
                m_imageStyle.normal.background = UnlockManager.Unlocks[m_unlockIndex].GetUnlockTexture();
                GUI.Label(new Rect((Screen.width - size) / 2f, .06f * Screen.height , size, size), string.Empty, m_imageStyle);
                m_textStyle.wordWrap = true;
                m_textStyle.alignment = TextAnchor.MiddleCenter;
                m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(50);

                GUI.Label(new Rect(.13f * Screen.width, .56f * Screen.height, .74f * Screen.width, .1f * Screen.height), 
						UnlockManager.Unlocks[m_unlockIndex].GetUnlockTypeString(), m_textStyle);
                GUI.Label(new Rect(.13f * Screen.width, .66f * Screen.height, .74f * Screen.width, .1f * Screen.height),
						UnlockManager.Unlocks[m_unlockIndex].GetUnlockString(), m_textStyle);
                m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(30);
                GUI.Label(new Rect(.13f * Screen.width, .76f * Screen.height, .74f * Screen.width, .12f * Screen.height), 
						UnlockManager.Unlocks[m_unlockIndex].GetUnlockDescriptionString(), m_textStyle);
            }
        }

		// GUI.tooltip holds the tooltip of the control under the mouse, so hovering a button
		// selects it. The != checks make the tick sound play once per change, not on every OnGUI
		// call.
		if (GUI.tooltip.Length > 0)
		{
			if (GUI.tooltip.Equals("Quit") && m_currentSelection != Selection.SELECTION_Quit)
			{
				PlaySoundTick();
				m_currentSelection = Selection.SELECTION_Quit;
			}
			else if (GUI.tooltip.Equals("Restart") && m_currentSelection != Selection.SELECTION_Restart)
			{
				PlaySoundTick();
				m_currentSelection = Selection.SELECTION_Restart;
			}
		}
    }

    
    private void DrawCredits()
    {
        // The movie is stretched over the whole screen, ignoring its aspect ratio.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_creditsMovie, ScaleMode.StretchToFill);
    }


    private IEnumerator EnterScene()
    {
        // A death gets the death music; any other ending starts the credits coroutine, which runs
        // alongside this one.
        if (m_gameManager.LostToDeath)
        {
            SoundManager.PlayBGMAudio(SoundType.SOUND_Death, false, false);
        }
        else
        {
            StartCoroutine("PlayCredits");
        }
        // The screen starts fully faded. After one frame it fades in over 2 seconds, unless the
        // movie is playing, in which case PlayCredits does the fade-in when the movie ends.
        GetComponent<Fade>().AlphaLevel = 1f;
        yield return null;

        if (m_creditsMovie == null || !m_creditsMovie.isPlaying)
        {
            GetComponent<Fade>().FadeIn(2f, null, 0f, true);
        }
        
        // Unlocks and stats are saved every time this screen is entered.
        UnlockManager.UnlockList();
        GameStats.SaveGameStats();

		string screenshotPath = "file:///" + Application.persistentDataPath + "/Deathshot.png";
		WWW _file = new WWW(screenshotPath);
        yield return _file;
        // Waits until the credits have ended or been skipped and the file has loaded, so the stats
        // appear only after the movie.
        while ((m_creditsMovie != null && m_creditsMovie.isPlaying) || !_file.isDone)
        {
            yield return null;
        }

        m_deathShot = _file.texture;
        m_imageStyle.normal.background = m_deathShot;
        // From here on, Update takes input and OnGUI draws the journal.
        m_drawScene = true;
    }


    private IEnumerator PlayCredits()
    {
        if (m_creditsMovie != null)
        {
			SoundManager.PlayBGMAudio(SoundType.SOUND_Credits, false, false);
            // Stop before Play makes the movie start again from its beginning.
            m_creditsMovie.Stop();
            m_creditsMovie.Play();
            Camera.main.GetComponent<Fade>().FadeIn(0.25f, null, 0f, true);
            float _timer = 0f;

            // Runs until half a second before the movie's length, or until start or accept is
            // pressed. Then a 0.25-second camera fade-out plays before the movie stops.
            while (_timer < (m_creditsMovie.duration - 0.5f))
            {
                _timer += Time.deltaTime;
                if (InputManager.PressingStartAny() || InputManager.PressingAcceptAny())
                {
                    break;
                }
                yield return null;
            }
            Camera.main.GetComponent<Fade>().FadeOut(0.25f, null, 0f, true);
            yield return new WaitForSeconds(0.25f);
            m_creditsMovie.Stop();
			SoundManager.PlayBGMAudio(SoundType.SOUND_Victory, false, false);

            // Fades this object's own Fade in over 2 seconds, taking over from the fade-in
            // EnterScene skipped.
            GetComponent<Fade>().FadeIn(2f, null, 0f, false);
        }
    }


    private IEnumerator LoopUnlocks()
    {
        // The unlock sound plays for the first page, and again on each page step.
        SoundManager.PlayBGMAudio(SoundType.SOUND_UnlockNoise, false, false);
        m_drawUnlocks = true;

        // The locked-character page comes first, at index -1, so the first step lands on unlock 0.
        if (UnlockManager.LockedCharacter != UnlockType.UNLOCK_Invalid)
        {
            m_drawLocks = true;
            m_unlockIndex = -1;
        }

        // The unlock count is read once, when the pages start.
        int _count = UnlockManager.Unlocks.Count;

        m_unlockTimer = 0f;

        // Steps one page every TIME_ON_UNLOCK seconds until the last unlock is showing; that page
        // then stays up until a confirm changes level. Example: 3 unlocks and no lock gives index
        // 0, then 1 after 5 s, then 2 after 10 s, and the loop ends.
        while (m_unlockIndex < _count - 1)
        {
            m_unlockTimer += Time.deltaTime;

            if (m_unlockTimer >= TIME_ON_UNLOCK)
            {
                m_drawLocks = false;
                m_unlockTimer = 0f;
                m_unlockIndex++;
                if (m_unlockIndex < _count)
                {
                    SoundManager.PlayBGMAudio(SoundType.SOUND_UnlockNoise, false, false);
                }
            }
            yield return null;
        }
    }

	private void PlaySoundTick()
	{
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuTick);
	}
}
