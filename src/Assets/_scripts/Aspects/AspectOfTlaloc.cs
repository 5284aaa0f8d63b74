/*
 * Adds three chance-based effects to a character's hits and kills. Weapon hits on enemies can
 * raise a storm tied to the owner, and spell hits can drop a smaller rain at the spell. Enemy
 * kills can drop a quarter heart with a rain effect above it. The icon and both rain prefabs load
 * once into static fields on the first construction (the icon also through GetAspectIcon), and
 * later instances reuse them.
 */
using UnityEngine;
using System;

public class AspectOfTlaloc : Aspect
{
	private readonly Vector3 WEAPON_STORM_SIZE = new Vector3(24.0f, 14.0f, 2.0f);
	private const float WEAPON_RAIN_LIFETIME = 8.0f;
	private const int WEAPON_RAIN_DAMAGE = 20;
	private const float WEAPON_CHANCE_FOR_RAIN = 0.15f;
	private const float PLAYER_HEART_CHANCE = 0.14f;
	
	private const float SPELL_RAIN_LIFETIME = 8.0f;
	private const int SPELL_RAIN_DAMAGE = 10;
	private const float SPELL_CHANCE_FOR_STORM = 0.10f;

	private static Texture2D s_aspectIcon;

	private static GameObject s_weaponRain;
	private static GameObject s_spellRain;

	public AspectOfTlaloc()
	{
		m_type = AspectType.ASPECT_Tlaloc;

		if(s_aspectIcon != null)
		{
			m_icon = s_aspectIcon;
		}
		else
		{
			m_icon = Resources.Load("AspectIcons/aspect_tlaloc") as Texture2D;
			s_aspectIcon = m_icon;
		}

		if(s_weaponRain == null)
		{
			s_weaponRain = Resources.Load("AspectObjects/TlalocWeaponRain") as GameObject;
		}

		if(s_spellRain == null)
		{
			s_spellRain = Resources.Load("AspectObjects/TlalocSpellRain") as GameObject;
		}
	}

	/// <summary>
	/// The roll passes when a uniform value from 0 to 1 is at or below 0.15 plus
	/// GetHitChanceIncrease for the owner, and a_damage is left unchanged. If a TlalocWeaponRain
	/// already sits under the owner's AilmentParticleSpawnPoint, only its timer is reset, so
	/// repeated hits extend that storm instead of creating another. New storm damage is 20 times
	/// GetDamageIncrease, rounded, so a factor of 1.1 gives 22.
	/// </summary>
	public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
	{
		if(a_owner != null && a_hitCharacter != null && FactionManager.IsEnemy(a_owner, a_hitCharacter) && UnityEngine.Random.Range(0.0f, 1.0f) <= (WEAPON_CHANCE_FOR_RAIN + GetHitChanceIncrease(a_owner)))
		{
			if(a_owner.AilmentParticleSpawnPoint.GetComponentInChildren<TlalocWeaponRain>() != null)
			{
				a_owner.AilmentParticleSpawnPoint.GetComponentInChildren<TlalocWeaponRain>().ResetTimer();
			}
			else
			{
				TlalocWeaponRain rain = (GameObject.Instantiate(s_weaponRain) as GameObject).GetComponent<TlalocWeaponRain>();
				rain.Initialize(a_owner, WEAPON_RAIN_LIFETIME, Mathf.RoundToInt(WEAPON_RAIN_DAMAGE * GetDamageIncrease(a_owner)), WEAPON_STORM_SIZE);
			}
		}
	}

	public override void OnEnemyDeath(Character a_source, Character a_deadCharacter)
	{
		if(a_source != null && a_deadCharacter != null && FactionManager.IsEnemy(a_source, a_deadCharacter) && UnityEngine.Random.Range(0.0f, 1.0f) <= PLAYER_HEART_CHANCE)
		{
			// The heart appears at the centre of the dead character's collider bounds. It starts
			// with _Dissolve at 0 and DissolveIn set. The player rain is placed 6 units above the
			// heart and 2.5 to the right.
			Pickup heart = LootManager.GetQuarterHeart(a_deadCharacter.collider.bounds.center, false, false);
			heart.renderer.material.SetFloat("_Dissolve", 0.0f);
			heart.DissolveIn = true;

			TlalocPlayerRain rain = ParticleManager.SpawnTlalocPlayerRain(heart.transform.position + Vector3.up * 6.0f + Vector3.right * 2.5f).AddComponent<TlalocPlayerRain>();
			rain.Initialize();
		}
	}

	public override void SpellHit(SpellMovement a_spell, GameObject a_hitObject, ref int a_damage, ref int a_staggerDamage, ref Vector3 a_launchDirection)
	{
		if(a_hitObject != null)
		{
			// target is null when the hit object has no Character, and null still differs from a
			// non-null caster. This means hits on non-character objects can also spawn rain, while
			// a caster hitting itself cannot.
			Character target = a_hitObject.GetComponent<Character>();
			
			//spawn little rain
			if(a_spell != null && a_spell.Caster != null && a_spell.Caster != target && UnityEngine.Random.Range(0.0f, 1.0f) <= (SPELL_CHANCE_FOR_STORM + GetHitChanceIncrease(a_spell.Caster)))
			{
				// The rain spawns at the spell's root position after DravalixMath.ZeroZ. Its
				// damage is the fixed 10, with no GetDamageIncrease scaling.
				TlalocSpellRain rain = (GameObject.Instantiate(s_spellRain, DravalixMath.ZeroZ(a_spell.transform.root.position), Quaternion.identity) as GameObject).GetComponent<TlalocSpellRain>();
				rain.Initialize(a_spell.Caster, SPELL_RAIN_LIFETIME, SPELL_RAIN_DAMAGE);
			}
		}
	}

	public override string GetAspectNameInfo()
	{
		return Localize.String("特拉洛克的祝福");
	}

	public override string GetAspectWeaponInfo()
	{
		return Localize.String("攻击有几率召唤冰雹跟随你");
	}

	public override string GetAspectSpellInfo()
	{
		return Localize.String("法术命中时有几率召唤小型冰雹");
	}

	public override string GetAspectPlayerInfo()
	{
		return Localize.String("击杀敌人后有几率掉落生命值");
	}

	public override string GetAspectFlavorInfo()
	{
		return Localize.String("\"高阶祭司穿着溺死孩童皮制成的外衣向天空尖叫，得到了特拉洛克的回应。\"");
	}

	public static Texture2D GetAspectIcon()
	{
		if(s_aspectIcon == null)
		{
			s_aspectIcon = Resources.Load("AspectIcons/aspect_tlaloc") as Texture2D;
		}
		return s_aspectIcon;
	}
}
