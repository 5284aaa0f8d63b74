/*
 * Runs a menu in which a player places a picked-up aspect into one of up to three player, weapon
 * or spell slots, then reports the choice to the pickup. Initialize builds styles and slot arrays
 * once. ActivateHUD copies the player's slots and sizes the layout. UpdateHUD then handles
 * navigation, accept and cancel each frame, while DrawAspectHUD paints the panel with Unity's
 * immediate-mode GUI and handles mouse hover and clicks. Both share the selection, input-delay and
 * conflict-dialog state, and both read m_player and m_pickup, so ActivateHUD must run first. Once
 * an aspect is socketed, a further press or a timeout calls ChooseSlot and DeactivateHUD.
 */
using UnityEngine;

public class AspectHUD : MonoBehaviour 
{
	// Public Variables
	public Texture2D	m_backgroundTexture;
	public Texture2D 	m_borderTexture;
	public Texture2D 	m_overlayTexture;
	public Texture2D	m_titleOverlay;
	public Texture2D	m_descriptionOverlay;
	public Texture2D	m_slotTexture;
	public Texture2D	m_selectedTexture;
	
	/// <summary>
	/// One text style is reused for every label and button. DrawAspectHUD changes its font size,
	/// colour and font style in place before each section, so a section that sets none of these
	/// inherits whatever the previous section left.
	/// </summary>
	public GUIStyle		m_textStyle;
	private GUIStyle	m_backgroundStyle;
	private GUIStyle	m_overlayStyle;
	private GUIStyle	m_iconStyle;
	
	// Private Variables
	private const float IN_INPUT_DELAY = 0.2f;
	/// <summary>
	/// Seconds of unscaled time the finished screen stays up before the choice is confirmed
	/// automatically.
	/// </summary>
	private const float IN_OUTRO_DELAY = 3.0f;
	
	/// <summary>
	/// These three references are only set between ActivateHUD and DeactivateHUD. The update and
	/// draw methods dereference m_player and m_pickup without checking them first.
	/// </summary>
	private GUIManager m_guiManager;
	private Player m_player;
	private Pickup_Aspect m_pickup;
	/// <summary>
	/// The values form three contiguous runs of three: weapons 1–3, player 4–6, spells 7–9. All
	/// navigation and indexing depend on this layout. The array index is the value minus the run's
	/// first member, so SELECTION_PlayerTwo (5) minus SELECTION_PlayerOne (4) gives index 1.
	/// </summary>
	public enum SelectionType
	{
		SELECTION_None				= 0,
		SELECTION_WeaponOne			= 1,
		SELECTION_WeaponTwo			= 2,
		SELECTION_WeaponThree		= 3,
		SELECTION_PlayerOne			= 4,
		SELECTION_PlayerTwo			= 5,
		SELECTION_PlayerThree		= 6,
		SELECTION_SpellOne			= 7,
		SELECTION_SpellTwo			= 8,
		SELECTION_SpellThree		= 9,
		SELCETION_Max				= 10,
	}
	
	/// <summary>
	/// The slot the cursor is on. UpdateHUD changes it from directional input, and DrawAspectHUD
	/// changes it from mouse hover.
	/// </summary>
	private SelectionType m_currentSelection;
	
	/// <summary>
	/// The panel rectangle in screen pixels, plus sizes and offsets derived from it by
	/// CalcRectSizes. All draw positions inside the panel are relative to the rectangle's top-left
	/// corner, because DrawAspectHUD opens a GUI group on it.
	/// </summary>
	private Rect m_outerRect;
	private float m_overlaySize;
	private float m_overlayOffset;
	private float m_iconSize;
	private float m_iconXOffset;
	private float m_iconYOffset;
	private float m_backIconSize;
	private float m_backIconXOffset;
	private float m_backIconYOffset;
	/// <summary>
	/// This is a value type. Calls such as m_playerAspects[i].Open() change the array element in
	/// place, whereas copying an element into a local and changing it would leave the array as it
	/// was.
	/// </summary>
	private struct AspectPosition
	{
		public Aspect _aspect;
		public Aspect.AspectType _aspectType;
		public bool _open;
		/// <summary>
		/// Holds an aspect already in the slot. The type is left as ASPECT_Invalid, and the slot is
		/// not marked open.
		/// </summary>
		public AspectPosition(Aspect a_aspect)
		{
			_aspect = a_aspect;
			_aspectType = Aspect.AspectType.ASPECT_Invalid;
			_open = false;
		}
		/// <summary>
		/// Marks a slot that exists on the player but has nothing in it.
		/// </summary>
		public void Open()
		{
			_aspect = null;
			_aspectType = Aspect.AspectType.ASPECT_Invalid;
			_open = true;
		}
		/// <summary>
		/// Clears a slot index the player does not have. Its stored aspect is removed so that
		/// nothing from an earlier activation is left in it.
		/// </summary>
		public void Delete()
		{
			_aspect = null;
			_aspectType = Aspect.AspectType.ASPECT_Invalid;
			_open = false;
		}
		/// <summary>
		/// Records only an aspect type, with no aspect instance and no open flag.
		/// </summary>
		public void GiveType(Aspect.AspectType a_type)
		{
			_aspect = null;
			_aspectType = a_type;
			_open = false;
		}
	}
	/// <summary>
	/// Each array always holds three entries, one per possible slot. Only the first
	/// PlayerAspectSlots, WeaponAspectSlots or SpellAspectSlots entries are drawn or selectable.
	/// The HUD changes these copies when an aspect is socketed; the player's own arrays are not
	/// written here.
	/// </summary>
	private AspectPosition[] m_playerAspects;
	private AspectPosition[] m_weaponAspects;
	private AspectPosition[] m_spellAspects;
	/// <summary>
	/// Input gate. Every handled action clears it, and UpdateHUD sets it again once IN_INPUT_DELAY
	/// has passed.
	/// </summary>
	private bool	m_acceptingInput;
	private float	m_inputTimer;
	/// <summary>
	/// Becomes true once the pickup's aspect has been put into a slot. From then on UpdateHUD only
	/// waits for a confirm or the outro timeout, and DrawAspectHUD hides the cursor and the pickup
	/// icon.
	/// </summary>
	private bool	m_finished;
	private float	m_finishTimer;
	/// <summary>
	/// The two answers of the replace-slot dialog. Accept is ignored while the value is
	/// CONFIRM_Invalid or CONFIRM_Max, so nothing can be accepted between Initialize and the first
	/// ActivateHUD.
	/// </summary>
	private enum ConflictConfirmType
	{
		CONFIRM_Invalid		= 0,
		CONFIRM_Yes			= 1,
		CONFIRM_No			= 2,
		CONFIRM_Max			= 3,
	}
	private ConflictConfirmType m_confirmSelection;
	/// <summary>
	/// True while the dialog asking to overwrite an occupied slot is open. While it is open,
	/// directional input toggles Yes/No instead of moving the slot cursor.
	/// </summary>
	private bool	m_showingConflictConfirm;
	/// <summary>
	/// The dialog rectangle, relative to m_outerRect, not to the screen.
	/// </summary>
	private Rect	m_conflictRect;
	/// <summary>
	/// Makes sure the dialog's open sound plays once each time the dialog opens, not on every call
	/// to DrawAspectHUD. Each path that closes the dialog without socketing clears this flag, so
	/// the sound plays again when the dialog reopens.
	/// </summary>
	private bool	m_hasOpenClipPlayed;
	
