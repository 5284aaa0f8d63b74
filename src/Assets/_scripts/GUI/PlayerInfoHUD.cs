/*
 * Shows a full-screen information panel for one player: portrait and name, seven combat stats, the
 * equipped weapon, spell and breath, three columns of three aspect slots, a 3×5 grid of consumed
 * spirits, and a description box for the highlighted slot. ActivateHUD binds the player and resets
 * the highlight. UpdateHUD moves the highlight with directional input behind a short debounce, and
 * on cancel closes the panel through the GUIManager. DrawHUD must run inside Unity's OnGUI; it
 * lays everything out in proportion to the screen and lets the mouse move the highlight through
 * label tooltips. Initialize has to come first, because it stores the manager and creates the
 * styles that the draw code changes.
 */
using UnityEngine;
using System;
using System.Linq;

public class PlayerInfoHUD : MonoBehaviour
{
	#region Private Enum

	/// <summary>
	/// The five navigable regions of the panel. Paired with m_currentGroupNumber, each one names a
	/// slot: Equipment uses 0–2, Spirit uses 0–14, and each aspect column uses 0–2. The text after
	/// "GROUP_" must match the prefix of the tooltips the draw code attaches, because DrawHUD
	/// parses those tooltips back into this enum.
	/// </summary>
	private enum SelectionGroup
	{
		GROUP_Equipment,
		GROUP_Spirit,
		GROUP_AspectWeapon,
		GROUP_AspectPlayer,
		GROUP_AspectSpell
	}

	#endregion
	
	#region Public Textures
	
	/// <summary>
	/// Stat and slot artwork assigned in the inspector. The six stat textures appear twice, in the
	/// stat column and in the description header icons. m_selectedTexture is the highlight frame
	/// drawn over the current slot.
	/// </summary>
	public Texture2D m_backgroundTexture;
	public Texture2D m_borderTexture;
	public Texture2D m_borderSmallTexture;
	public Texture2D m_selectedTexture;
	public Texture2D m_spiritBackgroundTexture;
	public Texture2D m_aspectBackgroundTexture;
	public Texture2D m_emptyBreathTexture;
	public Texture2D m_maxManaTexture;
	public Texture2D m_meleeDamageTexture;
	public Texture2D m_spellDamageTexture;
	public Texture2D m_meleeStaggerTexture;
	public Texture2D m_spellStaggerTexture;
	public Texture2D m_meleeSpeedTexture;
	public Texture2D m_spellCostTexture;
	
	#endregion
	
	#region Public GUIStyles

	/// <summary>
	/// A single text style shared by every draw routine. Each routine overwrites the size, colour,
	/// alignment and sometimes the font style before drawing, and anything it does not set is
	/// carried over from the previous label.
	/// </summary>
	public GUIStyle m_textStyle;
	
	#endregion
	
	#region Private GUIStyles

	/// <summary>
	/// Created in Initialize and reused for every label. Only normal.background is swapped per
	/// draw, so each label must set it immediately before it is drawn.
	/// </summary>
	private GUIStyle	m_backgroundStyle;
	private GUIStyle	m_iconStyle;
	
	#endregion
	
	#region Private Fields
	
	private GUIManager	m_guiManager;
	private Player		m_player;
	/// <summary>
	/// Recomputed from the group height at the start of every DrawHUD and read by the Draw*
	/// helpers. The helpers therefore depend on DrawHUD having set these values first.
	/// </summary>
	private float		m_smallIconSize;
	private float		m_iconSize;
	private float		m_selectorSize;
	/// <summary>
	/// Debounce state. After any accepted press, input stays off until m_inputTimer has accumulated
	/// ACCEPT_INPUT_DELAY seconds, so one held direction moves the highlight roughly five times a
	/// second instead of every frame.
	/// </summary>
	private bool		m_acceptingInput;
	private float		m_inputTimer;
	/// <summary>
	/// The highlighted slot. It is written by the keyboard/controller path in UpdateHUD and by the
	/// mouse-tooltip path in DrawHUD, and read by the draw routines to place the selector frame and
	/// choose the description.
	/// </summary>
	private SelectionGroup	m_currentGroup;
	private int				m_currentGroupNumber;
	/// <summary>
	/// Besides timing the debounce, this 0.2 value also sizes the portrait and the description
	/// header rows, so changing it changes the layout too.
	/// </summary>
	private const float	ACCEPT_INPUT_DELAY = 0.2f;

	/// <summary>
	/// The spirit grid has 15 cells in 5 rows of 3. In UpdateHUD, TOTAL_ASPECT_SELECTIONS (3) also
	/// serves as that grid's column count, which matches the i % 3 layout in DrawSpirits.
	/// </summary>
	private const int TOTAL_EQUIPMENT_SELECTIONS = 3;
	private const int TOTAL_SPIRIT_SELECTIONS = 15;
	private const int TOTAL_ASPECT_SELECTIONS = 3;
	
	#endregion
	
	#region Public Methods/Functions
	
	/// <summary>
	/// Stores the owning manager and creates the two private styles. No player is bound until
	/// ActivateHUD runs, and UpdateHUD and DrawHUD dereference m_player.
	/// </summary>
	public void Initialize( GUIManager a_manager )
	{
		m_guiManager = a_manager;
		m_player = null;
		
		m_backgroundStyle = new GUIStyle();
		m_iconStyle = new GUIStyle();
	}
	
	/// <summary>
	/// Binds the player whose stats are shown, plays the open sound, and resets the highlight to
	/// the first equipment slot. Input starts disabled, so nothing is read for the first
	/// ACCEPT_INPUT_DELAY seconds after opening.
	/// </summary>
	public void ActivateHUD( Player a_player )
	{
		m_player = a_player;
		
		PlayClipOpenSFX();
		m_acceptingInput = false;
		m_inputTimer = 0.0f;
		m_currentGroup = SelectionGroup.GROUP_Equipment;
		m_currentGroupNumber = 0;
	}
	
	/// <summary>
	/// Asks the manager to close the panel for this player, then clears the reference, so a later
	/// UpdateHUD or DrawHUD needs a fresh ActivateHUD.
	/// </summary>
	private void DeactivateHUD()
	{
		m_guiManager.DeactivatePlayerInfoHUD( m_player );
		m_player = null;
	}
	
