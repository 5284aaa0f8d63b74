using UnityEngine;

public class WormSpit : MonoBehaviour
{
	public int m_spitDamage;								// The amount of damage the spit does to entities it connects with
	public int m_spitStagger;								// The amount of stagger the spit does to entities it connects with
	public int m_explosionRadius;
	public int m_explosionPower;
	public GameObject ObjectSpawn;
	public int m_spawnAmount;
	private Character m_caster;							// The caster of this spit attack
	private Vector3 m_direction;							// The direction to travel in
	private float m_magnitude;								// How hard to launch the projectile
	private bool m_impulse;									// Whether or not to use the impulse ForceMode
	/// <summary>
	/// m_type decides both which colliders count as a hit in OnTriggerEnter and which HandleHit
	/// branch plays the impact; types not listed in that switch still destroy themselves on a hit,
	/// just with no impact effect.
	/// </summary>
	public ProjectileType m_type;
	
	private GameObject m_spitParticle;
	/// <summary>
	/// Set by the first impact handler so that explosions, sounds and spawns happen once, even if
	/// more trigger contacts arrive before the delayed KillSelf runs.
	/// </summary>
	private bool m_hitRegistered;
	
	// ================================================================================================================
	private void Start()
	{
		m_hitRegistered = false;
		if( m_type.IsSpit() )
		{
			// Only spit types get a particle; HandleSpitHit later checks this field for null, so
			// other types skip the spit impact effects.
			m_spitParticle = ParticleManager.SpawnSpitParticle( gameObject );
		}	
		
		if( StoryManager.GetAstralBoss() == BossType.BOSS_Ghat )
		{
			// The bonus is flat and is added in Start, so its order against the multiplier in
			// LaunchSpit matters (see LaunchSpit).
			m_spitDamage += 25;
		}
	}


