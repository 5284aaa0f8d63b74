/*
 * Runs a settings menu where one player, or any input device when no player is given, changes
 * audio volumes and display and control options. GUIManager calls Initialize once, ActivateHUD
 * when the menu opens, UpdateHUD each frame for key and pad navigation, and DrawHUD from its GUI
 * pass to draw rows and handle mouse hover and clicks. Both paths share the highlighted row and a
 * set of pending option values. Arrow keys change a pending value and Accept applies it through
 * SettingsManager, while a mouse click applies at once. A 0.2 second input lockout after each
 * handled action paces held keys, and Cancel hands control back to GUIManager.
 */
using UnityEngine;
using System;


/// <summary>
/// Keeps no applied setting values of its own apart from the two volumes; applied values live in
/// SettingsManager and are read back on every draw to colour the active option white.
/// </summary>
public class SettingsHUD : MonoBehaviour
{
    /// <summary>
    /// Initial background of m_backgroundStyle; DrawHUD and DrawTitle replace that background
    /// before anything is drawn with it.
    /// </summary>
    public Texture2D m_backgroundTexture;
    public Texture2D m_borderTexture;

	/// <summary>
	/// Track style for both volume sliders, passed straight to GUI.HorizontalSlider.
	/// </summary>
	public GUIStyle m_sliderStyle;
	/// <summary>
	/// Thumb style whose size and overflow DrawHUD rewrites on every draw from the inner rect
	/// height, so the knob scales with the window.
	/// </summary>
	public GUIStyle m_thumbStyle;

	private GUIManager m_guiManager;
    
	/// <summary>
	/// Highlighted row, written by keyboard navigation, mouse hover and clicks alike; each Draw
	/// method colours its label green when it matches.
	/// </summary>
	private SettingsSelection m_currentSelection;
	/// <summary>
	/// Pending choices: arrow keys and hover change these, and they can differ from
	/// SettingsManager's applied values until Accept or a click applies them.
	/// </summary>
	private FullscreenOption m_currentFullscreenSelection;
	/// <summary>
	/// Index into the SettingsManager.ScreenResolution values, kept in
	/// 0..m_totalResolutionSelections-1 by the wrapping in UpdateResolution.
	/// </summary>
	private int m_currentResolutionSelection;
	private AliasingOption m_currentAliasingOption;
	private VSyncOption m_currentVSyncOption;
	private AutoToggleOption m_currentToggleOption;
	private EightWayAiming m_currentAimingOption;
	private SettingsManager.PostProcessingLevel m_currentPostProcessingOption;

	/// <summary>
	/// One style serves every text element, so each Draw method sets font size, alignment and
	/// colour before drawing instead of relying on what the previous row left behind.
	/// </summary>
	private GUIStyle m_textStyle;
	/// <summary>
	/// Reused for every textured backdrop; its normal.background is swapped before each use.
	/// </summary>
	private GUIStyle m_backgroundStyle;

	/// <summary>
	/// Player who opened the menu, or null. Null is treated like a keyboard player: any device may
	/// navigate and the mouse may hover and click.
	/// </summary>
	private Player m_player;

	private bool m_returnToPause;
	/// <summary>
	/// Lockout flag: while false, UpdateHUD only advances m_inputTimer, and once 0.2 seconds have
	/// passed it accepts input again.
	/// </summary>
	private bool m_acceptingInput;
	private float m_inputTimer;
	/// <summary>
	/// Number of SettingsSelection values (nine). Navigation uses it to wrap and to find the last
	/// two rows.
	/// </summary>
	private int m_totalSelections;
	private int m_totalResolutionSelections;
	/// <summary>
	/// Slider positions in 0..1, loaded from SettingsManager in ActivateHUD and written back on
	/// every change.
	/// </summary>
	private float m_musicSliderValue;
	private float m_sfxSliderValue;

	/// <summary>
	/// Must run before ActivateHUD or any draw, because InitializeStyles and every Draw method use
	/// the manager reference stored here.
	/// </summary>
	public void Initialize(GUIManager a_manager)
	{
		m_guiManager = a_manager;
		m_player = null;
		// Enum sizes are read at run time, so the wrap points in UpdateHUD, UpdateResolution and
		// DrawResolution follow the enums.
		m_totalSelections = Enum.GetValues(typeof(SettingsSelection)).Length;
		m_totalResolutionSelections = Enum.GetValues(typeof(SettingsManager.ScreenResolution)).Length;
		m_musicSliderValue = 0.0f;
		m_sfxSliderValue = 0.0f;
		m_currentSelection = SettingsSelection.SELECTION_Music;
		m_currentFullscreenSelection = FullscreenOption.FULLSCREEN_Off;
		m_currentResolutionSelection = 0;
		m_currentAliasingOption = AliasingOption.ALIASING_0x;
		m_currentVSyncOption = VSyncOption.VSYNC_Off;
		m_currentToggleOption = AutoToggleOption.TOGGLE_Off;
		m_currentAimingOption = EightWayAiming.EIGHTWAY_On;
		m_currentPostProcessingOption = SettingsManager.PostProcessingLevel.LEVEL_Off;
		InitializeStyles();
	}

	/// <summary>
	/// Takes the manager's text style for all labels and builds the backdrop style from
	/// m_backgroundTexture.
	/// </summary>
	private void InitializeStyles()
	{
		m_textStyle = m_guiManager.TextStyle;
		// Only the hover colour is set here; normal.textColor is rewritten per row and per button
		// while drawing.
		m_textStyle.onHover.textColor = Color.green;
		m_backgroundStyle = new GUIStyle();
		m_backgroundStyle.normal.background = m_backgroundTexture;
	}

    private void OnDestroy()
    { 
		if (m_backgroundStyle != null)
			m_backgroundStyle = null;
    }

	/// <summary>
	/// Resets the menu each time it opens. Volumes come from SettingsManager, while the row returns
	/// to Music and each pending option returns to a fixed default rather than the applied value.
	/// </summary>
	public void ActivateHUD(bool a_cameFromPause, Player a_player)
	{
		PlayClipOpenSFX();
		m_musicSliderValue = SettingsManager.MusicVolume;
		m_sfxSliderValue = SettingsManager.SFXVolume;
		m_currentSelection = SettingsSelection.SELECTION_Music;
		m_currentFullscreenSelection = FullscreenOption.FULLSCREEN_Off;
		m_currentResolutionSelection = 0;
		m_currentAliasingOption = AliasingOption.ALIASING_0x;
		m_currentVSyncOption = VSyncOption.VSYNC_Off;
		m_currentToggleOption = AutoToggleOption.TOGGLE_Off;
		m_currentAimingOption = EightWayAiming.EIGHTWAY_On;
		m_currentPostProcessingOption = SettingsManager.PostProcessingLevel.LEVEL_Off;
		m_player = a_player;
		m_returnToPause = a_cameFromPause;
		// Input starts locked, so nothing is handled for the first 0.2 seconds after the menu
		// opens.
		m_acceptingInput = false;
		m_inputTimer = 0.0f;
	}

	/// <summary>
	/// Plays the cancel sound and passes the stored return-to-pause flag and player back to
	/// GUIManager, then clears the player so the next ActivateHUD supplies it again.
	/// </summary>
	private void DeactivateHUD()
	{
		PlaySoundCancelSelection();
		m_guiManager.DeactivateSettingsHUD(m_returnToPause, m_player);
		m_player = null;
	}

	/// <summary>
	/// Checks in a fixed order: lockout timer, Down, Up, Cancel, then the selected row's handler.
	/// Only one action runs per call, and row handlers see Left, Right or Accept only when no
	/// navigation key is pressed.
	/// </summary>
	public void UpdateHUD()
	{
		// Check for user input or whatever
		if (!m_acceptingInput)
		{
			// Unscaled time keeps the lockout counting when Time.timeScale is zero, as in a pause
			// menu.
			m_inputTimer += Time.unscaledDeltaTime;
			if (m_inputTimer >= 0.2f)
			{
				m_inputTimer = 0.0f;
				m_acceptingInput = true;
			}
		}
		else if (m_player != null && InputManager.PressingDownRaw(m_player.ControllerType) || m_player == null && InputManager.PressingDownRaw(InputType.INPUT_Any))
		{
			// Down from the second to last row (AutoToggle) goes on to EightWay for a keyboard
			// player or no player, but wraps to Music for other devices, so they never reach
			// EightWay this way. From the last row, (8 + 1) % 9 = 0 also wraps to Music.
			if (m_currentSelection == (SettingsSelection)(m_totalSelections - 2))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
					m_currentSelection = (SettingsSelection)(((int)m_currentSelection + 1) % m_totalSelections);
				else
					m_currentSelection = SettingsSelection.SELECTION_Music;
			}
			else
				m_currentSelection = (SettingsSelection)(((int)m_currentSelection + 1) % m_totalSelections);

			// Re-arms the lockout, so a held Down steps about five rows per second.
			m_acceptingInput = false;
			PlaySoundChangedSelection();
		}
		else if (m_player != null && InputManager.PressingUpRaw(m_player.ControllerType) || m_player == null && InputManager.PressingUpRaw(InputType.INPUT_Any))
		{
			// Up from Music mirrors Down. A keyboard player or no player wraps to the last row
			// (index 8); other devices go to index 7, which keeps EightWay out of reach.
			if (m_currentSelection == SettingsSelection.SELECTION_Music)
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
					m_currentSelection = (SettingsSelection)(m_totalSelections - 1);
				else
					m_currentSelection = (SettingsSelection)(m_totalSelections - 2);
			}
			else
				m_currentSelection = (SettingsSelection)((int)m_currentSelection - 1);