	/// <summary>
	/// Handles one frame of navigation. Up and down move within a group, left and right move
	/// between groups or columns, and cancel closes the panel. Any accepted press turns input off
	/// and restarts the debounce.
	/// </summary>
	public void UpdateHUD()
	{
		if ( !m_acceptingInput )
		{
			// Unscaled time keeps the debounce running even when Time.timeScale is zero, for
			// example while the game is paused behind the panel.
			m_inputTimer += Time.unscaledDeltaTime;
			if ( m_inputTimer >= ACCEPT_INPUT_DELAY )
			{
				m_inputTimer = 0.0f;
				m_acceptingInput = true;
			}
		}
		else
		{
			// Equipment is a vertical list of three that wraps: up from 0 goes to 2, and down from
			// 2 goes to 0.
			if ( m_currentGroup == SelectionGroup.GROUP_Equipment )
			{
				if ( InputManager.PressingUpRaw( m_player.ControllerType ) )
				{
					m_acceptingInput = false;
					if ( m_currentGroupNumber == 0 )
					{
						m_currentGroupNumber = TOTAL_EQUIPMENT_SELECTIONS - 1;
					}
					else
					{
						m_currentGroupNumber--;
					}
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingDownRaw( m_player.ControllerType ) )
				{
					m_acceptingInput = false;
					if ( m_currentGroupNumber == TOTAL_EQUIPMENT_SELECTIONS - 1 )
					{
						m_currentGroupNumber = 0;
					}
					else
					{
						m_currentGroupNumber++;
					}
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingRightRaw( m_player.ControllerType ) )
				{
					// Right from equipment enters the spirit grid at cell 0, the top-left cell.
					m_acceptingInput = false;
					m_currentGroupNumber = 0;
					m_currentGroup = SelectionGroup.GROUP_Spirit;
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingLeftRaw( m_player.ControllerType ) )
				{
					// Left from equipment wraps around to the last aspect column at its top slot.
					m_acceptingInput = false;
					m_currentGroupNumber = 0;
					m_currentGroup = SelectionGroup.GROUP_AspectSpell;
					PlaySoundChangeSelection();
				}
			}
			else if ( m_currentGroup == SelectionGroup.GROUP_Spirit )
			{
				// Moving up in the spirit grid subtracts one row (3 cells). The top row wraps to
				// the bottom row of the same column by adding 12; for example, cell 1 becomes cell
				// 13.
				if ( InputManager.PressingUpRaw( m_player.ControllerType ) )
				{
					m_acceptingInput = false;
					if ( m_currentGroupNumber < 3 )
					{
						m_currentGroupNumber += 4 * TOTAL_ASPECT_SELECTIONS;
					}
					else
					{
						m_currentGroupNumber -= 3;
					}
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingDownRaw( m_player.ControllerType ) )
				{
					// Moving down adds a row. Cells 12–14 wrap to the top row by subtracting 12;
					// for example, cell 14 becomes cell 2.
					m_acceptingInput = false;
					if ( m_currentGroupNumber >= 4 * TOTAL_ASPECT_SELECTIONS )
					{
						m_currentGroupNumber -= 4 * TOTAL_ASPECT_SELECTIONS;
					}
					else
					{
						m_currentGroupNumber += 3;
					}
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingRightRaw( m_player.ControllerType ) )
				{
					// Column index is number % 3. From the right column (2, 5, 8, 11, 14) the
					// highlight leaves the grid for the top weapon-aspect slot; otherwise it moves
					// one cell right.
					m_acceptingInput = false;
					if ( m_currentGroupNumber % TOTAL_ASPECT_SELECTIONS == TOTAL_ASPECT_SELECTIONS - 1 )
					{
						m_currentGroupNumber = 0;
						m_currentGroup = SelectionGroup.GROUP_AspectWeapon;
					}
					else
					{
						m_currentGroupNumber++;
					}
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingLeftRaw( m_player.ControllerType ) )
				{
					// From the left column (0, 3, 6, 9, 12) the highlight leaves for the first
					// equipment slot; otherwise it moves one cell left.
					m_acceptingInput = false;
					if ( m_currentGroupNumber % TOTAL_ASPECT_SELECTIONS == 0 )
					{
						m_currentGroupNumber = 0;
						m_currentGroup = SelectionGroup.GROUP_Equipment;
					}
					else
					{
						m_currentGroupNumber--;
					}
					PlaySoundChangeSelection();
				}
			}
			else if ( m_currentGroup == SelectionGroup.GROUP_AspectWeapon )
			{
				// The three aspect columns each wrap vertically over 0–2. Moving right or left
				// between aspect columns keeps m_currentGroupNumber, so the row is preserved.
				if ( InputManager.PressingUpRaw( m_player.ControllerType ) )
				{
					m_acceptingInput = false;
					if ( m_currentGroupNumber == 0 )
					{
						m_currentGroupNumber = TOTAL_ASPECT_SELECTIONS - 1;
					}
					else
					{
						m_currentGroupNumber--;
					}
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingDownRaw( m_player.ControllerType ) )
				{
					m_acceptingInput = false;
					if ( m_currentGroupNumber == TOTAL_ASPECT_SELECTIONS - 1 )
					{
						m_currentGroupNumber = 0;
					}
					else
					{
						m_currentGroupNumber++;
					}
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingRightRaw( m_player.ControllerType ) )
				{
					m_acceptingInput = false;
					m_currentGroup = SelectionGroup.GROUP_AspectPlayer;
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingLeftRaw( m_player.ControllerType ) )
				{
					// Leaving the weapon column to the left lands on spirit cell 2, the top-right
					// cell of the grid, whatever row was highlighted.
					m_acceptingInput = false;
					m_currentGroupNumber = TOTAL_ASPECT_SELECTIONS - 1;
					m_currentGroup = SelectionGroup.GROUP_Spirit;
					PlaySoundChangeSelection();
				}
			}
			else if ( m_currentGroup == SelectionGroup.GROUP_AspectPlayer )
			{
				if ( InputManager.PressingUpRaw( m_player.ControllerType ) )
				{
					m_acceptingInput = false;
					if ( m_currentGroupNumber == 0 )
					{
						m_currentGroupNumber = TOTAL_ASPECT_SELECTIONS - 1;
					}
					else
					{
						m_currentGroupNumber--;
					}
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingDownRaw( m_player.ControllerType ) )
				{
					m_acceptingInput = false;
					if ( m_currentGroupNumber == TOTAL_ASPECT_SELECTIONS - 1 )
					{
						m_currentGroupNumber = 0;
					}
					else
					{
						m_currentGroupNumber++;
					}
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingRightRaw( m_player.ControllerType ) )
				{
					m_acceptingInput = false;
					m_currentGroup = SelectionGroup.GROUP_AspectSpell;
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingLeftRaw( m_player.ControllerType ) )
				{
					m_acceptingInput = false;
					m_currentGroup = SelectionGroup.GROUP_AspectWeapon;
					PlaySoundChangeSelection();
				}
			}
			else if ( m_currentGroup == SelectionGroup.GROUP_AspectSpell )
			{
				if ( InputManager.PressingUpRaw( m_player.ControllerType ) )
				{
					m_acceptingInput = false;
					if ( m_currentGroupNumber == 0 )
					{
						m_currentGroupNumber = TOTAL_ASPECT_SELECTIONS - 1;
					}
					else
					{
						m_currentGroupNumber--;
					}
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingDownRaw( m_player.ControllerType ) )
				{
					m_acceptingInput = false;
					if ( m_currentGroupNumber == TOTAL_ASPECT_SELECTIONS - 1 )
					{
						m_currentGroupNumber = 0;
					}
					else
					{
						m_currentGroupNumber++;
					}
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingRightRaw( m_player.ControllerType ) )
				{
					// Right from the spell column wraps around to the first equipment slot, which
					// closes the horizontal loop Equipment → Spirit → Weapon → Player → Spell.
					m_acceptingInput = false;
					m_currentGroupNumber = 0;
					m_currentGroup = SelectionGroup.GROUP_Equipment;
					PlaySoundChangeSelection();
				}
				else if ( InputManager.PressingLeftRaw( m_player.ControllerType ) )
				{
					m_acceptingInput = false;
					m_currentGroup = SelectionGroup.GROUP_AspectPlayer;
					PlaySoundChangeSelection();
				}
			}

			// Cancel is checked after navigation, so a direction and cancel pressed in the same
			// frame both take effect before the panel closes.
			if ( InputManager.PressingCancel( m_player.ControllerType ) )
			{
				m_acceptingInput = false;
				DeactivateHUD();
				PlaySoundCancel();
			}
		}
	}
	
