using System.Collections;
using UnityEngine;

/// <summary>
/// Humbaba takes a roar at 80%, 60% and 40% health. Separately, it becomes invulnerable below 70%,
/// 50% and 30% until the matching roar has finished.
/// </summary>
public class Humbaba : Enemy {

	// Private consts.
	private const float POST_ORB_DELAY = 1.0f;				// Awkward delay time after the enemy uses its skill, to prevent it from moving too fast.
	private const float POST_ROAR_DELAY = 1.0f;				// How long it should take to go from finishing a roar animation to the next animation.
	private const float POST_FLASH_FREEZE_DELAY = 2.5f;		// How long it should take to go from finishing a flash freeze animation to the next animation.
	private const float TIME_BETWEEN_ICE_PILLARS = 0.7f;	// How long it takes before each spike is spawned.
	private const float DISTANCE_BETWEEN_ICE_PILLARS = 8.5f;// How far apart spikes are spawned.
	private const float ICE_PILLAR_SPEED = 250.0f;			// How fast spikes move away from the boss, created from Flash Freeze.
	private const int ICE_PILLAR_DAMAGE = 100;				// Damage dealt by the spikes created from Flash Freeze.
	private const float POST_ICE_AGE_DELAY = 1.0f;			// How long it takes after finishing the animation to use the next attack skill.
	private const float ICE_AGE_SPEEDUP_DELAY = 1.5f;		// How long it takes for the ice age spells to speedup after spawning.
	private const float ICE_AGE_SPELL_SPEED = 80.0f;		// How fast the ice age spells move after spawning.
	private const int ICE_AGE_DAMAGE = 100;					// The amount of damage imparted from the ice age spells.
	
	// Public consts.
	public const float ROAR_HP_THRESHOLD_ONE = 0.8f;		// Percentage where Humbaba uses Winter's Roar the first time.
	public const float ROAR_HP_THRESHOLD_TWO = 0.6f;		// Percentage where Humbaba uses Winter's Roar the second time.
	public const float ROAR_HP_THRESHOLD_THREE = 0.4f;		// Percentage where Humbaba uses Winter's Roar the last time.
	/// <summary>
	/// Each invulnerability threshold must stay below its roar threshold. While invulnerable,
	/// health cannot drop, so a shield that rose before the roar was queued would never come down.
	/// </summary>
	public const float INVULN_HP_THRESHOLD_ONE = 0.7f;		// First percentage of invulnerability.
	public const float INVULN_HP_THRESHOLD_TWO = 0.5f;		// Second percentage of invulnerability.
	public const float INVULN_HP_THRESHOLD_THREE = 0.3f;	// Third percentage of invulnerability.
	
	// Private class variables.
	private int					m_currentThreshold;			// Where in the offensive Humbaba's move set is.
	private bool				m_invulnerable;				// Whether or not Humbaba can be hurt.
	
	// Public Unity inspector variables.
	public int					m_eMaxHealth;				// The max health of the enemy.
	/// <summary>
	/// Set by CinematicDoneMessage. DoShowOff waits until it is non-null.
	/// </summary>
	private System.Action		m_cinematicCallback;		// Callback function for continuing to the game after the boss introduction cinematic.
	public GameObject			m_icePillarPrefab;			// Spike boss spell prefab.
	public GameObject[]			m_iceAgePrefabs;			// Array of the Ice Age spell variants.
	private float				m_freezeRightBoundary;		// Right side position for the flash freeze area.
	private float				m_freezeLeftBoundary;		// Left side position for the flash freeze area.
	private float				m_freezeHeight;				// Height for the first flash freeze ice pillar.
	private Transform			m_orbSpawnPosition;			// Position Humbaba spawns his frozen orbs.
	private Vector3[]			m_shotPositions;			// Spawn positions for ice age.
	private int					m_wintersRoarStage;			// Which Winter's Roar variant to play next.
	private GameObject[]		m_spikedPlatforms;			// Array of the rising platform areas.
	private IceSpikes			m_spikes;					// The area of damage during Winter's Roar's second variant.
	private Vector3				m_astralTearPosition;		// Position to spawn the enemy during Winter's Roar's last variant.
	private bool 				m_platformsAreDown;			// Whether or not the screen has been reset after Winter's Roar's first variant.
	private GameObject			m_astralTear;				// Reference to remove the Astral Tear after defeat.
	private bool				m_damagedByEffect;			// Whether or not the enemy was hurt by an aspect effect, to prevent it from repeating on continuous damage.