			m_acceptingInput = false;
			PlaySoundChangedSelection();
		}
		else if (m_player != null && InputManager.PressingCancel(m_player.ControllerType) || m_player == null && InputManager.PressingCancelAny())
		{
			m_acceptingInput = false;
			DeactivateHUD();
		}
		else
		{
			// No navigation key is pressed, so the selected row reads Left, Right or Accept itself
			// and sets the lockout only when it acts.
			switch (m_currentSelection)
			{
				case SettingsSelection.SELECTION_Music:
					UpdateMusicSlider();
					break;
				case SettingsSelection.SELECTION_SFX:
					UpdateSFXSlider();
					break;
				case SettingsSelection.SELECTION_Fullscreen:
					UpdateFullscreen();
					break;
				case SettingsSelection.SELECTION_Resolution:
					UpdateResolution();
					break;
				case SettingsSelection.SELECTION_PostProcessingLevel:
					UpdatePostProcess();
					break;
				case SettingsSelection.SELECTION_Aliasing:
					UpdateAliasing();
					break;
				case SettingsSelection.SELECTION_VSync:
					UpdateVSync();
					break;
				case SettingsSelection.SELECTION_AutoToggle:
					UpdateAutoToggle();
					break;
				case SettingsSelection.SELECTION_EightWay:
					UpdateAiming();
					break;
			}
		}
	}

    /// <summary>
    /// Draws the HUD.
    /// </summary>
    public void DrawHUD()
	{
		// Uses GUI.Label, GUI.BeginGroup and GUI.tooltip, so it must run inside Unity's GUI pass.
		// The backdrop is the central 80% of the screen; at 1920x1080 that is (192, 108, 1536,
		// 864).
		m_backgroundStyle.normal.background = m_guiManager.m_nameplate;
		var m_backgroundRect = new Rect(0.1f * Screen.width, 0.1f * Screen.height, 0.8f * Screen.width, 0.8f * Screen.height);
		GUI.Label(m_backgroundRect, string.Empty, m_backgroundStyle);
		m_backgroundStyle.normal.background = m_borderTexture;
		// The inner rect is inset by 5% of the backdrop height on the left, top and right; at
		// 1536x864 it is (235.2, 151.2, 1449.6, 820.8). Because of BeginGroup, every row inside is
		// placed relative to its top left corner.
		var m_borderRect = new Rect(m_backgroundRect.xMin + 0.05f * m_backgroundRect.height, m_backgroundRect.yMin + 0.05f * m_backgroundRect.height, m_backgroundRect.width - 0.1f * m_backgroundRect.height, 0.95f * m_backgroundRect.height);
		GUI.BeginGroup(m_borderRect);
		// Thumb size follows the inner height. At 820.8 the thumb is about 45.1 wide and 12.3
		// high, with 12 pixels of overflow above and below.
		m_thumbStyle.overflow.top = Mathf.RoundToInt(0.015f * m_borderRect.height);
		m_thumbStyle.overflow.bottom = Mathf.RoundToInt(0.015f * m_borderRect.height);
		m_thumbStyle.fixedWidth = 0.055f * m_borderRect.height;
		m_thumbStyle.fixedHeight = 0.015f * m_borderRect.height;
		// Rows sit at fixed fractions of the inner height: title 0 to 0.12, Music 0.15, SFX 0.23,
		// Fullscreen 0.31, Resolution 0.39 (two lines, 0.16 tall), PostProcess 0.55, Aliasing
		// 0.63, VSync 0.71, Toggle 0.79 and Aiming 0.87.
		DrawTitle(m_borderRect);
		DrawMusicSlider(m_borderRect);
		DrawSFXSlider(m_borderRect);
		DrawFullscreen(m_borderRect);
		DrawResolution(m_borderRect);
		DrawPostProcessing(m_borderRect);
		DrawAliasing(m_borderRect);
		DrawVSync(m_borderRect);
		DrawToggle(m_borderRect);
		DrawAiming(m_borderRect);
		GUI.EndGroup();
		// The tooltip tells which row and option the mouse is hovering over
		if ((m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null))
		{
			// Hover is handled only for a keyboard player or no player, so the mouse never moves a
			// pad player's row. Each tooltip is either a row name or name_index, and GUI.tooltip
			// holds the one under the mouse after the controls above are drawn.
			if (GUI.tooltip.Length > 0)
			{
				// The checks stop at the first match, so no row name may appear inside another
				// row's tooltip. For Music and SFX the != test is part of the condition, so
				// hovering an already selected slider matches none of the later branches and does
				// nothing.
				if (GUI.tooltip.Contains("Music") && m_currentSelection != SettingsSelection.SELECTION_Music)
				{
					m_currentSelection = SettingsSelection.SELECTION_Music;
					PlaySoundChangedSelection();
				}
				else if (GUI.tooltip.Contains("SFX") && m_currentSelection != SettingsSelection.SELECTION_SFX)
				{
					m_currentSelection = SettingsSelection.SELECTION_SFX;
					PlaySoundChangedSelection();
				}
				else if (GUI.tooltip.Contains("Fullscreen"))
				{
					// m_selectionChanged stops a hover that changes both the row and the option in
					// one pass from playing the tick twice. Hover only moves the pending option;
					// nothing is applied until a click or Accept.
					bool m_selectionChanged = false;
					if (m_currentSelection != SettingsSelection.SELECTION_Fullscreen)
					{
						m_currentSelection = SettingsSelection.SELECTION_Fullscreen;
						PlaySoundChangedSelection();
						m_selectionChanged = true;
					}
					if (GUI.tooltip.Contains("_"))
					{
						// The text after '_' is the option name, so "Fullscreen_On" parses to
						// FULLSCREEN_On. FullscreenOption names must keep that form or Enum.Parse
						// throws.
						FullscreenOption m_tempOption = (FullscreenOption)Enum.Parse(typeof(FullscreenOption),  "FULLSCREEN_" + GUI.tooltip.Split('_')[1]);
						if (m_currentFullscreenSelection != m_tempOption && !m_selectionChanged)
							PlaySoundChangedSelection();
						m_currentFullscreenSelection = m_tempOption;
					}
				}
				else if (GUI.tooltip.Contains("Resolution"))
				{
					bool m_selectionChanged = false;
					if (m_currentSelection != SettingsSelection.SELECTION_Resolution)
					{
						m_currentSelection = SettingsSelection.SELECTION_Resolution;
						PlaySoundChangedSelection();
						m_selectionChanged = true;
					}
					if (GUI.tooltip.Contains("_"))
					{
						// The suffix is the resolution index, so "Resolution_4" makes index 4
						// pending.
						int m_resolution = Convert.ToInt32(GUI.tooltip.Split('_')[1]);
						if (m_currentResolutionSelection != m_resolution && !m_selectionChanged)
							PlaySoundChangedSelection();
						m_currentResolutionSelection = m_resolution;
					}
				}
				else if (GUI.tooltip.Contains("PostProcess"))
				{
					bool m_selectionChanged = false;
					if (m_currentSelection != SettingsSelection.SELECTION_PostProcessingLevel)
					{	
						m_currentSelection = SettingsSelection.SELECTION_PostProcessingLevel;
						PlaySoundChangedSelection();
						m_selectionChanged = true;
					}
					if (GUI.tooltip.Contains("_"))
					{
						// The suffix is the button index 0 to 2, mapped to Off, Low and High; any
						// other number changes nothing.
						int m_tempAliasing = Convert.ToInt32(GUI.tooltip.Split('_')[1]);
						switch (m_tempAliasing)
						{
							case 0:
								if (m_currentPostProcessingOption != SettingsManager.PostProcessingLevel.LEVEL_Off)
								{
									m_currentPostProcessingOption = SettingsManager.PostProcessingLevel.LEVEL_Off;
									if (!m_selectionChanged)
										PlaySoundChangedSelection();
								}
								break;
							case 1:
								if (m_currentPostProcessingOption != SettingsManager.PostProcessingLevel.LEVEL_Low)
								{
									m_currentPostProcessingOption = SettingsManager.PostProcessingLevel.LEVEL_Low;
									if (!m_selectionChanged)
										PlaySoundChangedSelection();
								}
								break;
							case 2:
								if (m_currentPostProcessingOption != SettingsManager.PostProcessingLevel.LEVEL_High)
								{
									m_currentPostProcessingOption = SettingsManager.PostProcessingLevel.LEVEL_High;
									if (!m_selectionChanged)
										PlaySoundChangedSelection();
								}
								break;
						}
					}
				}
				else if (GUI.tooltip.Contains("Aliasing"))
				{
					bool m_selectionChanged = false;
					if (m_currentSelection != SettingsSelection.SELECTION_Aliasing)
					{	
						m_currentSelection = SettingsSelection.SELECTION_Aliasing;
						PlaySoundChangedSelection();
						m_selectionChanged = true;
					}
					if (GUI.tooltip.Contains("_"))
					{
						// The suffix is the button index, not the sample count: "Aliasing_2" means
						// 4x.
						int m_tempAliasing = Convert.ToInt32(GUI.tooltip.Split('_')[1]);
						switch (m_tempAliasing)
						{
							case 0:
								if (m_currentAliasingOption != AliasingOption.ALIASING_0x)
								{
									m_currentAliasingOption = AliasingOption.ALIASING_0x;
									if (!m_selectionChanged)
										PlaySoundChangedSelection();
								}
								break;
							case 1:
								if (m_currentAliasingOption != AliasingOption.ALIASING_2x)
								{
									m_currentAliasingOption = AliasingOption.ALIASING_2x;
									if (!m_selectionChanged)
										PlaySoundChangedSelection();
								}
								break;
							case 2:
								if (m_currentAliasingOption != AliasingOption.ALIASING_4x)
								{
									m_currentAliasingOption = AliasingOption.ALIASING_4x;
									if (!m_selectionChanged)
										PlaySoundChangedSelection();
								}
								break;
							case 3:
								if (m_currentAliasingOption != AliasingOption.ALIASING_8x)
								{
									m_currentAliasingOption = AliasingOption.ALIASING_8x;
									if (!m_selectionChanged)
										PlaySoundChangedSelection();
								}
								break;
						}
					}
				}
				else if (GUI.tooltip.Contains("VSync"))
				{
					bool m_selectionChanged = false;
					if (m_currentSelection != SettingsSelection.SELECTION_VSync)
					{
						m_currentSelection = SettingsSelection.SELECTION_VSync;
						PlaySoundChangedSelection();
						m_selectionChanged = true;
					}
					if (GUI.tooltip.Contains("_"))
					{
						// Index 0 is the Off button and 1 the On button, the reverse of the
						// VSyncOption values (On = 0). The mapping therefore goes through these
						// comparisons, not a cast.
						if (Convert.ToInt32(GUI.tooltip.Split('_')[1]) == 0 && m_currentVSyncOption != VSyncOption.VSYNC_Off)
						{
							m_currentVSyncOption = VSyncOption.VSYNC_Off;
							if (!m_selectionChanged)
								PlaySoundChangedSelection();
						}
						else if (Convert.ToInt32(GUI.tooltip.Split('_')[1]) == 1 && m_currentVSyncOption != VSyncOption.VSYNC_On)
						{
							m_currentVSyncOption = VSyncOption.VSYNC_On;
							if (!m_selectionChanged)
								PlaySoundChangedSelection();
						}
					}
				}
				else if (GUI.tooltip.Contains("Toggle"))
				{
					bool m_selectionChanged = false;
					if (m_currentSelection != SettingsSelection.SELECTION_AutoToggle)
					{
						m_currentSelection = SettingsSelection.SELECTION_AutoToggle;
						PlaySoundChangedSelection();
						m_selectionChanged = true;
					}
					if (GUI.tooltip.Contains("_"))
					{
						// Button index 0 is Off and 1 is On, the reverse of the AutoToggleOption
						// order, so each index is compared explicitly.
						if (Convert.ToInt32(GUI.tooltip.Split('_')[1]) == 0 && m_currentToggleOption != AutoToggleOption.TOGGLE_Off)
						{
							m_currentToggleOption = AutoToggleOption.TOGGLE_Off;
							if (!m_selectionChanged)
								PlaySoundChangedSelection();
						}
						else if (Convert.ToInt32(GUI.tooltip.Split('_')[1]) == 1 && m_currentToggleOption != AutoToggleOption.TOGGLE_On)
						{
							m_currentToggleOption = AutoToggleOption.TOGGLE_On;
							if (!m_selectionChanged)
								PlaySoundChangedSelection();
						}
					}
				}
				else if (GUI.tooltip.Contains("Aiming"))
				{
					bool m_selectionChanged = false;
					if (m_currentSelection != SettingsSelection.SELECTION_EightWay)
					{
						m_currentSelection = SettingsSelection.SELECTION_EightWay;
						PlaySoundChangedSelection();
						m_selectionChanged = true;
					}
					if (GUI.tooltip.Contains("_"))
					{
						// Index 0 is the Eight-Way button, which stands for EIGHTWAY_On; index 1
						// is the Mouse button, which stands for EIGHTWAY_Off.
						if (Convert.ToInt32(GUI.tooltip.Split('_')[1]) == 0 && m_currentAimingOption != EightWayAiming.EIGHTWAY_On)
						{
							m_currentAimingOption = EightWayAiming.EIGHTWAY_On;
							if (!m_selectionChanged)
								PlaySoundChangedSelection();
						}
						else if (Convert.ToInt32(GUI.tooltip.Split('_')[1]) == 1 && m_currentAimingOption != EightWayAiming.EIGHTWAY_Off)
						{
							m_currentAimingOption = EightWayAiming.EIGHTWAY_Off;
							if (!m_selectionChanged)
								PlaySoundChangedSelection();
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Steps the volume by 0.05 and applies it at once, without waiting for Accept. Clamp01 holds
    /// the ends, so 0.98 + 0.05 gives 1.0. With the lockout, a held key sweeps from 0 to 1 in about
    /// four seconds.
    /// </summary>
    private void UpdateMusicSlider()
    {
		if (m_player != null && InputManager.PressingRightRaw(m_player.ControllerType) || m_player == null && InputManager.PressingRightRaw(InputType.INPUT_Any))
		{
			m_acceptingInput = false;
			m_musicSliderValue = Mathf.Clamp01(m_musicSliderValue + 0.05f);
			SettingsManager.SetMusicVolume(m_musicSliderValue);
			PlaySoundChangedSelection();
		}
		else if (m_player != null && InputManager.PressingLeftRaw(m_player.ControllerType) || m_player == null && InputManager.PressingLeftRaw(InputType.INPUT_Any))
		{
			m_acceptingInput = false;
			m_musicSliderValue = Mathf.Clamp01(m_musicSliderValue - 0.05f);
			SettingsManager.SetMusicVolume(m_musicSliderValue);
			PlaySoundChangedSelection();
		}
    }

    /// <summary>
    /// Same stepping and clamping as the music slider, written to the SFX volume.
    /// </summary>
    private void UpdateSFXSlider()
    {
		if (m_player != null && InputManager.PressingRightRaw(m_player.ControllerType) || m_player == null && InputManager.PressingRightRaw(InputType.INPUT_Any))
		{
			m_acceptingInput = false;
			m_sfxSliderValue = Mathf.Clamp01(m_sfxSliderValue + 0.05f);
			SettingsManager.SetSFXVolume(m_sfxSliderValue);
			PlaySoundChangedSelection();
		}
		else if (m_player != null && InputManager.PressingLeftRaw(m_player.ControllerType) || m_player == null && InputManager.PressingLeftRaw(InputType.INPUT_Any))
		{
			m_acceptingInput = false;
			m_sfxSliderValue = Mathf.Clamp01(m_sfxSliderValue - 0.05f);
			SettingsManager.SetSFXVolume(m_sfxSliderValue);
			PlaySoundChangedSelection();
		}
    }

    /// <summary>
    /// Left and Right act only when they would change the pending choice, so pressing toward the
    /// side already chosen falls through to the Accept test. Accept applies the pending choice
    /// through SettingsManager.
    /// </summary>
    private void UpdateFullscreen()
    {
		if ((m_player != null && InputManager.PressingRightRaw(m_player.ControllerType) || m_player == null && InputManager.PressingRightRaw(InputType.INPUT_Any)) && m_currentFullscreenSelection != FullscreenOption.FULLSCREEN_On)
		{
			m_acceptingInput = false;
			m_currentFullscreenSelection = FullscreenOption.FULLSCREEN_On;
			PlaySoundChangedSelection();
		}
		else if ((m_player != null && InputManager.PressingLeftRaw(m_player.ControllerType) || m_player == null && InputManager.PressingLeftRaw(InputType.INPUT_Any)) && m_currentFullscreenSelection != FullscreenOption.FULLSCREEN_Off)
		{
			m_acceptingInput = false;
			m_currentFullscreenSelection = FullscreenOption.FULLSCREEN_Off;
			PlaySoundChangedSelection();
		}
		else if (m_player != null && InputManager.PressingAccept(m_player.ControllerType) || m_player == null && InputManager.PressingAcceptAny())
		{
			m_acceptingInput = false;
			if (m_currentFullscreenSelection == FullscreenOption.FULLSCREEN_On)
				SettingsManager.SetFullscreen(true);
			else
				SettingsManager.SetFullscreen(false);
			PlaySoundAcceptSelection();
		}
    }

    /// <summary>
    /// Right and Left wrap around the resolution list; with six entries, Right from index 5 gives 0
    /// and Left from 0 gives 5. Only Accept calls SetScreenResolution.
    /// </summary>
    private void UpdateResolution()
    {
		if (m_player != null && InputManager.PressingRightRaw(m_player.ControllerType) || m_player == null && InputManager.PressingRightRaw(InputType.INPUT_Any))
		{
			m_acceptingInput = false;
			m_currentResolutionSelection = (m_currentResolutionSelection + 1)%(m_totalResolutionSelections);
			PlaySoundChangedSelection();
		}
		else if (m_player != null && InputManager.PressingLeftRaw(m_player.ControllerType) || m_player == null && InputManager.PressingLeftRaw(InputType.INPUT_Any))
		{
			m_acceptingInput = false;
			if (m_currentResolutionSelection == 0)
				m_currentResolutionSelection = m_totalResolutionSelections - 1;
			else
				m_currentResolutionSelection--;
			PlaySoundChangedSelection();
		}
		else if (m_player != null && InputManager.PressingAccept(m_player.ControllerType) || m_player == null && InputManager.PressingAcceptAny())
		{
			m_acceptingInput = false;
			SettingsManager.SetScreenResolution(m_currentResolutionSelection);
			PlaySoundAcceptSelection();
		}
    }

	/// <summary>
	/// Moves the pending level one enum value at a time, bounded by LEVEL_Off and LEVEL_High so it
	/// cannot step past either end; Accept applies it.
	/// </summary>
	private void UpdatePostProcess()
	{
		if ((m_player != null && InputManager.PressingRightRaw(m_player.ControllerType) || m_player == null && InputManager.PressingRightRaw(InputType.INPUT_Any)) && m_currentPostProcessingOption != SettingsManager.PostProcessingLevel.LEVEL_High)
		{
			m_acceptingInput = false;
			m_currentPostProcessingOption = m_currentPostProcessingOption + 1;
			PlaySoundChangedSelection();
		}
		else if ((m_player != null && InputManager.PressingLeftRaw(m_player.ControllerType) || m_player == null && InputManager.PressingLeftRaw(InputType.INPUT_Any)) && m_currentPostProcessingOption != SettingsManager.PostProcessingLevel.LEVEL_Off)
		{
			m_acceptingInput = false;
			m_currentPostProcessingOption = m_currentPostProcessingOption - 1;
			PlaySoundChangedSelection();
		}
		else if (m_player != null && InputManager.PressingAccept(m_player.ControllerType) || m_player == null && InputManager.PressingAcceptAny())
		{
			m_acceptingInput = false;
			SettingsManager.SetPostProcessingLevel(m_currentPostProcessingOption);
			PlaySoundAcceptSelection();
		}
	}

    /// <summary>
    /// Enum steps 0 to 3 stand for 0x, 2x, 4x and 8x, and the bounds tests stop the plus or minus
    /// one at either end. On Accept the switch turns the step into the sample count, so step 2
    /// becomes 4.
    /// </summary>
    private void UpdateAliasing()
    {
		if ((m_player != null && InputManager.PressingRightRaw(m_player.ControllerType) || m_player == null && InputManager.PressingRightRaw(InputType.INPUT_Any)) && m_currentAliasingOption != AliasingOption.ALIASING_8x)
		{
			m_acceptingInput = false;
			m_currentAliasingOption = m_currentAliasingOption + 1;
			PlaySoundChangedSelection();
		}
		else if ((m_player != null && InputManager.PressingLeftRaw(m_player.ControllerType) || m_player == null && InputManager.PressingLeftRaw(InputType.INPUT_Any)) && m_currentAliasingOption != AliasingOption.ALIASING_0x)
		{
			m_acceptingInput = false;
			m_currentAliasingOption = m_currentAliasingOption - 1;
			PlaySoundChangedSelection();
		}
		else if (m_player != null && InputManager.PressingAccept(m_player.ControllerType) || m_player == null && InputManager.PressingAcceptAny())
		{
			m_acceptingInput = false;
			switch (m_currentAliasingOption)
			{
				case AliasingOption.ALIASING_0x:
					SettingsManager.SetAntiAliasing(0);
					break;
				case AliasingOption.ALIASING_2x:
					SettingsManager.SetAntiAliasing(2);
					break;
				case AliasingOption.ALIASING_4x:
					SettingsManager.SetAntiAliasing(4);
					break;
				case AliasingOption.ALIASING_8x:
					SettingsManager.SetAntiAliasing(8);
					break;
			}
			PlaySoundAcceptSelection();
		}
    }

    /// <summary>
    /// Right chooses On and Left chooses Off, matching the button order on screen; Accept passes
    /// the pending choice to SetVSyncEnabled.
    /// </summary>
    private void UpdateVSync()
    {
		if ((m_player != null && InputManager.PressingRightRaw(m_player.ControllerType) || m_player == null && InputManager.PressingRightRaw(InputType.INPUT_Any)) && m_currentVSyncOption != VSyncOption.VSYNC_On)
		{
			m_acceptingInput = false;
			m_currentVSyncOption = VSyncOption.VSYNC_On;
			PlaySoundChangedSelection();
		}
		else if ((m_player != null && InputManager.PressingLeftRaw(m_player.ControllerType) || m_player == null && InputManager.PressingLeftRaw(InputType.INPUT_Any)) && m_currentVSyncOption != VSyncOption.VSYNC_Off)
		{
			m_acceptingInput = false;
			m_currentVSyncOption = VSyncOption.VSYNC_Off;
			PlaySoundChangedSelection();
		}
		else if (m_player != null && InputManager.PressingAccept(m_player.ControllerType) || m_player == null && InputManager.PressingAcceptAny())
		{
			m_acceptingInput = false;
			if (m_currentVSyncOption == VSyncOption.VSYNC_On)
				SettingsManager.SetVSyncEnabled(true);
			else
				SettingsManager.SetVSyncEnabled(false);
			PlaySoundAcceptSelection();
		}
    }

	/// <summary>
	/// Updates the auto toggle.
	/// </summary>
	private void UpdateAutoToggle()
	{
		// Right chooses On and Left chooses Off, matching the button order; Accept applies the
		// pending choice to the minimap auto toggle.
		if ((m_player != null && InputManager.PressingRightRaw(m_player.ControllerType) || m_player == null && InputManager.PressingRightRaw(InputType.INPUT_Any)) && m_currentToggleOption != AutoToggleOption.TOGGLE_On)
		{
			m_acceptingInput = false;
			m_currentToggleOption = AutoToggleOption.TOGGLE_On;
			PlaySoundChangedSelection();
		}
		else if ((m_player != null && InputManager.PressingLeftRaw(m_player.ControllerType) || m_player == null && InputManager.PressingLeftRaw(InputType.INPUT_Any)) && m_currentToggleOption != AutoToggleOption.TOGGLE_Off)
		{
			m_acceptingInput = false;
			m_currentToggleOption = AutoToggleOption.TOGGLE_Off;
			PlaySoundChangedSelection();
		}
		else if (m_player != null && InputManager.PressingAccept(m_player.ControllerType) || m_player == null && InputManager.PressingAcceptAny())
		{
			m_acceptingInput = false;
			if (m_currentToggleOption == AutoToggleOption.TOGGLE_On)
				SettingsManager.SetAutoToggleMinimap(true);
			else
				SettingsManager.SetAutoToggleMinimap(false);
			PlaySoundAcceptSelection();
		}
	}

	/// <summary>
	/// Updates the aiming.
	/// </summary>
	private void UpdateAiming()
	{
		// Right chooses Mouse (EIGHTWAY_Off) and Left chooses Eight-Way, matching the order on
		// screen. Only a keyboard player or no player reaches this row through navigation.
		if ((m_player != null && InputManager.PressingRightRaw(m_player.ControllerType) || m_player == null && InputManager.PressingRightRaw(InputType.INPUT_Any)) && m_currentAimingOption != EightWayAiming.EIGHTWAY_Off)
		{
			m_acceptingInput = false;
			m_currentAimingOption = EightWayAiming.EIGHTWAY_Off;
			PlaySoundChangedSelection();
		}
		else if ((m_player != null && InputManager.PressingLeftRaw(m_player.ControllerType) || m_player == null && InputManager.PressingLeftRaw(InputType.INPUT_Any)) && m_currentAimingOption != EightWayAiming.EIGHTWAY_On)
		{
			m_acceptingInput = false;
			m_currentAimingOption = EightWayAiming.EIGHTWAY_On;
			PlaySoundChangedSelection();
		}
		else if (m_player != null && InputManager.PressingAccept(m_player.ControllerType) || m_player == null && InputManager.PressingAcceptAny())
		{
			m_acceptingInput = false;
			if (m_currentAimingOption == EightWayAiming.EIGHTWAY_On)
				SettingsManager.SetEightWayAiming(true);
			else
				SettingsManager.SetEightWayAiming(false);
			PlaySoundAcceptSelection();
		}
	}

	/// <summary>
	/// The backdrop plate is twice the measured text width and centred horizontally. The label
	/// spans the full width and is centred by its alignment; both fill the top 12% of the inner
	/// rect.
	/// </summary>
	private void DrawTitle(Rect a_rect)
	{
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(44);
		m_textStyle.normal.textColor = Color.black;
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		m_backgroundStyle.normal.background = m_guiManager.m_backgroundTitle;
		float m_width = m_textStyle.CalcSize(new GUIContent(Localize.String("Settings"))).x * 2.0f;
		GUI.Label(new Rect((a_rect.width - m_width)/2.0f, 0.0f, m_width, 0.12f * a_rect.height), string.Empty, m_backgroundStyle);
		GUI.Label(new Rect(0.0f, 0.0f, a_rect.width, 0.12f * a_rect.height), Localize.String("设置"), m_textStyle);
	}

	/// <summary>
	/// The label fills the left 40% of the inner width and the slider sits in the right 60%. The
	/// track is 0.0125 of the height and is centred in the 0.08 row by an offset of half the
	/// leftover space.
	/// </summary>
	private void DrawMusicSlider(Rect a_rect)
	{
		GUI.BeginGroup(new Rect(0.0f, 0.15f * a_rect.height, 0.4f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(34);
		m_textStyle.alignment = TextAnchor.MiddleRight;

		if (m_currentSelection == SettingsSelection.SELECTION_Music)
			m_textStyle.normal.textColor = Color.green;
		else
			m_textStyle.normal.textColor = Color.white;

		GUI.Label(new Rect(0.0f, 0.0f, 0.4f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("音乐音量"), "Music"), m_textStyle);

		GUI.EndGroup();
		// This group starts at 40% of the inner width, so the slider's x of 0.05 is measured from
		// the group's left edge.
		GUI.BeginGroup(new Rect(0.4f * a_rect.width, 0.15f * a_rect.height, 0.6f * a_rect.width, 0.08f * a_rect.height));
		float m_tempValue = m_musicSliderValue;
		// An empty label under the slider carries the "Music" tooltip, so hovering the track
		// selects this row.
		GUI.Label(new Rect(0.05f * a_rect.width, 0.5f * (0.08f * a_rect.height - 0.0125f * a_rect.height), 0.5f * a_rect.width, 0.0125f * a_rect.height), new GUIContent(string.Empty, "Music"), m_textStyle);
		m_musicSliderValue = GUI.HorizontalSlider(new Rect(0.05f * a_rect.width, 0.5f * (0.08f * a_rect.height - 0.0125f * a_rect.height), 0.5f * a_rect.width, 0.0125f * a_rect.height), m_musicSliderValue, 0.0f, 1.0f, m_sliderStyle, m_thumbStyle);
		// A mouse drag changes the value inside HorizontalSlider. Comparing it with the value from
		// before the call detects the drag, which then selects the row and applies the volume at
		// once.
		if (m_tempValue != m_musicSliderValue)
		{
			m_currentSelection = SettingsSelection.SELECTION_Music;
			SettingsManager.SetMusicVolume(m_musicSliderValue);
			PlaySoundChangedSelection();
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Same layout and drag handling as the music row, one row lower at 0.23, driving the SFX
	/// volume.
	/// </summary>
	private void DrawSFXSlider(Rect a_rect)
	{
		GUI.BeginGroup(new Rect(0.0f, 0.23f * a_rect.height, 0.4f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(34);
		m_textStyle.alignment = TextAnchor.MiddleRight;

		if (m_currentSelection == SettingsSelection.SELECTION_SFX)
			m_textStyle.normal.textColor = Color.green;
		else
			m_textStyle.normal.textColor = Color.white;

		GUI.Label(new Rect(0.0f, 0.0f, 0.4f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("音效音量"), "SFX"), m_textStyle);

		GUI.EndGroup();
		GUI.BeginGroup(new Rect(0.4f * a_rect.width, 0.23f * a_rect.height, 0.6f * a_rect.width, 0.08f * a_rect.height));
		float m_tempValue = m_sfxSliderValue;
		GUI.Label(new Rect(0.05f * a_rect.width, 0.5f * (0.08f * a_rect.height - 0.0125f * a_rect.height), 0.5f * a_rect.width, 0.0125f * a_rect.height), new GUIContent(string.Empty, "SFX"), m_textStyle);
		m_sfxSliderValue = GUI.HorizontalSlider(new Rect(0.05f * a_rect.width, 0.5f * (0.08f * a_rect.height - 0.0125f * a_rect.height), 0.5f * a_rect.width, 0.0125f * a_rect.height), m_sfxSliderValue, 0.0f, 1.0f, m_sliderStyle, m_thumbStyle);
		if (m_tempValue != m_sfxSliderValue)
		{
			m_currentSelection = SettingsSelection.SELECTION_SFX;
			SettingsManager.SetSFXVolume(m_sfxSliderValue);
			PlaySoundChangedSelection();
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Colours the two buttons from the pending choice and SettingsManager.GetFullscreen(): white
	/// marks the applied state, green the pending one while this row is selected, and grey the
	/// rest. A click by a keyboard player or with no player sets the row and the pending value and
	/// applies it at once.
	/// </summary>
	private void DrawFullscreen(Rect a_rect)
	{
		GUI.BeginGroup(new Rect(0.0f, 0.31f * a_rect.height, 0.4f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(34);
		m_textStyle.alignment = TextAnchor.MiddleRight;

		if (m_currentSelection == SettingsSelection.SELECTION_Fullscreen)
			m_textStyle.normal.textColor = Color.green;
		else
			m_textStyle.normal.textColor = Color.white;

		GUI.Label(new Rect(0.0f, 0.0f, 0.4f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("全屏"), "Fullscreen"), m_textStyle);
		GUI.EndGroup();
		GUI.BeginGroup(new Rect(0.4f * a_rect.width, 0.31f * a_rect.height, 0.6f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(30);
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		// Pending On and applied On: Off is grey, and On is green while the row is selected or
		// white otherwise.
		if (m_currentFullscreenSelection == FullscreenOption.FULLSCREEN_On && SettingsManager.GetFullscreen())
		{
			m_textStyle.normal.textColor = Color.grey;
			if (GUI.Button(new Rect(0.1f * a_rect.width, 0.0f, 0.2f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("off"), "Fullscreen_Off"), m_textStyle))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
				{
					m_acceptingInput = false;
					m_currentSelection = SettingsSelection.SELECTION_Fullscreen;
					m_currentFullscreenSelection = FullscreenOption.FULLSCREEN_Off;
					SettingsManager.SetFullscreen(false);
					PlaySoundAcceptSelection();
				}
			}
			if (m_currentSelection == SettingsSelection.SELECTION_Fullscreen)
				m_textStyle.normal.textColor = Color.green;
			else
				m_textStyle.normal.textColor = Color.white;

			if (GUI.Button(new Rect(0.3f * a_rect.width, 0.0f, 0.2f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("on"), "Fullscreen_On"), m_textStyle))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
				{
					m_acceptingInput = false;
					m_currentSelection = SettingsSelection.SELECTION_Fullscreen;
					m_currentFullscreenSelection = FullscreenOption.FULLSCREEN_On;
					SettingsManager.SetFullscreen(true);
					PlaySoundAcceptSelection();
				}
			}
		}
		else if (m_currentFullscreenSelection == FullscreenOption.FULLSCREEN_On && !SettingsManager.GetFullscreen())
		{
			// Pending On but applied Off: Off is white because it is the applied state, and On is
			// green only while this row is selected.
			m_textStyle.normal.textColor = Color.white;
			if (GUI.Button(new Rect(0.1f * a_rect.width, 0.0f, 0.2f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("off"), "Fullscreen_Off"), m_textStyle))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
				{
					m_acceptingInput = false;
					m_currentSelection = SettingsSelection.SELECTION_Fullscreen;
					m_currentFullscreenSelection = FullscreenOption.FULLSCREEN_Off;
					SettingsManager.SetFullscreen(false);
					PlaySoundAcceptSelection();
				}
			}
			if (m_currentSelection == SettingsSelection.SELECTION_Fullscreen)
				m_textStyle.normal.textColor = Color.green;
			else
				m_textStyle.normal.textColor = Color.grey;

			if (GUI.Button(new Rect(0.3f * a_rect.width, 0.0f, 0.2f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("on"), "Fullscreen_On"), m_textStyle))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
				{
					m_acceptingInput = false;
					m_currentSelection = SettingsSelection.SELECTION_Fullscreen;
					m_currentFullscreenSelection = FullscreenOption.FULLSCREEN_On;
					SettingsManager.SetFullscreen(true);
					PlaySoundAcceptSelection();
				}
			}
		}
		else if (m_currentFullscreenSelection == FullscreenOption.FULLSCREEN_Off && SettingsManager.GetFullscreen())
		{
			// Pending Off but applied On: Off is green while the row is selected or grey
			// otherwise, and On is white because it is applied.
			if (m_currentSelection == SettingsSelection.SELECTION_Fullscreen)
				m_textStyle.normal.textColor = Color.green;
			else
				m_textStyle.normal.textColor = Color.grey;

			if (GUI.Button(new Rect(0.1f * a_rect.width, 0.0f, 0.2f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("off"), "Fullscreen_Off"), m_textStyle))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
				{
					m_acceptingInput = false;
					m_currentSelection = SettingsSelection.SELECTION_Fullscreen;
					m_currentFullscreenSelection = FullscreenOption.FULLSCREEN_Off;
					SettingsManager.SetFullscreen(false);
					PlaySoundAcceptSelection();
				}
			}
			m_textStyle.normal.textColor = Color.white;
			if (GUI.Button(new Rect(0.3f * a_rect.width, 0.0f, 0.2f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("on"), "Fullscreen_On"), m_textStyle))
			{
				m_acceptingInput = false;
				m_currentSelection = SettingsSelection.SELECTION_Fullscreen;
				m_currentFullscreenSelection = FullscreenOption.FULLSCREEN_On;
				SettingsManager.SetFullscreen(true);
				PlaySoundAcceptSelection();
			}
		}
		else
		{
			// Pending Off and applied Off: Off is green or white and On is grey.
			if (m_currentSelection == SettingsSelection.SELECTION_Fullscreen)
				m_textStyle.normal.textColor = Color.green;
			else
				m_textStyle.normal.textColor = Color.white;

			if (GUI.Button(new Rect(0.1f * a_rect.width, 0.0f, 0.2f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("off"), "Fullscreen_Off"), m_textStyle))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
				{
					m_acceptingInput = false;
					m_currentSelection = SettingsSelection.SELECTION_Fullscreen;
					m_currentFullscreenSelection = FullscreenOption.FULLSCREEN_Off;
					SettingsManager.SetFullscreen(false);
					PlaySoundAcceptSelection();
				}
			}
			m_textStyle.normal.textColor = Color.grey;
			if (GUI.Button(new Rect(0.3f * a_rect.width, 0.0f, 0.2f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("on"), "Fullscreen_On"), m_textStyle))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
				{
					m_acceptingInput = false;
					m_currentSelection = SettingsSelection.SELECTION_Fullscreen;
					m_currentFullscreenSelection = FullscreenOption.FULLSCREEN_On;
					SettingsManager.SetFullscreen(true);
					PlaySoundAcceptSelection();
				}
			}
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Draws one button per ScreenResolution value, three per line. Each caption is the text
	/// between the first and second underscore of the enum name, and each tooltip carries the
	/// index.
	/// </summary>
	private void DrawResolution(Rect a_rect)
	{
		GUI.BeginGroup(new Rect(0.0f, 0.39f * a_rect.height, 0.4f * a_rect.width, 0.16f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(34);
		m_textStyle.alignment = TextAnchor.MiddleRight;

		if (m_currentSelection == SettingsSelection.SELECTION_Resolution)
			m_textStyle.normal.textColor = Color.green;
		else
			m_textStyle.normal.textColor = Color.white;

		GUI.Label(new Rect(0.0f, 0.0f, 0.4f * a_rect.width, 0.16f * a_rect.height), new GUIContent(Localize.String("屏幕分辨率"), "Resolution"), m_textStyle);
		GUI.EndGroup();
		GUI.BeginGroup(new Rect(0.4f * a_rect.width, 0.39f * a_rect.height, 0.6f * a_rect.width, 0.16f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(30);
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		Rect m_rect = new Rect();
		for (int i = 0; i < m_totalResolutionSelections; ++i)
		{
			if (i < 3)
			{
				m_rect.xMin = 0.02f * a_rect.width + i * 0.18f * a_rect.width;
				m_rect.yMin = 0.0f;
			}
			else
			{
				m_rect.xMin = 0.02f * a_rect.width + (i - 3) * 0.18f * a_rect.width;
				m_rect.yMin = 0.08f * a_rect.height;
			}
			// Setting xMin and yMin keeps the far edges fixed and changes the size, so width and
			// height must be set after them.
			m_rect.width = 0.2f * a_rect.width;
			m_rect.height = 0.1f * a_rect.height;
			// Green is the pending index on the selected row, white the resolution SettingsManager
			// reports as applied, and grey the rest; green wins when both apply.
			if (i == m_currentResolutionSelection && m_currentSelection == SettingsSelection.SELECTION_Resolution)
				m_textStyle.normal.textColor = Color.green;
			else if (i == (int)SettingsManager.GetScreenResolution())
				m_textStyle.normal.textColor = Color.white;
			else
				m_textStyle.normal.textColor = Color.grey;
			if (GUI.Button(m_rect, new GUIContent(((SettingsManager.ScreenResolution)i).ToString().Split('_')[1], "Resolution_" + i.ToString()), m_textStyle))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
				{
					m_acceptingInput = false;
					m_currentSelection = SettingsSelection.SELECTION_Resolution;
					m_currentResolutionSelection = i;
					SettingsManager.SetScreenResolution(i);
					PlaySoundAcceptSelection();
				}
			}
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Draws the post processing.
	/// </summary>
	/// <param name="a_rect">A_rect.</param>
	private void DrawPostProcessing(Rect a_rect)
	{
		// Draws the label and three buttons, Off, Low and High, each 0.12 of the width wide
		// starting at 0.12. Each button starts grey and is raised to green (pending on the
		// selected row) or white (applied level).
		GUI.BeginGroup(new Rect(0.0f, 0.55f * a_rect.height, 0.4f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(34);
		m_textStyle.alignment = TextAnchor.MiddleRight;

		if (m_currentSelection == SettingsSelection.SELECTION_PostProcessingLevel)
			m_textStyle.normal.textColor = Color.green;
		else
			m_textStyle.normal.textColor = Color.white;

		GUI.Label(new Rect(0.0f, 0.0f, 0.4f * a_rect.width, 0.1f * a_rect.height), new GUIContent(Localize.String("后处理等级"), "PostProcess"), m_textStyle);
		GUI.EndGroup();
		GUI.BeginGroup(new Rect(0.4f * a_rect.width, 0.55f * a_rect.height, 0.6f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(30);
		m_textStyle.alignment = TextAnchor.MiddleCenter;

		for (int i = 0; i < 3; ++i)
		{
			// Grey is reset for each button because the shared style still holds the previous
			// button's colour.
			m_textStyle.normal.textColor = Color.grey;
			string lm_tempString = string.Empty;
			switch (i)
			{
				case 0:
					lm_tempString = Localize.String("Off");
					if (m_currentPostProcessingOption == SettingsManager.PostProcessingLevel.LEVEL_Off && m_currentSelection == SettingsSelection.SELECTION_PostProcessingLevel)
						m_textStyle.normal.textColor = Color.green;
					else if (SettingsManager.GetPostProcessingLevel() == SettingsManager.PostProcessingLevel.LEVEL_Off)
						m_textStyle.normal.textColor = Color.white;
					break;
				case 1:
					lm_tempString = Localize.String("Low");
					if (m_currentPostProcessingOption == SettingsManager.PostProcessingLevel.LEVEL_Low && m_currentSelection == SettingsSelection.SELECTION_PostProcessingLevel)
						m_textStyle.normal.textColor = Color.green;
					else if (SettingsManager.GetPostProcessingLevel() == SettingsManager.PostProcessingLevel.LEVEL_Low)
						m_textStyle.normal.textColor = Color.white;
					break;
				case 2:
					lm_tempString = Localize.String("High");
					if (m_currentPostProcessingOption == SettingsManager.PostProcessingLevel.LEVEL_High && m_currentSelection == SettingsSelection.SELECTION_PostProcessingLevel)
						m_textStyle.normal.textColor = Color.green;
					else if (SettingsManager.GetPostProcessingLevel() == SettingsManager.PostProcessingLevel.LEVEL_High)
						m_textStyle.normal.textColor = Color.white;
					break;
			}

			// A click applies the level at once and also sets the pending value, so the green
			// highlight and a later Accept agree with what was applied.
			if (GUI.Button(new Rect(0.12f * a_rect.width + 0.12f * a_rect.width * i, 0.0f, 0.12f * a_rect.width, 0.08f * a_rect.height), new GUIContent(lm_tempString, "PostProcess_" + i.ToString()), m_textStyle))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
				{
					m_acceptingInput = false;
					m_currentSelection = SettingsSelection.SELECTION_PostProcessingLevel;
					switch (i)
					{
						case 0:
							m_currentPostProcessingOption = SettingsManager.PostProcessingLevel.LEVEL_Off;
							SettingsManager.SetPostProcessingLevel(m_currentPostProcessingOption);
							break;
						case 1:
							m_currentPostProcessingOption = SettingsManager.PostProcessingLevel.LEVEL_Low;
							SettingsManager.SetPostProcessingLevel(m_currentPostProcessingOption);
							break;
						case 2:
							m_currentPostProcessingOption = SettingsManager.PostProcessingLevel.LEVEL_High;
							SettingsManager.SetPostProcessingLevel(m_currentPostProcessingOption);
							break;
					}
					PlaySoundAcceptSelection();
				}
			}
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Four buttons, 0x to 8x, each 0.1 of the width wide starting at 0.1. The white test compares
	/// GetAntiAliasing() with the sample count, not the button index.
	/// </summary>
	private void DrawAliasing(Rect a_rect)
	{
		GUI.BeginGroup(new Rect(0.0f, 0.63f * a_rect.height, 0.4f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(34);
		m_textStyle.alignment = TextAnchor.MiddleRight;

		if (m_currentSelection == SettingsSelection.SELECTION_Aliasing)
			m_textStyle.normal.textColor = Color.green;
		else
			m_textStyle.normal.textColor = Color.white;

		GUI.Label(new Rect(0.0f, 0.0f, 0.4f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("抗锯齿等级"), "Aliasing"), m_textStyle);
		GUI.EndGroup();
		GUI.BeginGroup(new Rect(0.4f * a_rect.width, 0.63f * a_rect.height, 0.6f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(30);
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		for (int i = 0; i < 4; ++i)
		{
			m_textStyle.normal.textColor = Color.grey;
			string lm_tempString = string.Empty;
			switch (i)
			{
				case 0:
					lm_tempString = "0x";
					if (m_currentAliasingOption == AliasingOption.ALIASING_0x && m_currentSelection == SettingsSelection.SELECTION_Aliasing)
						m_textStyle.normal.textColor = Color.green;
					else if (SettingsManager.GetAntiAliasing() == 0)
						m_textStyle.normal.textColor = Color.white;
					break;
				case 1:
					lm_tempString = "2x";
					if (m_currentAliasingOption == AliasingOption.ALIASING_2x && m_currentSelection == SettingsSelection.SELECTION_Aliasing)
						m_textStyle.normal.textColor = Color.green;
					else if (SettingsManager.GetAntiAliasing() == 2)
						m_textStyle.normal.textColor = Color.white;
					break;
				case 2:
					lm_tempString = "4x";
					if (m_currentAliasingOption == AliasingOption.ALIASING_4x && m_currentSelection == SettingsSelection.SELECTION_Aliasing)
						m_textStyle.normal.textColor = Color.green;
					else if (SettingsManager.GetAntiAliasing() == 4)
						m_textStyle.normal.textColor = Color.white;
					break;
				case 3:
					lm_tempString = "8x";
					if (m_currentAliasingOption == AliasingOption.ALIASING_8x && m_currentSelection == SettingsSelection.SELECTION_Aliasing)
						m_textStyle.normal.textColor = Color.green;
					else if (SettingsManager.GetAntiAliasing() == 8)
						m_textStyle.normal.textColor = Color.white;
					break;
			}

			// Button i maps to sample counts 0, 2, 4 and 8, the same mapping UpdateAliasing uses
			// on Accept.
			if (GUI.Button(new Rect(0.1f * a_rect.width + 0.1f * a_rect.width * i, 0.0f, 0.1f * a_rect.width, 0.08f * a_rect.height), new GUIContent(lm_tempString, "Aliasing_" + i.ToString()), m_textStyle))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
				{
					m_acceptingInput = false;
					m_currentSelection = SettingsSelection.SELECTION_Aliasing;
					switch (i)
					{
						case 0:
							m_currentAliasingOption = AliasingOption.ALIASING_0x;
							SettingsManager.SetAntiAliasing(0);
							break;
						case 1:
							m_currentAliasingOption = AliasingOption.ALIASING_2x;
							SettingsManager.SetAntiAliasing(2);
							break;
						case 2:
							m_currentAliasingOption = AliasingOption.ALIASING_4x;
							SettingsManager.SetAntiAliasing(4);
							break;
						case 3:
							m_currentAliasingOption = AliasingOption.ALIASING_8x;
							SettingsManager.SetAntiAliasing(8);
							break;
					}
					PlaySoundAcceptSelection();
				}
			}
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Two buttons, Off then On, each 0.2 of the width wide starting at 0.1. White follows
	/// GetVSyncEnabled() and green the pending choice on the selected row.
	/// </summary>
	private void DrawVSync(Rect a_rect)
	{
		GUI.BeginGroup(new Rect(0.0f, 0.71f * a_rect.height, 0.4f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(34);
		m_textStyle.alignment = TextAnchor.MiddleRight;

		if (m_currentSelection == SettingsSelection.SELECTION_VSync)
			m_textStyle.normal.textColor = Color.green;
		else
			m_textStyle.normal.textColor = Color.white;

		GUI.Label(new Rect(0.0f, 0.0f, 0.4f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("开启垂直同步"), "VSync"), m_textStyle);
		GUI.EndGroup();
		GUI.BeginGroup(new Rect(0.4f * a_rect.width, 0.71f * a_rect.height, 0.6f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(30);
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		for (int i = 0; i < 2; ++i)
		{
			m_textStyle.normal.textColor = Color.grey;
			string lm_tempString = string.Empty;
			switch (i)
			{
				case 0:
					lm_tempString = Localize.String("Off");
					if (m_currentVSyncOption == VSyncOption.VSYNC_Off && m_currentSelection == SettingsSelection.SELECTION_VSync)
						m_textStyle.normal.textColor = Color.green;
					else if (!SettingsManager.GetVSyncEnabled())
						m_textStyle.normal.textColor = Color.white;
					break;
				case 1:
					lm_tempString = Localize.String("On");
					if (m_currentVSyncOption == VSyncOption.VSYNC_On && m_currentSelection == SettingsSelection.SELECTION_VSync)
						m_textStyle.normal.textColor = Color.green;
					else if (SettingsManager.GetVSyncEnabled())
						m_textStyle.normal.textColor = Color.white;
					break;
			}

			if (GUI.Button(new Rect(0.1f * a_rect.width + 0.2f * a_rect.width * i, 0.0f, 0.2f * a_rect.width, 0.08f * a_rect.height), new GUIContent(lm_tempString, "VSync_" + i.ToString()), m_textStyle))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
				{
					m_acceptingInput = false;
					m_currentSelection = SettingsSelection.SELECTION_VSync;
					switch (i)
					{
						case 0:
							m_currentVSyncOption = VSyncOption.VSYNC_Off;
							SettingsManager.SetVSyncEnabled(false);
							break;
						case 1:
							m_currentVSyncOption = VSyncOption.VSYNC_On;
							SettingsManager.SetVSyncEnabled(true);
							break;
					}
					PlaySoundAcceptSelection();
				}
			}
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Draws the toggle.
	/// </summary>
	/// <param name="a_rect">A_rect.</param>
	private void DrawToggle(Rect a_rect)
	{
		// Same two-button layout as VSync. White follows GetAutoToggleMinimap(), and a click
		// applies through SetAutoToggleMinimap at once.
		GUI.BeginGroup(new Rect(0.0f, 0.79f * a_rect.height, 0.4f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(34);
		m_textStyle.alignment = TextAnchor.MiddleRight;

		if (m_currentSelection == SettingsSelection.SELECTION_AutoToggle)
			m_textStyle.normal.textColor = Color.green;
		else
			m_textStyle.normal.textColor = Color.white;

		GUI.Label(new Rect(0.0f, 0.0f, 0.4f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("自动切换小地图"), "Toggle"), m_textStyle);
		GUI.EndGroup();
		GUI.BeginGroup(new Rect(0.4f * a_rect.width, 0.79f * a_rect.height, 0.6f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(30);
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		for (int i = 0; i < 2; ++i)
		{
			m_textStyle.normal.textColor = Color.grey;
			string lm_tempString = string.Empty;
			switch (i)
			{
				case 0:
					lm_tempString = Localize.String("Off");
					if (m_currentToggleOption == AutoToggleOption.TOGGLE_Off && m_currentSelection == SettingsSelection.SELECTION_AutoToggle)
						m_textStyle.normal.textColor = Color.green;
					else if (!SettingsManager.GetAutoToggleMinimap())
						m_textStyle.normal.textColor = Color.white;
					break;
				case 1:
					lm_tempString = Localize.String("On");
					if (m_currentToggleOption == AutoToggleOption.TOGGLE_On && m_currentSelection == SettingsSelection.SELECTION_AutoToggle)
						m_textStyle.normal.textColor = Color.green;
					else if (SettingsManager.GetAutoToggleMinimap())
						m_textStyle.normal.textColor = Color.white;
					break;
			}

			if (GUI.Button(new Rect(0.1f * a_rect.width + 0.2f * a_rect.width * i, 0.0f, 0.2f * a_rect.width, 0.08f * a_rect.height), new GUIContent(lm_tempString, "Toggle_" + i.ToString()), m_textStyle))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
				{
					m_acceptingInput = false;
					m_currentSelection = SettingsSelection.SELECTION_AutoToggle;
					switch (i)
					{
						case 0:
							m_currentToggleOption = AutoToggleOption.TOGGLE_Off;
							SettingsManager.SetAutoToggleMinimap(false);
							break;
						case 1:
							m_currentToggleOption = AutoToggleOption.TOGGLE_On;
							SettingsManager.SetAutoToggleMinimap(true);
							break;
					}
					PlaySoundAcceptSelection();
				}
			}
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Draws the aiming.
	/// </summary>
	/// <param name="a_rect">A_rect.</param>
	private void DrawAiming(Rect a_rect)
	{
		// Only a keyboard player or no player can use this row. For any other device the label and
		// both buttons stay grey and clicks are ignored.
		GUI.BeginGroup(new Rect(0.0f, 0.87f * a_rect.height, 0.4f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(34);
		m_textStyle.alignment = TextAnchor.MiddleRight;

		if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
		{
			if (m_currentSelection == SettingsSelection.SELECTION_EightWay)
				m_textStyle.normal.textColor = Color.green;
			else
				m_textStyle.normal.textColor = Color.white;
		}
		else
			m_textStyle.normal.textColor = Color.grey;

		GUI.Label(new Rect(0.0f, 0.0f, 0.4f * a_rect.width, 0.08f * a_rect.height), new GUIContent(Localize.String("键盘瞄准"), "Aiming"), m_textStyle);
		GUI.EndGroup();
		GUI.BeginGroup(new Rect(0.4f * a_rect.width, 0.87f * a_rect.height, 0.6f * a_rect.width, 0.08f * a_rect.height));

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(30);
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		for (int i = 0; i < 2; ++i)
		{
			m_textStyle.normal.textColor = Color.grey;
			string lm_tempString = string.Empty;
			switch (i)
			{
				case 0:
					lm_tempString = Localize.String("Eight-Way");
					// Green or white is given only for a keyboard player or no player; otherwise
					// the button keeps the grey set at the top of the loop.
					if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
					{
						if (m_currentAimingOption == EightWayAiming.EIGHTWAY_On && m_currentSelection == SettingsSelection.SELECTION_EightWay)
							m_textStyle.normal.textColor = Color.green;					
						else if (SettingsManager.GetEightWayAiming())
							m_textStyle.normal.textColor = Color.white;
					}
					break;
				case 1:
					lm_tempString = Localize.String("Mouse");
					if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
					{
						if (m_currentAimingOption == EightWayAiming.EIGHTWAY_Off && m_currentSelection == SettingsSelection.SELECTION_EightWay)
							m_textStyle.normal.textColor = Color.green;					
						else if (!SettingsManager.GetEightWayAiming())
							m_textStyle.normal.textColor = Color.white;
					}
					break;
			}

			// A click applies the choice at once; button 0 turns eight-way aiming on and button 1
			// turns it off.
			if (GUI.Button(new Rect(0.1f * a_rect.width + 0.2f * a_rect.width * i, 0.0f, 0.2f * a_rect.width, 0.08f * a_rect.height), new GUIContent(lm_tempString, "Aiming_" + i.ToString()), m_textStyle))
			{
				if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard || m_player == null)
				{
					m_acceptingInput = false;
					m_currentSelection = SettingsSelection.SELECTION_EightWay;
					switch (i)
					{
						case 0:
							m_currentAimingOption = EightWayAiming.EIGHTWAY_On;
							SettingsManager.SetEightWayAiming(true);
							break;
						case 1:
							m_currentAimingOption = EightWayAiming.EIGHTWAY_Off;
							SettingsManager.SetEightWayAiming(false);
							break;
					}
					PlaySoundAcceptSelection();
				}
			}
		}
        
        
		GUI.EndGroup();
        

	}
    
	/// <summary>
	/// Plays the clip open SFX.
	/// </summary>
	private void PlayClipOpenSFX()
	{
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuOpen);
	}
	
	/// <summary>
	/// Plays the sound accept selection.
	/// </summary>
	private void PlaySoundAcceptSelection()
	{
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuConfirm);
	}
	
	/// <summary>
	/// Plays the sound cancel selection.
	/// </summary>
	private void PlaySoundCancelSelection()
	{
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuCancel);
	}
	
	/// <summary>
	/// Plays the sound changed selection.
	/// </summary>
	private void PlaySoundChangedSelection()
	{
		// The tick plays for row moves, pending value changes and volume changes; the confirm
		// sound marks a choice being applied.
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuTick);
	}

    /// <summary>
    /// The order matches the rows on screen and drives the navigation arithmetic. UpdateHUD treats
    /// the last value as the row only keyboard users can reach and the second to last as the point
    /// where other devices wrap, so EightWay must stay last.
    /// </summary>
    private enum SettingsSelection
	{
		SELECTION_Music,
		SELECTION_SFX,
		SELECTION_Fullscreen,
		SELECTION_Resolution,
		SELECTION_PostProcessingLevel,
		SELECTION_Aliasing,
		SELECTION_VSync,
		SELECTION_AutoToggle,
		SELECTION_EightWay
	}
    
    /// <summary>
    /// Names are rebuilt from tooltips with Enum.Parse("FULLSCREEN_" + suffix), so they must keep
    /// the FULLSCREEN_On and FULLSCREEN_Off form.
    /// </summary>
    private enum FullscreenOption
    {
        FULLSCREEN_On,
        FULLSCREEN_Off
    }
    
    /// <summary>
    /// Values are steps, not sample counts. UpdateAliasing and DrawAliasing map them to 0, 2, 4 and
    /// 8, and the plus or minus one in UpdateAliasing needs them consecutive.
    /// </summary>
    private enum AliasingOption
    {
        ALIASING_0x = 0,
        ALIASING_2x = 1,
        ALIASING_4x = 2,
        ALIASING_8x = 3
    }
    
    /// <summary>
    /// On is 0 here, while the Off button has index 0, so the code maps between them by comparison
    /// and never by casting.
    /// </summary>
    private enum VSyncOption
    {
        VSYNC_On = 0,
        VSYNC_Off = 1
    }

	/// <summary>
	/// Auto toggle option.
	/// </summary>
	private enum AutoToggleOption
	{
		TOGGLE_On,
		TOGGLE_Off
	}

	/// <summary>
	/// Eight way aiming.
	/// </summary>
	private enum EightWayAiming
	{
		/// <summary>
		/// EIGHTWAY_On is the Eight-Way button and EIGHTWAY_Off is the Mouse button, in that order
		/// on screen.
		/// </summary>
		EIGHTWAY_On,
		EIGHTWAY_Off
	}
}