	// ================================================================================================================
	private void OnTriggerEnter( Collider a_hit )
	{
		// The target Character is read from the collider's root, so hits on child colliders of a
		// character still count.
		if( m_type.HitsCharacters() && (a_hit.transform.CompareTag( "Player" ) || a_hit.transform.CompareTag( "Enemy" )) && a_hit.transform.root.GetComponent<Character>() )
		{
			// A matching character hit that is friendly, or that comes while no caster is set,
			// does nothing at all: the first branch's outer condition was true, so the later
			// else-if branches are never tried.
			if( m_caster != null && FactionManager.IsEnemy( m_caster, a_hit.transform.root.GetComponent<Character>() ) )
			{
				HandleHit();
			
				a_hit.transform.root.GetComponent<Character>().TakeDamage( this, DamageType.DAMAGE_GenericProjectile, m_spitDamage, m_spitStagger, Vector3.zero, 0.25f,  true, true );
				if( m_type == ProjectileType.PROJECTILE_WormSpit )
				{
					SoundManager.PlayOneShotAudioClip( SoundType.SOUND_WormSpitHit );
				}
			}
		}
		
		else if( m_type.HitsDynamicObjects() && a_hit.transform.CompareTag( "DynamicObject" ) && a_hit.transform.GetComponent<DynamicObject>() )
		{
			// Dynamic objects take damage whatever faction the caster belongs to, and the caster
			// is never checked here.
			a_hit.transform.GetComponent<DynamicObject>().TakeDamage( m_spitDamage, Vector3.zero, null );
			HandleHit();
		}
		
		else if( m_type.HitsMiscellaneous() && !a_hit.transform.CompareTag( "StunRing" ) && !a_hit.transform.CompareTag( "EnemyCollider" ) && (a_hit.gameObject.layer != Layer.InteractiveObjects) )
		{
			// This catch-all branch makes the projectile burst on scenery, but stun rings, enemy
			// colliders and interactive objects are passed through.
			HandleHit();
		}
		
		else if( m_type.HitsSeasonal() && a_hit.transform.CompareTag( "Seasonal" ) )
		{	
			HandleHit();
		}
	}
	
	
	// ================================================================================================================
	public void LaunchSpit( Vector3 a_direction, float a_magnitude, bool a_impulse, int a_dmgMultiplier = 1 )
	{
		// This clears a KillSelf already scheduled on this object, so a launch is not cut short by
		// a destroy queued earlier.
		CancelInvoke( "KillSelf" );
		
		// Worked example with base damage 10 and multiplier 2 against the Ghat boss: if Start runs
		// first, the result is (10+25)*2=70. If LaunchSpit runs before Start, it is 10*2+25=45.
		m_spitDamage *= a_dmgMultiplier;
		
		m_direction = a_direction;
		m_magnitude = a_magnitude;
		m_impulse = a_impulse;
		
		// Impulse applies the whole force at once, while the default ForceMode pushes for a single
		// physics step.
		if( m_impulse )
		{
			rigidbody.AddForce( m_direction * m_magnitude, ForceMode.Impulse );
		}
		else
		{
			rigidbody.AddForce( m_direction * m_magnitude );
		}
	}
	
	
	// ================================================================================================================
	private void HandleHit()
	{
		switch( m_type )
		{
			case ProjectileType.PROJECTILE_BruteBomb:
				HandleBombHit();
				break;
			case ProjectileType.PROJECTILE_FireBomb:
				HandleFirebombHit();
				break;
			case ProjectileType.PROJECTILE_WormSpit:
			case ProjectileType.PROJECTILE_FlySpit:
				HandleSpitHit();
				break;
			case ProjectileType.PROJECTILE_DissolvePot:
			case ProjectileType.PROJECTILE_BruteRock:
				HandleRockHit();
				break;
		}
		
		// FX_ children are detached from the projectile so their trails can fade out after the
		// object is destroyed.
		for( int i = 0; i < transform.childCount; ++i )
		{
			if( transform.GetChild(i).name.Contains("FX_") )
			{
				ParticleManager.KillParticleTrail( transform.GetChild(i).gameObject );
				transform.GetChild(i).parent = null;
			}
		}
		// The short delay lets this frame's handling finish before the object goes away.
		Invoke( "KillSelf", 0.01f );
	}
	
	
	// ================================================================================================================
	private void HandleBombHit()
	{
		if( !m_hitRegistered )
		{
			m_hitRegistered = true;
			
			Vector3 position = transform.position;
			// The radius is an int, so blast size can only be set in whole units.
			Collider[] cols = Physics.OverlapSphere( position, m_explosionRadius );
			
			ParticleManager.SpawnAgniExplosionParticle( position );
			
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BarrelExplode );
			foreach( Collider c in cols )
			{
				if( c.transform.GetComponent<Character>() && m_caster != null && FactionManager.IsEnemy( m_caster, c.transform.GetComponent<Character>() ) )
				{
					Vector3 enemyPos = c.transform.position;
					// The push is measured from a point 5 units below the blast, which tilts
					// knockback upward. For a blast at (0,0,0) and an enemy at (3,0,0), fromThis
					// is (3,5,0), about (0.51,0.86,0) once normalized, and that is then scaled by
					// m_explosionPower.
					Vector3 origin = position - new Vector3(0.0f, 5.0f, 0.0f);
					Vector3 fromThis = enemyPos - origin;
					
					c.transform.GetComponent<Character>().TakeDamage( this, DamageType.DAMAGE_FlamingProjectile, m_spitDamage, 0, fromThis.normalized * m_explosionPower, 0.25f, true, true );
				}
				
				if( c.rigidbody )
				{
					// The upwards modifier of 5 lifts any rigidbody in range, friend or foe.
					c.rigidbody.AddExplosionForce( m_explosionPower, position, m_explosionRadius, 5.0f, ForceMode.Impulse );
				}
				
				if( c.transform.GetComponent<DynamicObject>() )
				{
					c.transform.GetComponent<DynamicObject>().TakeDamage( m_spitDamage, Vector3.zero, null );
				}
			}
		}
	}
	
	
	// ================================================================================================================
	private void HandleFirebombHit()
	{
		if( !m_hitRegistered )
		{
			m_hitRegistered = true;
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BreakPot );
			ParticleManager.SpawnPotBreakParticle( transform.position );
			
			Vector3 position = transform.position;
			
			GameObject temp;
			// Integer division centres the row for odd counts only. With 3 spawns the offset
			// starts at -6, giving x-6, x and x+6. With 4 it starts at -12, giving -12, -6, 0 and
			// +6.
			float offset = -6.0f * ( m_spawnAmount / 2 );
			for( int i = 0; i < m_spawnAmount; ++i )
			{
				// Spawns are lifted 1 unit and placed at z = 0 whatever the projectile's z is.
				temp = Instantiate( ObjectSpawn, new Vector3(position.x + offset, position.y + 1.0f, 0.0f), Quaternion.identity ) as GameObject;
				// ObjectSpawn must have a Fire component in its children, or this line throws.
				temp.GetComponentInChildren<Fire>().FireDuration = 5.0f;
				offset += 6.0f;
			}
		}
	}
	
	
	// ================================================================================================================
	private void HandleSpitHit()
	{
		if( !m_hitRegistered )
		{
			m_hitRegistered = true;
			if( m_spitParticle != null )
			{
				// The particle is detached before the trail is killed so it is not destroyed along
				// with this object.
				m_spitParticle.transform.parent = null;
				ParticleManager.KillParticleTrail( m_spitParticle );
				
				ParticleManager.SpawnSpitHitParticle( transform.position );
			
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_WormSpitHit );
			}
		}
	}
	
	
	// ================================================================================================================
	private void HandleRockHit()
	{
		if( !m_hitRegistered )
		{
			m_hitRegistered = true;
			
			// Dissolve pots and rocks only play a break effect and sound; any damage comes from
			// the character or object branch in OnTriggerEnter.
			ParticleManager.SpawnPotBreakParticle( transform.position );
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BreakPot );
		}
	}
	
	
	// ================================================================================================================
	private void KillSelf()
	{
		Destroy( gameObject );
	}

	// =========================
	public Character Caster{ get { return m_caster; }  set { m_caster = value; } }
	/// <summary>
	/// These setters do not change the current velocity. Only a later LaunchSpit applies a new
	/// direction and force.
	/// </summary>
	public Vector3 Direction { get { return m_direction; }  set { m_direction = value; } }
	public float Magnitude { get { return m_magnitude; }  set { m_magnitude = value; } }
	public bool Impulse { get { return m_impulse; }  set { m_impulse = value; } }
}
