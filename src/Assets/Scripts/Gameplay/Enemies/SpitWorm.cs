/*
 * Runs a worm enemy's body. Start copies the public tuning fields into the base stats, caches
 * child components and hides them at once when StartBurrowed is set. AI_SpitWorm calls CastSpell,
 * which enters pre-swing and runs the Spit coroutine; Spit launches ProjectileCount WormSpit
 * instances at the Player-tagged object once that state ends. SetHidden toggles the controller,
 * renderer and colliders for burrowing. On death, Ragdoll sets m_isDying, so TakeDamage ignores
 * later hits, and starts a coroutine that waits out the hide and destroys the object.
 */
using UnityEngine;
using System.Collections;

/// <summary>A worm that burrows and spits projectiles.</summary>
public class SpitWorm : Enemy
{
	/// <summary>Max Health.</summary>
	public int m_eMaxHealth;

	/// <summary>Max Mana.</summary>
	public int m_eMaxEnergy;

	/// <summary>The damage done per blow.</summary>
	public int m_eMeleePower;

	/// <summary>The damage done per projectile.</summary>
	public int m_eRangedPower;

	/// <summary>Attack Speed.</summary>
	public int m_eMeleeSpeed;

	/// <summary>Cast Speed.</summary>
	public int m_eRangedSpeed;

	/// <summary>Stagger recover speed.</summary>
	public float m_eKnockbackTime;

	/// <summary>
	/// The spit projectile to spawn.
	/// </summary>
	public GameObject m_spitProjectile;

	/// <summary>
	/// The empty gameobject to cast the spit from.
	/// </summary>
	public GameObject m_spitCastPoint;

	/// <summary>
	/// Scales the launch value passed to WormSpit.LaunchSpit in Spit, together with the player
	/// distance and the height difference.
	/// </summary>
	public float m_spitRange;

	/// <summary>
	/// Lower bound on the player distance used for that launch value, so a player standing on the
	/// worm still gets a nonzero shot when this is positive.
	/// </summary>
	public float m_spitMinRange;

	/// <summary>Are we dying?</summary>
	private bool m_isDying;

	/// <summary>
	/// Number of projectiles per spit; AI_SpitWorm sets it to 1 or 3 by difficulty.
	/// </summary>
	private int m_projectileCount = 1;

	/// <summary>Are we in a state where we can be damage by an effect?</summary>
	private bool m_damagedByEffect;

	/// <summary>The regular body skeleton.</summary>
	private SkinnedMeshRenderer m_renderer;

	/// <summary>The head collider.</summary>
	private EnemyHead m_headBox;

	private EnemyLaunchCollider m_ChildCollider;

	private bool m_startBurrowed;

	/// <summary>Our AI Script.</summary>
	private AI_SpitWorm m_ai;

	private CharacterController m_controller;

	// How high above the worm should the particle be spawned
	private float m_emergeParticleOffset;

	private float m_burrowParticleOffset = 9.0f;

	protected override void Start()
	{
		base.Start();
		m_characterArchetype = CharacterArchetype.TYPE_Worm;
		m_maxHealth = ScaleHealth(m_eMaxHealth);
		m_currentHealth = m_maxHealth;
		m_maxMana = m_eMaxEnergy;
		m_currentMana = m_maxMana;
		m_meleePower = m_eMeleePower;
		m_rangedPower = m_eRangedPower;
		m_meleeSpeed = m_eMeleeSpeed;
		m_rangedSpeed = m_eRangedSpeed;
		m_knockbackTime = m_eKnockbackTime;

		m_resistsExternalMovementForces = true;

		EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);

