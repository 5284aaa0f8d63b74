/*
 * Shows a controls menu for one input device. It lists each ControlsType with the icon
 * InputManager reports for it, and lets the player rebind every control in turn or restore
 * defaults. Initialize must run first to store the GUIManager and build the styles. ActivateHUD
 * then sets the device, player and origin flag and starts a short input delay. UpdateHUD handles
 * menu input each frame: cancel saves through ControlsManager and hands control back to the
 * GUIManager, and accept starts binding or restores defaults. While binding, UpdateHUD and
 * CheckAxisBinding share m_currentlyBinding, writing each pressed key, button or trigger with
 * ControlsManager.SetControl until CONTROLS_Max; DrawHUD reads the same state to highlight rows
 * and handle mouse clicks and hovering.
 */
using UnityEngine;
using System.Collections;

public class ControlsHUD : MonoBehaviour 
{	
	public Texture2D	m_backgroundTexture;
	public Texture2D	m_borderTexture;
	/// <summary>
	/// Drawn beside the melee icon on the interaction row in DrawHUD.
	/// </summary>
	public Texture2D	m_indicatorTexture;
	/// <summary>
	/// Shared text style that DrawHUD changes in place: font size, colour and alignment carry over
	/// between labels and frames, so each label sets what it needs before drawing.
	/// </summary>
	public GUIStyle		m_textStyle;
	/// <summary>
	/// Reused for both the large menu background and the title backing by swapping its normal
	/// background texture before each label; created in Initialize.
	/// </summary>
	private GUIStyle	m_backgroundStyle;
	/// <summary>
	/// Holds whichever icon is about to be drawn; its background is replaced before every icon
	/// label.
	/// </summary>
	private GUIStyle	m_iconStyle;
	
	private GUIManager	m_guiManager;
	private Player	m_player;

	/// <summary>
	/// Device whose presses are read and whose icons are shown; set to INPUT_Invalid by
	/// DeactivateHUD.
	/// </summary>
	private InputType m_inputType;
	
	/// <summary>
	/// Only stored here and handed back to GUIManager.DeactivateControlsHUD when the menu closes.
	/// </summary>
	private bool		m_fromPauseMenu;
	
	/// <summary>
	/// True while the rebinding sequence runs; UpdateHUD then skips menu navigation and DrawHUD
	/// shows a prompt instead of the two buttons.
	/// </summary>
	private bool m_bindingKeys;
	/// <summary>
	/// Control that the next press is assigned to; it moves forward one enum value per binding, and
	/// binding stops when it reaches CONTROLS_Max.
	/// </summary>
	private ControlsType m_currentlyBinding;
	/// <summary>
	/// Edge detector for triggers: true only when no watched trigger was past its threshold on the
	/// previous binding pass, so a held trigger binds once and not to every following control.
	/// </summary>
	private bool m_axesUp;
	/// <summary>
	/// Gate set by the AcceptInput coroutine two frames after activation or after a handled action;
	/// while it is false, UpdateHUD returns at once and the mouse buttons in DrawHUD have no
	/// effect.
	/// </summary>
	private bool m_acceptingInput;

	/// <summary>
	/// The two bottom buttons, toggled by left/right and highlighted green in DrawHUD.
	/// </summary>
	private enum Selection
	{
		SELECTION_Rebind = 0,
		SELECTION_Restore,
	};
	private Selection m_currentSelection;

	//activates the HUD
	public void Initialize (GUIManager a_manager)
	{
		// Must run before DrawHUD, which reads the manager's background textures and text sizes
		// and uses the styles built here.
		m_guiManager = a_manager;
		
		m_backgroundStyle = new GUIStyle();
		m_iconStyle = new GUIStyle();


		m_currentSelection = Selection.SELECTION_Rebind;
	}
	
	/// <summary>
	/// Active the Hud to change controls.
	/// </summary>
	public void ActivateHUD(InputType a_type, bool a_fromPauseMenu, Player a_player)
	{
		// Clearing the gate and restarting the delay keeps the press that opened this menu from
		// being read by UpdateHUD during the next two frames.
		m_acceptingInput = false;
		StartCoroutine("AcceptInput");

		m_player = a_player;
		m_inputType = a_type;

		// Starts false, so a trigger already held when binding begins is not bound until it has
		// been released once.
		m_axesUp = false;

		m_fromPauseMenu = a_fromPauseMenu;
		
		m_bindingKeys = false;
		PlayClipOpenSFX();
		
		m_currentSelection = Selection.SELECTION_Rebind;
	}	
	
	private void DeactivateHUD ()
	{	
		// Saving comes first so that rebinds and restored defaults from this session are kept;
		// RestoreDefaults itself does not save.
		ControlsManager.SaveControls();
		
		// Called before the fields below are cleared, because it needs the stored origin flag and
		// player.
		m_guiManager.DeactivateControlsHUD(m_fromPauseMenu,m_player);
		
		m_player = null;
		
		m_inputType = InputType.INPUT_Invalid;
		
		m_fromPauseMenu = false;
	}

