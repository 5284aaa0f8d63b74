/*
 * Gives the fire aspect three effects: when a spell ends it blasts the caster's enemies around it,
 * melee hits may set enemies burning, and when the player is hit it blasts nearby enemies. Each
 * amount is scaled by the base class's GetDamageIncrease multiplier, and the ignite chance also
 * adds GetHitChanceIncrease. The icon texture is loaded once and kept in a static that every
 * instance and GetAspectIcon share.
 */
using UnityEngine;
using System.Collections.Generic;

//******************
//*
//* Aspect of Agni
//* Fire vengeance, like blowing up what has hurt you - also spark fire on enemies
//* No weaknesses, it is fire afterall.

public class AspectOfAgni : Aspect
{
	/// <summary>
	/// Fraction of the caster's total spell power dealt by the spell-end blast; with spell power
	/// 100 and a multiplier of 1.2 the blast deals ceil(100 * 1.2 * 0.5) = 60.
	/// </summary>
	private const float AGNI_SPELL_DAMAGE_PERCENTAGE = 0.5f;
	
	private static Texture2D s_aspectIcon;
	
	private float m_spellHitExplosionRadius;	// Explode radius
	
	// Weapon
	private float m_weaponHitDOTChance;			// Chance of setting enemy on fire
	private float m_weaponHitDOTTime;			// Duration of DOT
	private float m_weaponHitDOTRate;			// Rate of DOT
	private int m_weaponHitDOTDamage;			// Burn DOT damage
	
	private float m_playerHitExplosionRadius;	// Explode radius
	private int m_playerHitExplosionDamage;		// Explode damage
	
	// Helper for explosion spell!
	private List<Character> m_hitCharacters;
	
	public AspectOfAgni()
	{	
		m_type = AspectType.ASPECT_Agni;
		m_elementType = AspectElementType.ELEMENT_Fire;
		
		// Only the first instance loads from Resources; later ones reuse the cached texture.
		if (s_aspectIcon != null)
		{
			m_icon = s_aspectIcon;
		}
		else
		{
			m_icon = Resources.Load(ASPECT_ICON_PATH + "agni") as Texture2D;
			s_aspectIcon = m_icon;
		}
		
		m_spellHitExplosionRadius = 7.2f; //Based on spell
		
		m_weaponHitDOTChance = 0.25f;
		m_weaponHitDOTTime = 3.0f;
		m_weaponHitDOTRate = 0.1f;
		m_weaponHitDOTDamage = 25;
		
		m_playerHitExplosionRadius = 15.0f;
		m_playerHitExplosionDamage = 800;
		
		m_hitCharacters = new List<Character>();
	}
	
	public override void SpellDestroyed(SpellMovement a_spell, Character a_character)
	{
		Vector3 spellPos = a_spell.transform.position;
		
		SoundManager.PlayOneShotAudioClip (SoundType.SOUND_AgniExplosion);
		ParticleManager.SpawnTameAgniExplosionParticle(spellPos);
		
		// OverlapSphere returns colliders, so a character with several colliders can appear more
		// than once in cols.
		Collider[] cols = Physics.OverlapSphere(spellPos, m_spellHitExplosionRadius);
		
		foreach (Collider col in cols)
		{
			Character target = col.GetComponent<Character>();
			
			if (target != null && a_spell != null && a_spell.Caster != null && FactionManager.IsEnemy(a_spell.Caster, target) && !m_hitCharacters.Contains(target))
			{
				// Recording each target lets it take this blast only once per spell; the list is
				// cleared at the end so the next spell starts empty.
				m_hitCharacters.Add(target);
				
				target.TakeDamage(a_spell.Caster, DamageType.DAMAGE_GenericAspect, Mathf.CeilToInt(a_spell.Caster.GetTotalSpellPower() * GetDamageIncrease(a_spell.Caster) * AGNI_SPELL_DAMAGE_PERCENTAGE), 0, Vector3.zero, 0.25f, true, true);
			}
		}

        if (m_hitCharacters != null)
        {
            m_hitCharacters.Clear();
        }
    }
	
	public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
	{
		if (a_hitCharacter != null && a_owner != null)
		{
			// Enemies already under a damage-over-time effect are skipped, so repeated hits do not
			// restart or stack a burn.
			if (FactionManager.IsEnemy(a_owner, a_hitCharacter) && !a_hitCharacter.EffectedByDOT)
			{
				// Float Random.Range includes both ends, so a 0.25 base plus a 0.1 buff gives
				// about a 35% chance, and a total of 1 or more always ignites.
				if (Random.Range(0.0f, 1.0f) <= (m_weaponHitDOTChance + GetHitChanceIncrease(a_owner)))
				{
					// Tick damage is scaled and rounded up: 25 with a multiplier of 1.3 becomes
					// ceil(32.5) = 33.
					a_hitCharacter.GiveFireDOTEffect(false, m_weaponHitDOTTime, m_weaponHitDOTRate, Mathf.CeilToInt(m_weaponHitDOTDamage * GetDamageIncrease(a_owner)));
				}
			}
		}
	}
	
	public override void PlayerHit(Character a_hitCharacter)
	{
		if (a_hitCharacter != null)
		{
			// The blast is centred on the middle of the hit character's controller bounds, not its
			// transform position.
			Vector3 playerPos = a_hitCharacter.CharacterMovement.Controller.bounds.center;
			
			SoundManager.PlayOneShotAudioClip (SoundType.SOUND_AgniExplosion);
			ParticleManager.SpawnAgniExplosionParticle(playerPos);
			
			Collider[] cols = Physics.OverlapSphere(playerPos, m_playerHitExplosionRadius);
			
			foreach (Collider col in cols)
			{
				Character target = col.GetComponent<Character>();
				
				if (target != null && FactionManager.IsEnemy(a_hitCharacter, target))
				{
					// The flat 800 is scaled by the hit character's own multiplier, so a 1.5
					// multiplier deals 1200.
					target.TakeDamage(a_hitCharacter, DamageType.DAMAGE_GenericAspect, Mathf.CeilToInt(m_playerHitExplosionDamage * GetDamageIncrease(a_hitCharacter)));
				}
			}
		}
	}
	
	public override string GetAspectNameInfo()
	{
		return(Localize.String("阿格尼的赐福"));
	}
	
	public override string GetAspectWeaponInfo()
	{
		return(Localize.String("攻击可能会使敌人着火"));
	}
	
	public override string GetAspectSpellInfo()
	{
		return(Localize.String("法术碰撞时爆炸"));
	}
	
	public override string GetAspectPlayerInfo()
	{
		return(Localize.String("撞击时爆炸"));
	}
	
	public override string GetAspectFlavorInfo()
	{
		return(Localize.String("\"阿格尼轻轻一吼，整个世界就处于火海之中，觉醒之后只剩下黑暗。\""));
	}
	
	public static Texture2D GetAspectIcon()
	{
		// Loads lazily so the icon can be fetched before any instance exists, filling the same
		// cache the constructor uses.
		if (s_aspectIcon == null)
		{
			s_aspectIcon = Resources.Load(ASPECT_ICON_PATH + "agni") as Texture2D;
		}
		
		return(s_aspectIcon);
	}
}
