/*
 * Drives one spell projectile from launch to destruction. InitializeProjectile must run right
 * after the prefab is instantiated. It copies stats from a custom Spell or from the caster's
 * totals, gives the caster's aspects their SpellCast hook, and uses Invoke to schedule per-type
 * timers such as boomerang turns, stopping, turret spawning and the lifetime end. Each LateUpdate
 * steers the direction, moves the object and capsule-casts back over the path it just covered. A
 * hit goes to ProjectileHit, which chooses between shield block, pierce, bounce or end and applies
 * damage through DamageObject. DestroySelf runs the aspects' destruction hooks, plays the ending
 * sound, spawns extra shots, detaches trails and destroys the object, while a static counter caps
 * how many turret-spawned projectiles exist at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpellMovement : MonoBehaviour
{
	/// <summary>
	/// TurretSpell compares the shared count against this cap with &lt;=, so a spawn still goes
	/// ahead when exactly 60 turret projectiles are alive.
	/// </summary>
	private const int TURRET_PROJECTILE_LIMIT = 60;
	/// <summary>
	/// Length of each homing ray cast in LateUpdate while magnets are on.
	/// </summary>
	private const float HOMING_RAY_DISTANCE = 20f;
	
	/// <summary>
	/// Static, so one count is shared by every instance. It counts live SPELL_SpawnedBullet and
	/// SPELL_SpawnedBoomerang projectiles. InitializeProjectile raises it, and DestroySelf or
	/// OnDestroy lowers it once, with m_alreadyDecremented keeping both from doing so.
	/// </summary>
	private static int TURRET_PROJECTILE_COUNT = 0;
	
	public Character Caster
	{
		get { return m_character; }
	}
	
	/// <summary>
	/// Radius of the capsule swept each frame. It also sets how far beyond the radius the capsule
	/// starts, and how far out explosion shots spawn (radius + 1).
	/// </summary>
	public float CollisionRadius;
	
	/// <summary>
	/// The caster. When it is null, the code skips aspect hooks, gravity, boomerang return and most
	/// hit particles. Reflect replaces it with the new owner.
	/// </summary>
	private Character m_character = null;
	private Spell.SpellType m_spellType;
	private GameObject m_projectilePrefab;
	private int m_spellDamage = 0;
	private int m_staggerDamage = 0;
	private float m_speed = 0;
	private float m_lifetime = 0;
	private int m_spellCost = 0;
	/// <summary>
	/// Aspects copied from the caster. Each non-null entry gets the SpellCast, SpellHit and
	/// SpellDestroyed hooks and is asked about piercing, bouncing, lifetime and launching. This
	/// happens only while the caster's AspectBuffsEnabled is true; otherwise the caster's single
	/// EventAspect is used instead.
	/// </summary>
	private Aspect[] m_aspects = null;
	/// <summary>
	/// For most types, the gap between this and m_previousPosition gives both the next direction
	/// and the length of the collision sweep.
	/// </summary>
	private Vector3 m_currentPosition;
	private Vector3 m_previousPosition;
	private Vector3 m_direction;
	/// <summary>
	/// Last non-zero direction, restored whenever m_direction becomes zero.
	/// </summary>
	private Vector3 m_previousDirection;
	/// <summary>
	/// Set to 137.5 on launch and divided by the speed in LateUpdate, so slower projectiles sweep
	/// further back behind themselves.
	/// </summary>
	private float m_distanceMultiplier = 0;
	/// <summary>
	/// Root objects already damaged by a piercing pass, so each one is damaged only once per leg.
	/// BoomerangSpell clears it so the return leg can hit them again, and DestroySelf nulls it.
	/// </summary>
	private List<Object> m_piercedObjects = null;
	/// <summary>
	/// Probability from 0 to 1, compared against Random.Range on each turret tick.
	/// </summary>
	private float m_turretSpawnChance = 0;
	/// <summary>
	/// Last character struck by a hit that ended the projectile; it is passed to the aspects'
	/// SpellDestroyed.
	/// </summary>
	private Character m_lastHitCharacter;
	/// <summary>
	/// Surfaces just bounced off. Being in this list stops the same surface from reflecting the
	/// projectile again until ResetBounceCollision removes it three frames later.
	/// </summary>
	private List<GameObject> m_bounceList = null;
	/// <summary>
	/// Looping sound handles created at launch and destroyed in DestroySelf.
	/// </summary>
	private AudioSource m_clipTimatWave = null;
	private AudioSource m_AstralLifetimeSFX = null;
	// Spell_Turst variables
	private int m_turstNumProjectiles = 0;		// The amount of projectiles to be fired every turret interval
	private float m_turstBurstTime = 0;			// Time of one projectile burst.
	private GameObject m_turstSpawnedProjectile = null;
	// SPELL_Totgun variables
	private int m_totgunNumProjectiles = 0;		// Number of projectiles to be fired every turret interval
	private float m_totgunAngleOffset = 0;		// Angle to offset the totguns spread projectiles
	private GameObject m_totgunSpawnedProjectile = null;
	// Spell_Turreterang variables
	private GameObject m_turreterangSpawnedProjectile = null;
	/// <summary>
	/// Prefab instantiated at the hit point on bounces and on final hits, then sent
	/// InitializeFromSpell. Reflect clears it.
	/// </summary>
	private GameObject m_spawnerSpawnObject = null;
	
	
	/// <summary>
	/// Remaining bounces. Bounces returns true while this is above zero, and BounceSpell counts it
	/// down without going below zero.
	/// </summary>
	private int m_numBounces = 0;
	/// <summary>
	/// Number of boomerang reversals so far. An odd value marks a returning leg, during which
	/// LateUpdate steers toward the caster.
	/// </summary>
	private int m_currentTurn = 0;
	private bool m_usesGravity = false;
	/// <summary>
	/// With the three fields below, this drives the sine path. LateUpdate rotates
	/// m_astralInitialDirection about the z axis by sin(elapsed * period) * amplitude degrees each
	/// frame.
	/// </summary>
	private float m_astralStartTime = 0;
	private Vector3 m_astralInitialDirection = Vector3.zero;
	private float m_astralPeriod = 0;
	private float m_astralAmplitude = 0;
	private GameObject m_explodeShotPrefab = null;
	private int m_explodeNumShots = 0;
	/// <summary>
	/// The caster's spell speed at launch, set only in the caster branch.
	/// SpawnSpecialTurretProjectiles restores this projectile to it after a burst and gives each
	/// spawned shot 2.5 times this value.
	/// </summary>
	private float m_normalProjectileSpeed = 0;
	/// <summary>
	/// Set by DestroySelf when a Serket aspect was notified; it selects the Serket ending sound.
	/// </summary>
	private bool m_isSerket = false;
	
	private bool m_magnets = false;
	/// <summary>
	/// Magnet angle taken from the caster; any value above zero turns on homing in LateUpdate.
	/// </summary>
	private float m_magnetRadius = 0;
	
	/// <summary>
	/// Set by StopSpell. While it is true, m_previousPosition is no longer advanced, so the gap to
	/// the current position stays non-zero. That keeps both the derived direction and the collision
	/// sweep defined while the speed is zero.
	/// </summary>
	private bool m_stopped = false;
	
	private float m_timeAtStart = 0;
	
	/// <summary>
	/// A character this projectile passes through with no effect at all.
	/// </summary>
	private Character m_ignoreCharacter = null;
	
	/// <summary>
	/// When set, stats come from this spell instead of the caster, and the caster-driven setup
	/// (aspects, magnets, gravity, per-type switch) is skipped.
	/// </summary>
	private Spell m_customSpell = null;
	
	private bool m_wasParried = false;
	
	/// <summary>
	/// Faction passed to FactionManager.IsEnemy for every hostility check. It comes from the caster
	/// when one exists. A custom spell with no caster gets 3, and otherwise it stays 0.
	/// </summary>
	private int m_spellFaction = 0;
	
	/// <summary>
	/// Until this runs, m_direction is zero, so LateUpdate leaves the object in place. Stats come
	/// from a_customSpell if one is given, otherwise from the caster's totals. The destruction
	/// timer is scheduled last, so any lifetime changes made by aspects during SpellCast are
	/// included.
	/// </summary>
	public void InitializeProjectile( Character a_character, Spell.SpellType a_type, Vector3 a_direction, GameObject a_projectilePrefab, Spell a_customSpell = null, Character a_ignoreCharacter = null )
	{
		// The sound effect for boss' bounce spell is handled within the SpellMovement script.
		// So is the sound effects for the Chapter 1 boss spells, the orb and spawn.
		// The shotgun and all of its variants has their own sound event in the SpellMovement script.
		// All these spell types have their sound events in the SpellMovement script.
		// All other spell sound events should be played in the  SpellHit function.
		// Collectively, these spells and their variants should never have their SFX played from here.
		if( a_type != Spell.SpellType.SPELL_Bounce && a_type != Spell.SpellType.SPELL_SpawnBounce &&
		   a_type != Spell.SpellType.SPELL_BruteRock && a_type != Spell.SpellType.Spell_Linkblade &&
		   a_type != Spell.SpellType.SPELL_FinalBossSkadi && a_type != Spell.SpellType.SPELL_FinalBossAgni &&
		   a_type != Spell.SpellType.SPELL_SonOfGruntyFly && a_type != Spell.SpellType.SPELL_HumbabaShard &&
		   a_type != Spell.SpellType.SPELL_Astral && a_type != Spell.SpellType.SPELL_IceAlchemistPot && 
		   a_type != Spell.SpellType.Spell_LughSpear && a_type != Spell.SpellType.SPELL_Grenade &&
		   a_type != Spell.SpellType.SPELL_FlySpitNormal && a_type != Spell.SpellType.SPELL_FlySpitSine &&
		   a_type != Spell.SpellType.SPELL_Burst && a_type != Spell.SpellType.SPELL_Bursterang &&
		   a_type != Spell.SpellType.SPELL_Shotgun && a_type != Spell.SpellType.SPELL_Shotgunerang )
		{
			PlaySpellFiredSFX();
		}
		
		// The same tag DestroySelf gives to trail children it detaches.
		tag = "CleanUp";
		
		m_character = a_character;
		m_spellType = a_type;
		m_projectilePrefab = a_projectilePrefab;
		m_customSpell = a_customSpell;
		m_alreadyDecremented = false;
		m_ignoreCharacter = a_ignoreCharacter;
		
		m_currentTurn = 0;
		
		m_spellFaction = 0;
		
		m_currentPosition = transform.position;
		m_previousPosition = m_currentPosition;
		m_direction = a_direction;
		m_previousDirection = m_direction;
		
		m_distanceMultiplier = 137.5f;
		
		// A new list on each launch, so pierce and bounce memory never carries over.
		m_piercedObjects = new List<Object>();
		m_lastHitCharacter = null;
		
		m_bounceList = new List<GameObject>();
		
		m_timeAtStart = Time.realtimeSinceStartup;
		
		// No aspects, magnets, gravity or per-type timers are set in this branch, and
		// m_normalProjectileSpeed stays 0.
		if( a_customSpell != null )
		{
			m_spellDamage = a_customSpell.SpellDamage;
			m_staggerDamage = a_customSpell.StaggerDamage;
			m_speed = a_customSpell.Speed;
			m_lifetime = a_customSpell.Lifetime;
			m_spellCost = a_customSpell.ManaCost;
			
			if( a_customSpell is Spell_Spawner )
			{
				m_spawnerSpawnObject = ( a_customSpell as Spell_Spawner ).SpawnObject;
			}
			
			if( a_character != null )
			{
				m_spellFaction = a_character.Faction;
			}
			else
			{
				m_spellFaction = 3;
			}
		}
		else if( m_character != null )
		{
			m_spellDamage = m_character.GetTotalSpellPower();
			m_staggerDamage = m_character.GetTotalSpellStagger();
			m_speed = m_character.GetTotalSpellSpeed();
			m_normalProjectileSpeed = m_speed;
			m_lifetime = m_character.GetTotalSpellLifetime();
			m_spellCost = m_character.GetTotalSpellCost();
			
			m_usesGravity = m_character.EquippedSpell.m_hasGravity;
			
			m_spellFaction = m_character.Faction;
			
			// Linkblade gets no aspect array, so it runs no aspect hooks while AspectBuffsEnabled
			// is true.
			if( m_spellType != Spell.SpellType.Spell_Linkblade )
			{
				m_aspects = m_character.SpellAspects;
			}
			else
			{
				m_aspects = null;
			}
			
			m_magnetRadius = m_character.GetTotalSpellMagnetAngle();
			if( m_magnetRadius > 0 )
			{
				m_magnets = true;
			}
			else
			{
				m_magnets = false;
			}
			
			// Runs after the stats above are copied and before the per-type setup and the lifetime
			// timer.
			if( m_character.AspectBuffsEnabled )
			{
				if( m_aspects != null )
				{
					for( int i = 0; i < m_aspects.Length; ++i )
					{
						if( m_aspects[i] != null )
						{
							m_aspects[i].SpellCast( this );
						}
					}
				}
			}
			else if( m_character.EventAspect != null )
			{
				m_character.EventAspect.SpellCast( this );
			}
			
			switch( m_spellType )
			{
			case Spell.SpellType.SPELL_Boomerang:
				// Each reversal is scheduled at BoomerangTime * (i + 1). For example, with 3 turns
				// and a BoomerangTime of 0.5, reversals happen at 0.5, 1.0 and 1.5 s. Each cast
				// assumes the caster's equipped spell is of the matching class.
				for( int i = 0; i < ( m_character.EquippedSpell as Spell_Boomerang ).BoomerangTurns; ++i )
				{
					Invoke( "BoomerangSpell", ( m_character.EquippedSpell as Spell_Boomerang ).BoomerangTime * ( i + 1 ) );
				}
				
				break;
			case Spell.SpellType.SPELL_Shotgunerang:
				for( int i = 0; i < ( m_character.EquippedSpell as Spell_Shotgunerang ).BoomerangTurns; ++i )
				{
					Invoke( "BoomerangSpell", ( m_character.EquippedSpell as Spell_Shotgunerang ).BoomerangTime * ( i + 1 ) );
				}
				
				break;
			case Spell.SpellType.SPELL_Bursterang:
				for( int i = 0; i < ( m_character.EquippedSpell as Spell_Bursterang ).BoomerangTurns; ++i )
				{
					Invoke( "BoomerangSpell", ( m_character.EquippedSpell as Spell_Bursterang ).BoomerangTime * ( i + 1 ) );
				}
				
				break;
			// Spawned boomerangs read their turn settings from the caster's Spell_Turreterang.
			case Spell.SpellType.SPELL_SpawnedBoomerang:
				for( int i = 0; i < ( m_character.EquippedSpell as Spell_Turreterang ).BoomerangTurns; ++i )
				{
					Invoke( "BoomerangSpell", ( m_character.EquippedSpell as Spell_Turreterang ).BoomerangTime * ( i + 1 ) );
				}
				
				break;
			case Spell.SpellType.SPELL_Stopper:
				Invoke( "StopSpell", ( m_character.EquippedSpell as Spell_Stopper ).m_stopTime );
				break;
			case Spell.SpellType.SPELL_Turret:
				m_turretSpawnChance = ( m_character.EquippedSpell as Spell_Turret ).SpawnChance;
				// TurretSpell first fires after SpawnRate seconds and then every SpawnRate
				// seconds. Only CancelInvoke (called in Reflect) or the object's destruction ends
				// it.
				InvokeRepeating( "TurretSpell", ( m_character.EquippedSpell as Spell_Turret ).SpawnRate, ( m_character.EquippedSpell as Spell_Turret ).SpawnRate );
				break;
			case Spell.SpellType.SPELL_Turreterang:
				m_turreterangSpawnedProjectile = ( m_character.EquippedSpell as Spell_Turreterang ).SpawnedProjectile;
				m_turretSpawnChance = ( m_character.EquippedSpell as Spell_Turreterang ).SpawnChance;
				InvokeRepeating( "TurretSpell", ( m_character.EquippedSpell as Spell_Turreterang ).SpawnRate, ( m_character.EquippedSpell as Spell_Turreterang ).SpawnRate );
				break;
			case Spell.SpellType.SPELL_Turst:
				m_turstNumProjectiles = ( m_character.EquippedSpell as Spell_Turst ).NumProjectiles;
				m_turstBurstTime = ( m_character.EquippedSpell as Spell_Turst ).BurstTime;
				m_turstSpawnedProjectile = ( m_character.EquippedSpell as Spell_Turst ).SpawnedProjectile;
				m_turretSpawnChance = ( m_character.EquippedSpell as Spell_Turst ).SpawnChance;
				InvokeRepeating( "TurretSpell", ( m_character.EquippedSpell as Spell_Turst ).SpawnRate, ( m_character.EquippedSpell as Spell_Turst ).SpawnRate );
				break;
			case Spell.SpellType.SPELL_Totgun:
				m_totgunNumProjectiles = ( m_character.EquippedSpell as Spell_Totgun ).NumProjectiles;
				m_totgunAngleOffset = ( m_character.EquippedSpell as Spell_Totgun ).OffsetAngle;
				m_totgunSpawnedProjectile = ( m_character.EquippedSpell as Spell_Totgun ).SpawnedProjectile;
				m_turretSpawnChance = ( m_character.EquippedSpell as Spell_Totgun ).SpawnChance;
				InvokeRepeating( "TurretSpell", ( m_character.EquippedSpell as Spell_Totgun ).SpawnRate, ( m_character.EquippedSpell as Spell_Totgun ).SpawnRate );
				break;
			case Spell.SpellType.SPELL_Spawner:
				// A gravity spawner fired exactly up or down is nudged to (Forward cast to int *
				// 0.01, ±0.99, 0). For example, a facing of 1 gives (0.01, 0.99, 0). An exact up
				// vector is opposite to down, which gives RotateTowards in LateUpdate no single
				// way to turn.
				if( ( m_character.EquippedSpell as Spell_Spawner ).m_hasGravity && m_direction == Vector3.up )
				{
					m_direction = new Vector3( (int)m_character.Forward * 0.01f, 0.99f, 0 );
				}
				else if( ( m_character.EquippedSpell as Spell_Spawner ).m_hasGravity && m_direction == Vector3.down )
				{
					m_direction = new Vector3( (int)m_character.Forward * 0.01f, -0.99f, 0 );
				}
				m_spawnerSpawnObject = ( m_character.EquippedSpell as Spell_Spawner ).SpawnObject;
				break;
			case Spell.SpellType.SPELL_LivingSpit:
				if( ( m_character.EquippedSpell as Spell_LivingSpit ).m_hasGravity && m_direction == Vector3.up )
				{
					m_direction = new Vector3( (int)m_character.Forward * 0.01f, 0.99f, 0 );
				}
				else if( ( m_character.EquippedSpell as Spell_LivingSpit ).m_hasGravity && m_direction == Vector3.down )
				{
					m_direction = new Vector3( (int)m_character.Forward * 0.01f, -0.99f, 0 );
				}
				m_spawnerSpawnObject = ( m_character.EquippedSpell as Spell_LivingSpit ).SpawnObject;
				break;
			case Spell.SpellType.SPELL_Bounce:
				m_numBounces = ( m_character.EquippedSpell as Spell_Bounce ).m_bounces;
				break;
			case Spell.SpellType.SPELL_Grenade:
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_AstralTearShooting );
				
				// Same nudge as the spawner types, but applied whether or not the spell has
				// gravity.
				if( m_direction == Vector3.up )
				{
					m_direction = new Vector3( (int)m_character.Forward * 0.01f, 0.99f, 0 );
				}
				else if( m_direction == Vector3.down )
				{
					m_direction = new Vector3( (int)m_character.Forward * 0.01f, -0.99f, 0 );
				}
				break;
			case Spell.SpellType.SPELL_SpawnBounce:
				m_numBounces = ( m_character.EquippedSpell as Spell_SpawnBounce ).m_bounces;
				m_spawnerSpawnObject = ( m_character.EquippedSpell as Spell_SpawnBounce ).SpawnObject;
				break;
			// Records the start time and base direction. From then on LateUpdate takes the
			// direction from the sine wave rather than from the movement.
			case Spell.SpellType.SPELL_Astral:
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BossHumbabaAstralTearShooting );
				m_AstralLifetimeSFX = SoundManager.PlayInterruptibleAudioClip( SoundType.SOUND_DemonPotProjectileLifetime );
				m_astralStartTime = Time.timeSinceLevelLoad;
				m_astralInitialDirection = m_direction;
				m_astralAmplitude = ( m_character.EquippedSpell as Spell_Astral ).m_sineAmplitude;
				m_astralPeriod = ( m_character.EquippedSpell as Spell_Astral ).m_sinePeriod;
				break;
			case Spell.SpellType.SPELL_FlySpitNormal:
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BossSnailSimeBallTurnCorner );
				break;
			case Spell.SpellType.SPELL_FlySpitSine:
				m_astralStartTime = Time.timeSinceLevelLoad;
				m_astralInitialDirection = m_direction;
				m_astralAmplitude = ( m_character.EquippedSpell as Spell_FlySpitSine ).m_sineAmplitude;
				m_astralPeriod = ( m_character.EquippedSpell as Spell_FlySpitSine ).m_sinePeriod;
				
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BossSnailSimeBallTurnCorner );
				break;
			case Spell.SpellType.SPELL_Explode:
				// Stored for DestroySelf, which spawns these shots when the projectile ends.
				m_explodeShotPrefab = ( m_character.EquippedSpell as Spell_Explode ).m_spawnedProjectilePrefab;
				m_explodeNumShots = ( m_character.EquippedSpell as Spell_Explode ).m_numSpawnedProjectiles;
				break;
			case Spell.SpellType.Spell_Tiamat:
				AspectOfTiamat.CastTiamat( this );
				m_clipTimatWave = SoundManager.PlayInterruptibleAudioClip( SoundType.SOUND_TimatWave );
				break;
			case Spell.SpellType.Spell_Linkblade:
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_LinkSwordBeam );
				break;
			case Spell.SpellType.SPELL_FinalBossAgni:
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_AgniLightOnFire );
				break;
			case Spell.SpellType.SPELL_FinalBossSkadi:
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_SkadiSword );
				SoundManager.PlayOneShotAudioClip( SoundType.Sound_IceHit );
				break;
			case Spell.SpellType.Spell_LughSpear:
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_LughWeaponThrow );
				break;
			}
		}
		
		// Spawned projectiles count toward the shared cap and use their raw lifetime. Other
		// projectiles add the aspects' IncreasedLifetime; for example, a lifetime of 2 with two
		// aspects adding 0.5 each ends after 3 s.
		if( m_spellType == Spell.SpellType.SPELL_SpawnedBoomerang || m_spellType == Spell.SpellType.SPELL_SpawnedBullet )
		{
			TURRET_PROJECTILE_COUNT++;
			
			Invoke( "TimedDestruction", m_lifetime );
		}
		else
		{
			Invoke( "TimedDestruction", GetTotalLifetime() );
		}
	}
	
	/// <summary>
	/// Set when DestroySelf lowers the shared count, so OnDestroy does not lower it a second time.
	/// </summary>
	private bool m_alreadyDecremented = false;
	
	/// <summary>
	/// Each frame, at most one steering rule applies, in this priority order: boomerang return,
	/// magnet homing, gravity. Then the object moves, a new direction is derived, and one capsule
	/// sweep checks for a hit.
	/// </summary>
	void LateUpdate()
	{
		// Prevent divide by 0 exception.
		// Keep the spell going in a certain direction in the event that something goes wrong.
		if( m_direction == Vector3.zero )
		{
			// Nothing moves on a frame where the direction was zero; it is restored and used next
			// frame.
			m_direction = m_previousDirection;
		}
		else
		{
			m_previousDirection = m_direction;
			
			// Applies only on odd turns (the returning legs), and only while a caster exists to
			// aim at.
			if( ( m_spellType == Spell.SpellType.SPELL_Boomerang ||
			     m_spellType == Spell.SpellType.SPELL_Shotgunerang ||
			     m_spellType == Spell.SpellType.SPELL_Bursterang ) &&
			   m_currentTurn % 2 == 1 && m_character != null )
			{
				Vector3 _targetDirection = m_character.collider.bounds.center - transform.position;
				
				// Turn the boomerang towards the caster of the spell.
				m_direction = Vector3.RotateTowards( m_direction, _targetDirection, 0.035f, 0 );
				
				// The prefab's own rotation is multiplied in so the model keeps its authored
				// offset from the travel direction.
				transform.rotation = Quaternion.LookRotation( m_direction ) * m_projectilePrefab.transform.rotation;
			}
			else if( m_magnets )
			{
				// Builds the homing ray fan. _extents is max(1, floor(radius / 2.5)). For example,
				// a radius of 10 gives 4, with edges at ±5° (4 / 2 * 2.5) and 5 rays. A radius of
				// 1 gives 1, with edges at ±1.25° and 2 rays.
				int _extents = Mathf.Max( 1, Mathf.FloorToInt( m_magnetRadius / 2.5f ) );
				Vector3[] _acquisitionRays = DravalixMath.GetConeVectors(
					Quaternion.AngleAxis( ( ( ( float )_extents / 2 ) * -2.5f ), Vector3.forward ) * m_direction,
					Quaternion.AngleAxis( ( ( ( float )_extents / 2 ) * 2.5f ), Vector3.forward ) * m_direction,
					_extents + 1
						);
				
				RaycastHit _rayHit;
				
				// Uses _extents + 1 rays, matching the count passed to GetConeVectors. The first
				// ray that hits an enemy-faction character turns the projectile by up to 0.035 rad
				// and ends the search. Hits on anything else are skipped.
				for( int i = 0; i <= _extents; ++i )
				{
					// Raycast for things in front of the bullet. Home on to the first thing you see that is an enemy.
					// Ignore IgnoreRaycast layer for this raycast so that it can detect chapter 5 egyptian enemies.
					if( Physics.Raycast( DravalixMath.ZeroZ( transform.position ), DravalixMath.ZeroZ( _acquisitionRays[i] ), out _rayHit, HOMING_RAY_DISTANCE, ~( ( 1 << Layer.OnlyHitEnemies ) | ( 1 << Layer.IgnoreRaycast ) ) ) )
					{
						Character _hitCharacter = _rayHit.transform.GetComponent<Character>();
						
						if( _hitCharacter != null && FactionManager.IsEnemy( m_spellFaction, _hitCharacter.Faction ) )
						{
							Vector3 _direction = _hitCharacter.collider.bounds.center - transform.position;
							
							m_direction = Vector3.RotateTowards( m_direction, _direction, 0.035f, 0 );
							
							transform.rotation = Quaternion.LookRotation( m_direction ) * m_projectilePrefab.transform.rotation;
							
							break;
						}
					}
				}
			}
			else if( m_character != null && m_usesGravity )
			{
				// Turns toward straight down by 0.035 rad (about 2°) per frame, so the curve
				// depends on frame rate rather than on time.
				m_direction = Vector3.RotateTowards( m_direction, Vector3.down, 0.035f, 0 );
				
				transform.rotation = Quaternion.LookRotation( m_direction ) * m_projectilePrefab.transform.rotation;
			}
			
			transform.Translate( m_direction * m_speed * Time.deltaTime, Space.World );
			
			// Skipped while stopped, so the sweep keeps covering the last moving step.
			if( !m_stopped )
			{
				m_previousPosition = m_currentPosition;
			}
			m_currentPosition = transform.position;
			
			// Sine types take their direction from the wave. All other types re-derive it from the
			// actual movement, flattened to z = 0, so any change to the position also feeds into
			// the direction.
			if( m_spellType == Spell.SpellType.SPELL_Astral ||
			   m_spellType == Spell.SpellType.SPELL_FlySpitSine )
			{
				m_direction = Quaternion.AngleAxis( Mathf.Sin( ( Time.realtimeSinceStartup - m_astralStartTime ) * m_astralPeriod ) * m_astralAmplitude, Vector3.forward ) * m_astralInitialDirection;
				transform.rotation = Quaternion.LookRotation( m_direction );
			}
			else
			{
				m_direction = DravalixMath.ZeroZ( m_currentPosition - m_previousPosition ).normalized;
			}
			
			float _distanceBetweenPositions = Vector3.Distance( m_previousPosition, m_currentPosition );
			
			RaycastHit _projectileHitInfo;
			
			// The sweep begins behind the current position by the frame's travel times max(1,
			// 137.5 / speed). For example, at speed 55 moving 1 unit, it starts 2.5 units back; at
			// speed 275 or above, it starts 1 unit back.
			Vector3 _pointBeforeArrow = m_currentPosition - ( m_direction * _distanceBetweenPositions * Mathf.Max( 1, m_distanceMultiplier / m_speed ) );
			
			// After StopSpell the speed is 0, which would make the division above infinite. A
			// stopped spell uses the plain gap instead.
			if( m_stopped )
			{
				_pointBeforeArrow = m_currentPosition - ( m_direction * _distanceBetweenPositions );
			}
			
			// The capsule runs from a point R + 1 behind the sweep start up to the sweep start,
			// with radius R. It is cast toward the current position against
			// SpellProjectileLayerMask, so only the first hit each frame is handled.
			if( Physics.CapsuleCast( _pointBeforeArrow - ( m_direction * ( CollisionRadius + 1 ) ), _pointBeforeArrow, CollisionRadius, ( m_currentPosition - _pointBeforeArrow ).normalized, out _projectileHitInfo, ( m_currentPosition - _pointBeforeArrow ).magnitude, Layer.SpellProjectileLayerMask ) )
			{
				ProjectileHit( _projectileHitInfo );
			}
		}
	}
	
	/// <summary>
	/// Lugh spear always spawns its own impact. Other types need a caster: a BossFinalSpell caster
	/// uses boss particles, and any other caster uses its equipped spell, with the caster cast to
	/// Player (null if it isn't one).
	/// </summary>
	private void SpellHitParticle( Vector3 a_hitDir )
	{
		if( m_spellType ==  Spell.SpellType.Spell_LughSpear )
		{
			ParticleManager.SpawnLughSpearImpact( gameObject, a_hitDir );
		}
		else if( m_character != null )
		{
			if( m_character is BossFinalSpell )
			{
				ParticleManager.SpawnBossSpellHitParticle( transform.position, m_character as BossFinalSpell, false );
			}
			else
			{
				m_character.EquippedSpell.SpawnHitParticle( transform.position, m_character as Player, a_hitDir );
			}
		}
	}
	
	/// <summary>
	/// Checks run in this order: ignored character, owned shield, shadow shield, aspect modifiers,
	/// character pierce, then terrain/one-way pierce or bounce. The hit ends the projectile only if
	/// none of these let it through. Damage and stagger start from the stored values, and aspects
	/// may change them through ref.
	/// </summary>
	private void ProjectileHit( RaycastHit a_hit )
	{
		int _damage = m_spellDamage;
		int _staggerDamage = m_staggerDamage;
		Vector3 _launchVector = Vector3.zero;
		
		Character _targetCharacter = a_hit.transform.GetComponent<Character>();
		Shield _targetShield = a_hit.transform.GetComponent<Shield>();
		
		// The whole contact is dropped and the projectile keeps flying.
		if( _targetCharacter != null && _targetCharacter == m_ignoreCharacter )
		{
			return;
		}
		
		// An owned Shield stops the projectile with no damage unless PiercesShields is true.
		if( !PiercesShields() && _targetShield != null && _targetShield.Owner != null )
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_ShieldHit );
			SpellHitParticle( a_hit.normal );
			DestroySelf();
			
			return;
		}
		
		// Check if the target has a shadow shield up.
		if( !PiercesShields() && _targetCharacter != null && _targetCharacter.OwnsAShield && FactionManager.IsEnemy( m_spellFaction, _targetCharacter.Faction ) )
		{
			Shield _shield = a_hit.transform.root.GetComponentInChildren<Shield>();
			
			// If ShieldHit returns false, the hit carries on as if there were no shield.
			if( _shield.ShieldHit( null, this ) )
			{
				SpellHitParticle( a_hit.normal );
				
				DestroySelf();
				
				return;
			}
		}
		
		
		// The aspect SpellHit hooks run on every contact, including repeat contacts with objects
		// already pierced. If any aspect Launches, the launch vector is replaced by direction *
		// knockback power, overriding whatever SpellHit set.
		if( m_character != null )
		{
			if( m_character.AspectBuffsEnabled )
			{
				if( m_aspects != null )
				{
					for( int i = 0; i < m_aspects.Length; ++i )
					{
						if( m_aspects[i] != null )
						{
							m_aspects[i].SpellHit( this, a_hit.transform.gameObject, ref _damage, ref _staggerDamage, ref _launchVector );
						}
					}
					
					for( int i = 0; i < m_aspects.Length; ++i )
					{
						if( m_aspects[i] != null && m_aspects[i].Launches() )
						{
							_launchVector = m_direction * m_character.GetTotalKnockbackPower();
							break;
						}
					}
				}
			}
			else if( m_character.EventAspect != null )
			{
				m_character.EventAspect.SpellHit( this, a_hit.transform.gameObject, ref _damage, ref _staggerDamage, ref _launchVector );
				
				if( m_character.EventAspect.Launches() )
				{
					_launchVector = m_direction * m_character.GetTotalKnockbackPower();
				}
			}
		}
		
		
		
		bool _pierced = false;
		bool _bouncing = false;
		
		// Piercing has highest priority.
		if( ( HasPiercing() && ( a_hit.transform.root.CompareTag( "Enemy" ) || a_hit.transform.CompareTag( "DynamicObject" ) || a_hit.transform.CompareTag( "Player" ) ) ) ||
		   ( m_character != null && _targetCharacter != null && !FactionManager.IsEnemy( m_spellFaction, _targetCharacter.Faction ) ) )
		{
			_pierced = true;
			
			if( !m_piercedObjects.Contains( a_hit.transform.root.gameObject ) )
			{
				m_piercedObjects.Add( a_hit.transform.root.gameObject );
				
				DamageObject( a_hit.transform, _damage, _staggerDamage, _launchVector );
				
				// If the object is a character...
				if( a_hit.transform.root.CompareTag( "Enemy" ) && _targetCharacter != null && FactionManager.IsEnemy( m_spellFaction, _targetCharacter.Faction ) )
				{
					// Burst, shotgun and their boomerang variants play the hit sound only when the
					// roll exceeds 0.3, about 70% of hits. Every other type always plays it.
					float _chance = Random.Range( 0f, 1f );
					
					switch( m_spellType )
					{
					case Spell.SpellType.SPELL_Burst:
					case Spell.SpellType.SPELL_Bursterang:
						if( _chance > 0.3f)
							SoundManager.PlayOneShotAudioClip( SoundType.SOUND_ItzliSpell );
						break;
					case Spell.SpellType.SPELL_Shotgun:
					case Spell.SpellType.SPELL_Shotgunerang:
						if (_chance > 0.3f)
							SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ItzliSpell);
						break;
					default:
						SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ItzliSpell);
					break;
					}
				}
			}
		}
		
		// Terrain piercing, given by aspects, passes through Seasonal and OneWay. One-way
		// piercing, for the spawner types, passes OneWay only. Otherwise a bouncing spell reflects
		// off Seasonal, OneWay or any tag containing "Boundary".
		if( PiercesTerrain() && ( a_hit.transform.CompareTag( "Seasonal" ) || a_hit.transform.CompareTag( "OneWay" ) ) )
		{
			_pierced = true;
			
			if( !m_piercedObjects.Contains( a_hit.transform.gameObject ) )
			{
				m_piercedObjects.Add( a_hit.transform.root.gameObject );
			}
		}
		else if( PiercesOneWay() && a_hit.transform.CompareTag( "OneWay" ) )
		{
			_pierced = true;
			
			if( !m_piercedObjects.Contains( a_hit.transform.gameObject ) )
			{
				m_piercedObjects.Add( a_hit.transform.root.gameObject );
			}
		}
		else if( Bounces() )
		{
			if( a_hit.transform.CompareTag( "Seasonal" ) || a_hit.transform.CompareTag( "OneWay" ) || a_hit.transform.tag.Contains( "Boundary" ) )
			{
				_bouncing = true;
				
				if( !m_bounceList.Contains( a_hit.transform.gameObject ) )
				{
					m_bounceList.Add( a_hit.transform.gameObject );
					StartCoroutine( "ResetBounceCollision", a_hit.transform.gameObject );
					
					// The projectile is snapped to the contact point before reflecting, so the
					// next sweep starts at the surface.
					UpdateToHitPosition( a_hit.point );
					
					BounceSpell( a_hit );
				}
				
				// Sits outside the bounce-list check, so a spawn object is created on every
				// contact with the surface, even while the reflection is suppressed.
				if( m_spawnerSpawnObject != null )
				{
					GameObject _bulletBlock = Instantiate( m_spawnerSpawnObject, a_hit.point, Quaternion.LookRotation( a_hit.normal ) ) as GameObject;
					_bulletBlock.SendMessage( "InitializeFromSpell", this, SendMessageOptions.DontRequireReceiver );
				}
			}
		}
		
		if( !_pierced && !_bouncing )
		{
			// Destruction is scheduled 0.01 s later. The damage and effects below run first, and
			// DestroySelf sees the m_lastHitCharacter set here.
			Invoke( "DestroySelf", 0.01f );
			
			if( a_hit.transform.GetComponent<Character>() != null )
			{
				m_lastHitCharacter = a_hit.transform.GetComponent<Character>();
			}
			
			UpdateToHitPosition( a_hit.point );
			
			if( m_spellType == Spell.SpellType.SPELL_Grenade )
			{
				// Damages every Enemy or DynamicObject within 13.5 units. Bosses get no launch,
				// and everything else gets the launch vector times 50. DestroySelf then applies a
				// second blast of its own.
				Collider[] _inRange = Physics.OverlapSphere( transform.position, 13.5f );
				
				for( int i = 0; i < _inRange.Length; ++i )
				{
					Enemy _enemy = _inRange[i].GetComponent<Enemy>();
					DynamicObject _dynamicObject = _inRange[i].GetComponent<DynamicObject>();
					
					if( _enemy != null || _dynamicObject != null )
					{
						Vector3 _targetLaunch = _launchVector;
						
						if( _enemy != null && _enemy.IsBoss )
						{
							_targetLaunch = Vector3.zero;
						}
						else
						{
							_targetLaunch *= 50;
						}
						
						DamageObject( _inRange[i].transform, _damage, _staggerDamage, _targetLaunch );
					}
				}
			}
			else
			{
				DamageObject( a_hit.transform, _damage, _staggerDamage, _launchVector );
			}
			SpellHitParticle( a_hit.normal );
			
			if( m_spawnerSpawnObject != null )
			{
				GameObject _bulletBlock = Instantiate( m_spawnerSpawnObject, a_hit.point, Quaternion.LookRotation( a_hit.normal ) ) as GameObject;
				_bulletBlock.SendMessage( "InitializeFromSpell", this, SendMessageOptions.DontRequireReceiver );
			}
		}
	}
	
	private void StopSpell()
	{
		m_stopped = true;
		
		m_speed = 0;
	}
	
	/// <summary>
	/// Called when the lifetime timer ends; the hit particle uses an upward normal.
	/// </summary>
	private void TimedDestruction()
	{
		SpellHitParticle( Vector3.up );
		
		DestroySelf();
	}
	
	/// <summary>
	/// Reached from a timer, a shield block or a final hit. It notifies aspects, spawns any
	/// explosion shots, chooses one ending sound by type, detaches trails and destroys the object.
	/// </summary>
	private void DestroySelf()
	{
		if( m_spellType == Spell.SpellType.SPELL_SpawnedBoomerang || m_spellType == Spell.SpellType.SPELL_SpawnedBullet )
		{
			TURRET_PROJECTILE_COUNT--;
			
			m_alreadyDecremented = true;
		}
		
		if( m_character != null )
		{
			if( m_character.AspectBuffsEnabled )
			{
				if( m_aspects != null )
				{
					for( int i = 0; i < m_aspects.Length; ++i )
					{
						if( m_aspects[i] != null )
						{
							// Recorded so the sound chain below picks the Serket sound for
							// non-special types.
							if( m_aspects[i] is AspectOfSerket )
							{
								m_isSerket = true;
							}
							
							m_aspects[i].SpellDestroyed( this, m_lastHitCharacter );
						}
					}
				}
			}
			else if( m_character.EventAspect != null )
			{
				if( m_character.EventAspect is AspectOfSerket )
				{
					m_isSerket = true;
				}
				
				m_character.EventAspect.SpellDestroyed( this, m_lastHitCharacter );
			}
		}
		
		// Spawn extra shots.
		if( m_spellType == Spell.SpellType.SPELL_Explode )
		{
			// Spawns m_explodeNumShots shots evenly spaced around the z axis, all rotated by one
			// shared random angle. Each starts R + 1 out from the centre and runs
			// InitializeProjectile as a plain SPELL_Bullet, so it reads the caster's current stats
			// and aspects.
			Vector3[] _radialVectors = DravalixMath.GetRadialVectors( m_explodeNumShots );
			
			Quaternion _randomAngle = Quaternion.AngleAxis( Random.Range( 0f, 360f ), Vector3.forward );
			
			for( int i = _radialVectors.Length - 1; i >= 0; i-- )
			{
				GameObject _go = Instantiate( m_explodeShotPrefab, transform.position + ( _radialVectors[i] * ( CollisionRadius + 1 ) ), Quaternion.LookRotation( _randomAngle * _radialVectors[i] ) * m_explodeShotPrefab.transform.rotation ) as GameObject;
				
				_go.GetComponent<SpellMovement>().InitializeProjectile( m_character, Spell.SpellType.SPELL_Bullet, ( _randomAngle * _radialVectors[i] ), m_projectilePrefab );
			}
		}
		else if( m_spellType == Spell.SpellType.SPELL_Bounce || m_spellType == Spell.SpellType.SPELL_SpawnBounce )
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BossTurretShotDying );
		}
		else if( m_spellType == Spell.SpellType.SPELL_BruteRock )
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BruteRockExplode );
		}
		else if( m_spellType == Spell.SpellType.Spell_Tiamat )
		{
			Destroy( m_clipTimatWave, 0.3f );
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_TimatSplash );
		}
		else if( m_spellType == Spell.SpellType.SPELL_Spawner ) { }	// do not play audio.
		else if( m_isSerket )
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_SerketSpell );
		}
		else if( m_spellType == Spell.SpellType.SPELL_HumbabaShard )
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BossIceOrbSpellHit );
		}
		else if( m_spellType == Spell.SpellType.SPELL_IceAlchemistPot )
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BreakPot );
			SoundManager.PlayOneShotAudioClip( SoundType.Sound_IceHit );
		}
		else if( m_spellType == Spell.SpellType.SPELL_Astral )
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BossHumbabaAstralTearExploding );
			Destroy( m_AstralLifetimeSFX );
		}
		else if( m_spellType == Spell.SpellType.Spell_LughSpear )
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_LughWeaponImpact );
		}
		else if( m_spellType == Spell.SpellType.SPELL_Grenade ) { }
		else if( m_spellType == Spell.SpellType.SPELL_Burst || m_spellType == Spell.SpellType.SPELL_Bursterang )
		{
			float _chance = Random.Range( 0f, 1f );
			if( _chance > 0.3f )
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_PlayerSpellHit );
		}
		else if( m_spellType == Spell.SpellType.SPELL_Shotgun || m_spellType == Spell.SpellType.SPELL_Shotgunerang )
		{
			float _chance = Random.Range( 0f, 1f );
			if( _chance > 0.3f )
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_PlayerSpellHit );
		}
		else
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_PlayerSpellHit );
		}
		
		if( m_piercedObjects != null )
		{
			m_piercedObjects.Clear();
			m_piercedObjects = null;
		}
		
		// Kill all particle effects in children that have already detached when link blade destroyed
		for( int i = 0; i < transform.childCount; ++ i )
		{
			if( transform.GetChild( i ).name.Contains( "SPELL_Itzli" ) || transform.GetChild( i ).name.Contains( "SPELL_Tiamat" ) )
			{
				Destroy( transform.GetChild( i ).gameObject );
			}
			else if( transform.GetChild( i ).name.Contains( "SPELL_" ) )
			{
				ParticleManager.KillParticleTrail( transform.GetChild( i ).gameObject );
				transform.GetChild( i ).tag = "CleanUp";
				transform.GetChild( i ).parent = null;
			}
		}
		
		if( m_spellType == Spell.SpellType.SPELL_Grenade )
		{
			// Second grenade blast: every Enemy or DynamicObject within 13.5 units takes the
			// stored damage, launched outward along the unit vector from the centre times 50.
			Collider[] _inRange = Physics.OverlapSphere( transform.position, 13.5f );
			
			for( int i = 0; i < _inRange.Length; ++i )
			{
				Enemy _enemy = _inRange[i].GetComponent<Enemy>();
				DynamicObject _dynamicObject = _inRange[i].GetComponent<DynamicObject>();
				
				if( _enemy != null || _dynamicObject != null )
				{					
					Vector3 _launchVector = ( _inRange[i].transform.position - transform.position ).normalized;
					
					DamageObject( _inRange[i].transform, m_spellDamage, m_staggerDamage, _launchVector * 50 );
				}
			}
		}
		
		Destroy( this.gameObject );
	}
	
	/// <summary>
	/// Waits three frames, then lets the projectile bounce off the given object again.
	/// </summary>
	private IEnumerator ResetBounceCollision( GameObject a_object )
	{
		yield return null;
		yield return null;
		yield return null;
		
		m_bounceList.Remove( a_object );
	}
	
	/// <summary>
	/// Moves the projectile without touching m_previousPosition.
	/// </summary>
	private void UpdateToHitPosition( Vector3 a_position )
	{
		transform.position = a_position;
		m_currentPosition = transform.position;
	}
	
	/// <summary>
	/// Returns true when damage was applied. Objects tagged DynamicObject are damaged with no
	/// faction check. Characters are looked up on the root and damaged only if hostile. With a
	/// custom spell, the character's TakeDamage is called directly with the stored values;
	/// otherwise the caster's DealSpellDamage is used with the passed values.
	/// </summary>
	private bool DamageObject( Transform a_object, int a_damage, int a_staggerDamage, Vector3 a_launchDirection )
	{
		Character _objectCharacter = a_object.root.GetComponent<Character>();
		
		if( a_object.CompareTag( "DynamicObject" ) )
		{
			a_object.GetComponent<DynamicObject>().TakeDamage( a_damage, a_launchDirection, m_character );
			
			return true;
		}
		
		if( _objectCharacter != null && m_customSpell != null && FactionManager.IsEnemy( m_spellFaction, _objectCharacter.Faction ) )
		{
			if( m_spellType == Spell.SpellType.Spell_Tiamat )
			{
				// Tiamat uses half the caster's knockback along its direction, so this path needs
				// a caster even for custom spells.
				Vector3 _launchVector = m_direction * m_character.GetTotalKnockbackPower() * 0.5f;
				_objectCharacter.TakeDamage( this, DamageType.DAMAGE_Spell, m_spellDamage, m_staggerDamage, _launchVector, 0.25f, true, true );
			}
			else if( _objectCharacter.IsStaggered )
			{
				_objectCharacter.TakeDamage( this, DamageType.DAMAGE_Spell, m_spellDamage, m_staggerDamage, Vector3.zero, 0.25f, true, true );
			}
			else
			{
				_objectCharacter.TakeDamage( this, DamageType.DAMAGE_Spell, m_spellDamage, m_staggerDamage, Vector3.zero, 0.25f, true, true );
			}
			
			// Marks the target as launched by the caster whenever a non-zero launch was requested.
			if( !a_launchDirection.Equals( Vector3.zero ) )
			{
				_objectCharacter.WasLaunched = true;
				_objectCharacter.WasLaunchedBy = m_character;
				EnemyLaunchCollider _launchCollider = _objectCharacter.GetComponentInChildren<EnemyLaunchCollider>();
				if( _launchCollider != null )
				{
					_launchCollider.IgnoreCollidersNoMore();
				}
			}
			
			return true;
		}
		if( _objectCharacter != null && FactionManager.IsEnemy( m_spellFaction, _objectCharacter.Faction ) )
		{
			if( m_spellType == Spell.SpellType.Spell_Tiamat )
			{
				Vector3 _knockbackVector = m_direction * m_character.GetTotalKnockbackPower() * 0.5f;
				m_character.DealSpellDamage( this, DamageType.DAMAGE_Spell, a_object.root.gameObject, a_damage, a_staggerDamage, _knockbackVector, 0.25f, true, true );
			}
			else if( _objectCharacter.IsStaggered )
			{
				m_character.DealSpellDamage( this, DamageType.DAMAGE_Spell, a_object.root.gameObject, a_damage, a_staggerDamage, a_launchDirection, 0.25f, true, true );
			}
			else
			{
				m_character.DealSpellDamage( this, DamageType.DAMAGE_Spell, a_object.root.gameObject, a_damage, a_staggerDamage, Vector3.zero, 0.25f, true, true );
			}
			
			if( !a_launchDirection.Equals( Vector3.zero ) )
			{
				_objectCharacter.WasLaunched = true;
				_objectCharacter.WasLaunchedBy = m_character;
				EnemyLaunchCollider _launchCollider = _objectCharacter.GetComponentInChildren<EnemyLaunchCollider>();
				if( _launchCollider != null )
				{
					_launchCollider.IgnoreCollidersNoMore();
				}
			}
			
			return true;
		}
		
		// Returned for non-hostile characters and for objects that are neither characters nor
		// DynamicObjects.
		return false;
	}
	
	/// <summary>
	/// Resetting m_previousPosition means the next derived direction comes from travel after the
	/// reflection. Sine types reflect their base direction, because their m_direction is rebuilt
	/// from it each frame.
	/// </summary>
	private void BounceSpell( RaycastHit a_hit )
	{
		if( m_numBounces > 0 )
		{
			m_numBounces--;
		}
		
		m_previousPosition = m_currentPosition;
		
		if( m_spellType == Spell.SpellType.SPELL_Astral ||
		   m_spellType == Spell.SpellType.SPELL_FlySpitSine )
		{
			m_astralInitialDirection = Vector3.Reflect( m_direction, a_hit.normal );
		}
		else
		{
			m_direction = Vector3.Reflect( m_direction, a_hit.normal );
		}
		// LookRotation needs a non-zero vector.
		if( !m_direction.Equals( Vector3.zero ) )
		{
			transform.rotation = Quaternion.LookRotation( m_direction ) * m_projectilePrefab.transform.rotation;
		}
	}
	
	/// <summary>
	/// Reverses the direction and clears the pierce list so the next leg can damage the same
	/// targets again. Odd values of m_currentTurn turn on steering toward the caster.
	/// </summary>
	private void BoomerangSpell()
	{
		if( m_piercedObjects != null )
		{
			m_piercedObjects.Clear();
		}
		
		m_previousPosition = m_currentPosition;
		m_direction *= -1;
		
		m_currentTurn++;
	}
	
	/// <summary>
	/// Runs on each InvokeRepeating tick. Turret and Turreterang fire one projectile in a random
	/// direction on the z = 0 plane. Turst and Totgun start a coroutine from the current position.
	/// </summary>
	private void TurretSpell()
	{

		if( TURRET_PROJECTILE_COUNT <= TURRET_PROJECTILE_LIMIT && Random.Range( 0f, 1f ) <= m_turretSpawnChance )
		{
			if( m_spellType == Spell.SpellType.SPELL_Turret || m_spellType == Spell.SpellType.SPELL_Turreterang )
			{
				float _randomX = Random.Range( -1f, 1f );
				float _randomY = Random.Range( -1f, 1f );
				
				GameObject _projectilePrefab = m_projectilePrefab;
				
				Vector3 _direction = new Vector3( _randomX, _randomY, 0f ).normalized;
				
				if( m_spellType == Spell.SpellType.SPELL_Turreterang )
				{
					_projectilePrefab = m_turreterangSpawnedProjectile;
				}
				
				// Turreterang clones its separate spawned prefab, while Turret clones its own
				// prefab.
				GameObject _clone = Instantiate( _projectilePrefab, transform.position, Quaternion.LookRotation( _direction ) * _projectilePrefab.transform.rotation ) as GameObject;
				
				if( m_spellType == Spell.SpellType.SPELL_Turret )
				{
					_clone.GetComponent<SpellMovement>().InitializeProjectile( m_character, Spell.SpellType.SPELL_SpawnedBullet, _direction, m_projectilePrefab );
				}
				else if( m_spellType == Spell.SpellType.SPELL_Turreterang )
				{
					_clone.GetComponent<SpellMovement>().InitializeProjectile( m_character, Spell.SpellType.SPELL_SpawnedBoomerang, _direction, m_projectilePrefab );
				}
			}
			// Spell_Turst using a coroutine to spawn momentary delayed projectiles
			else if( m_spellType == Spell.SpellType.SPELL_Turst )
			{
				StartCoroutine( "SpawnSpecialTurretProjectiles", transform.position );
			}
			else if( m_spellType == Spell.SpellType.SPELL_Totgun )
			{
				StartCoroutine( "SpawnSpecialTurretProjectiles", transform.position );
			}
		}
	}
	
	// Spell_Turst and Spell_Totgun need to spawn delayed projectiles in momentary intervals
	private IEnumerator SpawnSpecialTurretProjectiles( Vector3 a_position )
	{
		// Initial Spawn Point
		float _spawnOffset = 3f;
		Vector3 _spawnPoint = a_position + ( ( m_direction * _spawnOffset ) );
		
		// General Variables. Will be changed for every spell type
		float _randomX = Random.Range( -1f, 1f );
		float _randomY = Random.Range( -1f, 1f );
		Vector3 _direction = new Vector3( _randomX, _randomY, 0f ).normalized;
		int _numProjectiles = 1;
		float _angleOffset = 0f;
		float _speedBoost = 2.5f;
		GameObject _spawnedProjectile = null;
		
		// Turst Variables
		if( m_spellType == Spell.SpellType.SPELL_Turst )
		{
			_numProjectiles = m_turstNumProjectiles;
			_spawnedProjectile = m_turstSpawnedProjectile;
			// Every Turst shot uses the same direction; the shots differ only in timing (BurstTime
			// before each).
			_direction = m_direction;
		}
		// Totgun Variables
		else if( m_spellType == Spell.SpellType.SPELL_Totgun )
		{
			_numProjectiles = m_totgunNumProjectiles;
			_angleOffset = m_totgunAngleOffset;
			// Totgun starts at -offset * (n / 2), using integer division, and each shot then
			// rotates by +offset. For example, n = 5 with a 10° offset gives -20, -10, 0, 10 and
			// 20°; n = 4 gives -20, -10, 0 and 10°.
			_direction = Quaternion.AngleAxis( -_angleOffset * ( _numProjectiles / 2 ), Vector3.forward ) * m_direction;
			_spawnedProjectile = m_totgunSpawnedProjectile;
		}
		
		for( int i = 0; i < _numProjectiles; i++ )
		{
			// Set again on every iteration, so the slowdown holds across Turst's waits.
			m_speed = 0.1f;
			
			// For Turst, wait before each burst.
			if( m_spellType == Spell.SpellType.SPELL_Turst )
			{
				yield return new WaitForSeconds( m_turstBurstTime );
			}
			
			GameObject _projectile = Instantiate( _spawnedProjectile, _spawnPoint, Quaternion.LookRotation( _direction ) * _spawnedProjectile.transform.rotation ) as GameObject;
			
			// If we are dealing with Turst projectiles, alternate direction of particle effects every other spawn.
			if( m_spellType == Spell.SpellType.SPELL_Turst && i % 2 == 1 )
			{
				_projectile.transform.GetChild( 0 ).Rotate( Vector3.forward, 180, Space.Self );
			}
			
			_projectile.GetComponent<SpellMovement>().InitializeProjectile( m_character, Spell.SpellType.SPELL_SpawnedBullet, _direction, _spawnedProjectile );
			
			// Overrides the speed InitializeProjectile just set, making it 2.5 times this
			// projectile's launch speed.
			_projectile.GetComponent<SpellMovement>().m_speed = m_normalProjectileSpeed * _speedBoost;
			
			// Spread Projectiles Out for shotgun based spells.
			if( m_spellType == Spell.SpellType.SPELL_Shotgun || m_spellType == Spell.SpellType.SPELL_Shotgunerang || m_spellType == Spell.SpellType.SPELL_Totgun )
			{
				_direction = Quaternion.AngleAxis( _angleOffset, Vector3.forward ) * _direction;
			}
		}
		m_speed = m_normalProjectileSpeed;
	}
	
	/// <summary>
	/// Tiamat, the spawner types and Linkblade always pierce. Any other type pierces only if an
	/// active aspect says so.
	/// </summary>
	public bool HasPiercing()
	{
		if( m_spellType == Spell.SpellType.Spell_Tiamat || m_spellType == Spell.SpellType.SPELL_Spawner || m_spellType == Spell.SpellType.SPELL_LivingSpit || m_spellType == Spell.SpellType.SPELL_SpawnBounce || m_spellType == Spell.SpellType.Spell_Linkblade )
		{
			return true;
		}
		
		if( m_character != null )
		{
			if( m_character.AspectBuffsEnabled )
			{
				if( m_aspects != null )
				{
					for( int i = 0; i < m_aspects.Length; ++i )
					{
						if( m_aspects[i] != null && m_aspects[i].Pierces() )
						{
							return true;
						}
					}
				}
			}
			else if( m_character.EventAspect != null && m_character.EventAspect.Pierces() )
			{
				return true;
			}
		}
		
		return false;
	}
	
	public bool Bounces()
	{
		// Turret-spawned projectiles never bounce, regardless of bounce count or aspects.
		if( m_spellType == Spell.SpellType.SPELL_SpawnedBullet || m_spellType == Spell.SpellType.SPELL_SpawnedBoomerang )
		{
			return false;
		}
		
		if( m_numBounces > 0 )
		{
			return true;
		}
		
		if( m_character != null )
		{
			if( m_character.AspectBuffsEnabled )
			{
				if( m_aspects != null )
				{
					for( int i = 0; i < m_aspects.Length; ++i )
					{
						if( m_aspects[i] != null && m_aspects[i].Bounces() )
						{
							return true;
						}
					}
				}
			}
			else if( m_character.EventAspect != null && m_character.EventAspect.Bounces() )
			{
				return true;
			}
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Sums IncreasedLifetime from the active aspects; it returns 0 with no caster.
	/// </summary>
	public float GetTotalIncreasedLifetime()
	{
		float _lifetime = 0;
		
		if( m_character != null )
		{
			if( m_character.AspectBuffsEnabled )
			{
				if( m_aspects != null )
				{
					for( int i = 0; i < m_aspects.Length; ++i )
					{
						if( m_aspects[i] != null )
						{
							_lifetime += m_aspects[i].IncreasedLifetime();
						}
					}
				}
			}
			else if( m_character.EventAspect != null )
			{
				_lifetime += m_character.EventAspect.IncreasedLifetime();
			}
		}
		
		return _lifetime;
	}
	
	public bool PiercesTerrain()
	{
		if( m_character != null )
		{
			if( m_character.AspectBuffsEnabled )
			{
				if( m_aspects != null )
				{
					for( int i = 0; i < m_aspects.Length; ++i )
					{
						if( m_aspects[i] != null && m_aspects[i].PiercesTerrain() )
						{
							return true;
						}
					}
				}
			}
			else if( m_character.EventAspect != null && m_character.EventAspect.PiercesTerrain() )
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Depends only on type: spawner, spawn-bounce and living-spit pass OneWay surfaces.
	/// </summary>
	public bool PiercesOneWay()
	{
		if( m_spellType == Spell.SpellType.SPELL_Spawner || m_spellType == Spell.SpellType.SPELL_SpawnBounce || m_spellType == Spell.SpellType.SPELL_LivingSpit )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// True if an Itzli aspect is active, or if spirit buffs are on and any melee weapon attachment
	/// or consumed spirit's attachment pierces shields. When buffs are enabled but the aspect array
	/// is null, the EventAspect is checked instead.
	/// </summary>
	public bool PiercesShields()
	{
		if( m_character != null )
		{
			if( m_character.AspectBuffsEnabled && m_aspects != null )
			{
				for( int i = 0; i < m_aspects.Length; ++i )
				{
					if( m_aspects[i] != null && m_aspects[i] is AspectOfItzli )
					{
						return true;
					}
				}
			}
			else if( m_character.EventAspect != null && m_character.EventAspect is AspectOfItzli )
			{
				return true;
			}
		}
		
		if( m_character != null && m_character.SpiritBuffsEnabled )
		{
			foreach( WeaponAttachment _attachment in m_character.EquippedMeleeWeapon.Attachments )
			{
				if( _attachment.PiercesShields() )
				{
					return true;
				}
			}
			
			foreach( Spirit _spirit in m_character.ConsumedSpirits )
			{
				if( _spirit.Attachment.PiercesShields() )
				{
					return true;
				}
			}
		}
		
		
		return false;
	}
	
	private void PlaySpellFiredSFX()
	{
		SoundManager.PlayOneShotAudioClip( SoundType.SOUND_PlayerCastSpell );
	}
	
	/// <summary>
	/// Lowers the shared count for turret projectiles destroyed without going through DestroySelf.
	/// </summary>
	void OnDestroy()
	{
		if( !m_alreadyDecremented )
		{
			if( m_spellType == Spell.SpellType.SPELL_SpawnedBoomerang || m_spellType == Spell.SpellType.SPELL_SpawnedBullet )
			{
				TURRET_PROJECTILE_COUNT--;
			}
		}
	}
	
	/// <summary>
	/// CancelInvoke drops every pending timer, including the lifetime one, so a reflected
	/// projectile lasts until it hits something. Coroutines keep running. It becomes a plain bullet
	/// of the new owner's faction, with no gravity or spawn object. Any speed at or below 50
	/// becomes 70, and damage is multiplied, by 5 by default.
	/// </summary>
	public void Reflect( Vector3 a_newDirection, Character a_newOwner, int a_damageMultiplier = 5 )
	{
		CancelInvoke();
		
		m_spellFaction = a_newOwner.Faction;
		
		m_spellType = Spell.SpellType.SPELL_Bullet;
		
		m_usesGravity = false;
		
		m_spawnerSpawnObject = null;
		
		if( m_speed <= 50 )
		{
			m_speed = 70;
		}
		
		m_direction = a_newDirection;
		
		m_character = a_newOwner;
		
		m_spellDamage *= a_damageMultiplier;
		
		m_wasParried = true;
	}
	
	/// <summary>
	/// Base lifetime plus the aspect bonus.
	/// </summary>
	public float GetTotalLifetime()
	{
		return m_lifetime + GetTotalIncreasedLifetime();
	}
	
	public Vector3 Direction
	{
		get
		{
			return m_direction;
		}
		// A zero value is tolerated; LateUpdate restores the previous direction.
		set
		{
			m_direction = value;
		}
	}
	
	public int Damage
	{
		get
		{
			return m_spellDamage;
		}
		set
		{
			m_spellDamage = value;
		}
	}
	
	public int Cost
	{
		get
		{
			return m_spellCost;
		}
	}
	
	public float TimeAtStart
	{
		get{ return m_timeAtStart; }
	}
	
	public GameObject SpawnedObject
	{
		get{ return m_spawnerSpawnObject; }
		set{ m_spawnerSpawnObject = value; }
	}
	
	public float Speed
	{
		// Setting this to 0 gives the same infinite ratio in LateUpdate that StopSpell avoids
		// through m_stopped.
		get { return m_speed; }
		set { m_speed = value; }
	}
	
	public bool WasParried
	{
		get{ return m_wasParried; }
		set{ m_wasParried = value; }
	}
	
	public int SpellFaction
	{
		get { return m_spellFaction; }
	}
	
	public Spell.SpellType Type
	{
		get { return m_spellType; }
	}
}
