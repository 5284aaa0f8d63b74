/*
 * Shows the tutorial room's on-screen hints: each trigger box displays one localized line while
 * the player is inside it and clears it when they leave. Initialize hooks an enter and an exit
 * handler onto every box and sets up two exit points, and UnInitialize removes exactly the same
 * handlers before returning the base class's saved data. Hint strings are localized once, when the
 * component is created. At display time their {0} placeholders become '|' markers, sent together
 * with the same number of button icons chosen for the player's ControllerType. Every exit handler
 * just calls KillMessageText(true).
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class Tutorial : RoomEvent {
	// Textboxes
	public PlayerEnterTriggerBox JumpTextBox;
	public PlayerEnterTriggerBox JumpBoostTextBox;
	public PlayerEnterTriggerBox DashTextBox;
	public PlayerEnterTriggerBox AirDashTextBox;
	public PlayerEnterTriggerBox OneWayTextBox;
	public PlayerEnterTriggerBox AttackTextBox;
	public PlayerEnterTriggerBox LaunchAttackBox;
	public PlayerEnterTriggerBox EnemyLaunchAttackBox;
	public PlayerEnterTriggerBox EnemyLaunchDamageAttackBox;
	public PlayerEnterTriggerBox ParryTextBox;
	public PlayerEnterTriggerBox SpellTextBox;
	public PlayerEnterTriggerBox MagnetTextBox;
	public PlayerEnterTriggerBox ChestTextBox;
	public PlayerEnterTriggerBox AspectTextBox;
	public PlayerEnterTriggerBox TutorialDoneBox;

	/// <summary>
	/// Optional; when set, Initialize finds the ExitPoints component on the object or its children
	/// and sets its direction and transition type.
	/// </summary>
	public GameObject TitleExit;
	public GameObject GameExit;

	// Text contents
	private readonly string m_ParryText = Localize.String("\"你什么都不记得了是吗?\"");
	private readonly string m_JumpText = Localize.String("\"跳越…\" {0}");
	private readonly string m_JumpBoostText = Localize.String("\"跳高点\" 按住 {0}");
	private readonly string m_DashText = Localize.String("\"冲刺通过…\" {0}或{0}");
	private readonly string m_AirDashText = Localize.String("\"跳起，然后冲刺…\" {0}+{0}或{0}");
	private readonly string m_OneWayText = Localize.String("\"下落…\" {0}+{0}");
	private readonly string m_LaunchText = Localize.String("\"击飞罐子，打中他\" 瞄准 {0}+{0}");
	private readonly string m_EnemyLaunchText = Localize.String("\"他已经踉跄了，击飞他。\" 瞄准 {0}+{0}");
	private readonly string m_SpellText = Localize.String("\"施放法术…打破罐子\" 按住 {0}, 瞄准 {0}+{0}");
	private readonly string m_MagnetText = Localize.String("\"闪烁攻击\" 瞄准{0}+{0}");
	private readonly string m_ChestText = Localize.String("\"很好。打开箱子。\" {0}+{0}");
	private readonly string m_AspectText = Localize.String("\"这是众神的赐福。要明智的使用。\" {0}+{0}");
	private readonly string m_TutorialDoneText = Localize.String("\"钉刺…痛…\"");
	private readonly string m_EnemyLaunchDamageText = Localize.String("\"我能教你的只有这么多了。祝你好运。\"");

    /// <summary>
    /// With an empty argument array, string.Format returns the localized text unchanged because it
    /// has no placeholders. If a translation added a {0}, this initializer would throw a
    /// FormatException at construction.
    /// </summary>
    private readonly string m_AttackText = string.Format(Localize.String("\"Good.\""), new object[0]);
	
	/// <summary>
	/// The base class is initialized first, then the handlers are attached. Any box added here
	/// needs a matching removal in UnInitialize, or the box keeps calling into this instance after
	/// the room is torn down.
	/// </summary>
	public override void Initialize(Module a_module, bool a_previouslyVisited = false, object a_savedData = null)
	{
		base.Initialize(a_module, a_previouslyVisited, a_savedData);

		// Textboxes
		JumpTextBox.PlayerEntered					+= JumpTextBox_PlayerEntered;
		JumpBoostTextBox.PlayerEntered				+= JumpBoostTextBox_PlayerEntered;
		DashTextBox.PlayerEntered					+= DashTextBox_PlayerEntered;
		AirDashTextBox.PlayerEntered				+= AirDashTextBox_PlayerEntered;
		OneWayTextBox.PlayerEntered					+= OneWayTextBox_PlayerEntered;
		AttackTextBox.PlayerEntered					+= AttackTextBox_PlayerEntered;
		LaunchAttackBox.PlayerEntered				+= LaunchAttackBox_PlayerEntered;
		EnemyLaunchAttackBox.PlayerEntered			+= EnemyLaunchAttackBox_PlayerEntered;
		EnemyLaunchDamageAttackBox.PlayerEntered	+= EnemyLaunchDamageAttackBox_PlayerEntered;
		ParryTextBox.PlayerEntered					+= ParryTextBox_PlayerEntered;
		SpellTextBox.PlayerEntered					+= SpellTextBox_PlayerEntered;
		MagnetTextBox.PlayerEntered					+= MagnetTextBox_PlayerEntered;
		ChestTextBox.PlayerEntered					+= ChestTextBox_PlayerEntered;
		AspectTextBox.PlayerEntered					+= AspectTextBox_PlayerEntered;
		TutorialDoneBox.PlayerEntered				+= TutorialDoneBox_PlayerEntered;
		JumpTextBox.PlayerExited					+= JumpTextBox_PlayerExited;
		JumpBoostTextBox.PlayerExited				+= JumpBoostTextBox_PlayerExited;
		DashTextBox.PlayerExited					+= DashTextBox_PlayerExited;
		AirDashTextBox.PlayerExited					+= AirDashTextBox_PlayerExited;
		OneWayTextBox.PlayerExited					+= OneWayTextBox_PlayerExited;
		AttackTextBox.PlayerExited					+= AttackTextBox_PlayerExited;
		LaunchAttackBox.PlayerExited				+= LaunchAttackBox_PlayerExited;
		EnemyLaunchAttackBox.PlayerExited			+= EnemyLaunchAttackBox_PlayerExited;
		EnemyLaunchDamageAttackBox.PlayerExited		+= EnemyLaunchDamageAttackBox_PlayerExited;
		ParryTextBox.PlayerExited					+= ParryTextBox_PlayerExited;
		SpellTextBox.PlayerExited					+= SpellTextBox_PlayerExited;
		MagnetTextBox.PlayerExited					+= MagnetTextBox_PlayerExited;
		ChestTextBox.PlayerExited					+= ChestTextBox_PlayerExited;
		AspectTextBox.PlayerExited					+= AspectTextBox_PlayerExited;
		TutorialDoneBox.PlayerExited				+= TutorialDoneBox_PlayerExited;

		// The title exit is set to quit and the game exit to a level transition, both with the
		// back direction. Either object may be left unassigned, but if it is set it must carry an
		// ExitPoints component somewhere in its hierarchy.
		if (TitleExit != null)
		{
			ExitPoints exitPoint = TitleExit.GetComponentInChildren<ExitPoints>();
			exitPoint.m_controlDirection = Direction.DIRECTION_Back;
			exitPoint.m_transitionType = ExitPoints.TransitionType.TRANSITION_Quit;
		}

		if (GameExit != null)
		{
			ExitPoints exitPoint = GameExit.GetComponentInChildren<ExitPoints>();
			exitPoint.m_controlDirection = Direction.DIRECTION_Back;
			exitPoint.m_transitionType = ExitPoints.TransitionType.TRANSITION_Level;
		}
	}

	/// <summary>
	/// Mirrors Initialize handler for handler, so each box drops both of its delegates.
	/// </summary>
	public override object UnInitialize()
	{
		// Textboxes
		JumpTextBox.PlayerEntered					-= JumpTextBox_PlayerEntered;
		JumpBoostTextBox.PlayerEntered				-= JumpBoostTextBox_PlayerEntered;
		DashTextBox.PlayerEntered					-= DashTextBox_PlayerEntered;
		AirDashTextBox.PlayerEntered				-= AirDashTextBox_PlayerEntered;
		OneWayTextBox.PlayerEntered					-= OneWayTextBox_PlayerEntered;
		AttackTextBox.PlayerEntered					-= AttackTextBox_PlayerEntered;
		LaunchAttackBox.PlayerEntered				-= LaunchAttackBox_PlayerEntered;
		EnemyLaunchAttackBox.PlayerEntered			-= EnemyLaunchAttackBox_PlayerEntered;
		EnemyLaunchDamageAttackBox.PlayerEntered	-= EnemyLaunchDamageAttackBox_PlayerEntered;
		ParryTextBox.PlayerEntered					-= ParryTextBox_PlayerEntered;
		SpellTextBox.PlayerEntered					-= SpellTextBox_PlayerEntered;
		MagnetTextBox.PlayerEntered					-= MagnetTextBox_PlayerEntered;
		ChestTextBox.PlayerEntered					-= ChestTextBox_PlayerEntered;
		AspectTextBox.PlayerEntered					-= AspectTextBox_PlayerEntered;
		TutorialDoneBox.PlayerEntered				-= TutorialDoneBox_PlayerEntered;
		JumpTextBox.PlayerExited					-= JumpTextBox_PlayerExited;
		JumpBoostTextBox.PlayerExited				-= JumpBoostTextBox_PlayerExited;
		DashTextBox.PlayerExited					-= DashTextBox_PlayerExited;
		AirDashTextBox.PlayerExited					-= AirDashTextBox_PlayerExited;
		OneWayTextBox.PlayerExited					-= OneWayTextBox_PlayerExited;
		AttackTextBox.PlayerExited					-= AttackTextBox_PlayerExited;
		LaunchAttackBox.PlayerExited				-= LaunchAttackBox_PlayerExited;
		EnemyLaunchAttackBox.PlayerExited			-= EnemyLaunchAttackBox_PlayerExited;
		EnemyLaunchDamageAttackBox.PlayerExited		-= EnemyLaunchDamageAttackBox_PlayerExited;
		ParryTextBox.PlayerExited					-= ParryTextBox_PlayerExited;
		SpellTextBox.PlayerExited					-= SpellTextBox_PlayerExited;
		MagnetTextBox.PlayerExited					-= MagnetTextBox_PlayerExited;
		ChestTextBox.PlayerExited					-= ChestTextBox_PlayerExited;
		AspectTextBox.PlayerExited					-= AspectTextBox_PlayerExited;
		TutorialDoneBox.PlayerExited				-= TutorialDoneBox_PlayerExited;

		// This class keeps no state of its own, so the base class's saved data is returned as it
		// is.
		return base.UnInitialize();
	}

	/// <summary>
	/// The single {0} becomes '|', giving for example "…{0}" → "…|", and one jump icon is passed on
	/// its own rather than in a list.
	/// </summary>
	private void JumpTextBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(string.Format(m_JumpText, '|'), 
										InputManager.GetJumpIcon(aPlayer.ControllerType),
										true);
	}

	/// <summary>
	/// Same one-marker, one-icon pattern as the jump hint; the text asks the player to hold the
	/// jump button.
	/// </summary>
	private void JumpBoostTextBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(string.Format(m_JumpBoostText, '|'),
										InputManager.GetJumpIcon(aPlayer.ControllerType),
										true);
	}

	/// <summary>
	/// Both placeholders take the same '|' argument, so "{0}或{0}" becomes "|或|". The two icons are
	/// listed left dash first, then right dash, one per marker.
	/// </summary>
	private void DashTextBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(string.Format(m_DashText, '|'),
										new List<Texture2D>{InputManager.GetLeftDashIcon(aPlayer.ControllerType), InputManager.GetRightDashIcon(aPlayer.ControllerType)},
										true);
	}

	/// <summary>
	/// Three markers from "{0}+{0}或{0}" become "|+|或|", matched by three icons in the order jump,
	/// left dash, right dash.
	/// </summary>
	private void AirDashTextBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(string.Format(m_AirDashText, '|'),
										new List<Texture2D>{InputManager.GetJumpIcon(aPlayer.ControllerType), InputManager.GetLeftDashIcon(aPlayer.ControllerType), InputManager.GetRightDashIcon(aPlayer.ControllerType)},
										true);
	}

	/// <summary>
	/// Two markers, "|+|", paired with the down icon and then the jump icon.
	/// </summary>
	private void OneWayTextBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(string.Format(m_OneWayText, '|'),
										new List<Texture2D>{InputManager.GetDownIcon(aPlayer.ControllerType), InputManager.GetJumpIcon(aPlayer.ControllerType)},
										true);
	}

	/// <summary>
	/// The text has no icon markers, so only the string and the flag are sent.
	/// </summary>
	private void AttackTextBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(m_AttackText,
										true);
	}

	/// <summary>
	/// Aim, then special: two icons for the two markers in "{0}+{0}".
	/// </summary>
	private void LaunchAttackBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(string.Format(m_LaunchText, '|'),
										new List<Texture2D>{InputManager.GetAimIcon(aPlayer.ControllerType), InputManager.GetSpecialIcon(aPlayer.ControllerType)},
										true);
	}

	/// <summary>
	/// Same icons and order as the launch hint; only the wording differs.
	/// </summary>
	private void EnemyLaunchAttackBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(string.Format(m_EnemyLaunchText, '|'),
										new List<Texture2D>{InputManager.GetAimIcon(aPlayer.ControllerType), InputManager.GetSpecialIcon(aPlayer.ControllerType)},
										true);
	}

	/// <summary>
	/// Plain text without icons, sent in the compact two-argument form.
	/// </summary>
	private void EnemyLaunchDamageAttackBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(m_EnemyLaunchDamageText, true);
	}

	/// <summary>
	/// Plain text: the parry string has no placeholders, so it is not formatted.
	/// </summary>
	private void ParryTextBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(m_ParryText,
										true);
	}

	/// <summary>
	/// Three markers: the first follows "按住" and the other two form "|+|". The icons are listed in
	/// the same order: the GetSpellStaneIcon result, then aim, then melee.
	/// </summary>
	private void SpellTextBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(string.Format(m_SpellText, '|'), 
										new List<Texture2D> { InputManager.GetSpellStaneIcon(aPlayer.ControllerType), InputManager.GetAimIcon(aPlayer.ControllerType), InputManager.GetMeleeIcon(aPlayer.ControllerType)},
										true);
	}

	/// <summary>
	/// Aim, then melee, for the two markers in "{0}+{0}".
	/// </summary>
	private void MagnetTextBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(string.Format(m_MagnetText, '|'),
										new List<Texture2D>{ InputManager.GetAimIcon(aPlayer.ControllerType), InputManager.GetMeleeIcon(aPlayer.ControllerType)},
										true);
	}

	/// <summary>
	/// Melee, then indicator. The aspect hint below uses the same icon pair with different text.
	/// </summary>
	private void ChestTextBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(string.Format(m_ChestText, '|'),
										new List<Texture2D>{InputManager.GetMeleeIcon(aPlayer.ControllerType), InputManager.GetIndicatorIcon(aPlayer.ControllerType)},
										true);
	}

	/// <summary>
	/// Same icon pair and order as the chest hint.
	/// </summary>
	private void AspectTextBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(string.Format(m_AspectText, '|'),
										new List<Texture2D>{InputManager.GetMeleeIcon(aPlayer.ControllerType), InputManager.GetIndicatorIcon(aPlayer.ControllerType)},
										true);
	}

	/// <summary>
	/// Final hint, shown as plain text.
	/// </summary>
	private void TutorialDoneBox_PlayerEntered(Player aPlayer)
	{
		GameManager.GUI.SendMessageText(m_TutorialDoneText,
										true);
	}

	/// <summary>
	/// Each exit handler below makes the same KillMessageText(true) call. The separate methods
	/// exist only so each box has its own handler to attach in Initialize and detach in
	/// UnInitialize.
	/// </summary>
	private void JumpTextBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	private void JumpBoostTextBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	private void DashTextBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	private void AirDashTextBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	private void OneWayTextBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	private void AttackTextBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	private void LaunchAttackBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	private void EnemyLaunchAttackBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	private void EnemyLaunchDamageAttackBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	private void ParryTextBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	private void SpellTextBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	private void MagnetTextBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	private void ChestTextBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	private void AspectTextBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}

	/// <summary>
	/// Leaving the last box clears its plain-text hint in the same way as every other box.
	/// </summary>
	private void TutorialDoneBox_PlayerExited(Player aPlayer)
	{
		GameManager.GUI.KillMessageText(true);
	}
}