	/// <summary>
	/// Draws the whole panel. The background covers the central 80% of the screen, and a content
	/// group is inset inside it by 2.5% of the background height. All slot sizes are fractions of
	/// that group's height.
	/// </summary>
	public void DrawHUD()
	{
		m_backgroundStyle.normal.background = m_guiManager.m_backgroundLarge;
		
		// Example at 1920×1080: the background is 1536×864 at (192,108), and the content group is
		// inset by 21.6 px, giving 1492.8×820.8.
		Rect backgroundRect = new Rect( 0.1f * Screen.width,
										0.1f * Screen.height,
										0.8f * Screen.width,
										0.8f * Screen.height );
		GUI.Label( backgroundRect, string.Empty, m_backgroundStyle );
		
		Rect groupRect = new Rect( backgroundRect.xMin + 0.025f * backgroundRect.height,
								  	backgroundRect.yMin + 0.025f * backgroundRect.height,
								  	backgroundRect.width - 0.05f * backgroundRect.height,
								  	0.95f * backgroundRect.height );
		// Inside BeginGroup, coordinates are relative to the group's top-left corner, so the
		// helpers use a_rect only for its width and height, never its x or y.
		GUI.BeginGroup( groupRect );
		
		// At a group height of 820.8 these come to about 45.1, 73.9 and 82.1 px. The selector is
		// 0.01×height larger than an icon, which leaves a 0.005×height border on each side.
		m_smallIconSize = 0.055f * groupRect.height;
		m_iconSize = 0.09f * groupRect.height;
		m_selectorSize = 0.1f * groupRect.height;
		
		// Order matters. DrawPlayerName resets m_textStyle to FontStyle.Normal, which the stats
		// and equipment labels rely on after the description box may have left it italic on the
		// previous frame. Later labels also draw on top of earlier ones.
		DrawPlayerName( groupRect );
		DrawPlayerStats( groupRect );
		DrawEquipment( groupRect );
		DrawAspects( groupRect );
		DrawSpirits( groupRect );
		DrawDescription( groupRect );

		GUI.EndGroup();

		// Manage highlighting tooltip imitating controller methods
		if ( m_player != null
		     && m_player.ControllerType == InputType.INPUT_Keyboard
		     && GUI.tooltip.Length > 0 )
		{
			// Each slot label carries a tooltip such as "Spirit_7". Unity reports the tooltip of
			// the control under the mouse, so "Spirit_7" becomes GROUP_Spirit and 7. A tooltip
			// without '_' or with an unknown prefix would make the indexing or Enum.Parse throw.
			// This path runs only for keyboard players.
			SelectionGroup currentGroup = (SelectionGroup)( Enum.Parse( typeof( SelectionGroup ), "GROUP_" + GUI.tooltip.Split( '_' )[0] ) );
			int currentGroupNumber = Convert.ToInt32( GUI.tooltip.Split( '_' )[1] );
			
			// The tick sounds only when hovering reaches a different slot, not on every frame the
			// mouse stays over the same one.
			if ( m_currentGroupNumber != currentGroupNumber
			     || m_currentGroup != currentGroup )
			{
				// Moved to another icon
				PlaySoundChangeSelection();
			}
			
			// Copies the hovered slot into the shared highlight, so mouse and keys move the same
			// selection. The frame was already drawn this pass, so the change appears on the next
			// OnGUI.
			switch ( currentGroup )
			{
			case SelectionGroup.GROUP_Equipment:
				m_currentGroup = SelectionGroup.GROUP_Equipment;
				m_currentGroupNumber = currentGroupNumber;
				break;
			case SelectionGroup.GROUP_Spirit:
				m_currentGroup = SelectionGroup.GROUP_Spirit;
				m_currentGroupNumber = currentGroupNumber;
				break;
			case SelectionGroup.GROUP_AspectWeapon:
				m_currentGroup = SelectionGroup.GROUP_AspectWeapon;
				m_currentGroupNumber = currentGroupNumber;
				break;
			case SelectionGroup.GROUP_AspectPlayer:
				m_currentGroup = SelectionGroup.GROUP_AspectPlayer;
				m_currentGroupNumber = currentGroupNumber;
				break;
			case SelectionGroup.GROUP_AspectSpell:
				m_currentGroup = SelectionGroup.GROUP_AspectSpell;
				m_currentGroupNumber = currentGroupNumber;
				break;
			default:
				break;
			}
		}
	}
	
	#endregion
	
	#region Private Methods/Functions
	
