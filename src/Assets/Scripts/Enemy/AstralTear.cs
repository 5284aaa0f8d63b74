using UnityEngine;

/// <summary>
/// A boss-flagged enemy that ignores flinching, outside forces and combo knockback, and only casts
/// its equipped spell.
/// </summary>
public class AstralTear : Enemy {
	
	//-------- METHODS -------------------------------------------------------
	
	// Use this for proper execution.
	protected override void Start() {
		// Initialize AstralTear.
		
		// Jump to Inherited Start.
		base.Start();

		// Enemy Variables.
		m_resistsFlinching				= true;
		m_resistsExternalMovementForces	= true;
		m_resistsComboKnockback			= true;
		m_isBoss						= true;
		m_magnetic						= false;
		
		// CharacterVariables.
		EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);
		// The spell is instantiated here so that EquipSpell receives a scene instance rather than
		// the prefab.
		EquipSpell(Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject, true);
		m_movement.CanRotateFreely = true;
        transform.rotation = Quaternion.identity;

		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AstralTearShooting);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AstralTearExploding);
	}
	
	public override void CastSpell(Vector3 a_direction) {
		// Handle action for when the enemy casts a spell.

		base.CastSpell(a_direction);
		
		// Create the actual projectile.
		GameObject _projectile = Instantiate(m_equippedSpell.Projectile, transform.position, Quaternion.LookRotation(a_direction) * m_equippedSpell.Projectile.transform.rotation) as GameObject;
		_projectile.GetComponent<SpellMovement>().InitializeProjectile(this, m_equippedSpell.Type, a_direction, m_equippedSpell.Projectile, null, null);
	}
	
	/// <summary>
	/// This override has an empty body and never calls the base, so no damage ever lowers this
	/// enemy's health. It is removed when Humbaba's Killed destroys it.
	/// </summary>
	public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, 
									int a_staggerAmount, Vector3 a_momentum, float a_hitTime, 
									bool a_causeFlinch = true, bool a_causeAirFlinch = true) {
		// Overriden method for taking damage from another source.

	}
}
