/*
 * Tags a spell as Bounce, holds its bounce count (4 by default), and on a hit spawns the turret
 * bounce impact effect at the hit point, ignoring player and direction.
 */
using System;
using UnityEngine;

public class Spell_Bounce : Spell
{
	public int m_bounces = 4;

	protected override void Awake()
	{
		base.Awake();
		this.m_spellType = Spell.SpellType.SPELL_Bounce;
	}

	public override string GetSpellDescription()
	{
		return Localize.String("有钱人使用的弹跳法术，玩家得到它之后请充能");
	}

	public override string GetSpellName()
	{
		return Localize.String("Bounce");
	}

	public override void SpawnHitParticle(Vector3 a_position, Player a_player, Vector3 a_hitDir)
	{
		ParticleManager.SpawnTurretBounceSpellImpact(a_position);
	}
}
