/*
 * Runs the pause menu. UpdateHUD reads controller or keyboard input each frame to move a highlight
 * through six entries and a three-way quit prompt. DrawHUD renders both with Unity's
 * immediate-mode GUI and lets keyboard players click or hover with the mouse. Initialize must run
 * first because it stores the GUIManager and builds the background style both methods use;
 * ActivateHUD then binds a player and a starting entry. The two methods share m_selection,
 * m_quitSelection and m_onQuitConfirmation, and each exit goes through DeactivateHUD, which passes
 * a direction and the player back to the GUIManager.
 */
using UnityEngine;
using System;

public class PausedHUD : MonoBehaviour
{
	// Selection constants
	private enum PausedSelection { SELECTION_Resume, SELECTION_Info, SELECTION_Journal, SELECTION_Settings, SELECTION_Controls, SELECTION_Quit }
	/// <summary>
	/// Declared left to right like the prompt's buttons at index 0 to 2. Left and right input move
	/// it by one and stop at either end instead of wrapping.
	/// </summary>
	private enum QuitSelection { QUIT_Decline, QUIT_Restart, QUIT_Confirm }

	// GUI Instance Variables
	private GUIManager m_guiManager	= null;
	/// <summary>
	/// Set by ActivateHUD and cleared by DeactivateHUD, so it is null whenever the menu is
	/// inactive. The mouse handlers in DrawHUD check it for that reason.
	/// </summary>
	private Player m_player			= null;

	// Paused Instance Variables
	private PausedSelection m_selection		= PausedSelection.SELECTION_Resume;
	/// <summary>
	/// Reset to Decline each time the quit prompt opens or is cancelled by input, so the prompt
	/// starts on Decline.
	/// </summary>
	private QuitSelection m_quitSelection	= QuitSelection.QUIT_Decline;
	/// <summary>
	/// While true, up, down and Start are ignored, left and right move m_quitSelection, and DrawHUD
	/// shows the prompt overlay.
	/// </summary>
	private bool m_onQuitConfirmation		= false;

	/// <summary>
	/// Number of PausedSelection values (6), used as the modulus when wrapping down from the last
	/// entry.
	/// </summary>
	private int m_totalSelections	= 0;

	/// <summary>
	/// Goes false after any handled input. UpdateHUD then ignores input until m_inputTimer reaches
	/// ACCEPT_INPUT_TIME, so a held stick moves one entry per 0.2 seconds rather than one per frame
	/// (about 12 frames at 60 fps).
	/// </summary>
	private bool m_acceptingInput	= false;
	private float m_inputTimer		= 0;
	private const float ACCEPT_INPUT_TIME = 0.2f;

	private bool m_hasMenuOpenClipPlayed	= false;

	// Textures
	public Texture2D m_backgroundTexture		= null;
	public Texture2D m_borderTexture			= null;
	public Texture2D m_borderSmallTexture		= null;

	// GUIStyle
	public GUIStyle m_textStyle		= null;
	/// <summary>
	/// Shared by every background draw in DrawHUD. Its texture is swapped before each label, so
	/// each assignment must stay directly before its matching GUI.Label.
	/// </summary>
	private GUIStyle m_backgroundStyle	= null;

	/// <summary>
	/// Must be called before ActivateHUD or DrawHUD, which both dereference m_guiManager and
	/// m_backgroundStyle.
	/// </summary>
	public void Initialize(GUIManager a_manager)
	{
		m_guiManager			= a_manager;
		m_player				= null;
		m_selection				= PausedSelection.SELECTION_Resume;
		m_onQuitConfirmation	= false;

		// Counted at run time, so the wrap in UpdateHUD stays correct if entries are added, as
		// long as the values stay contiguous from zero in display order.
		m_totalSelections		= Enum.GetValues(typeof(PausedSelection)).Length;

		m_hasMenuOpenClipPlayed	= false;

		InitializeStyles();
	}
	/// <summary>
	/// Starts from the inspector texture, but DrawHUD replaces the background with GUIManager
	/// textures on every draw.
	/// </summary>
	private void InitializeStyles()
	{
		m_backgroundStyle = new GUIStyle();
		m_backgroundStyle.normal.background = m_backgroundTexture;
	}
	private void OnDestroy()
	{
		if(m_backgroundStyle != null)
		{
			m_backgroundStyle = null;
		}
	}

