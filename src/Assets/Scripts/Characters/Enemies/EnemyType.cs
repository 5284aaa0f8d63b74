/// <summary>
/// Maps each EnemyType value to two things: the Resources path of its prefab and a localized
/// display name. Spawn builds on ResourcePath by loading that prefab and instantiating it. Both
/// switches throw a plain System.Exception for a value they have no case for, so a new enemy type
/// needs a case in each. The FinalBoss name is not fixed: it depends on which boss
/// StoryManager.GetAstralBoss reports at call time. Beyond that, the class holds no state, so the
/// methods can be called in any order.
/// </summary>
public static class EnemyTypeExtensions
{
	/// <summary>
	/// Returns a path relative to a Resources folder, in the form Resources.Load expects, with no
	/// file extension. Most boss and hero-boss prefabs sit in a Bosses subfolder, while regular
	/// enemies sit directly under Characters/Enemies. Each case returns at once, so a value matches
	/// exactly one case.
	/// </summary>
	public static string ResourcePath(this EnemyType a_enemy)
	{
		switch (a_enemy)
		{
			case EnemyType.ENEMY_Grunt:
			return "Characters/Enemies/Grunt";
			case EnemyType.ENEMY_Fly:
			return "Characters/Enemies/Fly";
      case EnemyType.ENEMY_SpitFly:
      return "Characters/Enemies/SpitFly";
			case EnemyType.ENEMY_SmallFly:
			return "Characters/Enemies/FlySmall";
			case EnemyType.ENEMY_FireFly:
			return "Characters/Enemies/FireFly";
			case EnemyType.ENEMY_Lovebug:
			return "Characters/Enemies/LoveBug";
			case EnemyType.ENEMY_LovebugFire:
			return "Characters/Enemies/LoveBugBurning";
			case EnemyType.ENEMY_LovebugSmall:
			return "Characters/Enemies/LoveBugSmall";
			case EnemyType.ENEMY_FrozenOrb:
			return "Characters/Enemies/FrozenOrb";
			case EnemyType.ENEMY_Turret:
			return "Characters/Enemies/Bosses/Turret";
			case EnemyType.ENEMY_Dragon:
			return "Characters/Enemies/Bosses/DragonHead";
			case EnemyType.ENEMY_Snail:
			return "Characters/Enemies/Bosses/Snail";
			case EnemyType.ENEMY_Humbaba:
			return "Characters/Enemies/Bosses/Humbaba";
			case EnemyType.ENEMY_BossStalker:
			return "Characters/Enemies/Bosses/StalkerBoss";
			case EnemyType.ENEMY_AstralTear:
			return "Characters/Enemies/AstralTear";
			case EnemyType.ENEMY_Stalker:
			return "Characters/Enemies/Stalker";
			case EnemyType.ENEMY_ShieldStalker:
			return "Characters/Enemies/ShieldStalker";
      case EnemyType.ENEMY_BossGrunt:
			return "Characters/Enemies/Bosses/BossGrunt";
      case EnemyType.ENEMY_ShieldGrunt:
			return "Characters/Enemies/ShieldGrunt";
      case EnemyType.ENEMY_ShieldGruntMage:
      return "Characters/Enemies/ShieldGruntMage";
      case EnemyType.ENEMY_GruntMage:
			return "Characters/Enemies/GruntMage";
		 // The two sister mini-bosses load from the main Enemies folder, not the Bosses subfolder.
		 case EnemyType.ENEMY_BossSister:
			return "Characters/Enemies/MiniBossMamaFlySister";
		 case EnemyType.ENEMY_BossPoisonSister:
			return "Characters/Enemies/MiniBossMamaFlySisterP";
		 case EnemyType.ENEMY_BossWorm:
			return "Characters/Enemies/Bosses/BossWorm";
      case EnemyType.ENEMY_SpitWorm:
      return "Characters/Enemies/SpitWorm";
			case EnemyType.ENEMY_BossBruteAOE:
			return "Characters/Enemies/Bosses/BossBruteAOE";
			case EnemyType.ENEMY_BossBruteAreaDenial:
			return "Characters/Enemies/Bosses/BossBruteAreaDenial";
			case EnemyType.ENEMY_BossPlayerMemnon:
			return "Characters/Enemies/Bosses/BossMemnon";
			case EnemyType.ENEMY_BossPlayerGilgamesh:
			return "Characters/Enemies/Bosses/BossGilgamesh";
			case EnemyType.ENEMY_BossPlayerChulainn:
			return "Characters/Enemies/Bosses/BossChulainn";
			case EnemyType.ENEMY_BossPlayerGhat:
			return "Characters/Enemies/Bosses/BossGhat";
			case EnemyType.ENEMY_BossPlayerMidas:
			return "Characters/Enemies/Bosses/BossMidas";
			case EnemyType.ENEMY_BossPlayerHanuman:
      return "Characters/Enemies/Bosses/BossHanuman";
      case EnemyType.ENEMY_BossPlayerTheseus:
       return "Characters/Enemies/Bosses/BossTheseus";
      case EnemyType.ENEMY_WormBossAppendage:
      return "Characters/Enemies/Bosses/BossWormAppendage";
			case EnemyType.ENEMY_SuicideGrunt:
			return "Characters/Enemies/SuicideGrunt";
      case EnemyType.ENEMY_FinalBoss:
      return "Characters/Enemies/Bosses/BossFinal";
      case EnemyType.ENEMY_SonOfGrunty:
      return "Characters/Enemies/Bosses/SonOfGrunty";
      case EnemyType.ENEMY_Alchemist:
      return "Characters/Enemies/Alchemist";
      case EnemyType.ENEMY_Brute:
      return "Characters/Enemies/Brute";
      case EnemyType.ENEMY_DemonPot:
      return "Characters/Enemies/DemonPot";
      case EnemyType.ENEMY_SmallFlySerket:
      return "Characters/Enemies/FlySmallSerket";
      case EnemyType.ENEMY_GoldenGrunt:
      return "Characters/Enemies/GoldenGrunt";
      case EnemyType.ENEMY_MamaFly:
      return "Characters/Enemies/MamaFly";
      case EnemyType.ENEMY_SuicideGruntFast:
      return "Characters/Enemies/SuicideGruntFast";
      case EnemyType.ENEMY_Worm:
      return "Characters/Enemies/Worm";
      case EnemyType.ENEMY_BossAlchemist:
      return "Characters/Enemies/Bosses/BossAlchemist";

    }
    // Reached only by an EnemyType value with no case above; Spawn hits this before any asset is
    // loaded.
    throw new System.Exception("敌人类型的资源路径未设置 ");
  }
	
