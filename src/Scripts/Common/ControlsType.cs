/// <summary>
/// Maps each ControlsType value to a display label by passing a fixed key string to
/// Localize.String, so the shown text depends on what Localize returns for that key. Values with no
/// case throw rather than fall back to a default label.
/// </summary>
public static class ControlsTypeExtensions
{
	public static string ReadableName( this ControlsType a_type )
	{
		switch( a_type )
		{
		case ControlsType.CONTROLS_MoveUp: return Localize.String( "上" );
		case ControlsType.CONTROLS_MoveDown: return Localize.String( "下" );
		case ControlsType.CONTROLS_MoveLeft: return Localize.String( "左" );
		case ControlsType.CONTROLS_MoveRight: return Localize.String( "右" );
		case ControlsType.CONTROLS_MeleeAttack: return Localize.String( "近战攻击 " );
		case ControlsType.CONTROLS_LaunchAttack: return Localize.String( "击飞攻击 " );
		case ControlsType.CONTROLS_Jump: return Localize.String( "跳跃" );
		case ControlsType.CONTROLS_Parry: return Localize.String( "招架" );
		case ControlsType.CONTROLS_DashLeft: return Localize.String( "向左冲刺" );
		case ControlsType.CONTROLS_DashRight: return Localize.String( "向右冲刺" );
		case ControlsType.CONTROLS_SpellStance: return Localize.String( "法术姿态 " );
		case ControlsType.CONTROLS_UseItem: return Localize.String( "使用物品" );
		case ControlsType.CONTROLS_Map: return Localize.String( "地图" );
		case ControlsType.CONTROLS_Pause: return Localize.String( "暂停" );
		case ControlsType.CONTROLS_Accept: return Localize.String( "接受" );
		case ControlsType.CONTROLS_Cancel: return Localize.String( "取消" );
		// Any enum value without a case above, or an integer cast to ControlsType outside its
		// members, throws with the value appended to the message, so callers never receive a null
		// or empty label.
		default: throw new System.Exception( "没有可读名称可分配 " + a_type );
		}
	}
}