	//handles the HUD's input each frame
	public void UpdateHUD()
	{
		if (!m_acceptingInput)
		{
			return;
		}

		// While binding, menu navigation is skipped entirely, so cancel has no effect until every
		// control is bound.
		if (m_bindingKeys)
		{
			// Bind the first key, button or trigger pressed to the control being bound, then go on to the next control
			ButtonType _first = ButtonType.BUTTON_KeyboardStart + 1;
			// The keyboard range leaves out the KeyboardStart and KeyboardEnd markers themselves;
			// joysticks replace it with their own Button_0 through Button_19.
			ButtonType _last = ButtonType.BUTTON_KeyboardEnd - 1;
			bool _axisDown = false;
			if (m_inputType == InputType.INPUT_JoystickOne)
			{
				_first = ButtonType.BUTTON_Joystick_1_Button_0;
				_last = ButtonType.BUTTON_Joystick_1_Button_19;
				// Triggers are checked before buttons; once one reports down, the second call
				// returns true without reading its axis, so at most one trigger binds per frame.
				_axisDown = CheckAxisBinding(ButtonType.BUTTON_Joystick_1_Trigger_Left, _axisDown);
				_axisDown = CheckAxisBinding(ButtonType.BUTTON_Joystick_1_Trigger_Right, _axisDown);
			}
			else if (m_inputType == InputType.INPUT_JoystickTwo)
			{
				_first = ButtonType.BUTTON_Joystick_2_Button_0;
				_last = ButtonType.BUTTON_Joystick_2_Button_19;
				_axisDown = CheckAxisBinding(ButtonType.BUTTON_Joystick_2_Trigger_Left, _axisDown);
				_axisDown = CheckAxisBinding(ButtonType.BUTTON_Joystick_2_Trigger_Right, _axisDown);
			}
			// For keyboard input no trigger is read, so this stays true.
			m_axesUp = !_axisDown;

			// Walks consecutive ButtonType values, so the chosen range must be contiguous in the
			// enum; GetKeyDown is true only on the frame a key goes down, so a held key binds
			// once.
			for (ButtonType _button = _first; _button <= _last; ++_button)
			{
				if (Input.GetKeyDown(_button.ToKeyCode()))
				{
					// Nothing here checks whether the button is already used by another control.
					ControlsManager.SetControl(m_currentlyBinding, m_inputType, _button);
					// After MoveUp is bound, the next press goes to the next ControlsType value;
					// when the increment reaches CONTROLS_Max, m_bindingKeys drops to false and
					// DrawHUD shows the buttons again.
					m_currentlyBinding = m_currentlyBinding + 1;
					m_bindingKeys = (m_currentlyBinding != ControlsType.CONTROLS_Max);
					PlaySoundTick();
					// Only the first pressed button in the range is taken per frame.
					break;
				}
			}
			// No settle delay after a binding, so the next control can be bound on the very next
			// press.
			return;
		}

		// The branches run in priority order and only one runs per frame: cancel, then the
		// left/right toggle, then accept.
		if (InputManager.PressingCancel(m_inputType))
		{
			PlaySoundCancel();
			DeactivateHUD();
		}
		else if (InputManager.PressingLeftRaw(m_inputType) || InputManager.PressingRightRaw(m_inputType))
		{
			// There are only two choices, so left and right both just flip between them.
			m_currentSelection = (m_currentSelection == Selection.SELECTION_Rebind) ? Selection.SELECTION_Restore : Selection.SELECTION_Rebind;
			PlaySoundTick();
		}
		else if (InputManager.PressingAccept(m_inputType))
		{
			if (m_currentSelection == Selection.SELECTION_Rebind)
			{
				// The accept press itself is not bound, because the settle delay below passes
				// before the binding branch reads keys again.
				m_bindingKeys = true;
				// Binding always restarts from CONTROLS_MoveUp.
				m_currentlyBinding = ControlsType.CONTROLS_MoveUp;
			}
			else
			{
				// Applies only to the current device; the result is saved when the HUD is closed.
				RestoreDefaults(m_inputType);
			}
		}
		else
		{
			// Nothing was handled this frame, so the delay is not restarted.
			return;
		}

		// Wait for the input to settle before taking the next one
		m_acceptingInput = false;
		StartCoroutine("AcceptInput");
	}