	//-------- PROPERTIES ----------------------------------------------------

	public IceSpikes Spikes {
		// Property for setting the ice spike damage zone.
		get { return m_spikes;}
		set { m_spikes = value;}
	}
	
	public float LeftFlashFreezeBorder {
		// Property for setting the left boarder of the flash freeze ice row..
		get { return m_freezeLeftBoundary;}
		set { m_freezeLeftBoundary = value;}
	}

	public float RightFlashFreezeBorder {
		// Property for setting the right boarder of the flash freeze ice row..
		get { return m_freezeRightBoundary;}
		set { m_freezeRightBoundary = value;}
	}

	public float FlashFreezeHeight {
		// Property for setting the height of the flash freeze ice row..
		get { return m_freezeHeight;}
		set { m_freezeHeight = value;}
	}
	
	public Vector3[] ShotPositions {
		// Property for setting the ice age dangerous area.
		get { return m_shotPositions;}
		set { m_shotPositions = value;}
	}
	
	public Vector3 TearPosition {
		// Property for setting the Astral Tear spawn point.
		get { return m_astralTearPosition;}
		set { m_astralTearPosition = value;}
	}
	
	public GameObject[] SpikedPlatforms {
		// Property for setting the rising platforms.
		get { return m_spikedPlatforms;}
		set { m_spikedPlatforms = value;}
	}
	
	public int WintersRoarStage {
		// Property for checking the misc animation sequence transition.
		get { return m_wintersRoarStage;}
	}
	
	//-------- METHODS -------------------------------------------------------
	
	protected override void Awake() {
		// Initialize Enemy.
		
		// Jump to Inherited Awake.
		base.Awake();
		
		// Initialize Private Class Variables.
		m_wintersRoarStage = 0;
		m_currentThreshold = 0;
		
		// Returns null if there is no child with this name, and DoFrozenOrb reads the position of
		// this transform.
		m_orbSpawnPosition = transform.FindChild("OrbSpawnPosition");
	}
	
	// Use this for proper execution.
	protected override void Start() {
		// Initialize Humbaba.
		
		// Jump to Inherited Start.
		base.Start();

		// Enemy Variables.
		m_isBoss				= true;
		// The maximum is scaled before current health is set, so the boss always starts at full
		// scaled health.
		m_maxHealth 			= ScaleHealth(m_eMaxHealth);
		m_currentHealth 		= m_maxHealth;
		
		// CharacterVariables.
		EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic); // Use punch collider for slam/flick animations
		m_resistsFlinching 			= true;
		m_resistsExternalMovementForces = true;
		m_resistsComboKnockback 		= true;
		m_magnetic 						= true;

		m_platformsAreDown = false;

		// Update character to know AI is fully rotating.
		m_movement.CanRotateFreely = true;

