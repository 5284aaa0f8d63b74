/*
 * Grants a wind-element aspect that spawns a trail on cast spells and handles spell hits. Spell
 * hits push eligible enemies sideways in the spell's travel direction, or fling dynamic objects
 * without damaging them. After a weapon hit that leaves an enemy alive, there is a 10% chance to
 * launch it upward. The aspect also gives one extra jump. As in the other aspects, the icon is
 * cached in a static field.
 */
using UnityEngine;

// Aspect of Zephyrus
// - Enemies knocked upwards
// - Can double jump
// - Attacks push away enemies

public class AspectOfZephyrus : Aspect
{
	/// <summary>
	/// Chance per eligible weapon hit, compared against a roll in [0,1].
	/// </summary>
	private const float LAUNCH_PERC = 0.1f;

	private static Texture2D s_aspectIcon;
	private float m_spellHitForwardForce;

	public AspectOfZephyrus()
	{
		m_type = AspectType.ASPECT_Zephyrus;
		m_elementType = AspectElementType.ELEMENT_Wind;

		if(s_aspectIcon != null)
		{
			m_icon = s_aspectIcon;
		}
		else
		{
			m_icon = Resources.Load("AspectIcons/aspect_zephyrus") as Texture2D;
			s_aspectIcon = m_icon;
		}
		
		// Magnitude shared by the sideways enemy push and the dynamic-object fling.
		m_spellHitForwardForce = 50.0f;
	}
	
	public override void SpellCast(SpellMovement a_spellProjectle)
	{
		if(a_spellProjectle != null)
		{
			ParticleManager.SpawnZephyrusTrail(a_spellProjectle.gameObject, (int)a_spellProjectle.Caster.Forward);
		}
	}
	
	public override void SpellHit(SpellMovement a_spell, GameObject a_hitObject, ref int a_damage, ref int a_staggerDamage, ref Vector3 a_launchDirection)
	{
		if(a_hitObject != null)
		{
			Character hitCharacter = a_hitObject.GetComponent<Character>();
			
			// Bosses and characters that resist external movement are excluded; they fall through
			// to the dynamic-object check below.
			if(hitCharacter != null && a_spell != null && a_spell.Caster != null && FactionManager.IsEnemy(a_spell.Caster, hitCharacter) && hitCharacter.ResistsExternalMovementForces == false && hitCharacter.IsBoss == false)
			{
				// Mathf.Sign returns 1 for zero, so a spell moving right or with x of 0 pushes
				// +50, and one moving left pushes -50.
				hitCharacter.CharacterMovement.ForwardForce = m_spellHitForwardForce * Mathf.Sign(a_spell.Direction.x);

				HitSFX(a_spell);
			}
			else if(a_hitObject.CompareTag("DynamicObject") == true)
			{
				// Zeroing damage keeps the object intact; a direction of (1,0,0) adds
				// (1,1,0)/sqrt(2)*50, about (35.4, 35.4, 0), to the launch vector.
				a_damage = 0;
				a_launchDirection += m_spellHitForwardForce * (a_spell.Direction + Vector3.up).normalized;

				HitSFX(a_spell);
			}
		}
	}


	/// <summary>
	/// Burst and shotgun spell types play the sound only when the roll exceeds 0.3, about 70% of
	/// hits; all other types always play it.
	/// </summary>
	private static void HitSFX( SpellMovement a_spell )
	{
		float rnd = UnityEngine.Random.Range( 0f, 1f );

		switch(a_spell.Type)
		{
			case Spell.SpellType.SPELL_Burst:
			case Spell.SpellType.SPELL_Bursterang:
				if( rnd > 0.3f)
				{
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ZephyrusSpell);
				}
				break;

			case Spell.SpellType.SPELL_Shotgun:
			case Spell.SpellType.SPELL_Shotgunerang:
				if( rnd > 0.3f)
				{
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ZephyrusSpell);
				}
				break;

			default:
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ZephyrusSpell);
				break;
		}
	}

	public override void WeaponHitAfterDamage(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
	{
		// Runs after damage is applied, so the CurrentHealth > 0 check skips enemies the hit
		// already killed.
		if(a_owner != null && a_hitCharacter != null && a_hitCharacter.IsBoss == false && FactionManager.IsEnemy(a_owner, a_hitCharacter) && a_hitCharacter.CurrentHealth > 0 && Random.Range( 0.0f, 1.0f ) <= LAUNCH_PERC)
		{
			ParticleManager.SpawnZephyrusKnockupEffectEnemy(a_hitCharacter.transform.position);
			ParticleManager.SpawnZephyrusKnockupEffectPlayer(a_owner.transform.position + Vector3.up * 2);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ZephyrusSword);
			// The launch flags are set before TakeDamage, which deals zero damage and stagger,
			// uses upward momentum of 50 and a 0.25 hit time, and causes no flinch.
			a_hitCharacter.WasLaunched = true;
			a_hitCharacter.WasLaunchedBy = a_owner;
			a_hitCharacter.TakeDamage(a_owner, DamageType.DAMAGE_GenericAspect, 0, 0, Vector3.up * 50, 0.25f, false, false);
			
			EnemyLaunchCollider launchCollider = a_hitCharacter.GetComponentInChildren<EnemyLaunchCollider>();
			if(launchCollider != null)
			{
				// Ends the launched enemy's collider ignoring so it can collide again.
				launchCollider.IgnoreCollidersNoMore();
			}
		}
	}
	
	public override int IncreasedJumps()
	{
		// One jump on top of the normal count, giving a double jump.
		return 1;
	}

	public override string GetAspectNameInfo()
	{
		return Localize.String("泽费罗斯的祝福");
	}
	
	public override string GetAspectWeaponInfo()
	{
		return Localize.String("基本攻击有几率向上击飞敌人");
	}
	
	public override string GetAspectSpellInfo()
	{
		return Localize.String("法术可击退敌人");
	}
	
	public override string GetAspectPlayerInfo()
	{
		return Localize.String("让你能二段跳");
	}
	
	public override string GetAspectFlavorInfo()
	{
		return Localize.String("\"泽费罗斯的风吹过了憎恨，恶意，愤怒和妒忌。\"");
	}

	public static Texture2D GetAspectIcon()
	{
		if(s_aspectIcon == null)
		{
			s_aspectIcon = Resources.Load("AspectIcons/aspect_zephyrus") as Texture2D;
		}
		
		return s_aspectIcon;
	}
}