	// Public Functions
	public void Initialize( GUIManager a_manager )
	{
		// Initialize variables
		m_guiManager = a_manager;
		// The player and pickup stay null until ActivateHUD supplies them. Layout values stay zero
		// until CalcRectSizes runs.
		m_player = null;
		m_pickup = null;
		m_currentSelection = SelectionType.SELECTION_None;
		
		m_overlaySize = 0.0f;
		m_overlayOffset = 0.0f;
		m_iconSize = 0.0f;
		m_iconXOffset = 0.0f;
		m_iconYOffset = 0.0f;
		m_backIconSize = 0.0f;
		m_backIconXOffset = 0.0f;
		m_backIconYOffset = 0.0f;
		
		// Fixed length three, the most slots any category can show. ActivateHUD later overwrites
		// or clears every entry.
		m_playerAspects = new AspectPosition[3];
		m_weaponAspects = new AspectPosition[3];
		m_spellAspects = new AspectPosition[3];
		for( int i = 0; i < 3; ++i )
		{
			m_playerAspects[i] = new AspectPosition();
			m_weaponAspects[i] = new AspectPosition();
			m_spellAspects[i] = new AspectPosition();
		}
		
		m_acceptingInput = false;
		m_inputTimer = 0.0f;
		m_finished = false;
		m_finishTimer = 0.0f;
		m_confirmSelection = ConflictConfirmType.CONFIRM_Invalid;
		m_showingConflictConfirm = false;
		m_hasOpenClipPlayed = false;
		
		// Initialize styles
		InitializeStyles();
	} // Initialize()

	/// <summary>
	/// Builds the three internal styles once. The draw code later swaps their background textures
	/// as it goes, so only the style objects themselves persist.
	/// </summary>
	private void InitializeStyles()
	{
		m_backgroundStyle = new GUIStyle();
		m_backgroundStyle.normal.background = m_guiManager.m_backgroundLarge;
		m_overlayStyle = new GUIStyle();
		m_overlayStyle.normal.background = m_overlayTexture;
		m_iconStyle = new GUIStyle();
	} // InitializeStyles()
	
	/// <summary>
	/// Drops the styles and slot arrays when Unity destroys the component.
	/// </summary>
	private void OnDestroy()
	{
		if( m_backgroundStyle != null )
		{
			m_backgroundStyle = null;
		}
		if( m_overlayStyle != null )
		{
			m_overlayStyle = null;
		}
		if( m_iconStyle != null )
		{
			m_iconStyle = null;
		}
		m_playerAspects = null;
		m_weaponAspects = null;
		m_spellAspects = null;
	} // OnDestroy()

	/// <summary>
	/// Starts one slot-choosing session. It takes the player and the pickup, copies each of the
	/// player's slots into the HUD's own arrays, resets the timers and dialog state, and recomputes
	/// the layout for the current screen size. The cursor starts on the first player slot.
	/// </summary>
	public void ActivateHUD( Player a_player, Pickup_Aspect a_pickup )
	{
		// Take references first
		m_player = a_player;
		m_pickup = a_pickup;
		
		// Reset inner variables
		m_currentSelection = SelectionType.SELECTION_PlayerOne;
		// Each of the three indices is sorted into one of three states per category. An index
		// below the slot count holds the player's aspect, or is marked open if the player has none
		// there. Any other index is cleared.
		for( int i = 0; i < 3; ++i )
		{
			if( i < m_player.PlayerAspectSlots )
			{
				if( m_player.PlayerAspects[i] != null )
				{
					// Replaces the whole element, so any earlier open flag or type on that index
					// is reset.
					m_playerAspects[i] = new AspectPosition( m_player.PlayerAspects[i] );
				}
				else
				{
					m_playerAspects[i].Open();
				}
			}
			else
			{
				// For example, with WeaponAspectSlots at 2, index 2 of m_weaponAspects is cleared
				// here and is never drawn or reachable.
				m_playerAspects[i].Delete();
			}
			if( i < m_player.WeaponAspectSlots )
			{
				if( m_player.WeaponAspects[i] != null )
				{
					m_weaponAspects[i] = new AspectPosition( m_player.WeaponAspects[i] );
				}
				else
				{
					m_weaponAspects[i].Open();
				}
			}
			else
			{
				m_weaponAspects[i].Delete();
			}
			if( i < m_player.SpellAspectSlots )
			{
				if( m_player.SpellAspects[i] != null )
				{
					m_spellAspects[i] = new AspectPosition( m_player.SpellAspects[i] );
				}
				else
				{
					m_spellAspects[i].Open();
				}
			}
			else
			{
				m_spellAspects[i].Delete();
			}
		}
		
		// Input starts closed, so the press that opened the HUD cannot also act on it. Input opens
		// after IN_INPUT_DELAY.
		m_acceptingInput = false;
		m_inputTimer = 0.0f;
		m_finished = false;
		m_finishTimer = 0.0f;
		// The conflict dialog defaults to Yes, which also lets the accept check pass.
		m_confirmSelection = ConflictConfirmType.CONFIRM_Yes;
		m_showingConflictConfirm = false;
		
		// Calculate necessary sizes
		CalcRectSizes();
	} // ActivateHUD()
	
	/// <summary>
	/// Ends the session. It drops the player and pickup references, restores default selections and
	/// tells the GUI manager to close this HUD. m_finished is not reset here; the next ActivateHUD
	/// resets it.
	/// </summary>
	private void DeactivateHUD()
	{
		// Give back references
		m_player = null;
		m_pickup = null;
		
		// Clear variables
		m_currentSelection = SelectionType.SELECTION_PlayerOne;
		m_confirmSelection = ConflictConfirmType.CONFIRM_Yes;
		
		m_guiManager.DeactivateAspectHUD();
	} // DeactivateHUD()
	
	/// <summary>
	/// Derives every layout size from the current screen, so ActivateHUD calls it each time the HUD
	/// opens.
	/// </summary>
	private void CalcRectSizes()
	{
		// The panel is 80% of the screen and centred. On a 1920×1080 screen it sits at (192, 108)
		// and measures 1536×864.
		m_outerRect = new Rect( ( 0.1f *Screen.width ), ( 0.1f *Screen.height ), ( 0.8f *Screen.width ), ( 0.8f *Screen.height ) );
		// The square overlay is 75% of the panel height and centred horizontally. With an 864 px
		// panel it is 648 px wide, and the offset is (1536 − 648) / 2 = 444 px.
		m_overlaySize = ( 0.75f *m_outerRect.height );
		m_overlayOffset = ( ( m_outerRect.width -m_overlaySize ) /2 );
		
		// Each slot lives in a cell 10% of the panel wide and 10% tall. The icon takes 9% of the
		// panel height and is centred in the cell. For 1536×864 the icon is 77.76 px, the X offset
		// is (153.6 − 77.76) / 2 = 37.92 px and the Y offset is (86.4 − 77.76) / 2 = 4.32 px.
		m_iconSize = ( 0.09f *m_outerRect.height );
		m_iconXOffset = ( ( m_outerRect.width *0.1f -m_iconSize ) /2 );
		m_iconYOffset = ( ( m_outerRect.height *0.1f -m_iconSize ) /2 );
		
		// The aspect icon drawn inside a slot is 85% of the slot size. It is centred in the same
		// cell with its own offsets, so it sits inside the slot frame.
		m_backIconSize = ( 0.85f *m_iconSize );
		m_backIconXOffset = ( ( m_outerRect.width *0.1f -m_backIconSize ) /2 );
		m_backIconYOffset = ( ( m_outerRect.height *0.1f -m_backIconSize ) /2 );
		
		// The dialog box is centred on the panel. It is 70% of the panel wide and 20% tall, and
		// starts 40% down.
		m_conflictRect = new Rect( ( 0.15f *m_outerRect.width ), ( 0.4f *m_outerRect.height ), ( 0.7f *m_outerRect.width ), ( 0.2f *m_outerRect.height ) );
	} // CalcRectSizes
	