		EquipSpell(Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject, true);
		// m_spikes must be assigned through the Spikes property before Start runs.
		m_spikes.GetComponent<IceSpikes>().SetSource(this);
	}

	protected override void Update() {
		// Update the shield display.
		
		// Jump to Inherited Update.
		base.Update();

		// The boss bar shield and the outline colour are refreshed every frame from
		// m_invulnerable. The boss bar may be absent, hence the null checks.
		if(m_invulnerable) {
			// Boss is invulnerable.
			
			if (m_gameManager.GUI.BossBar != null) {
				m_gameManager.GUI.BossBar.ShieldActive = true;
			}			
			m_material.SetColor("_OutlineColor", Color.white);
		}
		else {
			// Boss is not invulnerable.
			
			if (m_gameManager.GUI.BossBar != null) {
				m_gameManager.GUI.BossBar.ShieldActive = false;
			}			
			m_material.SetColor("_OutlineColor", m_baseOutlineColor);
		}
	}
	
	/// <summary>
	/// These coroutines are started by name, so the method names must match these strings exactly.
	/// </summary>
	public void ShowOff(System.Action a_callbackFunction) {
		// Call the ShowOff animation sequence.
		StartCoroutine("DoShowOff", a_callbackFunction);
	}
	
	public void FlashFreeze(System.Action a_callbackFunction) {
		// Call the FlashFreeze animation sequence.
		StartCoroutine("DoFlashFreeze", a_callbackFunction);
	}
	
	public void FrozenOrb(System.Action a_callbackFunction) {
		// Call the FrozenOrb animation sequence.
		StartCoroutine("DoFrozenOrb", a_callbackFunction);
	}
	
	public void IceAge(System.Action a_callbackFunction) {
		// Call the DoIceAge animation sequence.
		StartCoroutine("DoIceAge", a_callbackFunction);
	}
	
	public void WintersRoar(System.Action a_callbackFunction) {
		// Call Winter's Roar depending on the transition stage.
		
		switch(m_wintersRoarStage) {
			// Determine which stage to use.
			case 0:
				// Stage 1.
				StartCoroutine("DoWintersRoarFirst", a_callbackFunction);
				break;
				
			case 1:
				// Stage 2.
				StartCoroutine("DoWintersRoarSecond", a_callbackFunction);
				break;
				
			case 2:
				// Stage 3.
				StartCoroutine("DoWintersRoarThird", a_callbackFunction);
				break;
		}
		
		// Automatically change the animation stage.
		m_wintersRoarStage++;
	}
	
	//-------- ANIMATIONS ----------------------------------------------------
	
	public IEnumerator DoShowOff(System.Action a_callbackFunction) {
		// Intro cinematic coroutine function.
		
		// Wind up beginning cinematic.
		PlayCustomAnimation("windupRoar", 1.3f);
		while(!StateMachine.IsIdle)
			yield return null;

		// Play intro cinematic.
		PlayCustomAnimation("roar", 2.7f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossHumbabaRoarLong);
		while(!StateMachine.IsIdle)
			yield return null;
				
		// Return to idle.
		PlayCustomAnimation("returnRoar", 1.0f);
		while(!StateMachine.IsIdle)
			yield return null;
		
		// The intro blocks here until CinematicDoneMessage has stored a callback. The attack
		// callback only runs after that, plus one frame.
		while(m_cinematicCallback == null)
			yield return null;
		m_cinematicCallback();
		
		yield return null;
				
		// Callback action.
		if(a_callbackFunction != null)
			a_callbackFunction();
	}
	
	private IEnumerator DoFlashFreeze(System.Action a_callbackFunction) {
		// Handle making Humbaba slam the ground with its fists, freezing stuff then launching spikes towards the player.
		
		// Wind up the slam.
		PlayCustomAnimation("windupSmash");
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Slam the ground with the boss' right fist.
		PlayCustomAnimation("smash");
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossHumbabaPunch);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BruteRockExplode, PARRY_TIME);
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Check for confusion.
		if(m_isMad)
			DealConfusionDamage(m_equippedMelee.Damage * -3);
		
		ParticleManager.SpawnHumbabaGroundSlamParticle(transform.position + Vector3.left * 18.0f);
		Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(0.7f, 2.2f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossFinalAspectLyssaShake);
		
		// Return to idle.
		PlayCustomAnimation("returnSmash");
		
		// The pillars are started but not waited for, so the next attack can begin while pillars
		// are still spawning.
		StartCoroutine("DoIcePillars");
		
		// Wait for to be back to idle.
		while(!StateMachine.IsIdle)
			yield return null;
		
		yield return new WaitForSeconds(POST_FLASH_FREEZE_DELAY);
		
		// Callback action.
		if(a_callbackFunction != null)
			a_callbackFunction();
	}
	
	private IEnumerator DoIcePillars() {
		// Make ice shards launch at the player after a flash freeze.
		
		// Start spawning ice pillars.
		float _currPosition = m_freezeRightBoundary;
		// Pillars run from right to left at 8.5 units apart. MoveTowards clamps at the left edge,
		// and the loop then exits, so the left edge itself never gets a pillar. For example, from
		// 20 to 0, pillars appear at 20, 11.5 and 3, 0.7 s apart. If the right boundary is not
		// greater than the left, no pillars spawn.
		while(_currPosition > m_freezeLeftBoundary) {
			// Create an ice pillar.
			IcePillar _pillar = (Instantiate(m_icePillarPrefab, new Vector3(_currPosition, m_freezeHeight, 0), Quaternion.identity) as GameObject).GetComponent<IcePillar>();
			
			// Initialize that spell variable.
			_pillar.Source = this;
			_pillar.Speed = ICE_PILLAR_SPEED;
			_pillar.Damage = ICE_PILLAR_DAMAGE;
			
			// Other things.
			ParticleManager.SpawnHumbabaFlashFreezeSpawnParticle(new Vector3(_currPosition, m_freezeHeight, 0.0f));
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShamashLaunchIgnite);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SkadiSword, MANA_REGEN_RATE);
			SoundManager.PlayOneShotAudioClip(SoundType.Sound_IceHit, MANA_REGEN_RATE);
			
			
			// Easing towards the left side, then stop.
			_currPosition = Mathf.MoveTowards(_currPosition, m_freezeLeftBoundary, DISTANCE_BETWEEN_ICE_PILLARS);
			
			// Wait for next pillar spawn.
			yield return new WaitForSeconds(TIME_BETWEEN_ICE_PILLARS);
		}
	}
	
	private IEnumerator DoFrozenOrb(System.Action a_callbackFunction) {
		// Handle making Humbaba spawn a Frozen Orb enemy.
		
		// Wind the boss up.
		PlayCustomAnimation("windupOrb", 1.3f, true);
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Summon a new enemy at the staff's position, then play the summon animation.
		Enemy _newEnemy = EnemyTypeExtensions.Spawn(EnemyType.ENEMY_FrozenOrb, m_orbSpawnPosition.position);
		// Registers the summoned orb with the current module's enemy count.
		m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(_newEnemy.gameObject);
		
		PlayCustomAnimation("orb", 1.3f);
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Get back to idle.
		PlayCustomAnimation("returnOrb");
		
		while(!StateMachine.IsIdle)
			yield return null;
		
		yield return new WaitForSeconds(POST_ORB_DELAY);

		// Callback action.
		if(a_callbackFunction != null)
			a_callbackFunction();
	}
	
	private IEnumerator DoIceAge(System.Action a_callbackFunction) {
		// Handle making Humbaba slam the ground with its fists, then summon the ice age animation.
		
		// Wind up the slam.
		PlayCustomAnimation("windupFlick");
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Slam the ground with the boss' left fist.
		PlayCustomAnimation("flick");
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossHumbabaPunch);
		
		// Check for confusion.
		if(m_isMad)
			DealConfusionDamage(m_equippedMelee.Damage * -3);
		
		while(!StateMachine.IsIdle)
			yield return null;
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossHumbabaEarthquake);
		ParticleManager.SpawnGroundHitParticle(transform.position + Vector3.up * 20.0f + Vector3.right * 17.0f, Vector3.left);
		Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(1.7f, 2.2f);
		
		// The hole index comes from a range with an exclusive maximum. With 20 shot positions, it
		// is 3 to 14 before the platforms are down and 3 to 17 afterwards. A hole of at least 3
		// keeps index 0 always filled.
		int _holePos;
		if(!m_platformsAreDown) {
			_holePos = Random.Range(3, m_shotPositions.Length - 5);
		}
		else {
			_holePos = Random.Range(3, m_shotPositions.Length - 2);
		}
		
		// Begin spawning ice age.
		for (int i = m_shotPositions.Length - 1; i >= 0; --i) {
			// This skips the hole and the two positions on each side of it, leaving a gap five
			// positions wide.
			if(Mathf.Abs(i - _holePos) > 2) {
				// Each position runs its own coroutine, so all pillars wind up together and differ
				// only by their random final wait.
				StartCoroutine("IceAgeSpawn", m_shotPositions[i]);
			}
		}
		
		// Return to idle.
		PlayCustomAnimation("returnFlick");
		while(!StateMachine.IsIdle)
			yield return null;
		
		// SFX for later, as particles are re-used
		SoundManager.PlayOneShotAudioClip(SoundType.Sound_IceHit, 0.5f);
		SoundManager.PlayOneShotAudioClip(SoundType.Sound_IceHit, 0.55f);
		SoundManager.PlayOneShotAudioClip(SoundType.Sound_IceHit, 0.45f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SkadiSword, 0.25f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SkadiSword);
		
		yield return new WaitForSeconds(POST_ICE_AGE_DELAY);
		
		// Callback action.
		if(a_callbackFunction != null)
			a_callbackFunction();
	}
	
	private IEnumerator DoWintersRoarFirst(System.Action a_callbackFunction) {
		// Handle the first transition of Winter's Roar.
		
		// Wind up roar.
		PlayCustomAnimation("windupRoar", 1.3f, true);
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Do the roar, at a faster speed.
		PlayCustomAnimation("roar", 2.7f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossHumbabaRoarLong);
		yield return new WaitForSeconds(PARRY_TIME);
		
		// Camera effects.
		Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(2.1f, 1.2f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossHumbabaEarthquake, PARRY_COUNTER_TIME);
		
		// To create a cool rhythm, we spawn the platforms with the camera shake.
		yield return new WaitForSeconds(0.5f);
		// First only activates the platforms. Their colliders are enabled 0.7 s later, in the next
		// loop.
		for(int i = m_spikedPlatforms.Length - 1; i >= 0; --i) {
			// Then begin raising the platform..
			m_spikedPlatforms[i].SetActive(true);
		}
		
		yield return new WaitForSeconds(0.7f);
		
		// Start rising all the platforms.
		for(int i = m_spikedPlatforms.Length - 1; i >= 0; --i) {
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonRocks);
			m_spikedPlatforms[i].collider.enabled = true;
		}
		
		// Wait for all of the platforms to finish rising.
		int _numEnabled = 0;
		// A platform is counted as landed once its vertical speed drops below 1 while it is still
		// on IgnoreCharacters. The layer switch takes it out of this check, so each platform is
		// counted once. If a platform never slows down, this loop never ends.
		while(_numEnabled < m_spikedPlatforms.Length) {
			for(int i = m_spikedPlatforms.Length - 1; i >= 0; --i) {
				if(Mathf.Abs(m_spikedPlatforms[i].rigidbody.velocity.y) < 1 && m_spikedPlatforms[i].layer == Layer.IgnoreCharacters) {
					// Set up the platform for damaging.
					m_spikedPlatforms[i].layer = Layer.Default;		// This order is important to prevent collision.
					// Every platform needs a child named DamageZone.
					Destroy(m_spikedPlatforms[i].transform.FindChild("DamageZone").gameObject);
					
					// Play the platform landing nonsense.
					ParticleManager.SpawnHumbabaWintersRoarFirstParticle(new Vector3(m_spikedPlatforms[i].collider.bounds.center.x, m_spikedPlatforms[i].collider.bounds.min.y, 0));
					
					++_numEnabled;
				}
			}
			
			yield return null;
		}
		
		// SFX
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpikeImpale);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BruteRockExplode);
		
		// Finish the animation.
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Return to idle.
		PlayCustomAnimation("returnRoar");
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Enemy-specific cleanup.
		m_platformsAreDown = true;
		// The shield drops and the threshold advances only after the full roar, including the
		// return animation.
		m_invulnerable = false;
		m_currentThreshold++;
		
		yield return new WaitForSeconds(POST_ROAR_DELAY);
		
		// Callback action.
		if(a_callbackFunction != null)
			a_callbackFunction();
	}
	
	private IEnumerator DoWintersRoarSecond(System.Action a_callbackFunction) {
		// Handle the second transition of Winter's Roar.
		
		// Wind up roar.
		PlayCustomAnimation("windupRoar", 1.3f, true);
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Do the roar, at another even faster speed.
		PlayCustomAnimation("roar", 1.6f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossHumbabaRoarShort);
		yield return new WaitForSeconds(PARRY_TIME);
		
		// Camera effects.
		Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(ICE_AGE_SPEEDUP_DELAY, 1.2f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossHumbabaEarthquake);
		
		// Wait for the effects to pan out.
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Use spike damage effect.
		m_spikes.m_useHumbabaParticles = true;
		// The spikes stay active until Killed turns them off.
		m_spikes.SetSpikesActive(true);
		
		// Second back to idle.
		PlayCustomAnimation("returnRoar");
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Enemy-specific cleanup.
		m_invulnerable = false;
		m_currentThreshold++;
		
		yield return new WaitForSeconds(POST_ROAR_DELAY);
		
		// Callback action.
		if(a_callbackFunction != null)
			a_callbackFunction();
	}
	
	private IEnumerator DoWintersRoarThird(System.Action a_callbackFunction) {
		// Handle the third transition of Winter's Roar.
		
		// Wind up roar.
		PlayCustomAnimation("windupRoar", 1.3f, true);
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Do the roar, at another even faster speed.
		PlayCustomAnimation("roar", 1.6f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossHumbabaRoarShort);
		yield return new WaitForSeconds(PARRY_TIME);
		
		// Camera effects.
		Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(ICE_AGE_SPEEDUP_DELAY, 1.2f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossHumbabaEarthquake);
		
		// Wait for the effects to pan out.
		yield return new WaitForSeconds(0.4f);
		
		// Spawn the Astral Tear.
		m_astralTear = Instantiate(Resources.Load(EnemyTypeExtensions.ResourcePath(EnemyType.ENEMY_AstralTear)), m_astralTearPosition, Quaternion.identity) as GameObject;
		
		// Finish the animation.
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Second back to idle.
		PlayCustomAnimation("returnRoar");
		while(!StateMachine.IsIdle)
			yield return null;
		
		// Enemy-specific cleanup.
		m_invulnerable = false;
		m_currentThreshold++;
		
		yield return new WaitForSeconds(POST_ROAR_DELAY);
		
		// Callback action.
		if(a_callbackFunction != null)
			a_callbackFunction();
	}
	
	private IEnumerator IceAgeSpawn(Vector3 a_position) {
		// Coroutine method for creating ice age pillars at the target.
		
		Vector3 _particleOffset = a_position + Vector3.right * 1.7f;
		// Create ice age pillars.
		int _prefabVariant = Random.Range(0, m_iceAgePrefabs.Length);
		
		// Mini ice hole
		ParticleManager.SpawnHumbabaIceAgeSpawnParticle(_particleOffset);
		// Four waits of INVULN_HP_THRESHOLD_THREE, 0.3 s each, give 1.2 s of repeated particles
		// before the random final wait.
		yield return new WaitForSeconds(INVULN_HP_THRESHOLD_THREE);

		// Tiny
		ParticleManager.SpawnHumbabaIceAgeSpawnParticle(_particleOffset);
		yield return new WaitForSeconds(INVULN_HP_THRESHOLD_THREE);

		// Small
		ParticleManager.SpawnHumbabaIceAgeSpawnParticle(_particleOffset);
		yield return new WaitForSeconds(INVULN_HP_THRESHOLD_THREE);

		// Medium
		ParticleManager.SpawnHumbabaIceAgeSpawnParticle(_particleOffset);
		yield return new WaitForSeconds(INVULN_HP_THRESHOLD_THREE);

		// Large
		ParticleManager.SpawnHumbabaIceAgeSpawnParticle(_particleOffset);
		yield return new WaitForSeconds(ICE_AGE_SPEEDUP_DELAY * Random.Range(PARRY_TIME, INVULN_HP_THRESHOLD_THREE));
		
		// create projectile real quick
		GameObject _projectile = Instantiate(m_iceAgePrefabs[_prefabVariant], a_position, Quaternion.LookRotation(Vector3.down) * m_iceAgePrefabs[_prefabVariant].transform.rotation) as GameObject;
		
		// Spawn particles.
		ParticleManager.SpawnHumbabaIceAgeSpawnParticle(_particleOffset);
		
		// Assign projectile stats
		_projectile.GetComponent<IcePillar>().Source = this;
		_projectile.GetComponent<IcePillar>().Speed = ICE_AGE_SPELL_SPEED;
		_projectile.GetComponent<IcePillar>().Damage = ICE_AGE_DAMAGE;
		
		yield return new WaitForSeconds(PARRY_COUNTER_TIME);
		ParticleManager.SpawnHumbabaIceAgeSpawnParticle(_particleOffset);
	}

	/// <summary>
	/// Called through Invoke by name, 1 s after an aspect hit. Until then, further aspect hits play
	/// no hurt sound.
	/// </summary>
	private void WaitForSFX() {
		// Helper method for delaying aspect sfx.

		m_damagedByEffect = false;
	}
	
	private void PlayHurtSFX() {
		// Helper method for vocals while hurt.

		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossHumbabaHurt);
	}
	
	//-------- HELPERS -------------------------------------------------------
	
	public override void CinematicDoneMessage(System.Action a_callbackFunction) {
		// Method for getting out of the intro cinematic sequence.
		
		base.CinematicDoneMessage(a_callbackFunction);
		m_cinematicCallback = a_callbackFunction;
	}
	
	public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, 
									int a_staggerAmount, Vector3 a_momentum, float a_hitTime, 
									bool a_causeFlinch = true, bool a_causeAirFlinch = true) {
		// Overriden method for taking damage from another source.
		
		if(m_invulnerable) {
			// While invulnerable, the hit applies no damage, plays no sound and skips the
			// threshold check.
			return;
		}
		
		// Spike damage never lowers health, but it still reaches the sound and threshold checks
		// below.
		if (a_type != DamageType.DAMAGE_Spikes) {
			base.TakeDamage(	a_damageSource, a_type, a_damageAmount, 
								a_staggerAmount,a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
		}
		
		if (m_currentHealth > 0) {
			if ((!m_damagedByEffect) && (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())) {
				// Affected by an aspect
				// We need to check aspects first, otherwise if we hit an aspect any other time we don't get SFX
				m_damagedByEffect = true;
				
				// The method name in this string must match WaitForSFX.
				Invoke("WaitForSFX", 1.0f);
				
				// SFX
				PlayHurtSFX();
				SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
				
			} else if (a_type == DamageType.DAMAGE_Spell) {
				// Cast by a Spell
				if ( Random.Range(0.0f, 1.0f) > 0.6 ) {
					// 40% chance
					PlayHurtSFX();
				}
				
			} else if (	a_type == DamageType.DAMAGE_Melee ||
						a_type == DamageType.DAMAGE_GenericLaunch ||
						a_type == DamageType.DAMAGE_FrozenLaunch ||
						a_type == DamageType.DAMAGE_Pot ||
						a_type == DamageType.DAMAGE_BalorShockwave) {
				if ( Random.Range(0.0f, 1.0f) > 0.3 ) {
					// 70% chance
					PlayHurtSFX();
				}
			}
		} else if (m_currentHealth <= 0){
			if(a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant()){
				 SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
			}
		}
		
		// Determine if Humbaba becomes invulnerable.
		switch(m_currentThreshold) {
			case 0:
				if ((float)CurrentHealth / (float)MaxHealth < INVULN_HP_THRESHOLD_ONE) {
					m_invulnerable = true;
				}
				
				break;
				
			case 1:
				if ((float)CurrentHealth / (float)MaxHealth < INVULN_HP_THRESHOLD_TWO) {
					m_invulnerable = true;
				}
				
				break;
				
			case 2:
				if ((float)CurrentHealth / (float)MaxHealth < INVULN_HP_THRESHOLD_THREE) {
					m_invulnerable = true;
				}
				
				break;
		}
	}
	
	public override bool Killed(Vector3 a_momentum) {
		// Method called when a character is killed.
		
		if(base.Killed(a_momentum)) {
			// Play sounds.
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonDeath);
			
			// These unlocks run only when base.Killed returns true.
			PersistentManager.SetBossDefeated(BossType.BOSS_Humbaba);
			UnlockManager.UnlockSpirit(UnlockType.UNLOCK_Humbaba);
			UnlockManager.UnlockWeapon(UnlockType.UNLOCK_HandOfHumbaba);
			
			// In addition to parent method, disable colliders.
			Destroy(GetComponent<CapsuleCollider>());
			Destroy(GetComponent<SphereCollider>());
			
			m_spikes.SetSpikesActive(false);
			m_spikes.KillSpikes();
			
			Destroy(m_astralTear);
			
			Ragdoll(Vector3.forward * 60);
			return true;
		}
		
		return false;
	}
}
