/*
 * Lets each player choose an input device again after a joystick disconnect, one player at a time.
 * ActivateDetector starts at the first player. Each UpdateDetector call gives the current player
 * the device whose accept is pressed: keyboard, joystick one or joystick two. Clicking the
 * on-screen prompt in DrawDetector gives the current player the keyboard. Once every player has a
 * device, UpdateDetector resets the game manager's disconnect check and hides the HUD.
 */
using UnityEngine;

/// <summary>
/// Class that lets each player pick their input device again after a joystick disconnect was detected.
/// </summary>
public class JoystickDetectorHUD
{
    //Message explaining the joystick disconnect and how to continue.
    private readonly string UNITY_HATE_MESSAGE = string.Format(Localize.String("检测到未连接的控制杆：{0}{0}由于单位输入的局限性，在应用运行期间，或许会出现无法重新连接的控制杆。{0}{0}需要重置输入，按所需输入设备中的接受键继续。"), "\n");

    //Used to update the journal and draw things
    private GUIManager m_guiManager = null;

    //Style container for detector.
    GUIStyle m_detectorStyle;

    //Style container for the strings.
    GUIStyle m_textStyle;

    //Used to know which player we're currently going over.
    private int m_currentPlayerIndex = 0;


    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="a_manager"></param>
	public JoystickDetectorHUD(GUIManager a_manager)
	{
        // The manager must not be null, because its font is read below.
        m_guiManager = a_manager;

        m_detectorStyle = new GUIStyle();
        m_textStyle = new GUIStyle();
        m_textStyle.font = m_guiManager.m_font;
	}

    /// <summary>
    /// Activates the detector allowing for all the players to select what input device they'd like to use before continuing.
    /// </summary>
    public void ActivateDetector()
    {
        // Every activation starts again from the first player, even if an earlier pass stopped
        // partway.
        m_currentPlayerIndex = 0;

        PlaySoundOpen();
    }

    /// <summary>
    /// Deactivates the detector showing the player main menu.
    /// </summary>
    private void DeactivateDetector()
    {
        // The disconnect check is reset before GUIManager hides this HUD.
        m_guiManager.GameManager.ResetCheckForJoystickDisconnect();
        m_guiManager.DeactivateDetectorHUD();

        // Despite the method's name, this plays SOUND_MenuConfirm.
        PlaySoundCancel();
    }

    /// <summary>
    /// Just update that detection thing.
    /// </summary>
    public void UpdateDetector()
    {
        // The index reaches NumPlayers after the last player's assignment, and the HUD closes on
        // the next call. That gives one extra frame, with the prompt showing a player number one
        // past the last.
        if (m_currentPlayerIndex >= m_guiManager.GameManager.NumPlayers)
        {
            DeactivateDetector();
        }
        else
        {
            // The keyboard is checked first, then joystick one, then joystick two. If several
            // devices press accept in the same frame, the earliest in that order wins, and only
            // one player is assigned per frame.
            if (InputManager.PressingAccept(InputType.INPUT_Keyboard))
            {
                // The index is checked against the length of PlayerInputs before writing to it.
                if (m_guiManager.GameManager.PlayerInputs != null && m_currentPlayerIndex < m_guiManager.GameManager.PlayerInputs.Length)
                {
                    m_guiManager.GameManager.PlayerInputs[m_currentPlayerIndex] = InputType.INPUT_Keyboard;
                }

                // The live Player component is updated too, so the new device applies right away
                // and not only to the stored list.
                if (m_guiManager.GameManager.ActivePlayers != null && m_guiManager.GameManager.ActivePlayers[m_currentPlayerIndex] != null && m_guiManager.GameManager.ActivePlayers[m_currentPlayerIndex].GetComponent<Player>() != null)
                {
                    m_guiManager.GameManager.ActivePlayers[m_currentPlayerIndex].GetComponent<Player>().ControllerType = InputType.INPUT_Keyboard;
                }

                m_currentPlayerIndex++;
            }
            else if (InputManager.PressingAccept(InputType.INPUT_JoystickOne))
            {
                if (m_guiManager.GameManager.PlayerInputs != null && m_currentPlayerIndex < m_guiManager.GameManager.PlayerInputs.Length)
                {
                    m_guiManager.GameManager.PlayerInputs[m_currentPlayerIndex] = InputType.INPUT_JoystickOne;
                }

                if (m_guiManager.GameManager.ActivePlayers != null && m_guiManager.GameManager.ActivePlayers[m_currentPlayerIndex] != null && m_guiManager.GameManager.ActivePlayers[m_currentPlayerIndex].GetComponent<Player>() != null)
                {
                    m_guiManager.GameManager.ActivePlayers[m_currentPlayerIndex].GetComponent<Player>().ControllerType = InputType.INPUT_JoystickOne;
                }

                m_currentPlayerIndex++;
            }
            else if (InputManager.PressingAccept(InputType.INPUT_JoystickTwo))
            {
                if (m_guiManager.GameManager.PlayerInputs != null && m_currentPlayerIndex < m_guiManager.GameManager.PlayerInputs.Length)
                {
                    m_guiManager.GameManager.PlayerInputs[m_currentPlayerIndex] = InputType.INPUT_JoystickTwo;
                }

                if (m_guiManager.GameManager.ActivePlayers != null && m_guiManager.GameManager.ActivePlayers[m_currentPlayerIndex] != null && m_guiManager.GameManager.ActivePlayers[m_currentPlayerIndex].GetComponent<Player>() != null)
                {
                    m_guiManager.GameManager.ActivePlayers[m_currentPlayerIndex].GetComponent<Player>().ControllerType = InputType.INPUT_JoystickTwo;
                }

                m_currentPlayerIndex++;
            }
        }
    }

