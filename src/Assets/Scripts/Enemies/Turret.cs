/*
 * Runs a two-mode turret boss on top of Enemy. Start flips a coin for the alternate mode (fire
 * spell, a single alternate carpet bomb and a recolour) or the standard mode (bounce spell, three
 * ricochet shots). Each public attack method starts a coroutine by name. The coroutine plays
 * animation phases, waits for StateMachine.IsIdle between them and then calls the caller's finish
 * callback. Update runs a shield that TakeDamage arms on melee hits, and m_mode (ground or roof,
 * switched by DoChangeModes) decides whether an attack fires forward or turns around first.
 */
using UnityEngine;
using System.Collections;
using System;

public class Turret : Enemy
{
	/// <summary>
	/// m_mode is never assigned in Start, so it begins as MODE_Ground, the enum's first and default
	/// value; DoChangeModes only switches between Ground and Roof.
	/// </summary>
	public enum TurretMode
	{
		MODE_Ground,
		MODE_Roof,
		MODE_RedFire
	}

	/// <summary>
	/// Both values are in seconds and counted by m_shieldTimer in Update: the shield comes up 4 s
	/// after warm-up begins and drops after another 8 s.
	/// </summary>
	public float m_shieldActiveTime = 8f;
	public float m_shieldActivationDelay = 4f;
	/// <summary>
	/// Alternate bombs take a random impulse between these two values; standard bombs start at the
	/// maximum and lose speed with each later bomb.
	/// </summary>
	public float m_carpetBombMinShotSpeed = 10;
	public float m_carpetBombMaxShotSpeed = 50;
	/// <summary>
	/// Used as the loop bound in both ricochet coroutines, so 1 fires one shot and 3 fires three.
	/// </summary>
	public float m_ricochetShots = 1;
	public int m_numCarpetBombs = 3;
	public float m_carpetBombDelay = .15f;

	/// <summary>
	/// Copied into the Enemy stats in Start; only the health goes through ScaleHealth.
	/// </summary>
	public float m_eDashTime;
	public int m_eMaxHealth;
	public int m_eMaxEnergy;
	public int m_eMeleePower;
	public int m_eRangedPower;
	public int m_eMeleeSpeed;
	public int m_eRangedSpeed;
	public float m_eKnockbackTime;

	/// <summary>
	/// Each base/head pair defines an aim axis as head minus base; see LookDirection and the
	/// exhaust directions.
	/// </summary>
	public Transform m_turretBase;
	public Transform m_turretHead;
	public Transform m_lowerPipeBase;
	public Transform m_lowerPipeHead;
	public Transform m_upperPipeBase;
	public Transform m_upperPipeHead;
	public Shield m_shield;

	public GameObject m_exhaustSprayPrefab;
	public GameObject m_laserObject;
	public GameObject m_carpetBombPrefab;

	/// <summary>
	/// Sampled against elapsed time in DoChangeModes to move and rotate the body during the flip.
	/// </summary>
	public AnimationCurve flipTranslationCurveX;
	public AnimationCurve flipTranslationCurveY;
	public AnimationCurve rotationCurveX;

	/// <summary>
	/// Looping clips are kept so the coroutine that started each one, or Killed, can destroy it.
	/// </summary>
	private AudioSource m_clipLaser, m_clipWallFlip, m_clipTwerk, m_clipFire;

	private GameObject m_laserBase, m_laserEnd;

	/// <summary>
	/// One timer serves both the warm-up and the active phase; ToggleShield resets it to 0 so each
	/// phase counts from zero.
	/// </summary>
	private float m_shieldTimer;
	private bool m_shieldOn;
	private bool m_shieldWarmUp;
	/// <summary>
	/// Throttles the hurt sound for effect damage; WaitForSFX clears it one second after it is set.
	/// </summary>
	private bool m_damagedByEffect;

	/// <summary>
	/// Filled by CinematicDoneMessage; DoShowOff polls until it is non-null.
	/// </summary>
	private System.Action m_showOffCallback;

	private TurretMode m_mode;

	/// <summary>
	/// Target for the extra vertical offset that DoChangeModes eases in late in the flip.
	/// </summary>
	private const float flipYAdjust = 1.2906f;
	private const int ALT_MODE_CARPET_BOMB_AMOUNT = 1;

	public GameObject m_altModeSpell;
	public bool m_altMode;
	public GameObject m_altModeCarpetBomb;

	/// <summary>
	/// Keeps the inspector prefab so level 9+ can swap back to it, and so the bomb loops can tell
	/// standard bombs from alternate ones by reference.
	/// </summary>
	private GameObject m_standardCarpetBomb;

	private Spell m_bounceSpell;
	private Spell m_fireSpell;