	// HUD Control Functions
	public void ActivateHUD(Player a_player, GUIManager.PausedControlDirection a_startSelection)
	{
		m_player				= a_player;
		// Input is accepted at once on activation and the prompt is closed. m_quitSelection keeps
		// its old value until the prompt is next opened.
		m_acceptingInput		= true;
		m_inputTimer			= 0.0f;
		m_onQuitConfirmation	= false;

		// Returning from a sub-menu highlights the entry that led there. Resume and any other
		// direction, including Quit and Restart, start on Resume.
		switch(a_startSelection)
		{
			case GUIManager.PausedControlDirection.CONTROL_PlayerInfo:	m_selection = PausedSelection.SELECTION_Info;		break;
			case GUIManager.PausedControlDirection.CONTROL_Journal:		m_selection = PausedSelection.SELECTION_Journal;	break;
			case GUIManager.PausedControlDirection.CONTROL_Settings:	m_selection = PausedSelection.SELECTION_Settings;	break;
			case GUIManager.PausedControlDirection.CONTROL_Controls:	m_selection = PausedSelection.SELECTION_Controls;	break;
			default:													m_selection = PausedSelection.SELECTION_Resume;		break;
		}
	}
	private void DeactivateHUD(GUIManager.PausedControlDirection a_direction)
	{
		// After this hand-off m_player is null, so nothing later in the same frame may read
		// m_player.ControllerType.
		m_guiManager.DeactivatePausedHUD(a_direction, m_player);
		m_player = null;
	}

