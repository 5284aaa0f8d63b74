/*
 * Implements a breakable pot with a random texture, tint and facing. A trigger hit from an enemy,
 * while that enemy is being knocked back or the pot moves faster than 10, breaks the pot onto that
 * enemy. Fast contact with terrain breaks it while ground collision is enabled. TakeDamage records
 * the damaging character and briefly disables terrain breaking after any hit with momentum.
 * ObjectDeath is guarded by m_objectDied; it damages the victim, updates stats, spawns loot,
 * removes the pot from the persistent list and destroys the root.
 */
using UnityEngine;

public class Pot : DynamicObject
{
	/// <summary>
	/// Seconds that terrain breaking stays disabled after a hit with momentum.
	/// </summary>
	private const float TIME_TILL_GROUND_DAMAGE_ALLOWED = 0.1f;

	public Texture[] m_potTextures;
	public int m_throwDamage = 100;
	public int m_staggerDamage = 100;
	private Color[] m_potColors;
	protected bool m_groundCollisionEnabled;
	protected Character m_damageSource;
	protected bool m_objectDied;
	
	
	protected override void Start()
	{
		base.Start();
		
		// Initialize Colors
		m_potColors = new Color[6]{new Color(0.49411765f, 0.4509804f, 0.4509804f),
								   new Color(0.25882354f, 0.21176471f, 0.0627451f),
								   new Color(0.17254902f, 0.18431373f, 0.30980393f),
								   Color.white,
								   new Color(0.13725491f, 0.21960784f, 0.13333334f),
								   new Color(0.13725491f, 0.078431375f, 0.078431375f)};
		m_type = DynamicObjectType.TYPE_Pot;
		
		// Integer Random.Range excludes the upper bound, so the index is valid; m_potTextures
		// needs at least one entry.
		int randomTexture = Random.Range(0, m_potTextures.Length);
		int randomColor = Random.Range(0, m_potColors.Length);
		
		// Change pot texture randomly
		renderer.material.SetTexture("_MainTex", m_potTextures[randomTexture]);
		
		// Change pot color randomly
		renderer.material.SetColor("_Color", m_potColors[randomColor]);
		
		if(DravalixMath.FiftyFifty())
		{
			// Rotates the whole root half the time.
			transform.root.transform.Rotate(Vector3.up, 180f);
		}
		
		m_groundCollisionEnabled = true;
		m_objectDied = false;
	}

	private void EnableGroundCollision()
	{
		m_groundCollisionEnabled = true;
	}
	
	protected override void OnTriggerEnter( Collider a_other )
	{
		Enemy enemy = a_other.GetComponent<Enemy>();

		if(enemy != null && (enemy.StateMachine.IsBeingKnockedBack || rigidbody.velocity.magnitude > 10f))
		{
			m_thrown = true;

			// Make pot die on enemy contact.
			if(m_health > 0)
			{
				// Setting health negative keeps later triggers from entering this branch again.
				m_health = -1;
				ObjectDeath(m_thrown, a_other.transform.gameObject);
			}
		}
		else if( ( a_other.CompareTag( "Seasonal" ) ||
				   a_other.CompareTag( "OneWay" ) ||
				   a_other.CompareTag( "Blocker" ) ||
				   a_other.tag.Contains( "Boundary" ) ) &&
				 rigidbody.velocity.magnitude > 10f &&
				 m_breakOnTerrain &&
				 m_groundCollisionEnabled )
		{
			// Pots take damage equal to their own health so they always break; other types take
			// (int)speed*10, e.g. speed 12.7 gives 120.
			if(m_type == DynamicObjectType.TYPE_Pot)
			{
				TakeDamage(m_health, Vector3.zero, null);
			}
			else
			{
				TakeDamage((int)rigidbody.velocity.magnitude * 10, Vector3.zero, null);
			}
		}

	}

	protected override void OnTriggerStay( Collider a_collider )
	{
	}

	
	public override void TakeDamage(int a_damageAmount, Vector3 a_momentum, Character a_damageSource ) 
	{
		// Call base to take damage as normal
		base.TakeDamage(a_damageAmount, a_momentum, a_damageSource);

		// Disable ground collisions for a bit to make pot go farther
		if(a_momentum.magnitude > 0.0f)
		{
			// Lets a struck pot fly clear before terrain contact can break it;
			// EnableGroundCollision turns it back on after 0.1 s.
			m_groundCollisionEnabled = false;
			Invoke("EnableGroundCollision", TIME_TILL_GROUND_DAMAGE_ALLOWED);
		}

		// Keep track of who did the damage
		if(a_damageSource is Character)
		{
			// A null source fails the is-check, so terrain damage keeps the earlier attacker.
			m_damageSource = a_damageSource;
		}

		// Mark for destruction
		if(m_health <= 0)
		{
			// Breaking from damage counts as not thrown, so ObjectDeath damages no victim.
			m_thrown = false;
			ObjectDeath(m_thrown);
		}
	}

