/*
 * Tags the spell as Explode and exposes the prefab and count of projectiles it is set up to spawn.
 */
using System;
using UnityEngine;

public class Spell_Explode : Spell
{
		public int m_numSpawnedProjectiles;
		public UnityEngine.GameObject m_spawnedProjectilePrefab;

		protected override void Awake()
		{
			base.Awake();
			m_spellType = Spell.SpellType.SPELL_Explode;
		}

		public override string GetSpellDescription()
		{
			// The count is joined into the sentence before the whole string is passed to
			// Localize.String.
			return Localize.String("发射投弹爆炸" + m_numSpawnedProjectiles + "产生子弹冲击");
		}

		public override string GetSpellName()
		{
			return Localize.String("法术：爆炸者");
		}

		public GameObject SpawnedProjectilePrefab
		{
			get
			{
				return this.m_spawnedProjectilePrefab;
			}
		}
}