		// The cached hide length is what the death coroutines wait on; SetHideSpeed recomputes it
		// when the animation is sped up.
		m_hideLength = animation["hide"].length;
		m_unhideLength = animation["unhide"].length;
		m_renderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		m_controller = GetComponent<CharacterController>();
		m_headBox = gameObject.GetComponentInChildren<EnemyHead>();
		m_ChildCollider = gameObject.GetComponentInChildren<EnemyLaunchCollider>();
		m_resistsFlinching = true;
		// Runs after the component lookups above because StartingBurrowed disables those
		// references directly.
		if(m_startBurrowed)
		{
			StartingBurrowed();
		}
		if(transform.GetComponent<AI_SpitWorm>() != null)
		{
			m_ai = transform.GetComponent<AI_SpitWorm>() as AI_SpitWorm;
		}
	}

	public int ProjectileCount
	{
		get { return m_projectileCount; }
		set { m_projectileCount = value; }
	}

	public bool StartBurrowed
	{
		get { return m_startBurrowed; }
		set { m_startBurrowed = value; }
	}

	/// <summary>
	/// Divides the height difference in the aim; a larger value reduces how much height changes the
	/// launch angle.
	/// </summary>
	public float m_heightAngleScale = 1.0f;

	/// <summary>
	/// Cast the specified spell.
	/// </summary>
	/// <param name="a_direction">Direction of the attack.</param>
	public override void CastSpell(Vector3 a_direction)
	{
		base.CastSpell(a_direction);

		if (m_equippedMelee == null)
		{
			return;
		}

		// The state must be set before the coroutine starts, since Spit waits only while this
		// state holds; it is started by name so StopAttacks and Killed can stop it with
		// StopCoroutine.
		m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);
		StartCoroutine("Spit");
	}

	public override void StopAttacks()
	{
		StopCoroutine("Spit");
	}

	private IEnumerator Spit()
	{
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpitWormWindup);

		while (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack)
		{
			yield return null;
		}

		// Play the spit sound here
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpitWormSpitting);

		Transform _player = GameObject.FindGameObjectWithTag("Player").transform;

		// Integer division: 3 projectiles give 1, and 1 projectile gives 0.
		int _angleCorrection = Mathf.FloorToInt((float) (m_projectileCount / 2));
		
		float _angle = -0.2f * (float) (_angleCorrection);

		// Fire a bunch of projectiles if AI says so
		for(int i = 0; i < m_projectileCount; ++i )
		{
			// The angle grows before each shot, so three projectiles get offsets 0.0, 0.2 and 0.4,
			// and a single one gets 0.2.
			_angle += 0.2f;
			
			GameObject _spitProjectile = Instantiate(m_spitProjectile, m_spitCastPoint.transform.position, Quaternion.identity) as GameObject;
			_spitProjectile.GetComponent<WormSpit>().Caster = this;
			// Calculate the launch angle for the projectile
			float _heightDifference = transform.position.y - _player.position.y;
			// Example: if the facing casts to 1, a worm 2 units above the player with scale 1 and
			// offset 0 gives (1, -1.6, 0) before normalizing, aiming downward.
			Vector3 _spitDirection = new Vector3((int) m_forwardDirection, 0.4f - (_heightDifference / m_heightAngleScale) + _angle, 0.0f).normalized;
			// Calculate an estimated proejctile distance based on the distance
			float _distance = Vector3.Distance(transform.position, _player.position);
			// Launch value is max(distance, m_spitMinRange) times m_spitRange minus the negative
			// part of the height difference: distance 5, min range 8, range 2 and the worm 3 units
			// below the player give 8 × (2 + 3) = 40.
			_spitProjectile.GetComponent<WormSpit>().LaunchSpit(_spitDirection, Mathf.Max(_distance, m_spitMinRange) * (m_spitRange - Mathf.Min(0.0f, _heightDifference)), false, 1);
		}
	}

	/// <summary>
	/// Execute when we spawn in a region.
	/// </summary>
	/// <param name="a_Module">Current region.</param>
	public override void EnterModule(Module a_Module)
	{
		base.EnterModule(a_Module);

		GameObject[] _enemies = GameObject.FindGameObjectsWithTag("Enemy");

		for (int i = _enemies.Length - 1; i >= 0; i--)
		{
			// Skips itself and any pair where either collider is missing or disabled, so only
			// colliders enabled at this moment are ignored.
			if (_enemies[i] != gameObject && _enemies[i].collider != null && collider.enabled && _enemies[i].collider.enabled)
			{
				Physics.IgnoreCollision(collider, _enemies[i].collider, true);
			}
		}
	}

	/// <summary>
	/// Execute ragdoll setup if available.
	/// </summary>
	/// <param name="a_momentum">Momentum.</param>
	protected override void Ragdoll(Vector3 a_momentum)
	{
		m_isDying = true;
		StopAttacks();
		// A worm killed mid-hide already plays the hide animation, so WaitForDeath only waits;
		// otherwise DeathAnim removes the AI and starts the hide itself.
		if(m_ai != null && m_ai.AIState == AI_SpitWorm.WormAIState.AI_Hiding)
		{
			StartCoroutine("WaitForDeath", Vector3.zero);
		}
		else
		{
			StartCoroutine("DeathAnim", Vector3.zero);
		}
	}

	public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount,
	                                Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true,
	                                bool a_causeAirFlinch = true)
	{
		// Set by Ragdoll, so hits after death are dropped entirely.
		if(!m_isDying)
		{
			// Momentum is discarded and flinching disabled for every hit, whatever the caller
			// passed.
			base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, Vector3.zero, a_hitTime, false, false);
			if (m_currentHealth > 0)
			{

				// Effect damage plays its sounds at most once per second: WaitForSFX clears the
				// flag one second later, and the early return skips the checks below.
				if(!m_damagedByEffect)
				{
					if (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath ||
					    a_type.IsPersistant())
					{
						m_damagedByEffect = true;
						Invoke("WaitForSFX", 1.0f);
						PlayHurtSFX();
						SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
						return;
					}
				}
				
				// This is streamlined for heavier attacks will exclude persitant dmg checking.
				if (a_type == DamageType.DAMAGE_Melee || a_type == DamageType.DAMAGE_GenericLaunch ||
				    a_type == DamageType.DAMAGE_FrozenLaunch || a_type == DamageType.DAMAGE_Pot ||
				    a_type == DamageType.DAMAGE_BalorShockwave)
				{
					PlayHurtSFX();
				}
				else if (a_type == DamageType.DAMAGE_Spell)
				{
					// Random.Range with floats returns 0 to 1, so roughly 30% of spell hits play
					// the hurt sound.
					if(Random.Range(0.0f, 1.0f) > 0.7)
					{
						PlayHurtSFX();
					}
				}
				else if (a_type == DamageType.DAMAGE_JumpPad)
				{
				}
			}
			else if(m_currentHealth <= 0)
			{
				if (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath ||
				    a_type.IsPersistant())
				{
					SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
				}
			}
		}
	}

	private void WaitForSFX()
	{
		m_damagedByEffect = false;
	}

	/// <summary>
	/// Play A Hurt SFx
	/// </summary>
	private void PlayHurtSFX()
	{
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpitWormHit);
	}

	public void SetHideSpeed(float a_speed)
	{
		animation["hide"].speed = a_speed;
		// Example: a 1.2 s clip at speed 1.5 gives a hide length of 0.8 s.
		m_hideLength = animation["hide"].length / animation["hide"].speed;
	}

	/// <summary>
	/// When the worm dies without colliding with water.
	/// </summary>
	/// <param name="a_momentum">Momentum.</param>
	private IEnumerator DeathAnim(Vector3 a_momentum)
	{
		Destroy(m_ai);
		StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Hide);
		var _currentTime = Time.realtimeSinceStartup;
		// Waits until the character is idle and at least m_hideLength of real time has passed, so
		// the time scale does not stretch the wait.
		while(!StateMachine.IsIdle || Time.realtimeSinceStartup - _currentTime <= m_hideLength)
		{
			yield return null;
		}
		m_renderer.enabled = false;
	    ParticleManager.SpawnWormDeathParticle(transform.position);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniExplosion);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormLivingSpitImpact);
	    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WormDeathSpray);
		Destroy(transform.gameObject);
	}

	/// <summary>
	/// When the worm dies while burrowed.
	/// </summary>
	/// <param name="a_momentum">Momentum.</param>
	private IEnumerator WaitForDeath(Vector3 a_momentum)
	{
		var _currentTime = Time.realtimeSinceStartup;
		while(!StateMachine.IsIdle || Time.realtimeSinceStartup - _currentTime <= m_hideLength)
		{
			yield return null;
		}
		m_renderer.enabled = false;
		ParticleManager.SpawnWormDeathParticle(transform.position);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniExplosion);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormLivingSpitImpact);
	    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WormDeathSpray);
		Destroy(transform.gameObject);
	}

	/// <summary>
	/// On death.
	/// </summary>
	/// <param name="a_momentum">Momentum.</param>
	public override bool Killed(Vector3 a_momentum)
	{
		StopCoroutine("Spit");

		if (base.Killed(a_momentum))
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WormDeath);
			return true;
		}
		return false;
	}

	public void SetHidden(bool a_isHidden)
	{
		// Each component is set to the opposite of a_isHidden; the head and launch colliders are
		// checked for null before use.
		m_controller.enabled = !a_isHidden;
		m_renderer.enabled = !a_isHidden;
		if(m_headBox != null)
		{
			m_headBox.collider.enabled = !a_isHidden;
		}
		if(m_ChildCollider != null)
		{
			m_ChildCollider.collider.enabled = !a_isHidden;
			m_ChildCollider.enabled = !a_isHidden;
		}
		if(a_isHidden)
		{
			ParticleManager.SpawnWormBurrowParticle(transform.position + new Vector3(0.0f, m_burrowParticleOffset, 0.0f));
		}
		else
		{
			ParticleManager.SpawnWormEmergeParticle(transform.position + new Vector3(0.0f, m_emergeParticleOffset, 0.0f));
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpitWormEmerge);
		}
	}

	/// <summary>
	/// Makes the same switches as SetHidden(true) but spawns no burrow particle; called once from
	/// Start.
	/// </summary>
	private void StartingBurrowed()
	{
		m_controller.enabled = false;
		m_renderer.enabled = false;
		m_headBox.collider.enabled = false;
		m_ChildCollider.collider.enabled = false;
		m_ChildCollider.enabled = false;
	}
}
