/*
 * Tags a spell as SpawnBounce, holding an object to spawn and a bounce count (3 by default).
 */
using System;
using UnityEngine;

public class Spell_SpawnBounce : Spell
{
	public GameObject SpawnObject;
	
	public int m_bounces = 3;

	protected override void Awake()
	{
		base.Awake();
		this.m_spellType = Spell.SpellType.SPELL_SpawnBounce;
	}

	public override string GetSpellDescription()
	{
		return Localize.String("有钱人使用的弹跳法术，玩家得到它之后请充能");
	}

	public override string GetSpellName()
	{
		return Localize.String("SpawnBounce");
	}

	/// <summary>
	/// Empty override, so this method spawns no hit particle for this spell.
	/// </summary>
	public override void SpawnHitParticle(Vector3 a_position, Player a_player, Vector3 a_hitDir)
	{
	}
}