	public void UpdateHUD()
	{
		// Debug keys are checked on every update, before the input delay and regardless of it.
		if(Config.s_godModeEnabled)
		{
			// Get aspect [ / ]
			if(Input.GetKeyDown(KeyCode.Slash))
			{
				LootManager.GetAspect(m_player.AilmentParticleSpawnPoint.position, false, false);
			}

			// God Mode [ o ]
			if(Input.GetKeyDown(KeyCode.O))
			{
				SettingsManager.GodMode = !SettingsManager.GodMode;
			}

			// Kill all enemies [ k ]
			if(Input.GetKeyDown(KeyCode.K))
			{
				// Walks EnemyList from its last index down to zero, destroying each enemy
				// GameObject.
				for(int i = m_guiManager.GameManager.Level.CurrentModule.EnemyList.Count - 1; i >= 0; --i)
				{
					GameObject.Destroy(m_guiManager.GameManager.Level.CurrentModule.EnemyList[i]);
				}
			}
		}

		if(!m_acceptingInput)
		{
			// Uses unscaled time, so the delay counts down even while the time scale is changed.
			m_inputTimer += Time.unscaledDeltaTime;

			if(m_inputTimer >= ACCEPT_INPUT_TIME)
			{
				m_inputTimer		= 0.0f;
				m_acceptingInput	= true;
			}
		}
		else
		{
			// Navigate Menu
			if(!m_onQuitConfirmation)
			{
				// Select next selection
				if(InputManager.PressingDownRaw(m_player.ControllerType))
				{
					m_acceptingInput	= false;
					// Wraps past the last entry. From Quit (5), (5 + 1) % 6 = 0 gives Resume.
					m_selection			= (PausedSelection)(((int)m_selection + 1) % m_totalSelections);

					PlaySoundChangedSelection();
				}

				// Return to previous selection
				else if(InputManager.PressingUpRaw(m_player.ControllerType))
				{
					m_acceptingInput = false;

					// Mirrors the wrap above: from Resume (0), the cast of 6 - 1 = 5 lands on
					// Quit.
					if(m_selection == PausedSelection.SELECTION_Resume)
					{
						m_selection = (PausedSelection)(m_totalSelections - 1);
					}
					else
					{
						m_selection = (PausedSelection)((int)m_selection - 1);
					}

					PlaySoundChangedSelection();
				}
				// Deactivate pause menu
				else if(InputManager.PressingStart(m_player.ControllerType) || InputManager.PressingCancel(m_player.ControllerType))
				{
					m_acceptingInput = false;
					DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Resume);
					// Returning here is needed because m_player is now null, and the accept check
					// below reads m_player.ControllerType.
					return;
				}
			}
			else if(m_onQuitConfirmation)
			{
				// Select next selection
				if(InputManager.PressingRightRaw(m_player.ControllerType) && m_quitSelection != QuitSelection.QUIT_Confirm)
				{
					// The guard stops at Confirm, so from Decline two presses reach Restart and
					// then Confirm.
					m_acceptingInput = false;
					m_quitSelection = (QuitSelection)((int)m_quitSelection + 1);
					PlaySoundChangedSelection();
				}

				// Return to previous selection
				else if(InputManager.PressingLeftRaw(m_player.ControllerType) && m_quitSelection != QuitSelection.QUIT_Decline)
				{
					m_acceptingInput	= false;
					m_quitSelection		= (QuitSelection)((int)m_quitSelection - 1);

					PlaySoundChangedSelection();
				}
			}

			// Make Selection
			if(InputManager.PressingAccept(m_player.ControllerType))
			{
				// Accept is still checked on a frame that just moved the highlight. It acts on
				// whichever entry m_selection holds.
				m_acceptingInput = false;

				switch(m_selection)
				{
					case PausedSelection.SELECTION_Resume:
					{
						DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Resume);
						break;
					}
					case PausedSelection.SELECTION_Info:
					{
						DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_PlayerInfo);
						break;
					}
					case PausedSelection.SELECTION_Journal:
					{
						DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Journal);
						break;
					}
					case PausedSelection.SELECTION_Settings:
					{
						DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Settings);
						break;
					}
					case PausedSelection.SELECTION_Controls:
					{
						DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Controls);
						break;
					}
					case PausedSelection.SELECTION_Quit:
					{
						// A first Accept on Quit opens the prompt on Decline; an Accept while the
						// prompt is open resolves it.
						if(m_onQuitConfirmation)
						{
							// Each branch below clears this flag again, so every Accept inside the
							// prompt plays the open clip and then the cancel sound.
							if(!m_hasMenuOpenClipPlayed)
							{
								PlayClipOpenSFX();
								m_hasMenuOpenClipPlayed = true;
							}
							if(m_quitSelection == QuitSelection.QUIT_Confirm)
							{
								DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Quit);
								m_hasMenuOpenClipPlayed = false;
							}
							else if(m_quitSelection == QuitSelection.QUIT_Restart)
							{
								DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Restart);
								m_hasMenuOpenClipPlayed = false;
							}
							else
							{
								// Decline closes only the prompt. The menu stays open and
								// m_selection is unchanged.
								m_onQuitConfirmation	= false;
								m_hasMenuOpenClipPlayed	= false;
							}

							PlaySoundCancel();
						}
						else
						{
							m_quitSelection			= QuitSelection.QUIT_Decline;
							m_onQuitConfirmation	= true;
							
							PlayClipOpenSFX();
						}
						break;
					}
					default:
					{
						break;
					}
				}
			}
			// Cancel Action
			else if(InputManager.PressingCancel(m_player.ControllerType))
			{
				// Cancel backs out one level: inside the prompt it closes the prompt and resets it
				// to Decline; otherwise it closes the whole menu as Resume.
				if(m_onQuitConfirmation)
				{
					m_quitSelection			= QuitSelection.QUIT_Decline;
					m_onQuitConfirmation	= false;

					PlaySoundCancel();
				}
				else
				{
					DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Resume);
				}
			}
		}
	}
	/// <summary>
	/// GUI.Label and GUI.Button only work during OnGUI, so this must be called from there. It draws
	/// the six entries, then the prompt overlay, then reads GUI.tooltip to sync the highlight with
	/// the mouse.
	/// </summary>
	public void DrawHUD()
	{
		// Draw Prompt Menu
		m_backgroundStyle.normal.background = m_guiManager.m_backgroundMedium;
		// Centered panel. At 1920x1080 it sits at x 672, y 162 and is 576 by 648 pixels.
		Rect backgroundRect = new Rect(	0.325f * Screen.width,
										0.15f * Screen.height,
										0.35f * Screen.width,
										0.6f * Screen.height);
		GUI.Label(	backgroundRect,
					string.Empty,
					m_backgroundStyle);

		// Draw green boarders
		Rect greenBorderRect = new Rect(backgroundRect.xMin + (0.05f * backgroundRect.height),
										backgroundRect.yMin + (0.05f * backgroundRect.height),
										backgroundRect.width - (0.1f * backgroundRect.height),
										0.9f * backgroundRect.height);
		// Everything up to EndGroup is placed relative to this inset. At 1080 pixels tall the
		// inset is 0.05 × 648 = 32.4 pixels per side, giving a group 583.2 pixels high.
		GUI.BeginGroup(greenBorderRect);

		// Draw title banner
		m_backgroundStyle.normal.background = m_guiManager.m_backgroundTitle;
		GUI.Label(	new Rect(	0.15f * greenBorderRect.width,
								0.025f * greenBorderRect.height,
								0.7f * greenBorderRect.width,
								0.15f * greenBorderRect.height),
					string.Empty,
					m_backgroundStyle);

		// Draw text
		m_textStyle.fontSize			= m_guiManager.GetDynamicTextSize(44);
		m_textStyle.normal.textColor	= Color.black;
		m_textStyle.alignment			= TextAnchor.MiddleCenter;

		GUI.Label(	new Rect(0.0f,
								0.0f,
								greenBorderRect.width,
								0.2f * greenBorderRect.height),
					Localize.String("暂停"),
					m_textStyle);

		// Draw Resume option
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(34);

		// The highlighted entry is green and the others are white. Rows start at 21% of the group
		// height and each takes 13%, so the six rows end at 99%.
		if(m_selection == PausedSelection.SELECTION_Resume)
		{
			m_textStyle.normal.textColor = Color.green;
		}
		else
		{
			m_textStyle.normal.textColor = Color.white;
		}

		// The tooltip text is not displayed. It equals the enum name without the "SELECTION_"
		// prefix, so the hover code at the end can map it back.
		if(GUI.Button(new Rect(	0.0f,
								0.21f * greenBorderRect.height,
								greenBorderRect.width,
								0.13f * greenBorderRect.height),
						new GUIContent(Localize.String("继续"),
						"Resume"),
						m_textStyle))
		{
			// Clicks act only for a keyboard player and never while the prompt is open. m_player
			// is also null if the menu is inactive or an earlier button deactivated it.
			if(m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && !m_onQuitConfirmation)
			{
				DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Resume);
			}
		}

		// Draw player info option
		if(m_selection == PausedSelection.SELECTION_Info)
		{
			m_textStyle.normal.textColor = Color.green;
		}
		else
		{
			m_textStyle.normal.textColor = Color.white;
		}

		if(GUI.Button(new Rect(	0,
								0.34f * greenBorderRect.height,
								greenBorderRect.width,
								0.13f * greenBorderRect.height),
						new GUIContent(Localize.String("角色表"),
						"Info"),
						m_textStyle))
		{
			if(m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && !m_onQuitConfirmation)
			{
				DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_PlayerInfo);
			}
		}

		// Draw Journal option
		if(m_selection == PausedSelection.SELECTION_Journal)
		{
			m_textStyle.normal.textColor = Color.green;
		}
		else
		{
			m_textStyle.normal.textColor = Color.white;
		}

		if(GUI.Button(new Rect(	0.0f,
								0.47f * greenBorderRect.height,
								greenBorderRect.width,
								0.13f * greenBorderRect.height),
						new GUIContent(Localize.String("发现"),
						"Journal"),
						m_textStyle))
		{
			if(m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && !m_onQuitConfirmation)
			{
				DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Journal);
			}
		}

		// Draw Settings option
		if(m_selection == PausedSelection.SELECTION_Settings)
		{
			m_textStyle.normal.textColor = Color.green;
		}
		else
		{
			m_textStyle.normal.textColor = Color.white;
		}

		if(GUI.Button(new Rect(	0.0f,
								0.6f * greenBorderRect.height,
								greenBorderRect.width,
								0.13f * greenBorderRect.height),
						new GUIContent(Localize.String("设置"),
						"Settings"),
						m_textStyle))
		{
			if(m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && !m_onQuitConfirmation)
			{
				DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Settings);
			}
		}

		// Draw Controls Option
		if(m_selection == PausedSelection.SELECTION_Controls)
		{
			m_textStyle.normal.textColor = Color.green;
		}
		else
		{
			m_textStyle.normal.textColor = Color.white;
		}

		if(GUI.Button(new Rect(	0.0f,
								0.73f * greenBorderRect.height,
								greenBorderRect.width,
								0.13f * greenBorderRect.height),
						new GUIContent(Localize.String("控制"),
						"Controls"),
						m_textStyle))
		{
			if(m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && !m_onQuitConfirmation)
			{
				DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Controls);
			}
		}

		// Draw Quit Option
		if(m_selection == PausedSelection.SELECTION_Quit && !m_onQuitConfirmation)
		{
			// Quit loses its green highlight while the prompt is open, because the prompt's
			// buttons carry the highlight then.
			m_textStyle.normal.textColor = Color.green;
		}
		else
		{
			m_textStyle.normal.textColor = Color.white;
		}

		if(GUI.Button(new Rect(	0.0f,
								0.86f * greenBorderRect.height,
								greenBorderRect.width,
								0.13f * greenBorderRect.height),
						new GUIContent(Localize.String("退出游戏"),
						"Quit"),
						m_textStyle))
		{
			// Opens the prompt the same way an Accept on Quit does in UpdateHUD, plus a tick
			// sound.
			if(m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && !m_onQuitConfirmation)
			{
				m_quitSelection			= QuitSelection.QUIT_Decline;
				m_onQuitConfirmation	= true;

				PlaySoundChangedSelection();
				PlayClipOpenSFX();
			}
		}

		GUI.EndGroup();

		// Draw overlay for quit button pressed
		if(m_onQuitConfirmation)
		{
			// Draw Prompt Menu
			m_backgroundStyle.normal.background = m_guiManager.m_backgroundSmall;
			// Prompt strip below the panel. At 1920x1080 it is at x 480, y 837 and is 960 by 216
			// pixels. Its inset reuses the panel height, so it is again 32.4 pixels per side.
			Rect promptRect = new Rect(	0.25f * Screen.width,
										0.775f * Screen.height,
										0.5f * Screen.width,
										0.2f * Screen.height);
			GUI.Label(	promptRect,
						string.Empty,
						m_backgroundStyle);

			// Draw green boarders
			Rect innerBorderRect = new Rect(promptRect.xMin + (0.05f * backgroundRect.height),
											promptRect.yMin + (0.05f * backgroundRect.height),
											promptRect.width - (0.1f * backgroundRect.height),
											promptRect.height - (0.1f * backgroundRect.height));
			GUI.BeginGroup(innerBorderRect);

			// Draw text
			m_textStyle.fontSize			= m_guiManager.GetDynamicTextSize(34);
			m_textStyle.normal.textColor	= Color.white;

			GUI.Label(	new Rect(	0.0f,
									0.0f,
									innerBorderRect.width,
									0.5f * innerBorderRect.height),
						Localize.String("退出游戏？"),
						m_textStyle);

			m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(32);

			// Three equal columns, with index i in QuitSelection order, so column i starts at x =
			// i × width / 3.
			for(int i = 0; i < 3; ++i)
			{
				m_textStyle.normal.textColor = Color.white;

				GUIContent quitButtonDisplay	= null;

				switch(i)
				{
					case 0:
					{
						quitButtonDisplay = new GUIContent(Localize.String("取消"), "Decline");

						if(m_quitSelection == QuitSelection.QUIT_Decline)
						{
							m_textStyle.normal.textColor = Color.green;
						}
						break;
					}
					case 1:
					{
						quitButtonDisplay = new GUIContent(Localize.String("重新开始"), "Restart");

						if(m_quitSelection == QuitSelection.QUIT_Restart)
						{
							m_textStyle.normal.textColor = Color.green;
						}
						break;
					}
					case 2:
					{
						quitButtonDisplay = new GUIContent(Localize.String("退出"), "Confirm");

						if(m_quitSelection == QuitSelection.QUIT_Confirm)
						{
							m_textStyle.normal.textColor = Color.green;
						}
						break;
					}
					default: break;
				}

				if(GUI.Button(new Rect(	(innerBorderRect.width / 3.0f) * i,
										0.5f * innerBorderRect.height,
										innerBorderRect.width / 3.0f,
										0.5f * innerBorderRect.height),
								quitButtonDisplay,
								m_textStyle))
				{
					if(m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && m_onQuitConfirmation)
					{
						switch(i)
						{
							case 0:
							{
								m_onQuitConfirmation = false;
								PlaySoundCancel();
								break;
							}
							case 1:
							{
								DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Restart);
								PlaySoundCancel();
								break;
							}
							case 2:
							{
								DeactivateHUD(GUIManager.PausedControlDirection.CONTROL_Quit);
								PlaySoundCancel();
								break;
							}
							default: break;
						}
					}
				}
			}

			GUI.EndGroup();
		}

		// Tooltips
		if(m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard)
		{
			if(GUI.tooltip.Length > 0)
			{
				if(!m_onQuitConfirmation)
				{
					try
					{
						// Builds names such as "SELECTION_" + "Journal". A tooltip with no
						// matching value throws, and the empty catch ignores it.
						PausedSelection tooltipSelection = (PausedSelection)Enum.Parse(typeof(PausedSelection), "SELECTION_" + GUI.tooltip);

						switch(tooltipSelection)
						{
							case PausedSelection.SELECTION_Resume:
							{
								if(m_selection != PausedSelection.SELECTION_Resume)
								{
									m_selection = PausedSelection.SELECTION_Resume;
									PlaySoundChangedSelection();
								}
								break;
							}
							case PausedSelection.SELECTION_Info:
							{
								if(m_selection != PausedSelection.SELECTION_Info)
								{
									m_selection = PausedSelection.SELECTION_Info;
									PlaySoundChangedSelection();
								}
								break;
							}
							case PausedSelection.SELECTION_Journal:
							{
								if(m_selection != PausedSelection.SELECTION_Journal)
								{
									m_selection = PausedSelection.SELECTION_Journal;
									PlaySoundChangedSelection();
								}
								break;
							}
							case PausedSelection.SELECTION_Settings:
							{
								if(m_selection != PausedSelection.SELECTION_Settings)
								{
									m_selection = PausedSelection.SELECTION_Settings;
									PlaySoundChangedSelection();
								}
								break;
							}
							case PausedSelection.SELECTION_Controls:
							{
								if(m_selection != PausedSelection.SELECTION_Controls)
								{
									m_selection = PausedSelection.SELECTION_Controls;
									PlaySoundChangedSelection();
								}
								break;
							}
							case PausedSelection.SELECTION_Quit:
							{
								if(m_selection != PausedSelection.SELECTION_Quit)
								{
									m_selection = PausedSelection.SELECTION_Quit;
									PlaySoundChangedSelection();
								}
								break;
							}
							default: break;
						}
					}
					catch(Exception) { }
				}
				else
				{
					try
					{
						// Prompt tooltips map the same way with the "QUIT_" prefix. Each branch
						// skips the tick when the hovered choice is already selected.
						QuitSelection tooltipSelection = (QuitSelection)Enum.Parse(typeof(QuitSelection), "QUIT_" + GUI.tooltip);

						if(tooltipSelection == QuitSelection.QUIT_Decline && tooltipSelection != m_quitSelection)
						{
							m_quitSelection = tooltipSelection;
							PlaySoundChangedSelection();
						}
						else if(tooltipSelection == QuitSelection.QUIT_Confirm && tooltipSelection != m_quitSelection)
						{
							m_quitSelection = tooltipSelection;
							PlaySoundChangedSelection();
						}
						else if(tooltipSelection == QuitSelection.QUIT_Restart && tooltipSelection != m_quitSelection)
						{
							m_quitSelection = tooltipSelection;
							PlaySoundChangedSelection();
						}
					}
					catch(Exception) { }
				}
			}
		}
	}
	private void PlaySoundChangedSelection()
	{
		// Tick played for each highlight change, whether from input or mouse hover.
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuTick);
	}
	private void PlaySoundCancel()
	{
		// Played when the prompt is resolved or cancelled.
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuCancel);
	}
	private void PlayClipOpenSFX()
	{
		// Played when the quit prompt opens.
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuOpen);
	}
}