	/// <summary>
	/// Returns true if this trigger, or one checked earlier in the frame, is past its threshold,
	/// and binds it to m_currentlyBinding only when m_axesUp shows the triggers were released on
	/// the previous pass.
	/// </summary>
	private bool CheckAxisBinding(ButtonType a_type, bool a_axisAlreadyDown)
	{
		if(a_axisAlreadyDown)
		{
			return true;
		}
	

		// Only the right triggers also count a value below -0.9; left triggers count only values
		// above 0.9.
		if(a_type == ButtonType.BUTTON_Joystick_1_Trigger_Right || a_type == ButtonType.BUTTON_Joystick_2_Trigger_Right)
		{
		// The axis name is the enum name without its BUTTON_ prefix, so
		// BUTTON_Joystick_1_Trigger_Left reads the axis Joystick_1_Trigger_Left, which must exist
		// in Unity's input settings.
		if(Input.GetAxis(a_type.ToString().Substring("BUTTON_".Length)) < -0.9f)
		{
			if(m_axesUp)
			{
				ControlsManager.SetControl(m_currentlyBinding,m_inputType,a_type);
				
				m_currentlyBinding = m_currentlyBinding+1;
				// Reaching CONTROLS_Max ends the sequence, the same as for keys in UpdateHUD.
				if(m_currentlyBinding == ControlsType.CONTROLS_Max)
				{
					m_bindingKeys = false;
				}
			}
			
			// Reports down even when nothing was bound, which keeps m_axesUp false until the
			// trigger is released.
			return true;
		}
		}

		// Example: a value of 0.95 while m_axesUp is true binds and advances; a value of 0.95
		// again on the next frame returns true without binding.
		if(Input.GetAxis(a_type.ToString().Substring("BUTTON_".Length)) > .9f)
		{
			if(m_axesUp)
			{
				ControlsManager.SetControl(m_currentlyBinding,m_inputType,a_type);
				
				m_currentlyBinding = m_currentlyBinding+1;
				if(m_currentlyBinding == ControlsType.CONTROLS_Max)
				{
					m_bindingKeys = false;
				}
			}

			return true;
		}
		
		return false;
	}