	/// <summary>
	/// Called every frame while the HUD is active. It has two phases. Before an aspect is socketed
	/// it debounces input, then handles cursor or dialog navigation, then Accept, then Cancel.
	/// After socketing it waits for a confirming press or the outro timeout and hands the result to
	/// the pickup.
	/// </summary>
	public void UpdateHUD()
	{
		if( !m_finished )
		{
			// Update input timer
			if( !m_acceptingInput )
			{
				// Unscaled time keeps counting even when Time.timeScale is zero.
				m_inputTimer += Time.unscaledDeltaTime;
				
				if( m_inputTimer >= IN_INPUT_DELAY )
				{
					m_inputTimer = 0.0f;
					m_acceptingInput = true;
				}
			}
			
			// Check for inputs
			if( !m_showingConflictConfirm )
			{
				// Up and Down move within one column and wrap around it. Left and Right move
				// between columns. Only the first matching direction is handled each frame.
				if( m_acceptingInput && InputManager.PressingUpRaw( m_player.ControllerType ) )
				{
					// Move "Up"
					switch( m_currentSelection )
					{
					case SelectionType.SELECTION_WeaponOne:
						// Up from the first slot wraps to the column's last existing slot. With 2
						// weapon slots, 1 + 2 − 1 = 3 − 1 = 2, so it lands on SELECTION_WeaponTwo.
						// With 1 slot the cursor stays where it is, though the tick still plays.
						m_currentSelection = (SelectionType)(SelectionType.SELECTION_WeaponOne + m_player.WeaponAspectSlots -1);
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_WeaponTwo:
					case SelectionType.SELECTION_WeaponThree:
						// Rows 2 and 3 step one value down, to the row above in the same column.
						m_currentSelection--;
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_PlayerOne:
						m_currentSelection = (SelectionType)(SelectionType.SELECTION_PlayerOne + m_player.PlayerAspectSlots -1);
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_PlayerTwo:
					case SelectionType.SELECTION_PlayerThree:
						m_currentSelection--;
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_SpellOne:
						m_currentSelection = (SelectionType)(SelectionType.SELECTION_SpellOne + m_player.SpellAspectSlots -1);
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_SpellTwo:
					case SelectionType.SELECTION_SpellThree:
						m_currentSelection--;
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					}
				}
				else if( m_acceptingInput && InputManager.PressingDownRaw( m_player.ControllerType ) )
				{
					// Move "Down"
					switch( m_currentSelection )
					{
					case SelectionType.SELECTION_WeaponOne:
					case SelectionType.SELECTION_WeaponTwo:
					case SelectionType.SELECTION_WeaponThree:
						// Down from the column's last existing slot wraps to its first. With 2
						// player slots, the last is 4 + 2 − 1 = 5, so Down from
						// SELECTION_PlayerTwo goes back to SELECTION_PlayerOne.
						if( m_currentSelection == (SelectionType.SELECTION_WeaponOne +m_player.WeaponAspectSlots -1) )
						{
							m_currentSelection = SelectionType.SELECTION_WeaponOne;
						}
						else
						{
							m_currentSelection++;
						}
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_PlayerOne:
					case SelectionType.SELECTION_PlayerTwo:
					case SelectionType.SELECTION_PlayerThree:
						if( m_currentSelection == (SelectionType.SELECTION_PlayerOne +m_player.PlayerAspectSlots -1) )
						{
							m_currentSelection = SelectionType.SELECTION_PlayerOne;
						}
						else
						{
							m_currentSelection++;
						}
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_SpellOne:
					case SelectionType.SELECTION_SpellTwo:
					case SelectionType.SELECTION_SpellThree:
						if( m_currentSelection == (SelectionType.SELECTION_SpellOne +m_player.SpellAspectSlots -1) )
						{
							m_currentSelection = SelectionType.SELECTION_SpellOne;
						}
						else
						{
							m_currentSelection++;
						}
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					}
				}
				else if( m_acceptingInput&& InputManager.PressingLeftRaw( m_player.ControllerType ) )
				{
					// Move "Left"
					switch( m_currentSelection )
					{
					case SelectionType.SELECTION_WeaponOne:
						m_currentSelection = SelectionType.SELECTION_SpellOne;
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_WeaponTwo:
					case SelectionType.SELECTION_WeaponThree:
						// On screen the weapon column is left of the player column, which is left
						// of the spell column. Going left from weapons wraps to spells, which is
						// +6 in enum values. The target keeps the same row but is clamped to the
						// spell column's last existing slot, so row 3 with 2 spell slots lands on
						// SELECTION_SpellTwo.
						if( (m_currentSelection +6) > (SelectionType.SELECTION_SpellOne +m_player.SpellAspectSlots -1) )
						{
							m_currentSelection = (SelectionType.SELECTION_SpellOne +m_player.SpellAspectSlots -1);
						}
						else
						{
							m_currentSelection += 6;
						}
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_PlayerOne:
						m_currentSelection = SelectionType.SELECTION_WeaponOne;
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_PlayerTwo:
					case SelectionType.SELECTION_PlayerThree:
						// Player to weapon is −3. For example, SELECTION_PlayerThree (6) − 3 = 3,
						// but with 2 weapon slots the last is 1 + 2 − 1 = 2, so the cursor is
						// clamped to SELECTION_WeaponTwo.
						if( (m_currentSelection -3) > (SelectionType.SELECTION_WeaponOne +m_player.WeaponAspectSlots -1) )
						{
							m_currentSelection = (SelectionType.SELECTION_WeaponOne +m_player.WeaponAspectSlots -1);
						}
						else
						{
							m_currentSelection -= 3;
						}
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_SpellOne:
						m_currentSelection = SelectionType.SELECTION_PlayerOne;
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_SpellTwo:
					case SelectionType.SELECTION_SpellThree:
						if( (m_currentSelection -3) > (SelectionType.SELECTION_PlayerOne +m_player.PlayerAspectSlots -1) )
						{
							m_currentSelection = (SelectionType.SELECTION_PlayerOne +m_player.PlayerAspectSlots -1);
						}
						else
						{
							m_currentSelection -= 3;
						}
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					}
				}
				else if( m_acceptingInput && InputManager.PressingRightRaw( m_player.ControllerType ) )
				{
					// Move "Right"
					switch( m_currentSelection )
					{
					case SelectionType.SELECTION_WeaponOne:
						m_currentSelection = SelectionType.SELECTION_PlayerOne;
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_WeaponTwo:
					case SelectionType.SELECTION_WeaponThree:
						// Weapon to player is +3, clamped to the player column's last existing
						// slot. The first row always maps to the first row of the next column.
						if( (m_currentSelection +3) > (SelectionType.SELECTION_PlayerOne +m_player.PlayerAspectSlots -1) )
						{
							m_currentSelection = (SelectionType.SELECTION_PlayerOne +m_player.PlayerAspectSlots -1);
						}
						else
						{
							m_currentSelection += 3;
						}
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_PlayerOne:
						m_currentSelection = SelectionType.SELECTION_SpellOne;
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_PlayerTwo:
					case SelectionType.SELECTION_PlayerThree:
						if( (m_currentSelection +3) > (SelectionType.SELECTION_SpellOne +m_player.SpellAspectSlots -1) )
						{
							m_currentSelection = (SelectionType.SELECTION_SpellOne +m_player.SpellAspectSlots -1);
						}
						else
						{
							m_currentSelection += 3;
						}
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_SpellOne:
						m_currentSelection = SelectionType.SELECTION_WeaponOne;
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					case SelectionType.SELECTION_SpellTwo:
					case SelectionType.SELECTION_SpellThree:
						// Going right from spells wraps to weapons, which is −6, clamped to the
						// weapon column's last existing slot.
						if( (m_currentSelection -6) > (SelectionType.SELECTION_WeaponOne +m_player.WeaponAspectSlots -1) )
						{
							m_currentSelection = (SelectionType.SELECTION_WeaponOne +m_player.WeaponAspectSlots -1);
						}
						else
						{
							m_currentSelection -= 6;
						}
						m_acceptingInput = false;
						PlayTickSFX();
						break;
					}
				}
			}
			else
			{
				// In the dialog, Confirm is drawn on the left and Decline on the right. Right
				// picks No and Left picks Yes. The tick and input lock apply only when the choice
				// actually changes, so pressing towards the side already chosen does nothing.
				if( m_acceptingInput && InputManager.PressingRightRaw( m_player.ControllerType ) && m_confirmSelection != ConflictConfirmType.CONFIRM_No )
				{
					PlayTickSFX();
					// Change to "No"
					m_confirmSelection = ConflictConfirmType.CONFIRM_No;
					m_acceptingInput = false;
				}
				else if( m_acceptingInput&& InputManager.PressingLeftRaw( m_player.ControllerType ) && m_confirmSelection != ConflictConfirmType.CONFIRM_Yes )
				{
					PlayTickSFX();
					// Change to "Yes"
					m_confirmSelection = ConflictConfirmType.CONFIRM_Yes;
					m_acceptingInput = false;
				}
			}
			// Check for "Accept"
			if( m_acceptingInput &&
			   InputManager.PressingAccept( m_player.ControllerType ) &&
			   m_currentSelection != SelectionType.SELECTION_None && 
				m_currentSelection != SelectionType.SELCETION_Max &&
			   	m_confirmSelection != ConflictConfirmType.CONFIRM_Invalid && 
				m_confirmSelection != ConflictConfirmType.CONFIRM_Max )
			{
				// Grab the Aspect into the slot
				if( m_showingConflictConfirm )
				{
					// Accept runs only when input is open, the selection is a real slot and the
					// dialog choice is valid. With the dialog open, Yes overwrites the occupied
					// slot, resolving Aspect of Fortuna if needed, and No just closes the dialog.
					// With the dialog closed, the selected slot either opens the dialog or is
					// filled at once.
					if (m_confirmSelection == ConflictConfirmType.CONFIRM_Yes)
					{
						switch (m_currentSelection) 
						{
						case SelectionType.SELECTION_PlayerOne:
						case SelectionType.SELECTION_PlayerTwo:
						case SelectionType.SELECTION_PlayerThree:
							// Aspect of Fortuna is never socketed itself. GetRandomAspect picks
							// the aspect that goes into the slot, and the pickup's aspect is
							// replaced with it. The description panel and ChooseSlot therefore see
							// the rolled aspect from this point on.
							if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
							{
								PlayClipFortunaEquiped();
								m_playerAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect ();
								m_pickup.Aspect = m_playerAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect;
							// The journal discovery message is sent only the first time Fortuna is
							// socketed, because the discovered flag is then saved.
							if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
							{
								m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
										PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
							}
							}
							else
							{
								m_playerAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect = m_pickup.Aspect;
							}
							// Unlocks the socketed aspect's player description, reading the slot
							// after any Fortuna roll. The unlocked type is therefore the rolled
							// aspect, not Fortuna. Later sessions show this text instead of the
							// hidden placeholder.
							PersistentManager.SetAspectDefinitionUnlocked ( m_playerAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Player );
							m_showingConflictConfirm = false;
							// Switches UpdateHUD to its finished phase. The slot arrays now show
							// the new aspect, and the pickup is told in that phase.
							m_finished = true;
							m_acceptingInput = false;
							PlaySocketSFX();
							break;
						case SelectionType.SELECTION_WeaponOne:
						case SelectionType.SELECTION_WeaponTwo:
						case SelectionType.SELECTION_WeaponThree:
							if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
							{
								PlayClipFortunaEquiped();
								m_weaponAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect ();
								m_pickup.Aspect = m_weaponAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect;
								if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
								{
									m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
									PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
								}
							}
							else
							{
								m_weaponAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect = m_pickup.Aspect;
							}
								PersistentManager.SetAspectDefinitionUnlocked ( m_weaponAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Weapon );
							m_showingConflictConfirm = false;
							m_finished = true;
							m_acceptingInput = false;
							PlaySocketSFX();
							break;
						case SelectionType.SELECTION_SpellOne:
						case SelectionType.SELECTION_SpellTwo:
						case SelectionType.SELECTION_SpellThree:
							if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
							{
								PlayClipFortunaEquiped();
								m_spellAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect ();
								m_pickup.Aspect = m_spellAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect;
								if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
								{
									m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
									PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
								}
							}
							else
							{
								m_spellAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect = m_pickup.Aspect;
							}
								PersistentManager.SetAspectDefinitionUnlocked ( m_spellAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Spell );
							m_showingConflictConfirm = false;
							m_finished = true;
							m_acceptingInput = false;
							PlaySocketSFX();
							break;
						}
					}
					else
					{
						// Choosing No closes only the dialog. The cursor stays on the occupied
						// slot, and the open-sound flag is cleared so the sound plays again if the
						// dialog reopens.
						PlayClipCancleSFX();
						m_showingConflictConfirm = false;
						m_acceptingInput = false;
						m_hasOpenClipPlayed = false;
					}
				}
				else
				{
					// Since we're not showing conflict confirm
					switch( m_currentSelection )
					{
					case SelectionType.SELECTION_PlayerOne:
					case SelectionType.SELECTION_PlayerTwo:
					case SelectionType.SELECTION_PlayerThree:
						// An occupied slot never takes the aspect directly. It first opens the
						// overwrite dialog with Yes preselected.
						if( m_playerAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_PlayerOne]._aspect != null )
						{
							m_confirmSelection = ConflictConfirmType.CONFIRM_Yes;
							m_showingConflictConfirm = true;
							m_acceptingInput = false;
						}
						else
						{
							// An empty slot is filled without a dialog. The same Fortuna handling
							// and unlock as the dialog path follow, then the finished phase
							// starts.
							PlaySocketSFX();
							if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
							{
								PlayClipFortunaEquiped();
								m_playerAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_PlayerOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect();
								m_pickup.Aspect = m_playerAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_PlayerOne]._aspect;
								if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
								{
									m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
									PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
								}
							}
							else
							{
								m_playerAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_PlayerOne]._aspect = m_pickup.Aspect;
							}
							PersistentManager.SetAspectDefinitionUnlocked ( m_playerAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_PlayerOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Player );
							m_finished = true;
							m_acceptingInput = false;
						}
						break;
					case SelectionType.SELECTION_WeaponOne:
					case SelectionType.SELECTION_WeaponTwo:
					case SelectionType.SELECTION_WeaponThree:
						if( m_weaponAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_WeaponOne]._aspect != null )
						{
							m_confirmSelection = ConflictConfirmType.CONFIRM_Yes;
							m_showingConflictConfirm = true;
							m_acceptingInput = false;
						}
						else
						{
							PlaySocketSFX();
							if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
							{
								PlayClipFortunaEquiped();
								m_weaponAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_WeaponOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect();
								m_pickup.Aspect = m_weaponAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_WeaponOne]._aspect;
								if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
								{
									m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
									PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
								}
							}
							else
							{
								m_weaponAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_WeaponOne]._aspect = m_pickup.Aspect;
							}
							PersistentManager.SetAspectDefinitionUnlocked ( m_weaponAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_WeaponOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Weapon );
							m_finished = true;
							m_acceptingInput = false;
						}
						break;
					case SelectionType.SELECTION_SpellOne:
					case SelectionType.SELECTION_SpellTwo:
					case SelectionType.SELECTION_SpellThree:
						if( m_spellAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_SpellOne]._aspect != null )
						{
							m_confirmSelection = ConflictConfirmType.CONFIRM_Yes;
							m_showingConflictConfirm = true;
							m_acceptingInput = false;
						}
						else
						{
							PlaySocketSFX();
							if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
							{
								PlayClipFortunaEquiped();
								m_spellAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_SpellOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect();
								m_pickup.Aspect = m_spellAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_SpellOne]._aspect;
								if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
								{
									m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
									PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
								}
							}
							else
							{
								m_spellAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_SpellOne]._aspect = m_pickup.Aspect;
							}
							PersistentManager.SetAspectDefinitionUnlocked ( m_spellAspects[(int)m_currentSelection -(int)SelectionType.SELECTION_SpellOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Spell );
							m_finished = true;
							m_acceptingInput = false;
						}
						break;
					}
				}
			}
			// Check for "Cancel"
			else if( m_acceptingInput && InputManager.PressingCancel( m_player.ControllerType ) )
			{
				if( m_showingConflictConfirm )
				{
					PlayClipCancleSFX();
					m_showingConflictConfirm = false;
					m_acceptingInput = false;
					m_hasOpenClipPlayed = false;
				}
				else
				{
					// Abort
					m_pickup.ChooseSlot( m_player, -1, SelectionType.SELECTION_None );
					// Cancel outside the dialog aborts the whole session. ChooseSlot receives −1
					// and SELECTION_None, and the player's slots are left unchanged by this HUD.
					DeactivateHUD();
					m_acceptingInput = false;
				}
			}
		}
		else
		{
			// Check for "Confirms"
			if( InputManager.PressingAccept( m_player.ControllerType ) || InputManager.PressingStart( m_player.ControllerType ) || InputManager.PressingCancel( m_player.ControllerType ) )
			{
				// Confirm
				m_finishTimer = 0.0f;
				// Turns the selection into a 0-based row within its column: (value + 2) % 3.
				// WeaponOne (1) gives 3 % 3 = 0, PlayerTwo (5) gives 7 % 3 = 1, and SpellThree (9)
				// gives 11 % 3 = 2. The selection itself tells ChooseSlot which column is meant.
				// This phase does not wait for the input delay.
				m_pickup.ChooseSlot( m_player, (((int)m_currentSelection +2) %3), m_currentSelection );
				DeactivateHUD();
			}
			// The finished screen confirms itself after IN_OUTRO_DELAY seconds of unscaled time if
			// no press comes.
			m_finishTimer += Time.unscaledDeltaTime;
			if( m_finishTimer > IN_OUTRO_DELAY )
			{
				m_finishTimer = 0.0f;
				m_pickup.ChooseSlot( m_player, (((int)m_currentSelection +2) %3), m_currentSelection );
				DeactivateHUD();
			}
		}
	} // UpdateHUD()
	
	/// <summary>
	/// Draws the panel each GUI pass in back-to-front order: background, overlay, title, the three
	/// slot columns, description, aspect name, pickup icon and the dialog. Later controls draw over
	/// earlier ones. Slot buttons and dialog buttons handle keyboard-and-mouse clicks, and the
	/// tooltip check after the group turns mouse hover into selection changes.
	/// </summary>
	public void DrawAspectHUD()
	{
		// Background
		m_backgroundStyle.normal.background = m_guiManager.m_backgroundLarge;
		// Every rectangle inside this group is relative to the panel's top-left corner, not to the
		// screen.
		GUI.BeginGroup( m_outerRect, m_backgroundStyle );
		{
			// Overlay
			m_overlayStyle.normal.background = m_overlayTexture;
			// The square overlay starts 6.25% of the panel height from the top.
			GUI.Label( new Rect( m_overlayOffset, ( 0.0625f *m_outerRect.height ),
					m_overlaySize, m_overlaySize), string.Empty, m_overlayStyle );
			
			// Title
			m_overlayStyle.normal.background = m_titleOverlay;
			GUI.Label( new Rect( ( 0.25f*m_outerRect.width ), ( 0.055f*m_outerRect.height ), ( 0.5f*m_outerRect.width ), ( 0.1f*m_outerRect.height ) ), string.Empty, m_overlayStyle );
			// The title text is drawn over the title overlay in the same rectangle, in black at a
			// size based on 40, scaled by the GUI manager.
			m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 40 );
			m_textStyle.normal.textColor = Color.black;
			m_textStyle.fontStyle = FontStyle.Normal;
			// The title uses a fixed localized key.
			GUI.Label( new Rect( ( 0.25f*m_outerRect.width ), ( 0.055f*m_outerRect.height ), ( 0.5f*m_outerRect.width ), ( 0.1f*m_outerRect.height ) ),
				Localize.String ("选择你的祝福"), m_textStyle );
			
			// Player Area
			for( int i = (int)SelectionType.SELECTION_PlayerOne; i < ((int)SelectionType.SELECTION_PlayerOne+m_player.PlayerAspectSlots); ++i )
			{
				// The highlight is drawn first, so the slot frame and the aspect icon drawn
				// afterwards sit on top of it. Rows are 10% of the panel height apart, starting
				// 26% down, so the row at index 2 starts at 46%.
				if( i == (int)m_currentSelection && !m_finished )
				{
					m_iconStyle.normal.background = m_selectedTexture;
					GUI.Label ( new Rect( ( 0.4525f *m_outerRect.width ) +m_iconXOffset, ( 0.26f *m_outerRect.height ) +((i -(int)SelectionType.SELECTION_PlayerOne) *( 0.1f *m_outerRect.height ))
							+m_iconYOffset, m_iconSize, m_iconSize ), string.Empty, m_iconStyle );
				}

				m_iconStyle.normal.background = m_slotTexture;
				// The empty text plus the slot's enum value as a tooltip (for example "4" for the
				// first player slot) is what lets the hover code after the group find which slot
				// the mouse is over.
				if( GUI.Button ( new Rect( ( 0.4525f *m_outerRect.width ) +m_iconXOffset, ( 0.26f *m_outerRect.height ) +((i -(int)SelectionType.SELECTION_PlayerOne) *( 0.1f *m_outerRect.height ))
						+m_iconYOffset, m_iconSize, m_iconSize ), new GUIContent ( string.Empty, i.ToString () ), m_iconStyle ) )
				{
					// Clicks count only for the keyboard controller type and only while input is
					// open. The click acts on m_currentSelection, which the hover handling at the
					// end of this method sets from the slot under the mouse. Otherwise it behaves
					// like Accept with the dialog closed: an occupied slot opens the dialog, and
					// an empty one is filled.
					if( m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && m_acceptingInput )
					{
						if (m_playerAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect != null) {
							m_confirmSelection = ConflictConfirmType.CONFIRM_Yes;
							m_showingConflictConfirm = true;
							m_acceptingInput = false;
						}
						else
						{
							PlaySocketSFX();
							if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
							{
								PlayClipFortunaEquiped();
								m_playerAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect();
								m_pickup.Aspect = m_playerAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect;
								if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
								{
									m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
									PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
								}
							}
							else
							{
								m_playerAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect = m_pickup.Aspect;
							}
							PersistentManager.SetAspectDefinitionUnlocked ( m_playerAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Player );
							m_finished = true;
							m_acceptingInput = false;
						}
					}
				}
				// An occupied slot shows its aspect's icon at the smaller inner size, centred over
				// the slot frame.
				if( m_playerAspects[i-(int)SelectionType.SELECTION_PlayerOne]._aspect != null )
				{
					m_iconStyle.normal.background = m_playerAspects[i-(int)SelectionType.SELECTION_PlayerOne]._aspect.Icon;
					GUI.Label ( new Rect( ( 0.4525f *m_outerRect.width ) +m_backIconXOffset, ( 0.26f *m_outerRect.height ) +((i -(int)SelectionType.SELECTION_PlayerOne) *( 0.1f *m_outerRect.height ))
							+m_backIconYOffset, m_backIconSize, m_backIconSize ), string.Empty, m_iconStyle );
				}
			} // END: for()
			
			// Weapon Area
			for( int i = (int)SelectionType.SELECTION_WeaponOne; i < ((int)SelectionType.SELECTION_WeaponOne+m_player.WeaponAspectSlots); ++i )
			{
				// The weapon column repeats the player column's logic at 30.5% of the panel width,
				// to the left of the player column at 45.25%.
				if( i == (int)m_currentSelection && !m_finished )
				{
					m_iconStyle.normal.background = m_selectedTexture;
					GUI.Label ( new Rect( ( 0.305f *m_outerRect.width ) +m_iconXOffset, ( 0.26f *m_outerRect.height ) +((i -(int)SelectionType.SELECTION_WeaponOne) *( 0.1f *m_outerRect.height ))
							+m_iconYOffset, m_iconSize, m_iconSize ), string.Empty, m_iconStyle );
				}
				
				m_iconStyle.normal.background = m_slotTexture;
				if( GUI.Button ( new Rect( ( 0.305f *m_outerRect.width ) +m_iconXOffset, ( 0.26f *m_outerRect.height ) +((i -(int)SelectionType.SELECTION_WeaponOne) *( 0.1f *m_outerRect.height ))
						+m_iconYOffset, m_iconSize, m_iconSize ), new GUIContent ( string.Empty, i.ToString () ), m_iconStyle ) )
				{
					if( m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && m_acceptingInput )
					{
						if (m_weaponAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect != null) {
							m_confirmSelection = ConflictConfirmType.CONFIRM_Yes;
							m_showingConflictConfirm = true;
							m_acceptingInput = false;
						}
						else
						{
							PlaySocketSFX();
						if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
						{
								PlayClipFortunaEquiped();
								m_weaponAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect();
							m_pickup.Aspect = m_weaponAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect;
							if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
							{
								m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
								PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
							}
						}
						else
						{
								m_weaponAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect = m_pickup.Aspect;
							}
							PersistentManager.SetAspectDefinitionUnlocked ( m_weaponAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Weapon );
							m_finished = true;
							m_acceptingInput = false;
						}
					}
				}
				if( m_weaponAspects[i-(int)SelectionType.SELECTION_WeaponOne]._aspect != null )
				{
					m_iconStyle.normal.background = m_weaponAspects[i-(int)SelectionType.SELECTION_WeaponOne]._aspect.Icon;
					GUI.Label ( new Rect( ( 0.305f *m_outerRect.width ) +m_backIconXOffset, ( 0.26f *m_outerRect.height ) +((i -(int)SelectionType.SELECTION_WeaponOne) *( 0.1f *m_outerRect.height ))
							+m_backIconYOffset, m_backIconSize, m_backIconSize ), string.Empty, m_iconStyle );
				}
			} // END: for()
			
			// Spell Area
			for( int i = (int)SelectionType.SELECTION_SpellOne; i < ((int)SelectionType.SELECTION_SpellOne+m_player.SpellAspectSlots); ++i )
			{
				// The spell column repeats the same logic at 59.9% of the panel width, to the
				// right of the player column.
				if( i == (int)m_currentSelection && !m_finished )
				{
					m_iconStyle.normal.background = m_selectedTexture;
					GUI.Label ( new Rect( ( 0.599f *m_outerRect.width ) +m_iconXOffset, ( 0.26f *m_outerRect.height ) +((i -(int)SelectionType.SELECTION_SpellOne) *( 0.1f *m_outerRect.height ))
							+m_iconYOffset, m_iconSize, m_iconSize ), string.Empty, m_iconStyle );
				}
				
				m_iconStyle.normal.background = m_slotTexture;
				if( GUI.Button ( new Rect( ( 0.599f *m_outerRect.width ) +m_iconXOffset, ( 0.26f *m_outerRect.height ) +((i -(int)SelectionType.SELECTION_SpellOne) *( 0.1f *m_outerRect.height ))
						+m_iconYOffset, m_iconSize, m_iconSize ), new GUIContent ( string.Empty, i.ToString () ), m_iconStyle ) )
				{
					if( m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && m_acceptingInput )
					{
						if (m_spellAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect != null) {
							m_confirmSelection = ConflictConfirmType.CONFIRM_Yes;
							m_showingConflictConfirm = true;
							m_acceptingInput = false;
						}
						else
						{
							PlaySocketSFX();
							if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
							{
								PlayClipFortunaEquiped();
								m_spellAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect();
								m_pickup.Aspect = m_spellAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect;
								if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
								{
									m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
									PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
								}
							}
							else
							{
								m_spellAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect = m_pickup.Aspect;
							}
							PersistentManager.SetAspectDefinitionUnlocked ( m_spellAspects[(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Spell );
							m_finished = true;
							m_acceptingInput = false;
						}
					}
				}
				if( m_spellAspects[i-(int)SelectionType.SELECTION_SpellOne]._aspect != null )
				{
					m_iconStyle.normal.background = m_spellAspects[i-(int)SelectionType.SELECTION_SpellOne]._aspect.Icon;
					GUI.Label ( new Rect( ( 0.599f *m_outerRect.width ) +m_backIconXOffset, ( 0.26f *m_outerRect.height ) +((i -(int)SelectionType.SELECTION_SpellOne) *( 0.1f *m_outerRect.height ))
							+m_backIconYOffset, m_backIconSize, m_backIconSize ), string.Empty, m_iconStyle );
				}
			} // END: for()
			
			// Description Box Background
			m_overlayStyle.normal.background = m_guiManager.m_backgroundDescription;
			// The description box covers the bottom part of the panel, from 72% to 94.5% of its
			// height.
			GUI.Label( new Rect( ( 0.1f *m_outerRect.width ), ( 0.72f *m_outerRect.height ), ( 0.8f *m_outerRect.width ), ( 0.225f *m_outerRect.height ) ), string.Empty, m_overlayStyle );
			
			// Description Text
			m_textStyle.normal.textColor = Color.white;
			m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 30 );
			switch (m_currentSelection) 
			{
			case SelectionType.SELECTION_PlayerOne:
			case SelectionType.SELECTION_PlayerTwo:
			case SelectionType.SELECTION_PlayerThree:
				// The pickup's effect text for the selected column appears only once that aspect's
				// definition for the column has been unlocked, which happens the first time it is
				// socketed there. Until then a placeholder shows. With SELECTION_None, none of the
				// cases match and no description is drawn.
				if( !PersistentManager.GetAspectDefinitionUnlocked( m_pickup.Aspect.Type, Aspect.AspectDefinitionType.DEFINITION_Player ) )
				{
						GUI.Label( new Rect( ( 0.15f *m_outerRect.width ), ( 0.78f *m_outerRect.height ), ( 0.7f *m_outerRect.width ), ( 0.09f *m_outerRect.height ) ),
							Localize.String ("???"), m_textStyle );
				}
				else
				{
					GUI.Label( new Rect( ( 0.15f *m_outerRect.width ), ( 0.78f *m_outerRect.height ), ( 0.7f *m_outerRect.width ), ( 0.09f *m_outerRect.height ) ),
						m_pickup.Aspect.GetAspectPlayerInfo (), m_textStyle );
				}
				break;
			case SelectionType.SELECTION_SpellOne:
			case SelectionType.SELECTION_SpellTwo:
			case SelectionType.SELECTION_SpellThree:
				if( !PersistentManager.GetAspectDefinitionUnlocked( m_pickup.Aspect.Type, Aspect.AspectDefinitionType.DEFINITION_Spell ) )
				{
						GUI.Label( new Rect( ( 0.15f *m_outerRect.width ), ( 0.78f *m_outerRect.height ), ( 0.7f *m_outerRect.width ), ( 0.09f *m_outerRect.height ) ),
							Localize.String ("???"), m_textStyle );
				}
				else
				{
					GUI.Label( new Rect( ( 0.15f *m_outerRect.width ), ( 0.78f *m_outerRect.height ), ( 0.7f *m_outerRect.width ), ( 0.09f *m_outerRect.height ) ),
						m_pickup.Aspect.GetAspectSpellInfo (), m_textStyle );
				}
				break;
			case SelectionType.SELECTION_WeaponOne:
			case SelectionType.SELECTION_WeaponTwo:
			case SelectionType.SELECTION_WeaponThree:
				if( !PersistentManager.GetAspectDefinitionUnlocked( m_pickup.Aspect.Type, Aspect.AspectDefinitionType.DEFINITION_Weapon ) )
				{
						GUI.Label( new Rect( ( 0.15f *m_outerRect.width ), ( 0.78f *m_outerRect.height ), ( 0.7f *m_outerRect.width ), ( 0.09f *m_outerRect.height ) ),
							Localize.String ("???"), m_textStyle );
				}
				else
				{
					GUI.Label( new Rect( ( 0.15f *m_outerRect.width ), ( 0.78f *m_outerRect.height ), ( 0.7f *m_outerRect.width ), ( 0.09f *m_outerRect.height ) ),
						m_pickup.Aspect.GetAspectWeaponInfo (), m_textStyle );
				}
				break;
			}
				
			// The flavour line is shown whatever the unlock state, in smaller bold italic below
			// the description.
			m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 18 );
			m_textStyle.fontStyle = FontStyle.BoldAndItalic;
			GUI.Label( new Rect( ( 0.15f *m_outerRect.width ), ( 0.87f *m_outerRect.height ), ( 0.7f *m_outerRect.width ), ( 0.07f *m_outerRect.height ) ),
				m_pickup.Aspect.GetAspectFlavorInfo (), m_textStyle );
			
			// Title Text
			m_overlayStyle.normal.background = m_titleOverlay;
			// The pickup's name sits on a title overlay just above the description box. After a
			// Fortuna roll, it shows the rolled aspect's name.
			GUI.Label( new Rect( ( 0.25f*m_outerRect.width ), ( 0.67f*m_outerRect.height ), ( 0.5f*m_outerRect.width ), ( 0.1f*m_outerRect.height ) ), string.Empty, m_overlayStyle );
			m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 44 );
			m_textStyle.normal.textColor = Color.black;
			m_textStyle.fontStyle = FontStyle.Normal;
			GUI.Label( new Rect( ( 0.25f*m_outerRect.width ), ( 0.67f*m_outerRect.height ), ( 0.5f*m_outerRect.width ), ( 0.1f*m_outerRect.height ) ),
				m_pickup.Aspect.GetAspectNameInfo(), m_textStyle );
			
			// Pickup Icon
			if( !m_finished )
			{
				// The pickup's icon is shown between the slots and the description until it has
				// been socketed.
				m_iconStyle.normal.background = m_pickup.Aspect.Icon;
				GUI.Label ( new Rect( ( 0.4525f *m_outerRect.width ) +m_iconXOffset, ( 0.58f *m_outerRect.height ) +m_iconYOffset, m_iconSize, m_iconSize ), string.Empty, m_iconStyle );
			}
			
			// Conflict confirm
			if( m_showingConflictConfirm )
			{
				// DrawAspectHUD runs on every GUI pass, so the flag limits the open sound to the
				// first pass after the dialog appears.
				if( !m_hasOpenClipPlayed )
				{
					PlayClipOpenSFX();
					m_hasOpenClipPlayed = true;
				}
				// A nested group, so the dialog's controls use coordinates relative to the dialog
				// box. The group takes a copy of m_conflictRect.
				GUI.BeginGroup( new Rect( m_conflictRect ) );
				{
					// Conflict Background
					m_overlayStyle.normal.background = m_descriptionOverlay;
					GUI.Label( new Rect( 0.0f, 0.0f, m_conflictRect.width, m_conflictRect.height ), string.Empty, m_overlayStyle );
					
					// Conflict Text
					m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 30 );
					m_textStyle.fontStyle = FontStyle.Normal;
					switch( m_currentSelection )
					{
					case SelectionType.SELECTION_PlayerOne:
					case SelectionType.SELECTION_PlayerTwo:
					case SelectionType.SELECTION_PlayerThree:
						// Subtracting one enum value from another yields the underlying int, so
						// this indexes the slot array the same way the int casts do elsewhere. The
						// label combines the occupied slot's aspect name with two fixed localized
						// keys.
						GUI.Label ( new Rect( ( 0.1f *m_conflictRect.width ), ( 0.05f *m_conflictRect.height ), ( 0.8f *m_conflictRect.width ), ( 0.6f * m_conflictRect.height ) ),
							Localize.String ("这一行动会摧毁") +
							m_playerAspects [m_currentSelection - SelectionType.SELECTION_PlayerOne]._aspect.GetAspectNameInfo () +
							Localize.String ("目前插在此处")
							, m_textStyle );
						break;
					case SelectionType.SELECTION_WeaponOne:
					case SelectionType.SELECTION_WeaponTwo:
					case SelectionType.SELECTION_WeaponThree:
						GUI.Label ( new Rect( ( 0.1f *m_conflictRect.width ), ( 0.05f *m_conflictRect.height ), ( 0.8f *m_conflictRect.width ), ( 0.6f * m_conflictRect.height ) ),
							Localize.String ("这一行动会摧毁") +
							m_weaponAspects [m_currentSelection - SelectionType.SELECTION_WeaponOne]._aspect.GetAspectNameInfo () +
							Localize.String ("目前插在此处")
							, m_textStyle );
						break;
					case SelectionType.SELECTION_SpellOne:
					case SelectionType.SELECTION_SpellTwo:
					case SelectionType.SELECTION_SpellThree:
						GUI.Label ( new Rect( ( 0.1f *m_conflictRect.width ), ( 0.05f *m_conflictRect.height ), ( 0.8f *m_conflictRect.width ), ( 0.6f * m_conflictRect.height ) ),
							Localize.String ("这一行动会摧毁") +
							m_spellAspects [m_currentSelection - SelectionType.SELECTION_SpellOne]._aspect.GetAspectNameInfo () +
							Localize.String ("目前插在此处")
							, m_textStyle );
						break;
					}
					
					// Conflict Buttons
					if( m_confirmSelection == ConflictConfirmType.CONFIRM_Yes )
					{
						// The highlighted choice is drawn in green and the other in black. This
						// branch highlights Confirm, and the else branch below highlights Decline.
						m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 24 );
						m_textStyle.normal.textColor = Color.green;
						if (GUI.Button (new Rect ((0.1f * m_conflictRect.width), (0.65f * m_conflictRect.height), (0.4f * m_conflictRect.width), (0.3f * m_conflictRect.height)), new GUIContent (Localize.String ("Confirm"), "Confirm"), m_textStyle)) 
						{
							// A Confirm click (keyboard controller, input open) repeats the
							// Accept-with-Yes path: it sockets into the selected slot, resolves
							// Fortuna, unlocks the definition, closes the dialog and enters the
							// finished phase.
							if( m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && m_acceptingInput )
							{
								switch (m_currentSelection) 
								{
								case SelectionType.SELECTION_PlayerOne:
								case SelectionType.SELECTION_PlayerTwo:
								case SelectionType.SELECTION_PlayerThree:
									if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
									{
										PlayClipFortunaEquiped();
										m_playerAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect ();
										m_pickup.Aspect = m_playerAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect;
										if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
										{
											m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
											PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
										}
									}
									else
									{
										m_playerAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect = m_pickup.Aspect;
									}
									PersistentManager.SetAspectDefinitionUnlocked ( m_playerAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Player );
									m_showingConflictConfirm = false;
									m_finished = true;
									m_acceptingInput = false;
									
									PlaySocketSFX();
									break;
								case SelectionType.SELECTION_WeaponOne:
								case SelectionType.SELECTION_WeaponTwo:
								case SelectionType.SELECTION_WeaponThree:
									if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
									{
										PlayClipFortunaEquiped();
										m_weaponAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect ();
										m_pickup.Aspect = m_weaponAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect;
										if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
										{
											m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
											PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
										}
									}
									else
									{
										m_weaponAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect = m_pickup.Aspect;
									}
									PersistentManager.SetAspectDefinitionUnlocked ( m_weaponAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Weapon );
									m_showingConflictConfirm = false;
									m_finished = true;
									m_acceptingInput = false;
									
									PlaySocketSFX();
									break;
								case SelectionType.SELECTION_SpellOne:
								case SelectionType.SELECTION_SpellTwo:
								case SelectionType.SELECTION_SpellThree:
									if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
									{
										PlayClipFortunaEquiped();
										m_spellAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect ();
										m_pickup.Aspect = m_spellAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect;
										if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
										{
											m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
											PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
										}
									}
									else
									{
										m_spellAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect = m_pickup.Aspect;
									}
									PersistentManager.SetAspectDefinitionUnlocked ( m_spellAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Spell );
									m_showingConflictConfirm = false;
									m_finished = true;
									m_acceptingInput = false;
									
									PlaySocketSFX();
									break;
								}
							}
						}
						// Decline is drawn in black, because Yes is the current choice in this
						// branch.
						m_textStyle.normal.textColor = Color.black;
						if (GUI.Button (new Rect ((0.5f * m_conflictRect.width), (0.65f * m_conflictRect.height), (0.4f * m_conflictRect.width), (0.3f * m_conflictRect.height)), new GUIContent (Localize.String ("Decline"), "Decline"), m_textStyle)) 
						{
							// A Decline click closes the dialog without changes, the same as
							// choosing No with Accept.
							if( m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && m_acceptingInput )
							{
								PlayClipCancleSFX();
								m_showingConflictConfirm = false;
								m_acceptingInput = false;
								m_hasOpenClipPlayed = false;
							}
						}
					}
					else
					{
						// Same two buttons with the colours swapped, because No is the current
						// choice. Each click does the same thing whichever option is highlighted.
						m_textStyle.fontSize = m_guiManager.GetDynamicTextSize( 24 );
						m_textStyle.normal.textColor = Color.black;
						if (GUI.Button (new Rect ((0.1f * m_conflictRect.width), (0.65f * m_conflictRect.height), (0.4f * m_conflictRect.width), (0.3f * m_conflictRect.height)), new GUIContent (Localize.String ("Confirm"), "Confirm"), m_textStyle)) 
						{
							if( m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && m_acceptingInput )
							{
								switch (m_currentSelection) 
								{
								case SelectionType.SELECTION_PlayerOne:
								case SelectionType.SELECTION_PlayerTwo:
								case SelectionType.SELECTION_PlayerThree:
									if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
									{
										PlayClipFortunaEquiped();
										m_playerAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect ();
										m_pickup.Aspect = m_playerAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect;
										if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
										{
											m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
											PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
										}
									}
									else
									{
										m_playerAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect = m_pickup.Aspect;
									}
									PersistentManager.SetAspectDefinitionUnlocked ( m_playerAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_PlayerOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Player );
									m_showingConflictConfirm = false;
									m_finished = true;
									m_acceptingInput = false;
									
									PlaySocketSFX();
									break;
								case SelectionType.SELECTION_WeaponOne:
								case SelectionType.SELECTION_WeaponTwo:
								case SelectionType.SELECTION_WeaponThree:
									if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
									{
										PlayClipFortunaEquiped();
										m_weaponAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect ();
										m_pickup.Aspect = m_weaponAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect;
										if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
										{
											m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
											PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
										}
									}
									else
									{
										m_weaponAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect = m_pickup.Aspect;
									}
									PersistentManager.SetAspectDefinitionUnlocked ( m_weaponAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_WeaponOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Weapon );
									m_showingConflictConfirm = false;
									m_finished = true;
									m_acceptingInput = false;
									
									PlaySocketSFX();
									break;
								case SelectionType.SELECTION_SpellOne:
								case SelectionType.SELECTION_SpellTwo:
								case SelectionType.SELECTION_SpellThree:
									if( m_pickup.Aspect.Type == Aspect.AspectType.ASPECT_Fortuna )
									{
										PlayClipFortunaEquiped();
										m_spellAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect = (m_pickup.Aspect as AspectOfFortuna).GetRandomAspect ();
										m_pickup.Aspect = m_spellAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect;
										if( !PersistentManager.GetJournalAspectDiscovered( Aspect.AspectType.ASPECT_Fortuna ) )
										{
											m_guiManager.SendDiscoveryText( JournalPage.PAGE_AspectOfFortuna );
											PersistentManager.SetJournalAspectDiscovered ( Aspect.AspectType.ASPECT_Fortuna );
										}
									}
									else
									{
										m_spellAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect = m_pickup.Aspect;
									}
									PersistentManager.SetAspectDefinitionUnlocked ( m_spellAspects [(int)m_currentSelection - (int)SelectionType.SELECTION_SpellOne]._aspect.Type,
													Aspect.AspectDefinitionType.DEFINITION_Spell );
									m_showingConflictConfirm = false;
									m_finished = true;
									m_acceptingInput = false;
									
									PlaySocketSFX();
									break;
								}
							}
						}
						m_textStyle.normal.textColor = Color.green;
						if (GUI.Button (new Rect ((0.5f * m_conflictRect.width), (0.65f * m_conflictRect.height), (0.4f * m_conflictRect.width), (0.3f * m_conflictRect.height)), new GUIContent (Localize.String ("Decline"), "Decline"), m_textStyle)) 
						{
							if( m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && m_acceptingInput )
							{
								PlayClipCancleSFX();
								m_showingConflictConfirm = false;
								m_acceptingInput = false;
								m_hasOpenClipPlayed = false;
							}
						}
					}
				}
				GUI.EndGroup();
			}
		}
		GUI.EndGroup();
		
		// GUI.tooltip now holds the tooltip of the control under the mouse, or an empty string.
		// Hover changes the selection only for the keyboard controller type and only before
		// socketing, and it does not wait for the input delay.
		if( !m_finished && m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard && GUI.tooltip.Length > 0 )
		{
			if( m_showingConflictConfirm )
			{
				// Hovering a dialog button moves the Yes/No choice to it, with a tick only on a
				// real change. Slot tooltips are ignored while the dialog is open.
				if( GUI.tooltip.Equals( "Confirm" ) && m_confirmSelection != ConflictConfirmType.CONFIRM_Yes )
				{
					PlayTickSFX();
					m_confirmSelection = ConflictConfirmType.CONFIRM_Yes;
				}
				else if( GUI.tooltip.Equals( "Decline" ) && m_confirmSelection != ConflictConfirmType.CONFIRM_No )
				{
					PlayTickSFX();
					m_confirmSelection = ConflictConfirmType.CONFIRM_No;
				}
			}
			else if( !GUI.tooltip.Equals( "Decline" ) )
			{
				// Enum.Parse accepts a numeric string as the underlying value, so the tooltip "7"
				// becomes SELECTION_SpellOne. The tick plays only when the hovered slot differs
				// from the current selection.
				SelectionType tempSelection = (SelectionType)(int)System.Enum.Parse(typeof (SelectionType), GUI.tooltip );
				if( m_currentSelection != tempSelection )
				{
					m_currentSelection = tempSelection;
					PlayTickSFX();
				}
			}
		}
	} // DrawAspectHUD()
	
	
	// Private Functions
	private void PlaySocketSFX()
	{
		// Each helper plays one fixed menu sound through the sound manager as a one-shot:
		// socketing, cursor tick, cancel, dialog open and the Fortuna roll.
		SoundManager.PlayOneShotMenuAudio( SoundType.SOUND_MenuSocketAspect );
	} // PlaySocketSFX()
	
	private void PlayTickSFX()
	{
		SoundManager.PlayOneShotMenuAudio( SoundType.SOUND_MenuTick );
	} // PlayTickSFX()
	
	private void PlayClipCancleSFX()
	{
		SoundManager.PlayOneShotMenuAudio( SoundType.SOUND_MenuCancel );
	} // PlayClipCancleSFX()
	
	private void PlayClipOpenSFX()
	{
		SoundManager.PlayOneShotMenuAudio( SoundType.SOUND_MenuOpen );
	} // PlayClipOpenSFX()
	
	private void PlayClipFortunaEquiped()
	{
		SoundManager.PlayOneShotMenuAudio( SoundType.SOUND_Fortuna );
	} // PlayClipFortunaEquiped()
	
} // AspectHUD