    /// <summary>
    /// Draws the detector to the screen.
    /// </summary>
    public void DrawDetector()
    {
        m_detectorStyle.normal.background = m_guiManager.m_backgroundLarge;
        // The panel is centred and covers 80% of the screen in each direction. Rects inside
        // BeginGroup are relative to this panel.
        Rect t_detectorRect = new Rect(0.1f * Screen.width, 0.1f * Screen.height, 0.8f * Screen.width, 0.8f * Screen.height);

        GUI.BeginGroup(t_detectorRect, m_detectorStyle);
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(42);
        m_textStyle.alignment = TextAnchor.MiddleCenter;
        m_textStyle.normal.textColor = Color.white;
        m_textStyle.wordWrap = true;
        GUI.Label(new Rect(0.05f * t_detectorRect.width, 0.05f * t_detectorRect.height, 0.9f * t_detectorRect.width, 0.75f * t_detectorRect.height), UNITY_HATE_MESSAGE, m_textStyle);

        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(36);
        // The prompt shows a 1-based player number: index 0 reads as player 1. A click assigns the
        // keyboard, just like pressing accept on the keyboard.
        if (GUI.Button(new Rect(0, 0.75f * t_detectorRect.height, t_detectorRect.width, 0.25f * t_detectorRect.height), string.Format(Localize.String("玩家{0}，按接受"), m_currentPlayerIndex + 1), m_textStyle))
        {
            if (m_guiManager.GameManager.PlayerInputs != null && m_currentPlayerIndex < m_guiManager.GameManager.PlayerInputs.Length)
            {
                m_guiManager.GameManager.PlayerInputs[m_currentPlayerIndex] = InputType.INPUT_Keyboard;
            }

            if (m_guiManager.GameManager.ActivePlayers != null && m_guiManager.GameManager.ActivePlayers[m_currentPlayerIndex] != null && m_guiManager.GameManager.ActivePlayers[m_currentPlayerIndex].GetComponent<Player>() != null)
            {
                m_guiManager.GameManager.ActivePlayers[m_currentPlayerIndex].GetComponent<Player>().ControllerType = InputType.INPUT_Keyboard;
            }

            // The index moves on here, but the HUD is still closed only by UpdateDetector's check.
            m_currentPlayerIndex++;
        }

        // EndGroup must match the BeginGroup above, or the GUI layout stack becomes unbalanced.
        GUI.EndGroup();
    }

    private void PlaySoundOpen()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuOpen);
    }

    private void PlaySoundCancel()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuConfirm);
    }

    private void PlaySoundTick()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuTick);
    }
}