	//Draws the HUD.
	public void DrawHUD()
	{
		// The menu fills the middle 80% of the screen; at 1920x1080, menuBounds is (192, 108,
		// 1536, 864).
		m_backgroundStyle.normal.background = m_guiManager.m_backgroundLarge;
		Rect menuBounds = new Rect (0.1f*Screen.width, 0.1f*Screen.height, 0.8f*Screen.width, 0.8f*Screen.height);
		GUI.Label(menuBounds, string.Empty, m_backgroundStyle );
		
		// Inset by 5% of the menu height on every side; at 1080p that is 43.2 px, which gives an
		// interior of 1449.6 by 777.6. Inside BeginGroup, all rects are relative to this interior.
		Rect interiorBounds = new Rect (menuBounds.xMin + 0.05f*menuBounds.height,
		                                  menuBounds.yMin + 0.05f*menuBounds.height,
		                                  menuBounds.width - 0.1f*menuBounds.height,
		                                  0.9f*menuBounds.height);
		GUI.BeginGroup(interiorBounds);
		
		// GetDynamicTextSize scales a base size through GUIManager; sizes are set on every draw
		// because m_textStyle keeps whatever the previous label left.
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(44);
		m_textStyle.normal.textColor = Color.black;
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		
		m_backgroundStyle.normal.background = m_guiManager.m_backgroundTitle;
		// The title backing is twice the width of the measured heading text and is centred
		// horizontally.
		float width =  m_textStyle.CalcSize(new GUIContent(Localize.String("Controls"))).x*2;
		GUI.Label (new Rect((interiorBounds.width-width)/2, 0, width,0.12f*interiorBounds.height),string.Empty,m_backgroundStyle);
		
		GUI.Label(new Rect(0, 0,interiorBounds.width,0.12f*interiorBounds.height), Localize.String("控制"), m_textStyle);
		
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(40);

		m_textStyle.normal.textColor = Color.white;
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		
	
		// Text Body
		float topOfLeftBody = 0.3f* interiorBounds.height;
		// Rows are iconSize tall with a 1% gap, so row k sits at topOfLeftBody + k*(0.01*height +
		// iconSize), with k running from -2 for movement to 7. At 1080p, topOfLeftBody is 233.3
		// and iconSize is 54.4.
		float iconSize = 0.07f*interiorBounds.height;

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(30);
		m_textStyle.alignment = TextAnchor.MiddleRight;
		// SetKeyColor turns the label green when this control is the one being bound. Left column
		// labels are right-aligned in the first 25% of the width with the icon at 26%; the right
		// column uses 50% and 76%.
		SetKeyColor(ControlsType.CONTROLS_MoveLeft);
		GUI.Label(new Rect(0, topOfLeftBody- 0.02f*interiorBounds.height - 2*iconSize, 0.25f * interiorBounds.width, iconSize),Localize.String("左"), m_textStyle);
		m_iconStyle.normal.background = InputManager.GetLeftIcon(m_inputType);
		GUI.Label(new Rect(0.26f*interiorBounds.width,topOfLeftBody- 0.02f*interiorBounds.height - 2*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		SetKeyColor(ControlsType.CONTROLS_MoveRight);
		GUI.Label(new Rect(0, topOfLeftBody - 0.01f * interiorBounds.height - iconSize, 0.25f * interiorBounds.width, iconSize), Localize.String("右"), m_textStyle);
		m_iconStyle.normal.background = InputManager.GetRightIcon(m_inputType);
		GUI.Label(new Rect(0.26f*interiorBounds.width,topOfLeftBody - 0.01f * interiorBounds.height - iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		SetKeyColor(ControlsType.CONTROLS_MoveUp);
		// Movement is split: left and right go in the left column and up and down in the right,
		// both at rows -2 and -1.
		GUI.Label(new Rect(0.5f*interiorBounds.width, topOfLeftBody- 0.02f*interiorBounds.height -2*iconSize,0.25f * interiorBounds.width, iconSize),Localize.String("上"), m_textStyle);
		m_iconStyle.normal.background = InputManager.GetUpIcon(m_inputType);
		GUI.Label(new Rect(0.76f*interiorBounds.width,topOfLeftBody- 0.02f*interiorBounds.height -2*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		SetKeyColor(ControlsType.CONTROLS_MoveDown);
		GUI.Label(new Rect(0.5f*interiorBounds.width, topOfLeftBody - 0.01f*interiorBounds.height -iconSize,0.25f * interiorBounds.width, iconSize),Localize.String("下"), m_textStyle);
		m_iconStyle.normal.background = InputManager.GetDownIcon(m_inputType);
		GUI.Label(new Rect(0.76f*interiorBounds.width,topOfLeftBody - 0.01f*interiorBounds.height - iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		SetKeyColor(ControlsType.CONTROLS_MeleeAttack);
		GUI.Label(new Rect(0, topOfLeftBody ,0.25f * interiorBounds.width,iconSize), Localize.String("近战攻击 "), m_textStyle);
		m_textStyle.normal.textColor = Color.white;
		m_iconStyle.normal.background = InputManager.GetMeleeIcon(m_inputType);
		GUI.Label(new Rect(0.26f*interiorBounds.width,topOfLeftBody ,iconSize,iconSize),string.Empty,m_iconStyle);
		
		SetKeyColor(ControlsType.CONTROLS_LaunchAttack);
		GUI.Label(new Rect(0, topOfLeftBody + 0.01f * interiorBounds.height + iconSize, 0.25f * interiorBounds.width, iconSize),Localize.String("击飞攻击 "), m_textStyle);
		// The plus sign sits one iconSize right of the first icon, and the second icon follows at
		// 27% plus 1.75 iconSize, showing a two-input combination.
		GUI.Label (new Rect(0.26f*interiorBounds.width + iconSize, topOfLeftBody+ 0.01f * interiorBounds.height + iconSize, 0.75f*iconSize, iconSize),Localize.String("+")	,m_textStyle);
		m_textStyle.normal.textColor = Color.white;
		m_iconStyle.normal.background = InputManager.GetSpecialIcon(m_inputType);
		GUI.Label(new Rect(0.26f*interiorBounds.width,topOfLeftBody + 0.01f * interiorBounds.height +  iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		m_iconStyle.normal.background = InputManager.GetAimIcon(m_inputType);
		GUI.Label (new Rect(0.27f*interiorBounds.width + 1.75f*iconSize, topOfLeftBody + 0.01f * interiorBounds.height + iconSize, iconSize, iconSize),string.Empty,m_iconStyle);
		
		SetKeyColor(ControlsType.CONTROLS_Jump);
		GUI.Label(new Rect(0, topOfLeftBody + 0.02f * interiorBounds.height+ 2*iconSize, 0.25f * interiorBounds.width, iconSize), Localize.String("跳跃"), m_textStyle);
		m_textStyle.normal.textColor = Color.white;
		m_iconStyle.normal.background = InputManager.GetJumpIcon(m_inputType);
		GUI.Label(new Rect(0.26f*interiorBounds.width,topOfLeftBody + 0.02f * interiorBounds.height+ 2*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		SetKeyColor(ControlsType.CONTROLS_Parry);
		GUI.Label(new Rect(0, topOfLeftBody + 0.03f * interiorBounds.height + 3*iconSize, 0.25f * interiorBounds.width, iconSize),Localize.String("招架"), m_textStyle);
		m_textStyle.normal.textColor = Color.white;
		m_iconStyle.normal.background = InputManager.GetParryIcon(m_inputType);
		GUI.Label(new Rect(0.26f*interiorBounds.width,topOfLeftBody + 0.03f * interiorBounds.height+ 3*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		float topOfRightBody = topOfLeftBody;
		SetKeyColor(ControlsType.CONTROLS_DashLeft);
		GUI.Label(new Rect(0.5f*interiorBounds.width, topOfRightBody,0.25f * interiorBounds.width, iconSize), Localize.String("向左冲刺"), m_textStyle);
		m_textStyle.normal.textColor = Color.white;
		m_iconStyle.normal.background = InputManager.GetLeftDashIcon(m_inputType);
		GUI.Label(new Rect(0.76f*interiorBounds.width, topOfRightBody,iconSize,iconSize),string.Empty,m_iconStyle);
		
		
		SetKeyColor(ControlsType.CONTROLS_DashRight);
		GUI.Label(new Rect(0.5f*interiorBounds.width, topOfRightBody + 0.01f * interiorBounds.height + iconSize,0.25f * interiorBounds.width, iconSize), Localize.String("向右冲刺"), m_textStyle);
		m_textStyle.normal.textColor = Color.white;
		m_iconStyle.normal.background = InputManager.GetRightDashIcon(m_inputType);
		GUI.Label(new Rect(0.76f*interiorBounds.width, topOfRightBody + 0.01f * interiorBounds.height + iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		SetKeyColor(ControlsType.CONTROLS_SpellStance);
		GUI.Label(new Rect(0.5f*interiorBounds.width, topOfRightBody +0.02f * interiorBounds.height + 2*iconSize,0.25f * interiorBounds.width, iconSize), Localize.String("法术姿态 "), m_textStyle);
		m_textStyle.alignment = TextAnchor.MiddleLeft;
		// The hold hint is left-aligned so it starts right after the icon.
		GUI.Label(new Rect(0.775f*interiorBounds.width + iconSize, topOfRightBody +0.02f * interiorBounds.height + 2*iconSize, 0.75f*iconSize, iconSize), Localize.String("(按住)")	,m_textStyle);
		m_textStyle.alignment = TextAnchor.MiddleRight;
		m_textStyle.normal.textColor = Color.white;
		m_iconStyle.normal.background = InputManager.GetSpellStaneIcon(m_inputType);
		GUI.Label(new Rect(0.76f*interiorBounds.width, topOfRightBody +0.02f * interiorBounds.height + 2*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		// No SetKeyColor here: this row has no ControlsType of its own and uses the white set just
		// above.
		GUI.Label(new Rect(0.5f*interiorBounds.width, topOfRightBody +0.03f * interiorBounds.height + 3*iconSize,0.25f * interiorBounds.width, iconSize), Localize.String("施放法术"), m_textStyle);
		GUI.Label (new Rect(0.76f*interiorBounds.width + iconSize, topOfRightBody+ 0.03f * interiorBounds.height + 3*iconSize, 0.75f*iconSize, iconSize),Localize.String("+")	,m_textStyle);
		GUI.Label (new Rect(0.77f * interiorBounds.width+ 2.75f*iconSize, topOfRightBody + 0.03f * interiorBounds.height + 3*iconSize, 0.75f*iconSize, iconSize),Localize.String("+")	,m_textStyle);
		
		m_iconStyle.normal.background = InputManager.GetSpellStaneIcon(m_inputType);
		GUI.Label(new Rect(0.76f*interiorBounds.width,topOfRightBody + 0.03f * interiorBounds.height+ 3*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		m_iconStyle.normal.background = InputManager.GetMeleeIcon(m_inputType);
		GUI.Label(new Rect(0.77f * interiorBounds.width + 1.75f*iconSize,topOfRightBody + 0.03f * interiorBounds.height+ 3*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		m_iconStyle.normal.background = InputManager.GetAimIcon(m_inputType);
		GUI.Label(new Rect(0.775f*interiorBounds.width + 3.75f*iconSize,topOfRightBody + 0.03f * interiorBounds.height+ 3*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		SetKeyColor(ControlsType.CONTROLS_UseItem);
		GUI.Label(new Rect(0.5f*interiorBounds.width, topOfRightBody +0.04f * interiorBounds.height + 4*iconSize,0.25f * interiorBounds.width, iconSize), Localize.String("使用物品"), m_textStyle);
		m_textStyle.normal.textColor = Color.white;
		m_iconStyle.normal.background = InputManager.GetUseItemIcon(m_inputType);
		GUI.Label(new Rect(0.76f*interiorBounds.width, topOfRightBody +0.04f * interiorBounds.height + 4*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		// Also drawn in plain white: a combination row of the melee icon plus m_indicatorTexture.
		GUI.Label(new Rect(0, topOfLeftBody +0.04f * interiorBounds.height + 4*iconSize,0.25f * interiorBounds.width, iconSize), Localize.String("互动"), m_textStyle);
		GUI.Label (new Rect(0.26f*interiorBounds.width + iconSize, topOfLeftBody+ 0.04f * interiorBounds.height + 4*iconSize, 0.75f*iconSize, iconSize),Localize.String("+")	,m_textStyle);
		m_textStyle.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(0.27f * interiorBounds.width+ 2.75f*iconSize,topOfLeftBody + 0.04f * interiorBounds.height+ 4*iconSize, 0.75f*iconSize,iconSize),Localize.String("头上"),m_textStyle);
		m_textStyle.alignment = TextAnchor.MiddleRight;
		m_iconStyle.normal.background = InputManager.GetMeleeIcon(m_inputType);
		GUI.Label(new Rect(0.26f*interiorBounds.width,topOfLeftBody + 0.04f * interiorBounds.height+ 4*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		m_iconStyle.normal.background = m_indicatorTexture;
		GUI.Label(new Rect(0.27f * interiorBounds.width + 1.75f*iconSize,topOfLeftBody + 0.04f * interiorBounds.height+ 4*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		
		// second column labels

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(40);

		m_textStyle.alignment = TextAnchor.MiddleCenter;
		
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(30);

		m_textStyle.alignment = TextAnchor.MiddleRight;
		SetKeyColor(ControlsType.CONTROLS_Pause);
		GUI.Label(new Rect(0.5f*interiorBounds.width, topOfRightBody +0.05f * interiorBounds.height + 5*iconSize,0.25f * interiorBounds.width, iconSize), Localize.String("暂停"), m_textStyle);
		m_textStyle.normal.textColor = Color.white;
		m_iconStyle.normal.background = InputManager.GetPauseIcon(m_inputType);
		GUI.Label(new Rect(0.76f*interiorBounds.width, topOfRightBody +0.05f * interiorBounds.height + 5*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		SetKeyColor(ControlsType.CONTROLS_Map);
		GUI.Label(new Rect(0.5f*interiorBounds.width, topOfRightBody +0.06f * interiorBounds.height + 6*iconSize,0.25f * interiorBounds.width, iconSize),Localize.String("切换小地图"), m_textStyle);
		m_textStyle.normal.textColor = Color.white;
		m_iconStyle.normal.background = InputManager.GetSelectIcon(m_inputType);
		GUI.Label(new Rect(0.76f*interiorBounds.width, topOfRightBody +0.06f * interiorBounds.height + 6*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		// The second map row reuses the select icon with a hold hint and has no highlight of its
		// own.
		GUI.Label(new Rect(0.5f*interiorBounds.width, topOfRightBody +0.07f * interiorBounds.height + 7*iconSize,0.25f * interiorBounds.width, iconSize),Localize.String("地图"), m_textStyle);
		m_textStyle.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(0.775f * interiorBounds.width+ iconSize, topOfRightBody + 0.07f * interiorBounds.height+ 7*iconSize, 0.25f*interiorBounds.width,iconSize),Localize.String("(按住)"),m_textStyle); 
		m_textStyle.alignment = TextAnchor.MiddleRight;
		m_iconStyle.normal.background = InputManager.GetSelectIcon(m_inputType);
		GUI.Label(new Rect(0.76f*interiorBounds.width, topOfRightBody +0.07f * interiorBounds.height + 7*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		// SECOND COLUMN ICONS END	
		
		SetKeyColor(ControlsType.CONTROLS_Accept);
		GUI.Label(new Rect(0, topOfLeftBody +0.05f * interiorBounds.height + 5*iconSize,0.25f * interiorBounds.width, iconSize), Localize.String("接受"), m_textStyle);
		m_textStyle.normal.textColor = Color.white;
		m_iconStyle.normal.background = InputManager.GetAcceptIcon(m_inputType);
		GUI.Label(new Rect(0.26f*interiorBounds.width, topOfLeftBody +0.05f * interiorBounds.height + 5*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		SetKeyColor(ControlsType.CONTROLS_Cancel);
		GUI.Label(new Rect(0, topOfLeftBody +0.06f * interiorBounds.height + 6*iconSize,0.25f * interiorBounds.width, iconSize), Localize.String("取消"), m_textStyle);
		m_textStyle.normal.textColor = Color.white;
		m_iconStyle.normal.background = InputManager.GetCancelIcon(m_inputType);
		GUI.Label(new Rect(0.26f*interiorBounds.width, topOfLeftBody +0.06f * interiorBounds.height + 6*iconSize,iconSize,iconSize),string.Empty,m_iconStyle);
		
		// During binding, the bottom strip shows a prompt naming the current control in place of
		// the buttons.
		if(m_bindingKeys)
		{
			m_textStyle.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect(0,0.95f*interiorBounds.height,1*interiorBounds.width,0.05f*interiorBounds.height),string.Format(Localize.String("按任何键绑定到{0}"),m_currentlyBinding.ReadableName()),m_textStyle);
		}
		else
		{
			m_textStyle.normal.textColor = Color.white;
			m_textStyle.alignment = TextAnchor.MiddleCenter;
			m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(38);

			// The keyboard selection is shown by colouring the selected button green.
			if(m_currentSelection == Selection.SELECTION_Rebind)
			{
				m_textStyle.normal.textColor = Color.green;
			}
			else
			{
				m_textStyle.normal.textColor = Color.white;
			}

			// A click acts only after the settle delay has passed and only when the HUD was opened
			// for the keyboard; GUI.Button returns true only on the click frame. The tooltip tag
			// in the GUIContent is what the hover check below reads.
			if(GUI.Button(new Rect(0.1f*interiorBounds.width,0.95f*interiorBounds.height,0.4f*interiorBounds.width,0.05f*interiorBounds.height),new GUIContent(Localize.String("重新绑定按键"),"Rebind"), m_textStyle) && m_acceptingInput && m_inputType == InputType.INPUT_Keyboard)
			{
				m_bindingKeys = true;
				m_currentlyBinding = ControlsType.CONTROLS_MoveUp;
			}
			if(m_currentSelection == Selection.SELECTION_Restore)
			{
				m_textStyle.normal.textColor = Color.green;
			}
			else
			{
				m_textStyle.normal.textColor = Color.white;
			}

			// Same gating as the Rebind button; restores keyboard defaults.
			if(GUI.Button(new Rect(0.5f*interiorBounds.width,0.95f*interiorBounds.height,0.4f*interiorBounds.width,0.05f*interiorBounds.height),new GUIContent(Localize.String("恢复默认值"),"Restore"), m_textStyle)  && m_acceptingInput && m_inputType == InputType.INPUT_Keyboard)
			{   			
				RestoreDefaults(InputType.INPUT_Keyboard);
			}
		}
		
		// GUI.tooltip is read after the group ends and reflects the control under the mouse in
		// this GUI pass.
		GUI.EndGroup();

		// Hovering a button moves the keyboard selection to it, with a tick only when the
		// selection actually changes.
		if(m_inputType == InputType.INPUT_Keyboard && GUI.tooltip.Length > 0)
		{
			if(GUI.tooltip.Equals("Rebind")  &&  m_currentSelection == Selection.SELECTION_Restore)
			{
				PlaySoundTick();
				m_currentSelection = Selection.SELECTION_Rebind;
			}
			else if(GUI.tooltip.Equals("Restore")  &&  m_currentSelection == Selection.SELECTION_Rebind)
			{
				PlaySoundTick();
				m_currentSelection = Selection.SELECTION_Restore;
			}
		}
	}

	/// <summary>
	/// Sets colour only; rows that draw more text afterwards reset it to white themselves.
	/// </summary>
	private void SetKeyColor(ControlsType a_control)
	{
		if(m_bindingKeys && m_currentlyBinding == a_control)
		{
			m_textStyle.normal.textColor = Color.green;
		}
		else
		{
			m_textStyle.normal.textColor = Color.white;
		}
	}
	
	/// <summary>
	/// Writes fixed bindings through ControlsManager.SetControl without saving; any other InputType
	/// does nothing.
	/// </summary>
	private void RestoreDefaults(InputType a_type)
	{
		if(a_type == InputType.INPUT_Keyboard)
		{
			// Jump and Accept both get Spacebar, and Pause and Cancel both get Esc.
			ControlsManager.SetControl(ControlsType.CONTROLS_MoveUp,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_W);
			ControlsManager.SetControl(ControlsType.CONTROLS_MoveDown,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_S);
			ControlsManager.SetControl(ControlsType.CONTROLS_MoveLeft,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_A);
			ControlsManager.SetControl(ControlsType.CONTROLS_MoveRight,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_D);
			ControlsManager.SetControl(ControlsType.CONTROLS_MeleeAttack,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_Mouse0);
			ControlsManager.SetControl(ControlsType.CONTROLS_LaunchAttack,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_Mouse1);
			ControlsManager.SetControl(ControlsType.CONTROLS_Jump,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_Spacebar);
			ControlsManager.SetControl(ControlsType.CONTROLS_Parry,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_F);
			ControlsManager.SetControl(ControlsType.CONTROLS_DashLeft,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_Q);
			ControlsManager.SetControl(ControlsType.CONTROLS_DashRight,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_E);
			ControlsManager.SetControl(ControlsType.CONTROLS_SpellStance,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_LeftShift);
			ControlsManager.SetControl(ControlsType.CONTROLS_UseItem,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_R);
			ControlsManager.SetControl(ControlsType.CONTROLS_Map,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_Tab);
			ControlsManager.SetControl(ControlsType.CONTROLS_Pause,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_Esc);
			ControlsManager.SetControl(ControlsType.CONTROLS_Accept,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_Spacebar);
			ControlsManager.SetControl(ControlsType.CONTROLS_Cancel,InputType.INPUT_Keyboard,ButtonType.BUTTON_Keyboard_Esc);
		}
		else if(a_type == InputType.INPUT_JoystickOne)
		{
			// don't rebind moving keys
			ControlsManager.SetControl(ControlsType.CONTROLS_MeleeAttack,a_type,ButtonType.BUTTON_Joystick_1_Button_2);
			// Jump and Accept share button 0, Parry and Cancel share button 1, and the triggers go
			// to SpellStance and UseItem.
			ControlsManager.SetControl(ControlsType.CONTROLS_LaunchAttack,a_type,ButtonType.BUTTON_Joystick_1_Button_3);
			ControlsManager.SetControl(ControlsType.CONTROLS_Jump,a_type,ButtonType.BUTTON_Joystick_1_Button_0);
			ControlsManager.SetControl(ControlsType.CONTROLS_Parry,a_type,ButtonType.BUTTON_Joystick_1_Button_1);
			ControlsManager.SetControl(ControlsType.CONTROLS_DashLeft,a_type,ButtonType.BUTTON_Joystick_1_Button_4);
			ControlsManager.SetControl(ControlsType.CONTROLS_DashRight,a_type,ButtonType.BUTTON_Joystick_1_Button_5);
			ControlsManager.SetControl(ControlsType.CONTROLS_SpellStance,a_type,ButtonType.BUTTON_Joystick_1_Trigger_Left);
			ControlsManager.SetControl(ControlsType.CONTROLS_UseItem,a_type,ButtonType.BUTTON_Joystick_1_Trigger_Right);
			ControlsManager.SetControl(ControlsType.CONTROLS_Map,a_type,ButtonType.BUTTON_Joystick_1_Button_6);
			ControlsManager.SetControl(ControlsType.CONTROLS_Pause,a_type,ButtonType.BUTTON_Joystick_1_Button_7);
			ControlsManager.SetControl(ControlsType.CONTROLS_Accept,a_type,ButtonType.BUTTON_Joystick_1_Button_0);
			ControlsManager.SetControl(ControlsType.CONTROLS_Cancel,a_type,ButtonType.BUTTON_Joystick_1_Button_1);
		}
		else if(a_type == InputType.INPUT_JoystickTwo)
		{
			// don't rebind moving keys
			ControlsManager.SetControl(ControlsType.CONTROLS_MeleeAttack,a_type,ButtonType.BUTTON_Joystick_2_Button_2);
			// Mirrors the first joystick layout with Joystick_2 values.
			ControlsManager.SetControl(ControlsType.CONTROLS_LaunchAttack,a_type,ButtonType.BUTTON_Joystick_2_Button_3);
			ControlsManager.SetControl(ControlsType.CONTROLS_Jump,a_type,ButtonType.BUTTON_Joystick_2_Button_0);
			ControlsManager.SetControl(ControlsType.CONTROLS_Parry,a_type,ButtonType.BUTTON_Joystick_2_Button_1);
			ControlsManager.SetControl(ControlsType.CONTROLS_DashLeft,a_type,ButtonType.BUTTON_Joystick_2_Button_4);
			ControlsManager.SetControl(ControlsType.CONTROLS_DashRight,a_type,ButtonType.BUTTON_Joystick_2_Button_5);
			ControlsManager.SetControl(ControlsType.CONTROLS_SpellStance,a_type,ButtonType.BUTTON_Joystick_2_Trigger_Left);
			ControlsManager.SetControl(ControlsType.CONTROLS_UseItem,a_type,ButtonType.BUTTON_Joystick_2_Trigger_Right);
			ControlsManager.SetControl(ControlsType.CONTROLS_Map,a_type,ButtonType.BUTTON_Joystick_2_Button_6);
			ControlsManager.SetControl(ControlsType.CONTROLS_Pause,a_type,ButtonType.BUTTON_Joystick_2_Button_7);
			ControlsManager.SetControl(ControlsType.CONTROLS_Accept,a_type,ButtonType.BUTTON_Joystick_2_Button_0);
			ControlsManager.SetControl(ControlsType.CONTROLS_Cancel,a_type,ButtonType.BUTTON_Joystick_2_Button_1);
		}
	}
	
	private IEnumerator AcceptInput()
	{
		// Each yield return null resumes on the next frame, so two frames pass before input is
		// accepted again.
		yield return null;
		yield return null;

		m_acceptingInput = true;
	}

	//plays the cancel sound
	private void PlaySoundCancel()
	{
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuCancel);
	}
	
	//plays the opening sound
	private void PlayClipOpenSFX()
	{
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuOpen);
	}
	
	private void PlaySoundTick()
	{
		// Played for selection changes and for each key or button bound by the loop in UpdateHUD.
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuTick);
	}
}