	protected override void ObjectDeath(bool a_thrown, GameObject a_victim = null) 
	{
		if( !m_objectDied )
		{
			if(a_victim != null && a_thrown)
			{
				Character victim = a_victim.GetComponent<Character>();
				int thrownPotDamage = m_throwDamage;

				if(m_launchedBy != null && m_launchedBy is Player)
				{
					// Adds the rounded boost; e.g. 100 base with a 0.25 total boost deals 125.
					thrownPotDamage += Mathf.RoundToInt(thrownPotDamage * GetTotalPotDamageBoost(m_launchedBy));
				}
				
				if(m_damageSource != null && m_damageSource is Player && FactionManager.IsEnemy(m_damageSource, victim))
				{
					// Records at most the victim's remaining health, indexed by PlayerNum minus
					// one.
					GameStats.SetDamageDealt((m_damageSource as Player).PlayerNum-1, Mathf.Min(victim.CurrentHealth, thrownPotDamage));
				}
				
				// Handle thrown pot effect on enemy
				if(m_damageSource != null && FactionManager.IsEnemy(m_damageSource, victim))
				{
					// With m_shouldLaunch the victim gets momentum along the pot's velocity scaled
					// by m_power; otherwise it gets none.
					if( m_shouldLaunch )
					{
						victim.TakeDamage(this, DamageType.DAMAGE_Pot, thrownPotDamage, m_staggerDamage, rigidbody.velocity.normalized * m_power, 0f, true, true);
					}
					else
					{
						victim.TakeDamage(this, DamageType.DAMAGE_Pot, thrownPotDamage, m_staggerDamage, Vector3.zero, 0f, true, true);
					}
				}
				else
				{
					if( m_shouldLaunch )
					{
						victim.TakeDamage(this, DamageType.DAMAGE_Pot, thrownPotDamage, m_staggerDamage, rigidbody.velocity.normalized * m_power, 0f, true, true);
					}
					else
					{
						victim.TakeDamage(this, DamageType.DAMAGE_Pot, thrownPotDamage, m_staggerDamage, Vector3.zero, 0f, true, true);
					}
				}
			}
			
			if(m_damageSource != null && m_damageSource is Player)
			{
				(m_damageSource as Player).EquippedMeleeWeapon.PotBroken();
				GameStats.SetPotsDestroyed((m_damageSource as Player).PlayerNum-1);
			}

			//Spawn Random Loot
			SpawnLoot();

			// Tell the LevelManager that it should remove this from the persistent object list
			// This is necessary so that home points will have destroyed pots be replaced if
			// the player leaves.
			m_levelModule.UpdatePersistentObjectList(m_gameObjectRoot, false);

			// Play Pot Break Sound!
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BreakPot);
			ParticleManager.SpawnPotBreakParticle(transform.position + new Vector3(0f, 2.25f, 0f));

			// Set before Destroy so any further call in the same frame does nothing.
			m_objectDied = true;

			// Destroy the pot
			Destroy(m_gameObjectRoot);
		}
	}

	protected virtual void SpawnLoot()
	{
		// Loot is placed at z 0 on the gameplay plane.
		LootManager.GetPotLoot(new Vector3(transform.position.x, transform.position.y, 0f));
	}

	/// <summary>
	/// Sums PotDamageBoost over the melee weapon's attachments and each consumed spirit's
	/// attachment; returns 0 for null or when spirit buffs are disabled.
	/// </summary>
	protected float GetTotalPotDamageBoost(Character a_character)
	{
		float totalBoost = 0.0f;
		if(a_character != null && a_character.SpiritBuffsEnabled)
		{	
			foreach(WeaponAttachment attachment in a_character.EquippedMeleeWeapon.Attachments)
			{
				totalBoost += attachment.PotDamageBoost();
			}
		
			foreach(Spirit spirit in a_character.ConsumedSpirits)
			{
				totalBoost += spirit.Attachment.PotDamageBoost();
			}
		}
		
		return totalBoost;
	}
}
