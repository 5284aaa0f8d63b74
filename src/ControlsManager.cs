/*
 * Keeps one in-memory table per input device (keyboard, joystick one, joystick two) mapping each
 * control to a button, loaded from and written back to PersistentManager. LoadControls must run
 * first, because the tables start null and any get, set or save before it fails. SetControl
 * changes memory only, until SaveControls persists it.
 */
using System.Collections.Generic;

public static class ControlsManager
{
	/// <summary>
	/// Null until LoadControls, which replaces all three tables with fresh ones on each call.
	/// </summary>
	private static Dictionary<ControlsType, ButtonType>	s_keyboardControls = null;
	private static Dictionary<ControlsType, ButtonType>	s_joystickOneControls = null;
	private static Dictionary<ControlsType, ButtonType>	s_joystickTwoControls = null;
		
	public static Dictionary<ControlsType, ButtonType>	KeyboardControls		{ get { return s_keyboardControls; } }
	public static Dictionary<ControlsType, ButtonType>	JoystickOneControls		{ get { return s_joystickOneControls; } }
	public static Dictionary<ControlsType, ButtonType>	JoystickTwoControls		{ get { return s_joystickTwoControls; } }
	
	
	
	public static void LoadControls ()
	{
		s_keyboardControls		= new Dictionary<ControlsType, ButtonType> ();
		s_joystickOneControls	= new Dictionary<ControlsType, ButtonType> ();
		s_joystickTwoControls	= new Dictionary<ControlsType, ButtonType> ();
		
		// Covers every value strictly between the Invalid and Max markers, so neither marker gets
		// a binding; because the dictionaries are fresh, Add never meets a duplicate key.
		for( int i = (int)ControlsType.CONTROLS_Invalid + 1; i < (int)ControlsType.CONTROLS_Max; ++i )
		{
			s_keyboardControls.Add 		( (ControlsType)i, PersistentManager.GetControls ( (ControlsType)i, InputType.INPUT_Keyboard ) );
			s_joystickOneControls.Add 	( (ControlsType)i, PersistentManager.GetControls ( (ControlsType)i, InputType.INPUT_JoystickOne ) );
			s_joystickTwoControls.Add 	( (ControlsType)i, PersistentManager.GetControls ( (ControlsType)i, InputType.INPUT_JoystickTwo ) );
		}
	}
	
	public static void SaveControls ()
	{
		// Relies on LoadControls having filled every key in this range; a missing key would throw
		// KeyNotFoundException.
		for( int i = (int)ControlsType.CONTROLS_Invalid + 1; i < (int)ControlsType.CONTROLS_Max; ++i )
		{
			PersistentManager.SetControls ( (ControlsType)i, InputType.INPUT_Keyboard, KeyboardControls [ (ControlsType)i ] );
			PersistentManager.SetControls ( (ControlsType)i, InputType.INPUT_JoystickOne, JoystickOneControls [ (ControlsType)i ] );
			PersistentManager.SetControls ( (ControlsType)i, InputType.INPUT_JoystickTwo, JoystickTwoControls [ (ControlsType)i ] );
		}
	}
	
	public static void SetControl ( ControlsType a_controlType, InputType a_inputType, ButtonType a_buttonType )
	{
		Dictionary<ControlsType, ButtonType> s_currentControls = null;
		
		switch( a_inputType )
		{
		case InputType.INPUT_Keyboard:
			s_currentControls = s_keyboardControls;
			break;
	
		case InputType.INPUT_JoystickOne:
			s_currentControls = s_joystickOneControls;
			break;
		
		case InputType.INPUT_JoystickTwo:
			s_currentControls = s_joystickTwoControls;
			break;
		}
		
		// Any other input type leaves the table null and fails here; an existing binding is
		// overwritten.
		s_currentControls[a_controlType] = a_buttonType;
	}
	
	public static ButtonType GetControl ( ControlsType a_controlType, InputType a_inputType )
	{
		switch( a_inputType )
		{
		case InputType.INPUT_Keyboard:
			return s_keyboardControls[a_controlType];
			
		case InputType.INPUT_JoystickOne:
			return s_joystickOneControls[a_controlType];
		
		case InputType.INPUT_JoystickTwo:
			return s_joystickTwoControls[a_controlType];
		}
		
		// Reached only for input types other than the three devices; a control missing from a
		// table throws KeyNotFoundException above instead.
		throw new System.Exception ("输入类型无效，无法得到控制："+a_inputType);
	}
}