	/// <summary>
	/// Draws the top-left header: a square portrait, a nameplate strip to its right, and the
	/// character name centred over the strip in the player's secondary colour.
	/// </summary>
	private void DrawPlayerName( Rect a_rect )
	{
		// The portrait side is 0.2 of the content height, about 164 px at 1080p, taken from
		// ACCEPT_INPUT_DELAY.
		float portraitSize = ACCEPT_INPUT_DELAY * a_rect.height;
		
		m_iconStyle.normal.background = m_guiManager.m_nameplate;
		GUI.Label( new Rect( 0.01f * a_rect.height + portraitSize,
							 0.01f * a_rect.height,
							 0.375f * a_rect.width - portraitSize - -0.01f * a_rect.height,
							 portraitSize ), string.Empty, m_iconStyle );
		// The portrait is drawn after the nameplate, so the two sit side by side with the
		// nameplate starting at portraitSize plus the margin.
		m_iconStyle.normal.background = m_player.CharacterPortrait;
		GUI.Label( new Rect( 0.01f * a_rect.height,
							 0.01f * a_rect.height,
							 portraitSize,
							 portraitSize ), string.Empty, m_iconStyle );
		
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 40 );
		m_textStyle.normal.textColor = m_player.SecondaryColor;
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		m_textStyle.fontStyle = FontStyle.Normal;
		GUI.Label( new Rect( 0.02f * a_rect.height + portraitSize,
							 0.01f * a_rect.height,
							 0.375f * a_rect.width - portraitSize - 0.02f * a_rect.height,
							 portraitSize ), m_player.CharacterName, m_textStyle );
	}
	
	/// <summary>
	/// Draws seven stat rows starting at 25% of the height, each m_smallIconSize tall, in three
	/// columns: icon, right-aligned value, and localized label. Row k sits at 0.25×height +
	/// k×m_smallIconSize; the order is melee damage, melee stagger, melee speed, max mana, spell
	/// cost, spell damage, spell stagger.
	/// </summary>
	private void DrawPlayerStats( Rect a_rect )
	{
		m_textStyle.normal.textColor = Color.white;
		
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 30 );
		m_textStyle.alignment = TextAnchor.MiddleRight;
		
		m_iconStyle.normal.background = m_meleeDamageTexture;
		// Each icon's row offset must match its value and label rows below; adding or reordering a
		// stat means changing all three rows together.
		GUI.Label( new Rect( 0.02f * a_rect.height,
							 0.25f * a_rect.height,
							 m_smallIconSize,
							 m_smallIconSize ), string.Empty, m_iconStyle );
		m_iconStyle.normal.background = m_meleeStaggerTexture;
		GUI.Label( new Rect( 0.02f * a_rect.height,
							 0.25f * a_rect.height + m_smallIconSize,
							 m_smallIconSize,
							 m_smallIconSize ), string.Empty, m_iconStyle );
		m_iconStyle.normal.background = m_meleeSpeedTexture;
		GUI.Label( new Rect( 0.02f * a_rect.height,
							 0.25f * a_rect.height + 2.0f * m_smallIconSize,
							 m_smallIconSize,
							 m_smallIconSize ), string.Empty, m_iconStyle );
		m_iconStyle.normal.background = m_maxManaTexture;
		GUI.Label( new Rect( 0.02f * a_rect.height,
							 0.25f * a_rect.height + 3.0f * m_smallIconSize,
							 m_smallIconSize,
							 m_smallIconSize ), string.Empty, m_iconStyle );
		m_iconStyle.normal.background = m_spellCostTexture;
		GUI.Label( new Rect( 0.02f * a_rect.height,
							 0.25f * a_rect.height + 4.0f * m_smallIconSize,
							 m_smallIconSize,
							 m_smallIconSize ), string.Empty, m_iconStyle );
		m_iconStyle.normal.background = m_spellDamageTexture;
		GUI.Label( new Rect( 0.02f * a_rect.height,
							 0.25f * a_rect.height + 5.0f * m_smallIconSize,
							 m_smallIconSize,
							 m_smallIconSize ), string.Empty, m_iconStyle );
		m_iconStyle.normal.background = m_spellStaggerTexture;
		GUI.Label( new Rect( 0.02f * a_rect.height,
							 0.25f * a_rect.height + 6.0f * m_smallIconSize,
							 m_smallIconSize,
							 m_smallIconSize ), string.Empty, m_iconStyle );
		
		// The values use the player's total figures and are right-aligned inside a 10%-wide
		// column, so they end flush against the labels that follow.
		GUI.Label( new Rect( 0.02f * a_rect.height + m_smallIconSize,
							 0.25f * a_rect.height,
							 0.1f * a_rect.width,
							 m_smallIconSize ), m_player.GetTotalMeleePower().ToString(), m_textStyle );
		
		GUI.Label( new Rect( 0.02f * a_rect.height + m_smallIconSize,
							 0.25f * a_rect.height + m_smallIconSize,
							 0.1f * a_rect.width,
							 m_smallIconSize ), m_player.GetTotalMeleeStagger().ToString(), m_textStyle );
		
		GUI.Label( new Rect( 0.02f * a_rect.height + m_smallIconSize,
							 0.25f * a_rect.height + 2.0f * m_smallIconSize,
							 0.1f * a_rect.width,
							 m_smallIconSize ), m_player.GetTotalBaseMeleeSpeed().ToString(), m_textStyle );
		
		GUI.Label( new Rect( 0.02f * a_rect.height + m_smallIconSize,
							 0.25f * a_rect.height + 3.0f * m_smallIconSize,
							 0.1f * a_rect.width,
							 m_smallIconSize ), m_player.GetTotalMaxMana().ToString(), m_textStyle );
		
		GUI.Label( new Rect( 0.02f * a_rect.height + m_smallIconSize,
							 0.25f * a_rect.height + 4.0f * m_smallIconSize,
							 0.1f * a_rect.width,
							 m_smallIconSize ), m_player.GetTotalSpellCost().ToString(), m_textStyle );
		
		GUI.Label( new Rect( 0.02f * a_rect.height + m_smallIconSize,
							 0.25f * a_rect.height + 5.0f * m_smallIconSize,
							 0.1f * a_rect.width,
							 m_smallIconSize ), m_player.GetTotalSpellPower().ToString(), m_textStyle );
		
		GUI.Label( new Rect( 0.02f * a_rect.height + m_smallIconSize,
							 0.25f * a_rect.height + 6.0f * m_smallIconSize,
							 0.1f * a_rect.width,
							 m_smallIconSize ), m_player.GetTotalSpellStagger().ToString(), m_textStyle );
		
		// The labels are localization keys resolved through Localize.String, in the same row order
		// as the icons and values above.
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 22 );
		m_textStyle.alignment = TextAnchor.MiddleLeft;
		
		GUI.Label( new Rect( 0.125f * a_rect.width + m_smallIconSize,
							 0.25f * a_rect.height,
							 0.25f * a_rect.width,
							 m_smallIconSize ), Localize.String( "近战伤害" ), m_textStyle );
		
		GUI.Label( new Rect( 0.125f * a_rect.width + m_smallIconSize,
							 0.25f * a_rect.height + m_smallIconSize,
							 0.25f * a_rect.width,
							 m_smallIconSize ), Localize.String( "近战动摇" ), m_textStyle );
		
		GUI.Label( new Rect( 0.125f * a_rect.width + m_smallIconSize,
							 0.25f * a_rect.height + 2.0f * m_smallIconSize,
							 0.25f * a_rect.width,
							 m_smallIconSize ), Localize.String( "近战速度" ), m_textStyle );
		
		GUI.Label( new Rect( 0.125f * a_rect.width + m_smallIconSize,
							 0.25f * a_rect.height + 3.0f * m_smallIconSize,
							 0.25f * a_rect.width,
							 m_smallIconSize ), Localize.String( "最大法力" ), m_textStyle );
		
		GUI.Label( new Rect( 0.125f * a_rect.width + m_smallIconSize,
							 0.25f * a_rect.height + 4.0f * m_smallIconSize,
							 0.25f * a_rect.width,
							 m_smallIconSize ), Localize.String( "法术耗费" ), m_textStyle );
		
		GUI.Label( new Rect( 0.125f * a_rect.width + m_smallIconSize,
							 0.25f * a_rect.height + 5.0f * m_smallIconSize,
							 0.25f * a_rect.width,
							 m_smallIconSize ), Localize.String( "法术伤害" ), m_textStyle );
		
		GUI.Label( new Rect( 0.125f * a_rect.width + m_smallIconSize,
							 0.25f * a_rect.height + 6.0f * m_smallIconSize,
							 0.25f * a_rect.width,
							 m_smallIconSize ), Localize.String( "法术动摇" ), m_textStyle );
	}
	
	/// <summary>
	/// Draws the three equipment rows (weapon, spell, breath) starting at 0.315×height + 4 icon
	/// heights, with the breath and spell rows pushed down by small extra gaps. Both each icon and
	/// its name label carry an Equipment_n tooltip, so hovering either selects the row.
	/// </summary>
	private void DrawEquipment( Rect a_rect )
	{
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 22 );
		m_textStyle.normal.textColor = Color.white;
		
		m_textStyle.alignment = TextAnchor.MiddleLeft;
		m_iconStyle.normal.background = m_player.EquippedMeleeWeapon.GetWeaponIcon();
		GUI.Label( new Rect( 0.02f * a_rect.height,
							 0.315f * a_rect.height + 4.0f * m_iconSize,
							 m_iconSize,
							 m_iconSize ), new GUIContent( string.Empty, "Equipment_0" ), m_iconStyle );
		
		
		// The frame starts 0.005×height up and left of the icon and is 0.01×height larger, so it
		// surrounds the icon evenly.
		if ( m_currentGroup == SelectionGroup.GROUP_Equipment && m_currentGroupNumber == 0 )
		{
			m_iconStyle.normal.background = m_selectedTexture;
			GUI.Label( new Rect( 0.015f * a_rect.height,
								 0.31f * a_rect.height + 4.0f * m_iconSize,
								 m_selectorSize,
								 m_selectorSize ), string.Empty, m_iconStyle );
		}
		
		GUI.Label( new Rect( 0.03f * a_rect.height + m_iconSize,
							 0.315f * a_rect.height + 4.0f * m_iconSize,
							 0.4f * a_rect.width - 0.04f * a_rect.height - m_iconSize,
							 m_iconSize ), new GUIContent( m_player.EquippedMeleeWeapon.GetWeaponName(), "Equipment_0" ), m_textStyle );

		// The spell row sits one icon height lower plus a 0.02×height gap; the breath row adds a
		// 0.04×height gap after two icon heights.
		m_iconStyle.normal.background = m_player.EquippedSpell.GetSpellIcon();
		GUI.Label( new Rect( 0.02f * a_rect.height,
							 0.315f * a_rect.height + 0.02f * a_rect.height + 5.0f * m_iconSize,
							 m_iconSize,
							 m_iconSize ), new GUIContent( string.Empty, "Equipment_1" ), m_iconStyle );
		
		if ( m_currentGroup == SelectionGroup.GROUP_Equipment && m_currentGroupNumber == 1 )
		{
			m_iconStyle.normal.background = m_selectedTexture;
			GUI.Label( new Rect( 0.015f * a_rect.height,
								 0.31f * a_rect.height + 0.02f * a_rect.height + 5.0f * m_iconSize,
								 m_selectorSize,
								 m_selectorSize ), string.Empty, m_iconStyle );
		}
		
		GUI.Label( new Rect( 0.03f * a_rect.height + m_iconSize,
							 0.315f * a_rect.height + 5.0f * m_iconSize + 0.025f * a_rect.height,
							 0.4f * a_rect.width - 0.04f * a_rect.height - m_iconSize,
							 m_iconSize ), new GUIContent( m_player.EquippedSpell.GetSpellName(), "Equipment_1" ), m_textStyle );
		
		if ( m_currentGroup == SelectionGroup.GROUP_Equipment && m_currentGroupNumber == 2 )
		{
			m_iconStyle.normal.background = m_selectedTexture;
			GUI.Label( new Rect( 0.015f * a_rect.height,
								 0.31f * a_rect.height + 0.04f * a_rect.height + 6.0f * m_iconSize,
								 m_selectorSize,
								 m_selectorSize ), string.Empty, m_iconStyle );
		}
		
		// With no breath equipped, a placeholder icon is shown and no name label is drawn, so only
		// the icon carries the Equipment_2 tooltip.
		if ( m_player.EquippedBreath == null )
		{
			m_iconStyle.normal.background = m_emptyBreathTexture;
		}
		else
		{
			m_iconStyle.normal.background = m_player.EquippedBreath.GetIcon();
			
			GUI.Label( new Rect( 0.03f * a_rect.height + m_iconSize,
								 0.315f * a_rect.height + 6.0f * m_iconSize + 0.04f * a_rect.height,
								 0.4f * a_rect.width - 0.04f * a_rect.height - m_iconSize,
								 m_iconSize ), new GUIContent( m_player.EquippedBreath.GetName(), "Equipment_2" ), m_textStyle );
		}

		// Drawn for both branches, using whichever background was chosen above.
		GUI.Label( new Rect( 0.02f * a_rect.height,
							 0.315f * a_rect.height + 0.04f * a_rect.height + 6.0f * m_iconSize,
							 m_iconSize,
							 m_iconSize ), new GUIContent( string.Empty, "Equipment_2" ), m_iconStyle );
	}
	
	/// <summary>
	/// Draws the aspect panel, a 0.6×height square anchored to the top-right, containing three
	/// columns (weapon, player, spell) of three slots. Columns start at 2.5%, 13.8% and 25.1% of
	/// the outer width; row i sits at 0.16×height + i×m_iconSize.
	/// </summary>
	private void DrawAspects( Rect a_rect )
	{
		float backgroundSize = 0.6f * a_rect.height;
		
		// BeginGroup makes the coordinates below relative to this square, although the fractions
		// are still taken from the outer rect's size.
		Rect buttonRect = new Rect( a_rect.width - backgroundSize - 0.05f * a_rect.height,
									0.01f * a_rect.height,
									backgroundSize,
									backgroundSize );
		
		m_iconStyle.normal.background = m_aspectBackgroundTexture;
		GUI.BeginGroup( buttonRect, m_iconStyle );
		
		for ( int i = 0; i < TOTAL_ASPECT_SELECTIONS; ++i )
		{
			// The slot-count test comes first and short-circuits, so WeaponAspects is only indexed
			// for unlocked slots. Locked and empty slots are drawn with no texture but keep their
			// tooltip, so the mouse can still select them.
			if ( i < m_player.WeaponAspectSlots
			    && m_player.WeaponAspects[i] != null )
			{
				m_iconStyle.normal.background = m_player.WeaponAspects[i].Icon;
				GUI.Label( new Rect( 0.025f * a_rect.width,
									 0.11f * a_rect.height + i * m_iconSize + 0.05f * a_rect.height,
									 m_iconSize,
									 m_iconSize ), new GUIContent( string.Empty, "AspectWeapon_" + i.ToString() ), m_iconStyle );
			}
			else
			{
				// Empty aspect
				m_iconStyle.normal.background = null;
				GUI.Label( new Rect( 0.025f * a_rect.width,
									 0.11f * a_rect.height + i * m_iconSize + 0.05f * a_rect.height,
									 m_iconSize,
									 m_iconSize ), new GUIContent( string.Empty, "AspectWeapon_" + i.ToString() ), m_iconStyle );
			}
			
			// The frame is drawn after the icon, so it sits on top, offset 0.005×height up and
			// left like the other selectors.
			if ( m_currentGroup == SelectionGroup.GROUP_AspectWeapon && m_currentGroupNumber == i )
			{
				m_iconStyle.normal.background = m_selectedTexture;
				GUI.Label( new Rect( 0.025f * a_rect.width - 0.005f * a_rect.height,
									 0.105f * a_rect.height + i * m_iconSize + 0.05f * a_rect.height,
									 m_selectorSize,
									 m_selectorSize ), string.Empty, m_iconStyle );
			}
		}
		
		// Same pattern as the weapon column, using PlayerAspectSlots and the AspectPlayer tooltip
		// prefix.
		for ( int i = 0; i < TOTAL_ASPECT_SELECTIONS; ++i )
		{
			if ( i < m_player.PlayerAspectSlots
			    && m_player.PlayerAspects[i] != null )
			{
				m_iconStyle.normal.background = m_player.PlayerAspects[i].Icon;
				GUI.Label( new Rect( 0.138f * a_rect.width,
									 0.11f * a_rect.height + i * m_iconSize + 0.05f * a_rect.height,
									 m_iconSize,
									 m_iconSize ), new GUIContent( string.Empty, "AspectPlayer_" + i.ToString() ), m_iconStyle );
			}
			else
			{
				// Empty aspect
				m_iconStyle.normal.background = null;
				GUI.Label( new Rect( 0.138f * a_rect.width,
									 0.11f * a_rect.height + i * m_iconSize + 0.05f * a_rect.height,
									 m_iconSize,
									 m_iconSize ), new GUIContent( string.Empty, "AspectPlayer_" + i.ToString() ), m_iconStyle );
			}
			
			if ( m_currentGroup == SelectionGroup.GROUP_AspectPlayer && m_currentGroupNumber == i )
			{
				m_iconStyle.normal.background = m_selectedTexture;
				GUI.Label( new Rect( 0.138f * a_rect.width - 0.005f * a_rect.height,
									 0.105f * a_rect.height + i * m_iconSize + 0.05f * a_rect.height,
									 m_selectorSize,
									 m_selectorSize ), string.Empty, m_iconStyle );
			}
		}
		
		// Same pattern again for spell aspects, in the third column.
		for ( int i = 0; i < TOTAL_ASPECT_SELECTIONS; ++i )
		{
			if ( i < m_player.SpellAspectSlots
			    && m_player.SpellAspects[i] != null )
			{
				m_iconStyle.normal.background = m_player.SpellAspects[i].Icon;
				GUI.Label( new Rect( 0.251f * a_rect.width,
									 0.11f * a_rect.height + i * m_iconSize + 0.05f * a_rect.height,
									 m_iconSize,
									 m_iconSize ), new GUIContent( string.Empty, "AspectSpell_" + i.ToString() ), m_iconStyle );
			}
			else
			{
				// Empty aspect
				m_iconStyle.normal.background = null;
				GUI.Label( new Rect( 0.251f * a_rect.width,
									 0.11f * a_rect.height + i * m_iconSize + 0.05f * a_rect.height,
									 m_iconSize,
									 m_iconSize ), new GUIContent( string.Empty, "AspectSpell_" + i.ToString() ), m_iconStyle );
			}
			
			if ( m_currentGroup == SelectionGroup.GROUP_AspectSpell && m_currentGroupNumber == i )
			{
				m_iconStyle.normal.background = m_selectedTexture;
				GUI.Label( new Rect( 0.251f * a_rect.width - 0.005f * a_rect.height,
									 0.105f * a_rect.height + i * m_iconSize + 0.05f * a_rect.height,
									 m_selectorSize,
									 m_selectorSize ), string.Empty, m_iconStyle );
			}
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws the spirit grid: a background panel, then 15 cells placed at column i % 3 and row i /
	/// 3, so the indices run left to right, top to bottom, matching the navigation arithmetic in
	/// UpdateHUD.
	/// </summary>
	private void DrawSpirits( Rect a_rect )
	{
		m_backgroundStyle.normal.background = m_spiritBackgroundTexture;
		// The panel is sized for 3 columns and 5 rows of icons plus spacing, starting at 41.5% of
		// the width.
		GUI.Label( new Rect( 0.415f * a_rect.width,
							 0.035f * a_rect.height,
							 3.0f * m_iconSize + 0.033f * a_rect.width + 0.02f * a_rect.width,
							 5.0f * m_iconSize + 0.066f * a_rect.width + 0.03f * a_rect.height ), string.Empty, m_backgroundStyle );
		
		int totalSpirits = m_player.ConsumedSpirits.Count;
		for ( int i = 0; i < TOTAL_SPIRIT_SELECTIONS; ++i )
		{
			// Cells beyond the number of consumed spirits are drawn blank but keep their tooltip.
			// Only the first 15 spirits in ConsumedSpirits ever get a cell.
			if ( i < totalSpirits )
			{
				m_iconStyle.normal.background = m_player.ConsumedSpirits[i].Attachment.GetSpiritIcon();
				// The step between cells is m_iconSize + 0.0165×width in both directions; vertical
				// spacing also uses the width. For example, i = 7 is column 1, row 2, shifted one
				// step right and two steps down.
				GUI.Label( new Rect( 0.425f * a_rect.width + ( i % 3 ) * ( m_iconSize ) + ( i % 3 ) * ( 0.0165f * a_rect.width ),
									 0.05f * a_rect.height + ( i / 3 ) * ( m_iconSize ) + ( i / 3 ) * ( 0.0165f * a_rect.width ),
									 m_iconSize,
									 m_iconSize ), new GUIContent( string.Empty, "Spirit_" + i.ToString() ), m_iconStyle );
			}
			else
			{
				// Empty spirit
				m_iconStyle.normal.background = null;
				GUI.Label( new Rect( 0.425f * a_rect.width + ( i % 3 ) * ( m_iconSize ) + ( i % 3 ) * ( 0.0165f * a_rect.width ),
									 0.05f * a_rect.height + ( i / 3 ) * ( m_iconSize ) + ( i / 3 ) * ( 0.0165f * a_rect.width ),
									 m_iconSize,
									 m_iconSize ), new GUIContent( string.Empty, "Spirit_" + i.ToString() ), m_iconStyle );
			}
			
			// The highlight frame for the selected cell, offset like the other selectors.
			if ( m_currentGroup == SelectionGroup.GROUP_Spirit && m_currentGroupNumber == i )
			{
				m_iconStyle.normal.background = m_selectedTexture;
				GUI.Label( new Rect(0.425f * a_rect.width + ( i % 3 ) * ( m_iconSize ) + ( i % 3 ) * ( 0.0165f * a_rect.width ) - 0.005f * a_rect.height,
									0.045f * a_rect.height + ( i / 3 ) * ( m_iconSize ) + ( i / 3 ) * ( 0.0165f * a_rect.width ),
									m_selectorSize, m_selectorSize
									 		), string.Empty, m_iconStyle );
			}
		}
	}
	
	/// <summary>
	/// Fills the description box below the spirit grid according to the highlighted slot. Empty or
	/// locked slots show the player's flavour text in centred italics instead.
	/// </summary>
	private void DrawDescription( Rect a_rect )
	{
		m_backgroundStyle.normal.background = m_guiManager.m_backgroundDescription;
		
		// The box starts at 67.5% of the height and spans the right part of the content area;
		// coordinates below are relative to it.
		Rect groupRect = new Rect( 0.425f * a_rect.width + 0.01f * a_rect.height,
									0.675f * a_rect.height,
									0.575f * a_rect.width - 0.025f * a_rect.height,
									0.3f * a_rect.height );
		GUI.BeginGroup( groupRect, m_backgroundStyle );
		
		// Header icons are 0.2 of the box height, again taken from ACCEPT_INPUT_DELAY.
		float descriptionIconSize = ACCEPT_INPUT_DELAY * groupRect.height;
		
		switch ( m_currentGroup )
		{
			case SelectionGroup.GROUP_Equipment:
				switch ( m_currentGroupNumber )
				{
					// The melee header shows three icon/value pairs at 5%, 38% and 72% of the box
					// width, for damage, stagger and base swing time. Below them come the
					// proficiency text and the attachment list.
					case 0:	// Melee
					{
						m_iconStyle.normal.background = m_meleeDamageTexture;
						GUI.Label( new Rect( 0.05f * groupRect.width,
											 0.025f * groupRect.height,
											 descriptionIconSize,
											 descriptionIconSize ), string.Empty, m_iconStyle );
						m_iconStyle.normal.background = m_meleeStaggerTexture;
						GUI.Label( new Rect(  0.38f * groupRect.width,
											  0.025f * groupRect.height,
											  descriptionIconSize,
											  descriptionIconSize ), string.Empty, m_iconStyle );
						m_iconStyle.normal.background = m_meleeSpeedTexture;
						GUI.Label( new Rect(  0.72f * groupRect.width,
											  0.025f * groupRect.height,
											  descriptionIconSize,
											  descriptionIconSize ), string.Empty, m_iconStyle );

						m_textStyle.normal.textColor = Color.white;
						
						m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 24 );
						m_textStyle.alignment = TextAnchor.MiddleLeft;
						GUI.Label( new Rect( 0.075f * groupRect.width + descriptionIconSize,
											 0.025f * groupRect.height,
											 0.15f * groupRect.width,
											 descriptionIconSize ), m_player.EquippedMeleeWeapon.Damage.ToString(), m_textStyle );
						GUI.Label( new Rect( 0.405f * groupRect.width + descriptionIconSize,
											 0.025f * groupRect.height,
											 0.15f * groupRect.width,
											 descriptionIconSize ), m_player.EquippedMeleeWeapon.StaggerDamage.ToString(), m_textStyle );
						GUI.Label( new Rect( 0.745f * groupRect.width + descriptionIconSize,
											 0.025f * groupRect.height,
											 0.15f * groupRect.width,
											 descriptionIconSize ), m_player.EquippedMeleeWeapon.GetBaseSwingTime().ToString(), m_textStyle );
						
						m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 18 );
						m_textStyle.alignment = TextAnchor.UpperLeft;
						// Proficiency text is cyan (0,1,1), and attachment lines below are yellow
						// (1,1,0).
						m_textStyle.normal.textColor = new Color( 0.0f, 1.0f, 1.0f );
						GUI.Label( new Rect( 0.025f * groupRect.width,
											 0.3f * groupRect.height,
											 0.95f * groupRect.width,
											 0.25f * groupRect.height ), m_player.EquippedMeleeWeapon.GetWeaponProficiency( m_player ), m_textStyle );

						m_textStyle.normal.textColor = new Color( 1.0f, 1.0f, 0.0f );
						// Each attachment becomes its own "+ description" line, so the list grows
						// downward inside the fixed-height area.
						if ( m_player.EquippedMeleeWeapon.Attachments.Count > 0 )
						{
							string attachments = string.Empty;
							for ( int i = 0; i < m_player.EquippedMeleeWeapon.Attachments.Count; ++i )
							{
								attachments += "+ " + m_player.EquippedMeleeWeapon.Attachments[i].GetDescription() + "\n";
							}
							GUI.Label( new Rect( 0.025f * groupRect.width,
												 0.55f * groupRect.height,
												 0.95f * groupRect.width,
												 0.425f * groupRect.height ), attachments, m_textStyle );
						}
					} break;
					// The spell header follows the melee layout, with mana cost, spell damage and
					// stagger, and the spell description takes the rest of the box.
					case 1:	// Spell
					{
						m_iconStyle.normal.background = m_spellCostTexture;
						GUI.Label( new Rect( 0.05f * groupRect.width,
											 0.025f * groupRect.height,
											 descriptionIconSize,
											 descriptionIconSize ), string.Empty, m_iconStyle );
						m_iconStyle.normal.background = m_spellDamageTexture;
						GUI.Label( new Rect( 0.38f * groupRect.width,
											 0.025f * groupRect.height,
											 descriptionIconSize,
											 descriptionIconSize ), string.Empty, m_iconStyle );
						m_iconStyle.normal.background = m_spellStaggerTexture;
						GUI.Label( new Rect( 0.72f * groupRect.width,
											 0.025f * groupRect.height,
											 descriptionIconSize,
											 descriptionIconSize ), string.Empty, m_iconStyle );
												  
						m_textStyle.normal.textColor = Color.white;
						
						m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 24 );
						m_textStyle.alignment = TextAnchor.MiddleLeft;
						m_textStyle.fontStyle = FontStyle.Normal;
						GUI.Label( new Rect( 0.075f * groupRect.width + descriptionIconSize,
											 0.025f * groupRect.height,
											 0.15f * groupRect.width,
											 descriptionIconSize ), m_player.EquippedSpell.ManaCost.ToString(), m_textStyle );
						GUI.Label( new Rect( 0.405f * groupRect.width + descriptionIconSize,
											 0.025f * groupRect.height,
											 0.15f * groupRect.width,
											 descriptionIconSize ), m_player.EquippedSpell.SpellDamage.ToString(), m_textStyle );
						GUI.Label( new Rect( 0.745f * groupRect.width + descriptionIconSize,
											 0.025f * groupRect.height,
											 0.15f * groupRect.width,
											 descriptionIconSize ), m_player.EquippedSpell.StaggerDamage.ToString(), m_textStyle );
						
						m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 18 );
						m_textStyle.alignment = TextAnchor.UpperLeft;
						m_textStyle.normal.textColor = new Color( 0.0f, 1.0f, 1.0f );
						GUI.Label( new Rect( 0.025f * groupRect.width,
											 0.3f * groupRect.height,
											 0.95f * groupRect.width,
											 0.675f * groupRect.height ),
								   m_player.EquippedSpell.GetSpellDescription(), m_textStyle );
					} break;
					// The breath row shows the breath name and description when one is equipped,
					// otherwise the flavour text.
					case 2:	// Breath
					{						
						if ( m_player.EquippedBreath != null )
						{
							m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 30 );
							m_textStyle.alignment = TextAnchor.MiddleLeft;
							m_textStyle.fontStyle = FontStyle.Normal;
							GUI.Label( new Rect( 0.05f * groupRect.width,
												 0.05f * groupRect.height,
												 0.9f * groupRect.width,
												 ACCEPT_INPUT_DELAY * groupRect.height ),
									   m_player.EquippedBreath.GetName(), m_textStyle );
							m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 24 );
							GUI.Label( new Rect( 0.1f * groupRect.width,
												 0.25f * groupRect.height,
												 0.8f * groupRect.width,
												 0.7f * groupRect.height ),
									   m_player.EquippedBreath.GetDescription(), m_textStyle );
						}
						else
						{
							m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 20 );
							m_textStyle.alignment = TextAnchor.MiddleCenter;
							m_textStyle.fontStyle = FontStyle.Italic;
							GUI.Label( new Rect( 0.05f * groupRect.width,
												 0.05f * groupRect.height,
												 0.9f * groupRect.width,
												 0.9f * groupRect.height ),
									   m_player.GetPlayerFlavorText(), m_textStyle );
						}
					} break;
					default:
						break;
				}
				break;
			// The count check guards the list index, since the grid allows highlighting any of the
			// 15 cells even when fewer spirits exist.
			case SelectionGroup.GROUP_Spirit:
			{
				if ( m_currentGroupNumber < m_player.ConsumedSpirits.Count )
				{
					m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 30 );
					m_textStyle.alignment = TextAnchor.MiddleLeft;
					m_textStyle.fontStyle = FontStyle.Normal;
					GUI.Label( new Rect( 0.05f * groupRect.width,
										 0.05f * groupRect.height,
										 0.9f * groupRect.width,
										 ACCEPT_INPUT_DELAY * groupRect.height ),
										 m_player.ConsumedSpirits[m_currentGroupNumber].GetSpiritName(), m_textStyle );
					m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 24 );
					GUI.Label( new Rect( 0.1f * groupRect.width,
										 0.25f * groupRect.height,
										 0.8f * groupRect.width,
										 0.7f * groupRect.height ),
										 m_player.ConsumedSpirits[m_currentGroupNumber].Attachment.GetDescription(), m_textStyle );
				}
				else
				{
					m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 20 );
					m_textStyle.alignment = TextAnchor.MiddleCenter;
					m_textStyle.fontStyle = FontStyle.Italic;
					GUI.Label( new Rect( 0.05f * groupRect.width,
										 0.05f * groupRect.height,
										 0.9f * groupRect.width,
										 0.9f * groupRect.height ),
									   m_player.GetPlayerFlavorText(), m_textStyle );
				}
			} break;
			// As in DrawAspects, the slot count is tested before the array is indexed, and a
			// locked or empty slot falls back to flavour text.
			case SelectionGroup.GROUP_AspectWeapon:
			{
				if ( m_currentGroupNumber < m_player.WeaponAspectSlots
				    && m_player.WeaponAspects[m_currentGroupNumber] != null )
				{
					m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 30 );
					m_textStyle.alignment = TextAnchor.MiddleLeft;
					m_textStyle.fontStyle = FontStyle.Normal;
					GUI.Label( new Rect( 0.05f * groupRect.width,
										 0.05f * groupRect.height,
										 0.9f * groupRect.width,
										 ACCEPT_INPUT_DELAY * groupRect.height ),
									   m_player.WeaponAspects[m_currentGroupNumber].GetAspectNameInfo(), m_textStyle );
					m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 24 );
					GUI.Label( new Rect( 0.1f * groupRect.width,
										 0.25f * groupRect.height,
										 0.8f * groupRect.width,
										 0.7f * groupRect.height ),
									   m_player.WeaponAspects[m_currentGroupNumber].GetAspectWeaponInfo(), m_textStyle );
				}
				else
				{
					m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 20 );
					m_textStyle.alignment = TextAnchor.MiddleCenter;
					m_textStyle.fontStyle = FontStyle.Italic;
					GUI.Label( new Rect( 0.05f * groupRect.width,
										 0.05f * groupRect.height,
										 0.9f * groupRect.width,
										 0.9f * groupRect.height ),
									   m_player.GetPlayerFlavorText(), m_textStyle );
				}
			} break;
			// Same pattern for player aspects, using their player-info text.
			case SelectionGroup.GROUP_AspectPlayer:
			{
				if ( m_currentGroupNumber < m_player.PlayerAspectSlots
				    && m_player.PlayerAspects[m_currentGroupNumber] != null )
				{
					m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 30 );
					m_textStyle.alignment = TextAnchor.MiddleLeft;
					m_textStyle.fontStyle = FontStyle.Normal;
					GUI.Label( new Rect( 0.05f * groupRect.width,
										 0.05f * groupRect.height,
										 0.9f * groupRect.width,
										 ACCEPT_INPUT_DELAY * groupRect.height ),
									   m_player.PlayerAspects[m_currentGroupNumber].GetAspectNameInfo(), m_textStyle );
					m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 24 );
					GUI.Label( new Rect( 0.1f * groupRect.width,
										 0.25f * groupRect.height,
										 0.8f * groupRect.width,
										 0.7f * groupRect.height ),
									   m_player.PlayerAspects[m_currentGroupNumber].GetAspectPlayerInfo(), m_textStyle );
				}
				else
				{
					m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 20 );
					m_textStyle.alignment = TextAnchor.MiddleCenter;
					m_textStyle.fontStyle = FontStyle.Italic;
					GUI.Label( new Rect( 0.05f * groupRect.width,
										 0.05f * groupRect.height,
										 0.9f * groupRect.width,
										 0.9f * groupRect.height ),
									   m_player.GetPlayerFlavorText(), m_textStyle );
				}
			} break;
			// Same pattern for spell aspects, using their spell-info text.
			case SelectionGroup.GROUP_AspectSpell:
			{
				if ( m_currentGroupNumber < m_player.SpellAspectSlots
				    && m_player.SpellAspects[m_currentGroupNumber] != null )
				{
					m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 30 );
					m_textStyle.alignment = TextAnchor.MiddleLeft;
					m_textStyle.fontStyle = FontStyle.Normal;
					GUI.Label( new Rect( 0.05f * groupRect.width,
										 0.05f * groupRect.height,
										 0.9f * groupRect.width,
										 ACCEPT_INPUT_DELAY * groupRect.height ),
									   m_player.SpellAspects[m_currentGroupNumber].GetAspectNameInfo(), m_textStyle );
					m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 24 );
					GUI.Label( new Rect( 0.1f * groupRect.width,
										 0.25f * groupRect.height,
										 0.8f * groupRect.width,
										 0.7f * groupRect.height ),
									   m_player.SpellAspects[m_currentGroupNumber].GetAspectSpellInfo(), m_textStyle );
				}
				else
				{
					m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 20 );
					m_textStyle.alignment = TextAnchor.MiddleCenter;
					m_textStyle.fontStyle = FontStyle.Italic;
					GUI.Label( new Rect( 0.05f * groupRect.width,
										 0.05f * groupRect.height,
										 0.9f * groupRect.width,
										 0.9f * groupRect.height ),
									   m_player.GetPlayerFlavorText(), m_textStyle );
				}
			} break;
			default:
				break;
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Used on every highlight change, whether from keys or from mouse hover.
	/// </summary>
	private void PlaySoundChangeSelection()
	{
		SoundManager.PlayOneShotMenuAudio( SoundType.SOUND_MenuTick );
	}
	
	/// <summary>
	/// Played when cancel closes the panel.
	/// </summary>
	private void PlaySoundCancel()
	{
		SoundManager.PlayOneShotMenuAudio( SoundType.SOUND_MenuCancel );
	}
	
	/// <summary>
	/// Played by ActivateHUD when the panel opens.
	/// </summary>
	private void PlayClipOpenSFX()
	{
		SoundManager.PlayOneShotMenuAudio( SoundType.SOUND_MenuOpen );
	}

	#endregion
}