	protected override void Start ()
	{
		// The mode is decided before anything else in Start runs.
		if(DravalixMath.FiftyFifty())
			m_altMode = true;
		else
			m_altMode = false;

		base.Start();

		m_isBoss = true;

		m_maxHealth = ScaleHealth( m_eMaxHealth );
		m_currentHealth = m_maxHealth;

		m_maxMana = m_eMaxEnergy;
		m_currentMana = m_maxMana;

		m_meleePower = m_eMeleePower;
		m_rangedPower = m_eRangedPower;

		m_meleeSpeed = m_eMeleeSpeed;
		m_rangedSpeed = m_eRangedSpeed;

		m_knockbackTime = m_eKnockbackTime;
		m_dashTime = m_eDashTime;

		// Captured before the alternate branch below overwrites m_carpetBombPrefab.
		m_standardCarpetBomb = m_carpetBombPrefab;

		EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);
		// Both spells are created and equipped whatever the mode, because RicochetShot can switch
		// between them on level 9 and above.
		GameObject _bounceSpell = (GameObject) Instantiate( m_startSpell, transform.position, Quaternion.identity );
		m_bounceSpell = _bounceSpell.GetComponent<Spell>();
		m_bounceSpell.EquipSpell( this, false );

		GameObject _fireSpell = (GameObject) Instantiate( m_altModeSpell, transform.position, Quaternion.identity );
		m_fireSpell = _fireSpell.GetComponent<Spell>();
		m_fireSpell.EquipSpell( this, false );
		
		if(m_altMode)
		{
			m_equippedSpell = m_fireSpell;
			m_numCarpetBombs = ALT_MODE_CARPET_BOMB_AMOUNT;
			m_carpetBombPrefab = m_altModeCarpetBomb;
		}
		else
		{
			m_equippedSpell = m_bounceSpell;
			m_ricochetShots = 3;	
		}

		// Applied after ScaleHealth, so a scaled 1000 becomes 3000.
		if (m_gameManager.LevelNum >= 9)
		{
			m_maxHealth = m_maxHealth * 3;
			m_currentHealth = m_maxHealth;
		}

		m_resistsFlinching = true;
		m_resistsExternalMovementForces = true;
		m_resistsComboKnockback = true;
		m_shieldOn = false;
		m_shieldTimer = 0;
		m_shieldWarmUp = false;

		// A looping fire sound for the whole fight, destroyed in Killed.
		m_clipFire = SoundManager.PlayInterruptibleAudioClip( SoundType.SOUND_BossFireBurnning );

		m_showOffCallback = null;