	/// <summary>
	/// Loads the prefab on every call, places the copy at a_position with identity rotation, and
	/// returns its Enemy component. GetComponent gives null if the prefab root has no Enemy
	/// component. If the type has no path, the exception from ResourcePath stops the call before
	/// Instantiate.
	/// </summary>
	public static Enemy Spawn(this EnemyType a_enemy, UnityEngine.Vector3 a_position)
	{
    return (UnityEngine.Object.Instantiate((UnityEngine.Object)UnityEngine.Resources.Load(a_enemy.ResourcePath()), a_position, UnityEngine.Quaternion.identity) as UnityEngine.GameObject).GetComponent<Enemy>();
	}
	
  /// <summary>
  /// The key passed to Localize.String decides the shown text, and related variants share one key.
  /// For example, ENEMY_ShieldGrunt and ENEMY_GoldenGrunt both resolve through the key "Grunt", so
  /// they show the same name as ENEMY_Grunt.
  /// </summary>
  public static string EnemyName(this EnemyType a_type)
  {
    switch (a_type)
    {
        case EnemyType.ENEMY_Grunt:
        case EnemyType.ENEMY_ShieldGrunt:
        case EnemyType.ENEMY_GoldenGrunt:
        return Localize.String("Grunt");
        case EnemyType.ENEMY_ShieldGruntMage:
        case EnemyType.ENEMY_GruntMage: 
        return Localize.String ("兽兵法师 ");
        case EnemyType.ENEMY_SuicideGrunt:
        case EnemyType.ENEMY_SuicideGruntFast:
        return Localize.String ("自杀兽兵");
        case EnemyType.ENEMY_Fly:
        case EnemyType.ENEMY_Lovebug: 
        return Localize.String ("Fly");
        case EnemyType.ENEMY_SmallFly:
        case EnemyType.ENEMY_LovebugSmall: 
        case EnemyType.ENEMY_SmallFlySerket:
        return Localize.String ("小苍蝇");
        case EnemyType.ENEMY_SpitFly:
        return Localize.String ("吐苍蝇");
        case EnemyType.ENEMY_FireFly:
        case EnemyType.ENEMY_LovebugFire:
        return Localize.String ("火苍蝇 ");
        case EnemyType.ENEMY_MamaFly:
        return Localize.String("母苍蝇");
        case EnemyType.ENEMY_Worm:
        return Localize.String ("蠕虫");
        case EnemyType.ENEMY_SpitWorm:
         return Localize.String ("吐虫 ");
        case EnemyType.ENEMY_Stalker:
        case EnemyType.ENEMY_ShieldStalker:
        case EnemyType.ENEMY_BossStalker:
         return Localize.String ("潜行者");
      case EnemyType.ENEMY_Brute:
      case EnemyType.ENEMY_BossBruteAOE:
      case EnemyType.ENEMY_BossBruteAreaDenial:
      return Localize.String("畜生");
      case EnemyType.ENEMY_Alchemist:
      return Localize.String("炼金术士");
      case EnemyType.ENEMY_DemonPot:
      return Localize.String("恶魔罐");
      case EnemyType.ENEMY_BossGrunt:
      return Localize.String ("恶魔");
      case EnemyType.ENEMY_BossWorm:
      // The worm boss and its appendage share one name key, so both show the same name.
      case EnemyType.ENEMY_WormBossAppendage:
      return Localize.String ("无底洞");
      case EnemyType.ENEMY_BossSister:
      case EnemyType.ENEMY_BossPoisonSister:
      return Localize.String ("三姐妹 ");
      case EnemyType.ENEMY_BossAlchemist:
      return Localize.String("炼金术士 ");
      case EnemyType.ENEMY_SonOfGrunty:
      return Localize.String("兽兵之子");
      case EnemyType.ENEMY_Dragon:
      return Localize.String ("地洞");
      case EnemyType.ENEMY_Turret:
      return Localize.String ("机器人");
      case EnemyType.ENEMY_Snail:
      return Localize.String ("隐士 ");
      // Three unrelated-looking types, FrozenOrb, Humbaba and AstralTear, share one key.
      case EnemyType.ENEMY_FrozenOrb:
      case EnemyType.ENEMY_Humbaba:
      case EnemyType.ENEMY_AstralTear:
      return Localize.String ("机器");
      case EnemyType.ENEMY_BossPlayerMemnon:
      return Localize.String ("门农");
      case EnemyType.ENEMY_BossPlayerTheseus:
      return Localize.String("忒修斯");
      case EnemyType.ENEMY_BossPlayerGilgamesh:
      return Localize.String ("吉尔伽美什");
      case EnemyType.ENEMY_BossPlayerChulainn:
      return Localize.String ("库夫林");
      case EnemyType.ENEMY_BossPlayerGhat:
      return Localize.String ("加特");
      case EnemyType.ENEMY_BossPlayerMidas:
      return Localize.String ("迈达斯");
      case EnemyType.ENEMY_BossPlayerHanuman:
      return Localize.String ("哈努曼");
      // The final boss takes the name of whichever hero boss is current. For example, if
      // GetAstralBoss returns BOSS_Midas, the result uses the same key as ENEMY_BossPlayerMidas.
      case EnemyType.ENEMY_FinalBoss:
        switch (StoryManager.GetAstralBoss())
        {
          case BossType.BOSS_Memnon:
          return Localize.String ("门农");
            case BossType.BOSS_Theseus:
            return Localize.String("提修斯");
            case BossType.BOSS_Gilgamesh:
          return Localize.String ("吉尔伽美什");
          case BossType.BOSS_Chulainn:
          return Localize.String ("库夫林");
          case BossType.BOSS_Ghat:
          return Localize.String ("加特");
          case BossType.BOSS_Midas:
          return Localize.String ("迈达斯");
          case BossType.BOSS_Hanuman:
          return Localize.String ("哈努曼");				
        }
        // Reached when GetAstralBoss returns a BossType with no case above. GetAstralBoss is
        // called again here to build the message, which names both the enemy type and the boss.
        throw new System.Exception("No Final Boss Name Defined For: " + a_type+ ", "+StoryManager.GetAstralBoss());
    }
    // Any EnemyType value with no case in the outer switch ends here.
    throw new System.Exception("No Enemy Name Defined For: " + a_type);
  }
}
