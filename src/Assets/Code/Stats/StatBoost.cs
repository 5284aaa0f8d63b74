/*
 * Defines the abstract base for stat boosts. Every stat hook returns 0 here, so a derived boost
 * overrides only the stats it raises, and StatBoostType reports which kind of boost it is.
 */
using UnityEngine;

public abstract class StatBoost
{
	public enum BoostType
	{
		BOOST_None,
		BOOST_MaxHealth,
		BOOST_MaxMana,
		BOOST_MeleePower,
		BOOST_SpellPower,
		BOOST_MeleeSpeed,
		BOOST_SpellSpeed,
		BOOST_ManaRegen,
		BOOST_KnockbackForce,
		BOOST_SpellLifetime,
		BOOST_Stagger,
		BOOST_Milk,
		BOOST_Max
	}
	
	/// <summary>
	/// This is BOOST_None, the enum's zero value, unless a derived class assigns it.
	/// </summary>
	protected BoostType m_boostType;
	
	protected StatBoost()
	{
	}
	
	public virtual int MaxHealthStatBoost()
	{
		return 0;
	}

	public virtual int MaxManaStatBoost()
	{
		return 0;
	}

	public virtual int MeleePowerStatBoost()
	{
		return 0;
	}

	public virtual int RangedPowerStatBoost()
	{
		return 0;
	}

	public virtual int MeleeSpeedStatBoost()
	{
		return 0;
	}

	public virtual int RangedSpeedStatBoost()
	{
		return 0;
	}

	public virtual int ManaRegenBoost()
	{
		return 0;
	}

	public virtual int KnockbackForceStatBoost()
	{
		return 0;
	}

	public virtual int SpellLifetimeStatBoost()
	{
		return 0;
	}

	public virtual int StaggerStatBoost()
	{
		return 0;
	}
	
	/// <summary>
	/// Exposes the boost kind without letting callers change it.
	/// </summary>
	public BoostType StatBoostType
	{
		get { return m_boostType;}	
	}
}