		if ( m_altMode == true )
		{
			// The channels are given as 0–255 values and divided by 255 into Unity's 0–1 range, so
			// 0xFF becomes 1.0.
			transform.FindChild( "Renderer" ).renderer.material.SetColor( "_PrimaryColor", new Color( 0x3E, 0x6D, 0x40 ) / 255.0f );
			transform.FindChild( "Renderer" ).renderer.material.SetColor( "_SecondColor", new Color( 0xFF, 0x4D, 0x63 ) / 255.0f );
		}
	}

	protected override void Update ()
	{	
		base.Update();
		// Active-shield branch: it runs before the warm-up branch, so a shield that warm-up
		// switches on this frame starts counting on the next frame.
		if(m_shieldOn)
		{
			m_shieldTimer += Time.deltaTime;
			if(m_shieldTimer >= m_shieldActiveTime)
			{
				ToggleShield(false);
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BossShieldBreak );
				ParticleManager.SpawnShieldBreakParticle( transform.position + new Vector3( 0, 5, 0 ));
			}
		}
		// Warm-up branch, set by TakeDamage; ToggleShield(true) resets the timer, so the 8 s
		// active period is measured from activation.
		if(m_shieldWarmUp)
		{
			m_shieldTimer += Time.deltaTime;
			if(m_shieldTimer >= m_shieldActivationDelay)
			{
				ToggleShield(true);
				m_shieldWarmUp = false;
				SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShield );
			}
		}
	}

	/// <summary>
	/// The string overload of StartCoroutine passes the callback as the coroutine's single argument
	/// and lets the coroutine be stopped by name.
	/// </summary>
	public void ShowOff( System.Action a_finishCallback )
	{
		StartCoroutine( "DoShowOff", a_finishCallback );
	}

	public void ChangeModes( System.Action a_finishCallback )
	{
		StartCoroutine( "DoChangeModes", a_finishCallback );
	}

	public void ExhaustSpray( System.Action a_finishCallback )
	{
		StartCoroutine( "DoExhaustSpray", a_finishCallback );
	}

	public void FlameWheel( System.Action a_finishCallback )
	{
		StartCoroutine( "DoFlameWheel", a_finishCallback );
	}

	/// <summary>
	/// On level 9+ every call re-rolls the spell: fire with one shot or bounce with three. The
	/// forward animation is used when facing left on the ground or right on the roof, because the
	/// roof pose is rotated 180 degrees; all other cases turn around first.
	/// </summary>
	public void RicochetShot( Character.ForwardDirection a_forward, System.Action a_finishCallback )
	{
		if (m_gameManager.LevelNum >= 9)
		{
			if (DravalixMath.FiftyFifty())
			{
				m_equippedSpell = m_fireSpell;
				m_ricochetShots = 1;
			}
			else
			{
				m_equippedSpell = m_bounceSpell;
				m_ricochetShots = 3;
			}
		}

		if( (a_forward == Character.ForwardDirection.FORWARD_Left && m_mode == TurretMode.MODE_Ground) ||
			(a_forward == Character.ForwardDirection.FORWARD_Right && m_mode == TurretMode.MODE_Roof) )
		{
			StartCoroutine( "DoRicochetForward", a_finishCallback );
		}
		else
		{
			StartCoroutine( "DoRicochetBack", a_finishCallback );
		}
	}
	
	/// <summary>
	/// On level 9+ the bomb type is re-rolled per call. The int overload of Random.Range(1, 4)
	/// excludes its maximum, giving 1, 2 or 3 alternate bombs. Forward/back is chosen as in
	/// RicochetShot.
	/// </summary>
	public void CarpetBomb( Character.ForwardDirection a_forward, System.Action a_finishCallback )
	{
		if (m_gameManager.LevelNum >= 9)
		{
			if (DravalixMath.FiftyFifty())
			{
				m_carpetBombPrefab = m_altModeCarpetBomb;
				m_numCarpetBombs = UnityEngine.Random.Range(1, 4);
			}
			else
			{
				m_carpetBombPrefab = m_standardCarpetBomb;
				m_numCarpetBombs = 3;
			}
		}

		if( (a_forward == Character.ForwardDirection.FORWARD_Left && m_mode == TurretMode.MODE_Ground) ||
		    (a_forward == Character.ForwardDirection.FORWARD_Right && m_mode == TurretMode.MODE_Roof) )
		{
			StartCoroutine( "DoCarpetBombForward", a_finishCallback );
		}
		else
		{
			StartCoroutine( "DoCarpetBombBack", a_finishCallback );
		}
	}

	/// <summary>
	/// The shield stays up through the intro. After the animation ends, the coroutine waits until
	/// CinematicDoneMessage supplies m_showOffCallback, calls it, then waits one frame. The shield
	/// is dropped only when a finish callback was given; otherwise Update times it out after
	/// m_shieldActiveTime.
	/// </summary>
	private IEnumerator DoShowOff( System.Action a_finishCallback )
	{
		ToggleShield(true);

		PlayCustomAnimation( "showOff", 0.0f, false );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShowOff );
		
		while( StateMachine.IsIdle == false ) yield return null;
		
		// Wait for the external function
		while( m_showOffCallback == null ) yield return null;
		
		m_showOffCallback();
		
		yield return null;
		
		if( a_finishCallback != null )
		{
			ToggleShield(false);
			ParticleManager.SpawnShieldBreakParticle( transform.position + new Vector3( 0, 5, 0 ));
			a_finishCallback();
		}
	}

	/// <summary>
	/// Keeps the shield component, its renderer, m_shieldOn, OwnsAShield and Magnetic in step;
	/// Magnetic is always the opposite of the shield state.
	/// </summary>
	void ToggleShield(bool a_on)
	{
		Magnetic = !a_on;
		m_shield.enabled = a_on;
		m_shield.renderer.enabled = a_on;
		m_shieldOn = a_on;
		OwnsAShield = a_on;
		m_shieldTimer = 0;
	}
	
	/// <summary>
	/// Drives the flip by hand for as long as the changeMode animation runs. The x curve is sampled
	/// over a 3.33 s span and scaled by 25, so at 1.67 s elapsed it reads curve(0.5) × 25. The y
	/// and rotation curves are sampled at elapsed × 30. Ground adds the offsets and roof subtracts
	/// them, so the flip mirrors in either direction.
	/// </summary>
	private IEnumerator DoChangeModes( System.Action a_finishCallback )
	{
		float _startTime = Time.time;
		float _yAdjust = 0;
		
		Vector3 _startPos = transform.position;
		Vector3 _startRot = transform.rotation.eulerAngles;
		
		PlayCustomAnimation( "changeMode", 0.0f, false );
		m_clipWallFlip = SoundManager.PlayInterruptibleAudioClip ( SoundType.SOUND_BossTurretWallFlip );
		
		while( StateMachine.IsIdle == false )
		{
			// From 1.6 s on, _yAdjust moves toward 1.2906 at 15 units per second, reaching it in
			// about 0.09 s.
			if(Time.time - _startTime > 1.6f)
				_yAdjust = Mathf.MoveTowards( _yAdjust, flipYAdjust, Time.deltaTime * 15f );
			
			float xVal = flipTranslationCurveX.Evaluate( (Time.time - _startTime) / 3.3333333f ) * 25;
			float yVal = flipTranslationCurveY.Evaluate( (Time.time - _startTime) * 30 );
			
			if( m_mode == TurretMode.MODE_Ground )
				transform.position = new Vector3( _startPos.x + xVal, _startPos.y + yVal + _yAdjust, 0 );
			else
				transform.position = new Vector3( _startPos.x - xVal, _startPos.y - yVal - _yAdjust, 0 );
			
			float rotVal = rotationCurveX.Evaluate( ( Time.time - _startTime ) * 30.0f );
			
			if( m_mode == TurretMode.MODE_Ground )
				transform.rotation = Quaternion.Euler( _startRot.x + rotVal, _startRot.y, _startRot.z );
			else
				transform.rotation = Quaternion.Euler( _startRot.x - rotVal, _startRot.y, _startRot.z );
			
			yield return null;
		}
		
		// Snaps the rotation exactly 180 degrees from the start and flips m_mode; the position
		// keeps its last animated value.
		if( m_mode == TurretMode.MODE_Ground )
		{
			transform.rotation = Quaternion.Euler( _startRot.x + 180, _startRot.y, _startRot.z );
			m_mode = TurretMode.MODE_Roof;
		}
		else
		{
			transform.rotation = Quaternion.Euler( _startRot.x - 180, _startRot.y, _startRot.z );
			m_mode = TurretMode.MODE_Ground;
		}
		Destroy( m_clipWallFlip );

		if( a_finishCallback != null )
		{
			a_finishCallback();
		}
	}
	
	private IEnumerator DoExhaustSpray( System.Action a_finishCallback )
	{
		PlayCustomAnimation( "exhaustSprayWindup", 0.0f, false );
		m_clipTwerk = SoundManager.PlayInterruptibleAudioClip ( SoundType.SOUND_BossTurretFireFartTwerk );
		
		while( StateMachine.IsIdle == false ) yield return null;
		
		PlayCustomAnimation( "exhaustSprayAttack", 0.0f, false );
		
		// When mad, passes three times the negated melee damage to DealConfusionDamage; the same
		// step appears in every attack.
		if( m_isMad )
			DealConfusionDamage( m_equippedMelee.Damage * -3 );
		
		// Two sprays per pipe with different impulses (upper 17 and 25, lower 2 and 10), so each
		// pair lands at two distances.
		GameObject _upperFire = (GameObject) Instantiate( m_exhaustSprayPrefab, m_upperPipeHead.position, Quaternion.identity );
		GameObject _lowerFire = (GameObject) Instantiate( m_exhaustSprayPrefab, m_lowerPipeHead.position, Quaternion.identity );
		GameObject _moreUpperFire = (GameObject) Instantiate( m_exhaustSprayPrefab, m_upperPipeHead.position, Quaternion.identity );
		GameObject _moreLowerFire = (GameObject) Instantiate( m_exhaustSprayPrefab, m_lowerPipeHead.position, Quaternion.identity );
		_upperFire.GetComponent<Rigidbody>().AddForce( UpperExhaustDirection * 17, ForceMode.Impulse );
		_moreUpperFire.GetComponent<Rigidbody>().AddForce( UpperExhaustDirection * 25, ForceMode.Impulse );
		_lowerFire.GetComponent<Rigidbody>().AddForce( LowerExhaustDirection * 2, ForceMode.Impulse );
		_moreLowerFire.GetComponent<Rigidbody>().AddForce( LowerExhaustDirection * 10, ForceMode.Impulse );

		_upperFire.GetComponent<Fire>().IsDancing = true;
		_moreUpperFire.GetComponent<Fire>().IsDancing = true;
		_lowerFire.GetComponent<Fire>().IsDancing = true;
		_moreLowerFire.GetComponent<Fire>().IsDancing = true;

		while( StateMachine.IsIdle == false ) yield return null;
		
		PlayCustomAnimation( "exhaustSprayReturn", 0.0f, false );
		while( StateMachine.IsIdle == false ) yield return null;

		Destroy( m_clipTwerk );

		if( a_finishCallback != null )
		{
			a_finishCallback();
		}
	}
	
	/// <summary>
	/// The laser base particle is spawned at 55% of the windup clip's length, before the windup
	/// finishes, and follows the turret head until idle. During the attack the beam is rebuilt
	/// every frame, and the windup clip is destroyed once the return animation ends.
	/// </summary>
	private IEnumerator DoFlameWheel( System.Action a_finishCallback )
	{
		PlayCustomAnimation( "flamewheelWindup", 0.0f, false );
		m_clipLaser = SoundManager.PlayInterruptibleAudioClip ( SoundType.SOUND_BossTurretLaser );

		// Create the laser before the animation is done
		yield return new WaitForSeconds( base.animation[ "flamewheelWindup" ].length * 0.55f );

		m_laserBase = ParticleManager.SpawnTurretLaserBaseParticle( TurretPosition );
		
		while( StateMachine.IsIdle == false )
		{
			m_laserBase.transform.position = TurretPosition;
			yield return null;
		}
		
		PlayCustomAnimation( "flamewheelAttack", 0.0f, false );
		
		if( m_isMad )
			DealConfusionDamage( m_equippedMelee.Damage * -3 );
		
		m_laserEnd = ParticleManager.SpawnTurretLaserImpactParticle( TurretPosition );
		
		while( StateMachine.IsIdle == false )
		{
			// RaycastAll returns hits in no set order, so they are sorted nearest first. The beam
			// stops at the first "Seasonal"-tagged collider or the first hostile Character. A
			// hostile Character takes 100 fire damage on every frame it stays in the beam.
			RaycastHit[] _hitInfos = Physics.RaycastAll( TurretPosition, LookDirection, Mathf.Infinity );
			Array.Sort( _hitInfos, delegate( RaycastHit _hit1, RaycastHit _hit2 ) { return _hit1.distance.CompareTo( _hit2.distance ); } );

			// If nothing qualifies, the end point stays at the origin and _distance stays 0, which
			// gives the beam zero length.
			Vector3 _endPoint = Vector3.zero;
			float _distance = 0;
		
			for( int i = 0; i < _hitInfos.Length; i++ )
			{
				Character _char = _hitInfos[ i ].collider.gameObject.GetComponent<Character>();

				if( _hitInfos[ i ].collider.gameObject.CompareTag( "Seasonal" ) )
				{
					_endPoint = _hitInfos[ i ].point;
					_distance = _hitInfos[ i ].distance;
					break;
				}
				else if( _char != null && FactionManager.IsEnemy ( this, _char ) == true )
				{
					_char.TakeDamage( this, DamageType.DAMAGE_Fire, 100, 0, Vector3.zero, 0.0f );
					_endPoint = _hitInfos[ i ].point;
					_distance = _hitInfos[ i ].distance;
					break;
				}
			}

			m_laserObject.transform.rotation = Quaternion.LookRotation( LookDirection, Vector3.up );
			// LookRotation points local z along the aim; the extra 90-degree turn about x lines up
			// local y, the axis scaled below, with it.
			m_laserObject.transform.Rotate( 90, 0, 0);
			// The y scale is half the distance divided by the turret's x scale; for example,
			// distance 20 with turret scale 2 gives 20 / 2 × 1/2 = 5.
			m_laserObject.transform.localScale = new Vector3( m_laserObject.transform.localScale.x, (_distance / 2.0f) * ( 1.0f / transform.localScale.x ), m_laserObject.transform.localScale.z );

			// Centred between the head and the end point, so the beam stretches symmetrically to
			// span both.
			m_laserObject.transform.position = (m_turretHead.position + _endPoint) / 2.0f;

			m_laserBase.transform.position = TurretPosition;
			m_laserEnd.transform.position = _endPoint;

			yield return null;
		}
		
		Destroy( m_laserEnd );
		ParticleManager.KillParticleTrail( m_laserBase );
		// Zero y scale hides the beam but keeps the object for the next attack.
		m_laserObject.transform.localScale = new Vector3( m_laserObject.transform.localScale.x, 0, m_laserObject.transform.localScale.z );

		PlayCustomAnimation( "flamewheelReturn", 0.0f, false );
		
		while( StateMachine.IsIdle == false )
		{
			if( m_laserBase != null )
				m_laserBase.transform.position = TurretPosition;
			
			yield return null;
		}
		
		Destroy( m_clipLaser );
		if( a_finishCallback != null )
		{
			a_finishCallback();
		}
	}
	
	private IEnumerator DoRicochetForward( System.Action a_finishCallback )
	{
		PlayCustomAnimation( "ricochetWindup", 0.0f, false );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShock );
		while( StateMachine.IsIdle == false ) yield return null;
		
		PlayCustomAnimation( "ricochetAttack", 0.0f, false );
		
		if( m_isMad )
			DealConfusionDamage( m_equippedMelee.Damage * -3 );
		
		for(int i = 0; i < m_ricochetShots; i++)
		{
			SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShooting );
			// Each shot spawns 1.5 units behind the head along the aim. Its direction is
			// LookDirection plus a random 0–1 x/y offset, not normalised: look (1,0,0) with offset
			// (0.5,0.2) gives (1.5,0.2,0). Shots are 0.18 s apart.
			GameObject _projectile = (GameObject)Instantiate(m_equippedSpell.Projectile, TurretPosition - 1.5f * LookDirection, Quaternion.LookRotation(LookDirection) * m_equippedSpell.Projectile.transform.rotation);
			Vector3 _offset = new Vector3(UnityEngine.Random.Range(0f, 1f),UnityEngine.Random.Range(0f, 1f),0);
			_projectile.GetComponent<SpellMovement>().InitializeProjectile(this, m_equippedSpell.Type, LookDirection + _offset ,m_equippedSpell.Projectile);
			yield return new WaitForSeconds( 0.18f );
		}
		while( StateMachine.IsIdle == false ) yield return null;
		
		PlayCustomAnimation( "ricochetReturn", 0.0f, false );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShock );
		while( StateMachine.IsIdle == false ) yield return null;

		if( a_finishCallback != null )
		{
			a_finishCallback();
		}
	}

	/// <summary>
	/// Same volley as DoRicochetForward, wrapped in turn and turn-back phases with wind-up and
	/// wind-down sounds.
	/// </summary>
	private IEnumerator DoRicochetBack( System.Action a_finishCallback ) 
	{
		PlayCustomAnimation( "ricochetWindup", 0.0f, false );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShock );
		while( StateMachine.IsIdle == false ) yield return null;
		
		PlayCustomAnimation( "ricochetTurn", 0.0f, false );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretWindUp );
		while( StateMachine.IsIdle == false ) yield return null;
		
		PlayCustomAnimation( "ricochetTurnedAttack", 0.0f, false );
		
		if( m_isMad )
			DealConfusionDamage( m_equippedMelee.Damage * -3 );

		for(int i = 0; i < m_ricochetShots; i++)
		{
			SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShooting );
			GameObject _projectile = (GameObject)Instantiate(m_equippedSpell.Projectile, TurretPosition - 1.5f * LookDirection, Quaternion.LookRotation(LookDirection) * m_equippedSpell.Projectile.transform.rotation);
			Vector3 _offset = new Vector3(UnityEngine.Random.Range(0f, 1f),UnityEngine.Random.Range(0f, 1f),0);
			_projectile.GetComponent<SpellMovement>().InitializeProjectile(this, m_equippedSpell.Type, LookDirection + _offset, m_equippedSpell.Projectile);
			yield return new WaitForSeconds( 0.18f );
		}
		while( StateMachine.IsIdle == false ) yield return null;
		
		PlayCustomAnimation( "ricochetTurnBack", 0.0f, false );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretWindDown );
		while( StateMachine.IsIdle == false ) yield return null;
		
		PlayCustomAnimation( "ricochetReturn", 0.0f, false );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShock );
		while( StateMachine.IsIdle == false ) yield return null;
		
		if( a_finishCallback != null )
		{
			a_finishCallback();
		}
	}

	/// <summary>
	/// Each bomb waits m_carpetBombDelay after its firing sound, then a muzzle flash appears 2
	/// units ahead and the bomb spawns at the head.
	/// </summary>
	private IEnumerator DoCarpetBombForward( System.Action a_finishCallback )
	{
		PlayCustomAnimation( "carpetBombWindup", 0.0f, false );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShock );
		while( StateMachine.IsIdle == false ) yield return null;

		PlayCustomAnimation( "carpetBombAttack", 0.0f, false );

		if( m_isMad )
			DealConfusionDamage( m_equippedMelee.Damage * -3 );

		for(int i = 0; i < m_numCarpetBombs; i++ )
		{
			SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShooting );
			yield return new WaitForSeconds( m_carpetBombDelay );
			ParticleManager.SpawnTurretBombMuzzleFlash( TurretPosition + LookDirection * 2, LookDirection );

			GameObject _bomb = (GameObject) Instantiate( m_carpetBombPrefab, TurretPosition, Quaternion.identity );

			// A standard bomb is scaled to 1.2 and spawned with its collider off; EnableColliders
			// turns the collider back on after 0.9 s. It is launched at the maximum speed minus i
			// × 18–23, so with a maximum of 50 the speeds are 50, then 27–32, then 4–14. Source
			// credits the barrel to this turret.
			if(m_carpetBombPrefab == m_standardCarpetBomb)
			{
				_bomb.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				_bomb.collider.enabled = false;
				StartCoroutine("EnableColliders", _bomb.collider);

				_bomb.GetComponent<Rigidbody>().AddForce( LookDirection * ( m_carpetBombMaxShotSpeed - (i * UnityEngine.Random.Range(18f, 23f)) ), ForceMode.Impulse );
				_bomb.GetComponent<Barrel>().Source = this;
			}
			else
			{
				// Alternate bombs get a uniform random speed between the minimum and maximum and a
				// random spin of up to 40 about x.
				_bomb.GetComponent<Rigidbody>().AddForce( LookDirection * UnityEngine.Random.Range( m_carpetBombMinShotSpeed, m_carpetBombMaxShotSpeed), ForceMode.Impulse );
				_bomb.GetComponent<Rigidbody>().AddTorque( UnityEngine.Random.Range(0f, 40f), 0, 0 );
			}
		}

		while( StateMachine.IsIdle == false ) yield return null;
		
		PlayCustomAnimation( "carpetBombReturn", 0.0f, false );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShock );
		while( StateMachine.IsIdle == false ) yield return null;

		if( a_finishCallback != null )
		{
			a_finishCallback();
		}
	}

	/// <summary>
	/// Same bomb sequence as DoCarpetBombForward, between turn and turn-back phases.
	/// </summary>
	private IEnumerator DoCarpetBombBack( System.Action a_finishCallback ) 
	{
		PlayCustomAnimation( "carpetBombWindup", 0.0f, false );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShock );
		while( StateMachine.IsIdle == false ) yield return null;
		
		PlayCustomAnimation( "carpetBombTurn", 0.0f, false );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretWindUp );
		while( StateMachine.IsIdle == false ) yield return null;
		
		PlayCustomAnimation( "carpetBombTurnedAttack", 0.0f, false );
		
		if( m_isMad )
			DealConfusionDamage( m_equippedMelee.Damage * -3 );
		
		for(int i = 0; i < m_numCarpetBombs; i++)
		{
			SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShooting );
			yield return new WaitForSeconds( m_carpetBombDelay );
			ParticleManager.SpawnTurretBombMuzzleFlash( TurretPosition + LookDirection * 2, LookDirection );

			GameObject _bomb = (GameObject) Instantiate( m_carpetBombPrefab, TurretPosition, Quaternion.identity );

			if(m_carpetBombPrefab == m_standardCarpetBomb)
			{
				_bomb.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				_bomb.collider.enabled = false;
				StartCoroutine("EnableColliders", _bomb.collider);

				_bomb.GetComponent<Rigidbody>().AddForce( LookDirection * ( m_carpetBombMaxShotSpeed - (i * UnityEngine.Random.Range(18f, 23f)) ), ForceMode.Impulse );
				_bomb.GetComponent<Barrel>().Source = this;
			}
			else
			{
				_bomb.GetComponent<Rigidbody>().AddForce( LookDirection * UnityEngine.Random.Range( m_carpetBombMinShotSpeed, m_carpetBombMaxShotSpeed), ForceMode.Impulse );
				_bomb.GetComponent<Rigidbody>().AddTorque( UnityEngine.Random.Range(0f, 40f), 0, 0 );
			}
		}

		while( StateMachine.IsIdle == false ) yield return null;
		
		PlayCustomAnimation( "carpetBombTurnBack", 0.0f, false );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretWindDown );
		while( StateMachine.IsIdle == false ) yield return null;
		
		PlayCustomAnimation( "carpetBombReturn", 0.0f, false );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShock );
		while( StateMachine.IsIdle == false ) yield return null;
		
		if( a_finishCallback != null )
		{
			a_finishCallback();
		}
	}

	IEnumerator EnableColliders(Collider a_collider)
	{
		yield return new WaitForSeconds(0.9f);
		// Unity's overloaded null check also catches a collider destroyed during the wait.
		if(a_collider != null)
			a_collider.enabled = true;
	}

	public void OnDrawGizmos()
	{
		// Editor-only ray, 20 units long, along the same head-minus-base axis as LookDirection,
		// but without z flattened.
		Gizmos.DrawRay( m_turretHead.position, ( m_turretHead.position - m_turretBase.position ).normalized * 20.0f );
	}

	public override bool Killed( Vector3 a_momentum )
	{
		// Cleanup runs only when the base class reports the kill. Removing AI_Turret stops new
		// attacks from being issued. The audio sources and laser objects are then destroyed, and
		// the defeat is recorded under the mode that was played.
		if( base.Killed ( a_momentum ) == true )
		{
			SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretDying );
			Destroy( GetComponent<AI_Turret>() );
			Destroy( m_laserObject );
			Destroy( m_clipLaser );
			Destroy( m_clipWallFlip );
			Destroy( m_clipTwerk );
			Destroy( m_clipFire );

			if( m_laserEnd != null )
				Destroy( m_laserEnd );

			if( m_laserBase != null )
				ParticleManager.KillParticleTrail( m_laserBase );

			if ( m_altMode == true )
			{
				PersistentManager.SetBossDefeated( BossType.BOSS_AutomatonAlt );
			}
			else
			{
				PersistentManager.SetBossDefeated( BossType.BOSS_Automaton );
			}
			UnlockManager.UnlockSpirit( UnlockType.UNLOCK_TheAutomaton );
			UnlockManager.UnlockSpell( UnlockType.UNLOCK_Bomb );
			
			return true;
		}
		
		return false;
	}

	public override void TakeDamage( object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch, bool a_causeAirFlinch )
	{
		// Ignore the hit if shields are on and the damage is not persistant
		if(m_shieldOn && !a_type.IsPersistant())
		{
			return;
		}
		// The first positive melee hit while there is no shield and no warm-up starts the 4 s
		// warm-up; the hit itself still lands.
		if(!m_shieldWarmUp && !m_shieldOn)
		{
			if(a_type == DamageType.DAMAGE_Melee && a_damageAmount > 0)
			{
				m_shieldWarmUp = true;
			}
		}

		base.TakeDamage( a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch );

		if(m_currentHealth > 0 )
		{
			// Effect-type damage plays hurt sounds at most once per second. A spell hit plays them
			// with a 40% chance (roll above 0.6), and melee-like hits with a 70% chance (roll
			// above 0.3).
			if(!m_damagedByEffect && (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant()))
			{
				// Play a hurt sound effect and prevent playing again for a second
				m_damagedByEffect = true;
				Invoke("WaitForSFX", 1f);
				PlayHurtSFX();
				SoundManager.PlayOneShotAudioClip ( SoundType.Sound_Smack );
			}
			else if(a_type == DamageType.DAMAGE_Spell)
			{
				if(UnityEngine.Random.Range(0f,1f) > .6)
				{
					PlayHurtSFX ();
				}
			}
			else if(a_type == DamageType.DAMAGE_Melee || a_type == DamageType.DAMAGE_GenericLaunch || a_type == DamageType.DAMAGE_FrozenLaunch || a_type == DamageType.DAMAGE_Pot || a_type == DamageType.DAMAGE_BalorShockwave)
			{
				if(UnityEngine.Random.Range(0f,1f) > .3)
				{
					PlayHurtSFX ();
				}
			}
		}
		else if(m_currentHealth <= 0)
		{
			// Only the killing blow reaches here; an explosion kill unlocks the bomb achievement.
			if(a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())
			{
				SoundManager.PlayOneShotAudioClip ( SoundType.Sound_Smack );
			}
			else if ( a_type == DamageType.DAMAGE_Explosion )
			{
				Achievements.SetAchievementUnlocked( AchievementType.ACHIEVEMENT_ACH_KILL_TURRET_WITH_BOMB );
			}
		}
	}

	/// <summary>
	/// Run through Invoke one second after effect damage, allowing the next effect hurt sound.
	/// </summary>
	void WaitForSFX()
	{
		m_damagedByEffect = false;
	}

	void PlayHurtSFX()
	{
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretShock, 0.03f );
		SoundManager.PlayOneShotAudioClip ( SoundType.SOUND_BossTurretHurt );
	}

	/// <summary>
	/// Stores the cinematic's callback so the waiting loop in DoShowOff can continue.
	/// </summary>
	public override void CinematicDoneMessage(System.Action a_callbackFunction)
	{
		base.CinematicDoneMessage( a_callbackFunction);
		m_showOffCallback = a_callbackFunction;
	}

	public TurretMode Mode
	{
		get { return m_mode; }
	}

	public Vector3 LookDirection
	{
		// Head minus base, flattened onto the XY plane and normalised: head (3,4,5) with base
		// (0,0,0) gives (0.6,0.8,0).
		get
		{
			Vector3 _temp = ( m_turretHead.position - m_turretBase.position );
			_temp.z = 0;
			return _temp.normalized;
		}
	}

	public Vector3 UpperExhaustDirection
	{
		// Same flattening for the upper pipe; it sets the direction of the upper exhaust impulses.
		get
		{
			Vector3 _temp = ( m_upperPipeHead.position - m_upperPipeBase.position );
			_temp.z = 0;
			return _temp.normalized;
		}
	}

	public Vector3 LowerExhaustDirection
	{
		// Same flattening for the lower pipe.
		get
		{
			Vector3 _temp = ( m_lowerPipeHead.position - m_lowerPipeBase.position );
			_temp.z = 0;
			return _temp.normalized;
		}
	}

	public Vector3 TurretPosition
	{
		// The head position with z forced to 0; the lasers and projectiles start here.
		get
		{
			Vector3 _temp = m_turretHead.position;
			_temp.z = 0;
			return _temp;
		}
	}
}
