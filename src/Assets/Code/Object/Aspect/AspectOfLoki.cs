/*
 * Grants a chaos-element aspect that attaches a chaos trail to each cast spell, makes spells
 * bounce, lengthens and speeds up the dash, and extends spell lifetime. On a weapon hit against an
 * enemy it may add a LokiBreathEffect to the attacker, which produces the quake. The icon texture
 * is loaded from Resources once and cached in a static field shared by every instance and by
 * GetAspectIcon.
 */
using UnityEngine;

// Aspect of Loki
// - Causes a quake around attack.
// - Deflects projectiles from terrain
// - Spells last longer, can knockback enemies
// - Dash goes further

public class AspectOfLoki : Aspect
{
	private const float QUAKE_DURATION = 1.0f;
	private const float QUAKE_RADIUS = 20.0f;
	private const float QUAKE_INTENSITY = 2.0f;
	private const float STAGGER_RATE = 2.5f;
	private const float SPELL_LIFETIME_INCREASE = 1.5f;

	/// <summary>
	/// Shared across all instances, so only the first constructor call or GetAspectIcon call hits
	/// Resources.Load.
	/// </summary>
	private static Texture2D s_aspectIcon;
	private float m_weaponHitQuakeChance;

	public AspectOfLoki()
	{
		m_type = AspectType.ASPECT_Loki;
		m_elementType = AspectElementType.ELEMENT_Chaos;

		if(s_aspectIcon != null)
		{
			m_icon = s_aspectIcon;
		}
		else
		{
			m_icon = Resources.Load("AspectIcons/aspect_loki") as Texture2D;
			s_aspectIcon = m_icon;
		}
		
		// Base quake chance of 10%, before the owner's bonuses from GetHitChanceIncrease are
		// added.
		m_weaponHitQuakeChance = 0.1f;
	}
	
	public override void SpellCast(SpellMovement a_spellProjectle)
	{
		if(a_spellProjectle != null)
		{
			ParticleManager.SpawnChaosTrail(a_spellProjectle.gameObject);
		}
	}
	
	public override bool Bounces()
	{
		return true;
	}

	public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
	{
		// Requires both characters, an enemy relation and a roll of at most the total chance; e.g.
		// 0.1 base plus a 0.05 bonus procs when the roll is 0.15 or less.
		if(a_hitCharacter != null && a_owner != null && FactionManager.IsEnemy(a_owner, a_hitCharacter) && Random.Range( 0.0f, 1.0f ) <= m_weaponHitQuakeChance + GetHitChanceIncrease(a_owner))
		{
			// A new component goes on the attacker for each proc, using the fixed duration,
			// stagger rate, intensity and radius above.
			LokiBreathEffect lokiBreath = a_owner.gameObject.AddComponent<LokiBreathEffect>();
			lokiBreath.Initialize(a_owner, QUAKE_DURATION, STAGGER_RATE, QUAKE_INTENSITY, QUAKE_RADIUS);
		}
	}
	
	public override bool IncreasedDashLength()
	{
		return true;
	}
	
	public override bool IncreasedDashSpeed()
	{
		return true;
	}
	
	public override float IncreasedLifetime()
	{
		return SPELL_LIFETIME_INCREASE;
	}

	public override string GetAspectNameInfo()
	{
		return Localize.String("洛基的赐福");
	}
	
	public override string GetAspectWeaponInfo()
	{
		return Localize.String("攻击会造成局部的地震");
	}
	
	public override string GetAspectSpellInfo()
	{
		return Localize.String("法术持续更久，从表面弹开。");
	}
	
	public override string GetAspectPlayerInfo()
	{
		return Localize.String("赐予增加冲击长度");
	}
	
	public override string GetAspectFlavorInfo()
	{
		return Localize.String("\"我将灾祸和憎恨带给众神！\"");
	}

	/// <summary>
	/// Lets callers get the icon without an instance; loads it lazily if no AspectOfLoki has been
	/// constructed yet.
	/// </summary>
	public static Texture2D GetAspectIcon()
	{
		if(s_aspectIcon == null)
		{
			s_aspectIcon = Resources.Load("AspectIcons/aspect_loki") as Texture2D;
		}
		
		return s_aspectIcon;
	}
}
