/*
 * Hanuman boss with doubled max health, four borrowed special moves and health-triggered fire
 * spawners. SpecialMove starts one coroutine, and each coroutine ends by calling the AI's
 * callback. The Theseus move spawns a shield grunt and a sword above it. Update moves the sword
 * with the grunt and counts down FOOD_DEATH_TIMER. At zero it kills the grunt and heals the boss,
 * and it drops the sword if the grunt disappears first. TakeDamage adds fire spawners as health
 * falls. Killed removes the sword, the grunt and the fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossHanuman : BossPlayer
{
	/// <summary>
	/// Becomes SPECIAL_CONSUME after a grunt is spawned and returns to SPECIAL_SPAWN when that
	/// grunt is eaten.
	/// </summary>
	public enum SpecialStage { SPECIAL_SPAWN, SPECIAL_CONSUME }
	
	/// <summary>
	/// Applied in Start before base.Start(). For example, 500 becomes 1000.
	/// </summary>
	private const float MEMNON_HEALTH_MULTIPLIER = 2.0f;
	
	public GameObject ChulainnFirePrefab;
	public GameObject GhatBurstSpellPrefab;
	public GameObject GilgameshRockSpellPrefab;
	public GameObject MidasFallingObjectPrefab;
	
	/// <summary>
	/// Set from outside. The Gilgamesh move fires one rock from each point of the wall opposite the
	/// boss's facing.
	/// </summary>
	public Vector3[] GilgameshLeftWallSpawns { get; set; }
	public Vector3[] GilgameshRightWallSpawns { get; set; }
	
	private Vector3[] m_chulainnFireSpawns;
	
	/// <summary>
	/// TakeDamage indexes entries 0 to 3, so this needs at least four points.
	/// </summary>
	public Vector3[] ChulainnFireSpawnPoints { get { return m_chulainnFireSpawns; } set { m_chulainnFireSpawns = value; } }
	
	/// <summary>
	/// DoSpecialMoveMidas reads the first MIDAS_SPECIALMOVE_NUM_GOLDEN_ROCKS (10) shuffled entries,
	/// so this needs at least ten.
	/// </summary>
	public Vector3[] MidasRainSpawns { get; set; }
	
	private List<GameObject> m_chulainnFires;
	/// <summary>
	/// Counts the fires placed and chooses which health threshold TakeDamage checks next.
	/// </summary>
	private int m_chulainnNumFiresSpawned = 0;
	private const int CHULAINN_FIREBALL_DAMAGE = 50;
	
	private Spell m_gilgameshRockSpell;
	
	private const float GIL_SPECIALMOVE_WINDUP_TIME = 1f;
	private const float GIL_SPECIALMOVE_WINDDOWN_TIME = 0.6f;
	private const float GIL_SPECIALMOVE_DELAY = 1f;
	private const float GILGAMESH_SPECIALMOVE_DELAY = 4f;
	private const float GILGAMESH_ROCK_SHOT_DELAY = .3f;
	
	/// <summary>
	/// Counts down between radial bursts while the Ghat move is airborne.
	/// </summary>
	private float m_ghatSpellTimer;
	/// <summary>
	/// Saved in Start so the Ghat move can put the normal jump height back after using the boost
	/// value.
	/// </summary>
	private float m_ghatInitJumpHeight;
	private float m_ghatInitJumpBoostHeight;
	private const float GHAT_SPECIALMOVE_WINDUP_TIME = 1f;
	private const float GHAT_SPECIAL_DELAY = 3f;
	private const int GHAT_SPECIAL_SPELL_DAMAGE = 50;
	private const float GHAT_SPECIAL_SPELL_DELAY = .7f;
	private const float GHAT_SPECIAL_DASH_DASH_MODIFIER = .45f;
	
	private Spell m_ghatBurstSpell;
	
	private const float MIDAS_SPECIALMOVE_WINDUP_TIME = 1f;
	private const float MIDAS_SPECIALMOVE_WINDDOWN_TIME = 0.6f;
	private const float MIDAS_SPECIALMOVE_DELAY = 1f;
	private const float MIDAS_POSTSPECIALMOVE_DELAY = 6f;
	private const float MIDAS_SPECIALMOVE_FALLING_ROCK_DELAY = 0.2f;
	private const int MIDAS_SPECIALMOVE_NUM_GOLDEN_ROCKS = 10;
	
	public GameObject m_swordPrefab;
	private GameObject m_sword;

	private const float THESEUS_SPAWNFOOD_DELAY = 3.5f;
	private const float THESEUS_CONSUMEFOOD_DELAY = .5f;
	private const float THESEUS_SPECIALMOVE_WINDUP_TIME = 1f;
	private const float THESEUS_SPECIALMOVE_WINDDOWN_TIME = 1.5f;
	private const float THESEUS_HEAL_SCALER = 0.2f;
	
	private const float FOOD_DEATH_TIMER = 10f;
	
	/// <summary>
	/// Sword countdown. It is reset to FOOD_DEATH_TIMER whenever the sword or the grunt is missing
	/// and after each kill.
	/// </summary>
	private float m_timer;
	
	private SpecialStage m_theseusStage = SpecialStage.SPECIAL_SPAWN;
	public SpecialStage TheseusStage { get { return m_theseusStage; } set { m_theseusStage = value; } }
	
	private Enemy m_theseusFood;
	public bool HasTheseusFood { get { return m_theseusFood != null; } }
	
	protected override void Start()
	{
		// FloorToInt truncates, so 333 becomes 666 exactly, and 333.5 would become 667.
		m_eMaxHealth = Mathf.FloorToInt(m_eMaxHealth * MEMNON_HEALTH_MULTIPLIER);
		base.Start();
		
		m_primaryColor = new Color(0,0,0);
		m_secondaryColor = new Color(1,1,1);
		
		m_ghatInitJumpHeight = m_movement.m_jumpHeight;
		m_ghatInitJumpBoostHeight = m_movement.m_jumpBoostModifier;
		
		// Saves the current spell so it can be restored after both extra spells are equipped. The
		// damage set before the restore applies to whatever m_equippedSpell holds at that moment.
		Spell oldSpell = m_equippedSpell;
		GameObject gilSpellObj = Instantiate(GilgameshRockSpellPrefab, transform.position, Quaternion.identity) as GameObject;
		m_gilgameshRockSpell = gilSpellObj.GetComponent<Spell>();
		m_gilgameshRockSpell.EquipSpell(this, false);
		
		GameObject ghatSpellObj = Instantiate(GhatBurstSpellPrefab, transform.position, Quaternion.identity) as GameObject;
		m_ghatBurstSpell = ghatSpellObj.GetComponent<Spell>();
		m_ghatBurstSpell.EquipSpell(this, false);
		
		/* Fire Spell */
		m_equippedSpell.m_spellDamage = GHAT_SPECIAL_SPELL_DAMAGE;
		
		m_equippedSpell = oldSpell;
		
		// Holds every fire spawner so Killed can destroy them.
		m_chulainnFires = new List<GameObject>();
		
		m_timer = FOOD_DEATH_TIMER;
	}
	
	protected override void Update()
	{
		base.Update();
		
		// If the grunt is gone by any means, the sword is removed with a poof.
		if(m_theseusFood == null && m_sword != null)
		{
			ParticleManager.SpawnEnemyPoofParticle(m_sword.transform.position);
			Destroy(m_sword);
		}
		
		// The sword stays above the grunt's x and sinks 0.011 units per frame. In the last 0.3 s
		// it drops another 0.35 per frame. If either object is missing, the else branch refills
		// the countdown.
		if(m_sword != null && m_theseusFood != null)
		{
			m_sword.transform.position = new Vector3(m_theseusFood.transform.position.x, m_sword.transform.position.y, m_sword.transform.position.z);
			m_sword.transform.Translate(0, -.011f, 0, Space.World);
			m_timer -= Time.deltaTime;
			if(m_timer <= .3f)
			{
				m_sword.transform.Translate(0f, -0.35f, 0f, Space.World);
			}
			// The huge negative adjustment kills the grunt outright. The heal is a fifth of max
			// health, so 1000 max heals 200.
			if(m_timer <= 0f)
			{
				ParticleManager.SpawnTheseusBurst(m_theseusFood.collider.bounds.center);
				ParticleManager.SpawnTheseusBurst(collider.bounds.center);
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpikeImpale);
				m_theseusFood.AdjustHealth(-100000000);
				m_theseusStage = SpecialStage.SPECIAL_SPAWN;
				Destroy(m_sword);
				AdjustHealth(Mathf.FloorToInt(MaxHealth * THESEUS_HEAL_SCALER));
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WholeHealthPickup, MANA_REGEN_RATE);
				m_timer = FOOD_DEATH_TIMER;
			}
		}
		else m_timer = FOOD_DEATH_TIMER;
	}
	
	public override void SpecialMove(System.Action a_callbackFunction)
	{
		// Random.Range on ints excludes the upper bound. At 900/1000 only moves 0 to 2 can be
		// chosen. At 800/1000 the check 0.8 > 0.8 fails, which allows Theseus (3).
		int maxNumAttacks = CurrentHealth/(float)MaxHealth > 0.8f ? 3 : 4;
		int _decision = Random.Range(0, maxNumAttacks);
		switch(_decision)
		{
		case 0:
			StartCoroutine("DoSpecialMoveGhat", a_callbackFunction);
			break;
		case 1:
			StartCoroutine("DoSpecialMoveGilgamesh", a_callbackFunction);
			break;
		case 2:
			StartCoroutine("DoSpecialMoveMidas", a_callbackFunction);
			break;
		case 3:
			// If a grunt already exists, the callback runs at once so the AI loop picks again.
			if(m_theseusFood == null) StartCoroutine("DoSpecialMoveTheseusSpawn", a_callbackFunction);
			else Callback(a_callbackFunction);
			break;
		}
	}
	
	//Jump forward, send bursts of spells in all directions
	IEnumerator DoSpecialMoveGhat(System.Action a_callbackFunction)
	{
		// Each wait for IsIdle lets the animation or dash finish before the next step.
		PlayCustomAnimation("attack_light2swing", .35f, true);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing, MANA_REGEN_RATE);
		while(!StateMachine.IsIdle) yield return null;
		
		PlayCustomAnimation("attack_light2recover", .65f, true);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerTheseusWindup, MANA_REGEN_RATE);
		while(!StateMachine.IsIdle) yield return null;
		
		// Swaps in the burst spell with an empty aspect array of the same slot count, so
		// SpawnSpell fires plain bursts. Both are restored at the end.
		Spell _prevSpell = m_equippedSpell;
		Aspect[] _prevSpellAspects = m_spellAspects;
		m_equippedSpell = m_ghatBurstSpell;
		m_spellAspects = new Aspect[m_spellAspectSlots];
		// Sets a short dash before the jumps. m_dashTime is set to BLINKATTACK_DASHTIME at the
		// end.
		m_dashTime = 0.252f;
		DashForward();
		while(!StateMachine.IsIdle) yield return null;
		// Uses the boost height during the two jumps (65 upward force, 0.5 s apart), then restores
		// the normal height 0.8 s after entering spell stance.
		m_movement.m_jumpHeight = m_ghatInitJumpBoostHeight;
		gameObject.layer = Layer.Enemies;
		StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
		m_movement.UpForce = 65f;
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerJump);
		yield return new WaitForSeconds(0.5f);
		StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
		m_movement.UpForce = 65f;
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerJump);
		yield return new WaitForSeconds(0.5f);
		StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
		StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_SpellStance);
		yield return new WaitForSeconds(0.8f);
		m_movement.m_jumpHeight = m_ghatInitJumpHeight;
		// Starting at zero fires the first burst on the first frame of descent. Bursts then repeat
		// every 0.7 s until the boss is grounded, 16 spells each, so about 2 s of air time gives
		// 48 spells.
		m_ghatSpellTimer = 0f;
		while(!m_movement.Controller.isGrounded)
		{
			m_ghatSpellTimer -= Time.deltaTime;
			if(m_ghatSpellTimer <= 0f)
			{
				Vector3[] _shotDirs = DravalixMath.GetRadialVectors(16);
				for(int i = _shotDirs.Length - 1; i >= 0; --i)
				{
					SpawnSpell(m_spellCastPoint.position, _shotDirs[i]);
				}
				m_ghatSpellTimer = GHAT_SPECIAL_SPELL_DELAY;
			}
			yield return null;
		}
		// After landing, the boss dashes again, turns to face back, and holds idle_weak for 3 s
		// before restoring its spell setup.
		StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
		m_dashTime = 0.308f;
		DashForward();
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerDash);
		while(!StateMachine.IsIdle) yield return null;
		TurnAround();
		gameObject.layer = Layer.Enemies;
		PlayCustomAnimation("idle_weak", 3f, false);
		while(!StateMachine.IsIdle) yield return null;
		m_equippedSpell = _prevSpell;
		m_spellAspects = _prevSpellAspects;
		m_dashTime = BLINKATTACK_DASHTIME;
		
		Callback(a_callbackFunction);
	}
	
	//Bring up earth around towards the user
	IEnumerator DoSpecialMoveGilgamesh(System.Action a_callbackFunction)
	{
		PlayCustomAnimation("attack_light2swing", .58f, true);
		while(!StateMachine.IsIdle) yield return null;
		
		PlayCustomAnimation("attack_light2recover", .42f, true);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerTheseusWindup);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing,.2f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyWeaponHit,.35f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BrutePound, .2f);
		while(!StateMachine.IsIdle) yield return null;
		
		PlayCustomAnimation("swingDown", 0f, true);
		while(!StateMachine.IsIdle) yield return null;
		if(m_isMad)
		{
			DealConfusionDamage(-m_equippedMelee.Damage * 3);
		}
		ParticleManager.SpawnGroundHitParticle(transform.position, Vector3.up);
		// Shake length grows with GilgameshRightWallSpawns.Length. For example, 5 points give 1.6
		// + 1.5 = 3.1.
		Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(1.6f + .3f * GilgameshRightWallSpawns.Length, 1.8f, false);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerGilgameshEarthquake);
		PlayCustomAnimation("swingDownRecover", 0.6f, true);
		while(!StateMachine.IsIdle) yield return null;
		
		yield return new WaitForSeconds(GIL_SPECIALMOVE_WINDUP_TIME);
		
		Spell _prevSpell = m_equippedSpell;
		Aspect[] _prevSpellAspects = m_spellAspects;
		m_equippedSpell = m_gilgameshRockSpell;
		m_spellAspects = new Aspect[m_spellAspectSlots];
		
		List<Vector3> _spawns;
		// Facing left picks the right wall's points. Each rock is fired with the Forward enum's
		// numeric value as its x direction.
		if(Forward == ForwardDirection.FORWARD_Left)
			_spawns = new List<Vector3>(GilgameshRightWallSpawns);
		else
			_spawns = new List<Vector3>(GilgameshLeftWallSpawns);
		
		// Shuffles a copy, which leaves the property's array order unchanged.
		_spawns.Shuffle();
		// Fires one rock per point, 0.3 s apart, so 5 points take about 1.5 s.
		for(int i = _spawns.Count - 1; i >= 0; --i)
		{
			SpawnSpell(_spawns[i], new Vector3((float)Forward, 0));
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BruteRockExplode);
			yield return new WaitForSeconds(GILGAMESH_ROCK_SHOT_DELAY);
		}
		PlayCustomAnimation("idle_weak", GILGAMESH_SPECIALMOVE_DELAY, false);
		while(!StateMachine.IsIdle) yield return null;
		m_equippedSpell = _prevSpell;
		m_spellAspects = _prevSpellAspects;
		
		Callback(a_callbackFunction);
	}
	
	//Drop rocks over the user
	IEnumerator DoSpecialMoveMidas(System.Action a_callbackFunction)
	{
		if(m_isMad)
		{
			DealConfusionDamage(-m_equippedMelee.Damage * 3);
		}
		PlayCustomAnimation("attack_light2swing", .58f, true);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerTheseusWindup);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing,.2f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyWeaponHit,.35f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BrutePound, .2f);
		while(!StateMachine.IsIdle) yield return null;
		
		PlayCustomAnimation("attack_light2recover", .42f, true);
		while(!StateMachine.IsIdle) yield return null;
		
		PlayCustomAnimation("swingDown", 0f, true);
		while(!StateMachine.IsIdle) yield return null;
		ParticleManager.SpawnGroundHitParticle(transform.position, Vector3.up);
		Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(3.6f, 1.8f, false);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerGilgameshEarthquake);
		PlayCustomAnimation("swingDownRecover", 0.6f, true);
		while(!StateMachine.IsIdle) yield return null;
		
		yield return new WaitForSeconds(GIL_SPECIALMOVE_WINDUP_TIME);
		
		// Works on a shuffled copy, so each fall picks ten different points at random from the
		// set.
		List<Vector3> _spawns = new List<Vector3>(MidasRainSpawns);
		_spawns.Shuffle();
		for(int i = 0; i < MIDAS_SPECIALMOVE_NUM_GOLDEN_ROCKS; ++i)
		{
			GameObject _rockObj = Instantiate(MidasFallingObjectPrefab, _spawns[i], Quaternion.identity) as GameObject;
			BossMidasRock _rock = _rockObj.GetComponentInChildren<BossMidasRock>();
			// Tags the rock with the boss as its damage source.
			_rock.DamageSource = this;
			yield return new WaitForSeconds(MIDAS_SPECIALMOVE_FALLING_ROCK_DELAY);
		}
		PlayCustomAnimation("idle_weak", MIDAS_POSTSPECIALMOVE_DELAY, false);
		while(!StateMachine.IsIdle) yield return null;
		
		Callback(a_callbackFunction);
	}
	
	//Spawn a guard and mark it for death
	IEnumerator DoSpecialMoveTheseusSpawn(System.Action a_callbackFunction)
	{
		PlayCustomAnimation("attack_light2swing", .58f, true);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerParrySetup);
		while(!StateMachine.IsIdle) yield return null;
		
		PlayCustomAnimation("attack_light2recover", .42f, true);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerTheseusWindup);
		while(!StateMachine.IsIdle) yield return null;
		
		PlayCustomAnimation("useItem", 1.05f, true);
		while(!StateMachine.IsIdle) yield return null;
		
		PlayCustomAnimation("useItemRecover", .45f, true);
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerTheseusBreathExhale);
		
		while(!StateMachine.IsIdle) yield return null;
		
		// The x position is random between the two fire positions, 1 unit above the boss's height,
		// at z = 0.
		m_theseusFood = EnemyTypeExtensions.Spawn(EnemyType.ENEMY_ShieldGrunt, new Vector3(Random.Range(m_leftFirePosition,m_rightFirePosition), transform.position.y + 1f, 0f));
		m_theseusFood.MoveToOptimalPosition(m_theseusFood.transform.position, Direction.DIRECTION_None);
		ParticleManager.SpawnEnemyPoofParticle(m_theseusFood.collider.bounds.center);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);
		m_theseusFood.DifficultyLevel = 5;
		// Creates the sword, which starts Update's countdown for as long as both the grunt and the
		// sword exist.
		MarkForDeath(m_theseusFood, FOOD_DEATH_TIMER);
		// Registers the grunt with the current module's room enemy count.
		m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(m_theseusFood.gameObject);
		
		PlayCustomAnimation("idle_weak", THESEUS_SPAWNFOOD_DELAY, false);
		while(!StateMachine.IsIdle) yield return null;

		// Set only after the idle hold, just before the AI is called back.
		m_theseusStage = SpecialStage.SPECIAL_CONSUME;
		Callback(a_callbackFunction);
	}
	
	IEnumerator DoSpecialMoveTheseusConsume(System.Action a_callbackFunction)
	{
		// Does the same kill and heal as Update's countdown, but at once, then waits
		// THESEUS_CONSUMEFOOD_DELAY before the callback.
		m_theseusFood.AdjustHealth(-100000000);
		AdjustHealth(Mathf.FloorToInt(MaxHealth * THESEUS_HEAL_SCALER));

		yield return new WaitForSeconds(THESEUS_CONSUMEFOOD_DELAY);
		m_theseusStage = SpecialStage.SPECIAL_SPAWN;
		Callback(a_callbackFunction);
	}
	
	public override bool GetSlowedSpellStanceDescent(){return true;}

	/// <summary>
	/// The base handles the damage. The check after it adds at most one fire per hit, at 80%, 60%,
	/// 40% and 20% health, using spawn points 2, 1, 0 and 3 in that order. A single hit from full
	/// health to 30% places only the first fire, and later hits place one each.
	/// </summary>
	public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
	{
		base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);

		switch(m_chulainnNumFiresSpawned)
		{
		case 0:
			if(CurrentHealth / (float)MaxHealth <= 0.8f)
			{
				m_chulainnFires.Add(SetupFire(m_chulainnFireSpawns[2]));
				m_chulainnNumFiresSpawned++;
			}
			break;
		case 1:
			if(CurrentHealth / (float)MaxHealth <= 0.6f)
			{
				m_chulainnFires.Add(SetupFire(m_chulainnFireSpawns[1]));
				m_chulainnNumFiresSpawned++;
			}
			break;
		case 2:
			if(CurrentHealth / (float)MaxHealth <= 0.4f)
			{
				m_chulainnFires.Add(SetupFire(m_chulainnFireSpawns[0]));
				m_chulainnNumFiresSpawned++;
			}
			break;
		case 3:
			if(CurrentHealth / (float)MaxHealth <= 0.2f)
			{
				m_chulainnFires.Add(SetupFire(m_chulainnFireSpawns[3]));
				m_chulainnNumFiresSpawned++;
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Builds a fire spawner that deals 50 fire damage credited to the boss.
	/// </summary>
	private GameObject SetupFire(Vector3 a_position)
	{
		GameObject _fireObject = Instantiate(ChulainnFirePrefab, a_position, Quaternion.identity) as GameObject;
		BossChulainnFireballSpawner _fires = _fireObject.GetComponent<BossChulainnFireballSpawner>();
		_fires.Damage = CHULAINN_FIREBALL_DAMAGE;
		_fires.DamageSource = this;
		_fires.Type = DamageType.DAMAGE_Fire;
		return _fireObject;
	}

	/// <summary>
	/// Cleanup runs only when the base reports the kill. It removes the sword, the grunt and every
	/// fire, then records the defeat with StoryManager.
	/// </summary>
	public override bool Killed (Vector3 a_momentum)
	{
		if(base.Killed(a_momentum))
		{
			if(m_sword != null)
			{
				ParticleManager.SpawnEnemyPoofParticle(m_sword.transform.position);
				Destroy(m_sword);
			}
			if(m_theseusFood != null)
			{
				ParticleManager.SpawnEnemyPoofParticle(m_theseusFood.transform.position);
				Destroy(m_theseusFood.gameObject);
			}
			for (int i = m_chulainnFires.Count - 1; i >= 0; --i)
			{
				Destroy(m_chulainnFires[i]);
			}
			StoryManager.SetDefeatedHanumanPlayer();
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Places the sword above the top of the grunt's collider at a height equal to a_deathTimer, so
	/// 10 units for FOOD_DEATH_TIMER, with a fixed rotation.
	/// </summary>
	private void MarkForDeath (Enemy a_parent, float a_deathTimer)  
	{
		m_sword = Instantiate(m_swordPrefab, a_parent.transform.collider.bounds.max + (Vector3.up*a_deathTimer), Quaternion.identity) as GameObject;
		m_sword.transform.localRotation = new Quaternion(0.12608f, -0.03378f, 0.95767f, -0.2566f); 
		
	}
}
