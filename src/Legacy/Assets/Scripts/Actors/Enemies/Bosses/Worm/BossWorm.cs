/*
 * Runs the worm boss's attacks and phases. Each public action starts a coroutine by name that
 * plays custom animations, waits for the state machine to go idle, applies hits or spawns
 * projectiles and minions, then calls the caller's finish callback. Start sets health and doubles
 * or triples it in hard mode. TakeDamage raises invulnerability below per-phase health thresholds,
 * and only DoSpawnMinions clears it and advances the phase once every spawned minion is gone.
 * SetHidden toggles collision and visuals for burrowing, and Ragdoll picks a death coroutine
 * depending on whether a burrow is in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossWorm : Enemy
{
	// Constants ==============================================================
	private const int EMERGE_DAMAGE = 300;
	private const int SWING_DAMAGE = 100;
	private const int LIVINGSPIT_DAMAGE = 100;
	private const int SPREADSHOT_DAMAGE = 50;
	
	/// <summary>
	/// Pauses in seconds before each action's finish callback; BURROW_DELAY is also passed to a
	/// sound call in DoLivingSpit and used as the debug ray lifetime.
	/// </summary>
	private const float BURROW_DELAY = 0.3f;
	private const float EMERGE_DELAY = 0.0f;
	private const float LIVINGSPIT_DELAY = 1.5f;
	private const float SPREATSHOT_DELAY = 0.5f;
	private const float SPAWNMINION_DELAY = 0.0f;
	
	public const float HIDE_HP_THRESHOLD_ONE = 0.6666667f;
	public const float HIDE_HP_THRESHOLD_TWO = 0.33333334f;
	/// <summary>
	/// Fractions of max health checked in TakeDamage: phase 0 shields below 0.5 and phase 1 below
	/// one sixth. For example, 499/1000 = 0.499 raises the first shield.
	/// </summary>
	public const float INVULN_HP_THRESHOLD_ONE = 0.5f;
	public const float INVULN_HP_THRESHOLD_TWO = 0.16666667f;
	
	// Public variables =======================================================
	private int m_numMinions = 3;
	/// <summary>
	/// Base health from the inspector; Start scales it through ScaleHealth, or in hard mode
	/// multiplies it by 2, or by 3 from level 9 on.
	/// </summary>
	public int m_eMaxHealth = 0;
	private int m_minionDifficulty = 1;
	
	// Private variables ======================================================
	// Thresholds
	private int m_currentThreshold = 0;
	
	// Worm movement
	private bool m_invulnerable = false;
	
	public GameObject m_spitProjectile = null;
	public Transform m_spitCastPoint = null;
	
	/// <summary>
	/// SetHidden toggles the Renderer children of these objects; DoSpawnMinions destroys up to ten
	/// of them, after which Unity reports those entries as null.
	/// </summary>
	public GameObject[] m_appendages = null;
	
	private Vector3 m_leftEmergePoint = Vector3.zero;
	private Vector3 m_rightEmergePoint = Vector3.zero;
	
	/// <summary>
	/// Vertical offsets for the burrow and emerge particles spawned by SetHidden.
	/// </summary>
	private float m_burrowParticleOffset = 9.0f;
	private float m_emergeParticleOffset = 0.0f;
	
	private SkinnedMeshRenderer m_renderer = null;
	private CharacterController m_controller = null;
	private EnemyLaunchCollider m_ChildCollider = null;
	
	/// <summary>
	/// Hard mode overrides: living spit dance settings, minion count and difficulty, and the health
	/// multiplier.
	/// </summary>
	private float HARDMODE_SPIT_JUMP_HEIGHT = 40.0f;
	private float HARDMODE_SPIT_JUMP_TIMER = 3.0f;
	private int HARDMODE_APPENDAGE_COUNT = 4;
	private int HARDMODE_APPENDAGE_DIFFICULTY = 8;
	private float HARDMODE_HEALTH_MODIFIER = 2.0f;
	private bool m_hardMode = false;
	
	/// <summary>
	/// True while the one-second cooldown on effect-damage hurt sounds runs; WaitForSFX clears it.
	/// </summary>
	private bool m_damagedByEffect = false;
	
	/// <summary>
	/// Filled by CinematicDoneMessage; DoShowOff waits until it is non-null before continuing.
	/// </summary>
	private System.Action m_showOffCallback = null;
	/// <summary>
	/// True during the hide animation in DoBurrow; Ragdoll reads it to choose between the two death
	/// coroutines.
	/// </summary>
	private bool m_burrowing = false;
	
	/// <summary>
	/// Set by Ragdoll so TakeDamage ignores every later hit.
	/// </summary>
	private bool m_isDying = false;
	
	private AI_BossWorm m_ai;
	
	// Monobehaviour ==========================================================
	protected override void Awake()
	{
		base.Awake();
		// Needs a child named Renderer with a skinned mesh, a CharacterController and an
		// EnemyLaunchCollider below this object; SetHidden toggles all three.
		m_renderer = transform.FindChild("Renderer").GetComponent<SkinnedMeshRenderer>();
		m_controller = GetComponent<CharacterController>();
		m_ChildCollider = GetComponentInChildren<EnemyLaunchCollider>();
		
		m_currentThreshold = 0;
	}
	
	protected override void Start()
	{
		base.Start();
		
		// Every level after the first uses hard mode.
		if(m_gameManager.LevelNum > 1)
		{
			m_hardMode = true;
		}
		
		m_isBoss = true;
		
		// Normal-mode health; the hard-mode branch below overwrites it without going through
		// ScaleHealth.
		m_maxHealth = ScaleHealth(m_eMaxHealth);
		m_currentHealth = m_maxHealth;
	
		EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);
		EquipSpell(Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject, true);
		
		// The equipped spell is cast to Spell_LivingSpit, so the start spell must be one; its
		// spawned slimeball gets a jump height of 40 and a 3 second timer.
		if(m_hardMode)
		{
			((m_equippedSpell as Spell_LivingSpit).SpawnObject.GetComponent<DancingSlimeball>()).m_danceDistance = HARDMODE_SPIT_JUMP_HEIGHT;
			((m_equippedSpell as Spell_LivingSpit).SpawnObject.GetComponent<DancingSlimeball>()).m_danceTimer = HARDMODE_SPIT_JUMP_TIMER;
			m_numMinions = HARDMODE_APPENDAGE_COUNT;
			m_minionDifficulty = HARDMODE_APPENDAGE_DIFFICULTY;
			
			// From level 9 one more multiplier is added: a base of 1000 gives 2000 in hard mode,
			// or 3000 at level 9 and above.
			float atlas = 0.0f;
			if(m_gameManager.LevelNum >= 9)
			{
				atlas = 1.0f;
			}
			
			m_maxHealth = (int)((float)m_eMaxHealth * (HARDMODE_HEALTH_MODIFIER + atlas));
			m_currentHealth = m_maxHealth;
		}
		
		// The boss ignores flinching, external pushes and combo knockback.
		m_resistsFlinching = true;
		m_resistsExternalMovementForces = true;
		m_resistsComboKnockback = true;
		
		m_showOffCallback = null;
		//find ai script on worm
		if(this.transform.GetComponent<AI_BossWorm>() != null)
		{
			m_ai = this.transform.GetComponent<AI_BossWorm>();
		}
	}
	
	protected override void Update()
	{
		base.Update();
		
		// Each frame, shows the boss bar shield and a white outline while invulnerable, and
		// restores the base outline color otherwise.
		if(m_invulnerable)
		{
			if(m_gameManager.GUI.BossBar != null)
			{
				m_gameManager.GUI.BossBar.ShieldActive = true;
			}

			m_material.SetColor("_OutlineColor", Color.white);
		}
		else
		{
			if(m_gameManager.GUI.BossBar != null)
			{
				m_gameManager.GUI.BossBar.ShieldActive = false;
			}
			
			m_material.SetColor("_OutlineColor", m_baseOutlineColor);
		}
	}
	
	// Attack/movement methods ================================================
	public void ShowOff(System.Action a_finishCallback)
	{
		// The coroutine is started by name, with the callback as its single argument; the callback
		// fires once the coroutine ends.
		StartCoroutine("DoShowOff", a_finishCallback);
	}
	
	public void Burrow(System.Action a_finishCallback)
	{
		StartCoroutine("DoBurrow", a_finishCallback);
	}
	
	public void Emerge(Vector3 a_position, System.Action a_finishCallback)
	{
		transform.position = a_position;
		
		// Uses exact vector equality: only a position equal to the left emerge point faces right,
		// and any other position, including the right point, faces left.
		if(transform.position == m_leftEmergePoint)
		{
			Forward = ForwardDirection.FORWARD_Right;
		}
		else
		{
			Forward = ForwardDirection.FORWARD_Left;
		}
		
		StartCoroutine("DoEmerge", a_finishCallback);
	}
	
	public void LivingSpit(System.Action a_finishCallback)
	{
		StartCoroutine("DoLivingSpit", a_finishCallback);
	}
	
	public void SpreadShot(System.Action a_finishCallback)
	{
		StartCoroutine("DoSpreadShot", a_finishCallback);
	}
	
	public void SpawnMinions(System.Action a_finishCallback)
	{
		StartCoroutine("DoSpawnMinions", a_finishCallback);
	}
	
	// Coroutines =============================================================
	private IEnumerator DoShowOff(System.Action a_finishCallback)
	{
		// Plays a pre-flourish and then a flourish, blocks until CinematicDoneMessage supplies a
		// callback, calls it, and one frame later calls the finish callback.
		ParticleManager.SpawnDragonFloorParticle(transform.position);
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormSubmerge);
		PlayCustomAnimation("preFlourish", LIVINGSPIT_DELAY, true);

		// Holds the coroutine until the state machine reports idle after the custom animation just
		// started; the same wait follows each animation below.
		while(!StateMachine.IsIdle)
		{
			yield return null;
		}

		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormShowoff, 0.4f);
		PlayCustomAnimation("flourish", 0.0f, false);

		while(!StateMachine.IsIdle)
		{
			yield return null;
		}
		
		while(m_showOffCallback == null)
		{
			yield return null;
		}
		
		m_showOffCallback();
		
		yield return null;
		
		if(a_finishCallback != null)
		{
			a_finishCallback();
		}
	}
	
	private IEnumerator DoBurrow(System.Action a_finishCallback)
	{
		// Marks the burrow so that a death during the hide animation takes the WaitForDeath path.
		m_burrowing = true;
		
		PlayCustomAnimation("hide", 0.0f, false);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormSubmerge);

		while(!StateMachine.IsIdle)
		{
			yield return null;
		}

		// Collision and visuals switch off only after the hide animation has finished.
		SetHidden(true);
		
		m_burrowing = false;
		
		yield return new WaitForSeconds(BURROW_DELAY);
		
		if(a_finishCallback != null)
		{
			a_finishCallback();
		}
	}
	
	private IEnumerator DoEmerge(System.Action a_finishCallback)
	{
		ParticleManager.SpawnDragonFloorParticle(transform.position);
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormEmerge);
		
		// Waits the inherited PARRY_RECOVER_TIME before the worm becomes visible and solid again.
		yield return new WaitForSeconds(PARRY_RECOVER_TIME);
		
		SetHidden(false);
		PlayCustomAnimation("unhide", 0.0f, false);
		
		// Sweeps a sphere of the controller radius upward by the controller height, starting two
		// radii below the position, so enemies standing over the emerge spot take 300 impact
		// damage.
		RaycastHit[] _hitInfos = Physics.SphereCastAll(transform.position + (Vector3.down * m_controller.radius * 2), m_controller.radius, Vector3.up, m_controller.height);
		
		for(int i = (_hitInfos.Length - 1); i >= 0; i--)
		{
			Character _char = _hitInfos[i].transform.GetComponent<Character>();
		
			if(_char && FactionManager.IsEnemy(this, _char))
			{
				_char.TakeDamage(this, DamageType.DAMAGE_Impact, EMERGE_DAMAGE, 0, Vector3.zero, 0.0f);
			}
		}
		
		while(!StateMachine.IsIdle)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(EMERGE_DELAY);
		
		if(a_finishCallback != null)
		{
			a_finishCallback();
		}
	}
	
	private IEnumerator DoLivingSpit(System.Action a_finishCallback)
	{
		PlayCustomAnimation("windUp", 0.0f, false);
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormHaulkingLivingSpit, BURROW_DELAY);

		while(!StateMachine.IsIdle)
		{
			yield return null;
		}
		
		PlayCustomAnimation("swing", 0.0f, false);
		
		// While m_isMad, each swing calls DealConfusionDamage with minus three times the melee
		// weapon's damage.
		if(m_isMad)
		{
			DealConfusionDamage(m_equippedMelee.Damage * -3);
		}

		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormSwing);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormSpittigLivingSpit);
		
		// The projectile leaves at 65% of the swing clip, e.g. 1.3 s into a 2 s clip.
		yield return new WaitForSeconds(animation["swing"].length * 0.65f);

		// The int value of Forward scales the +x axis, so its sign picks the side the spit faces
		// and travels toward.
		GameObject _projectile = Instantiate(m_equippedSpell.Projectile, SpitPosition,
		                                     Quaternion.LookRotation(Vector3.right * (int)Forward) * m_equippedSpell.Projectile.transform.rotation) as GameObject;
		_projectile.GetComponent<SpellMovement>().InitializeProjectile(this, m_equippedSpell.Type,
		                                                               Vector3.right * (int)Forward, m_equippedSpell.Projectile,
		                                                               null, null);
		
		if(m_hardMode)
		{
			// Hard mode adds a second spit aimed diagonally upward at (0.5, 0.5), mirrored on x by
			// Forward.
			GameObject _projectile3 = Instantiate(m_equippedSpell.Projectile, SpitPosition,
			     Quaternion.LookRotation(Vector3.right * (int)Forward) * m_equippedSpell.Projectile.transform.rotation) as GameObject;
			
			_projectile3.GetComponent<SpellMovement>().InitializeProjectile(this, m_equippedSpell.Type,
			new Vector3(0.5f * (int)Forward, 0.5f, 0), m_equippedSpell.Projectile, null, null);
		}
		
		// This is the melee part of the swing: a sphere at 90% of the controller radius starts at
		// the body's center x at spit height and is swept toward the spit point across their
		// horizontal distance.
		Vector3 _startCast = new Vector3(m_controller.bounds.center.x, SpitPosition.y, 0);
		float _castLength = Mathf.Abs(m_controller.bounds.center.x - SpitPosition.x);
		
		RaycastHit[] _hitInfos = Physics.SphereCastAll(_startCast, m_controller.radius * 0.9f, new Vector3((int)Forward, 0), _castLength);
		
		for(int i = (_hitInfos.Length - 1); i >= 0; i--)
		{
			Character _char = _hitInfos[i].transform.GetComponent<Character>();
			
			if(_char && FactionManager.IsEnemy(this, _char))
			{
				// Enemies hit take 100 impact damage with a 500 push along the facing direction.
				_char.TakeDamage(this, DamageType.DAMAGE_Impact, SWING_DAMAGE,
				                 0, new Vector3((int)Forward * 500.0f, 0), 0.0f);
			}
		}
		
		// SphereCastAll does not report colliders the sphere already overlaps at its start, so
		// this overlap test at the start point catches characters pressed against the worm.
		Collider[] _colliders = Physics.OverlapSphere(_startCast, m_controller.radius * 0.9f);
		
		for(int i = (_colliders.Length - 1); i >= 0; i--)
		{
			Character _char = _colliders[i].transform.GetComponent<Character>();
			
			if(_char && FactionManager.IsEnemy(this, _char))
			{
				_char.TakeDamage(this, DamageType.DAMAGE_Impact, SWING_DAMAGE,
				                 0, new Vector3((int)Forward * 500.0f, 0), 0.0f);
			}
		}
		
		while(!StateMachine.IsIdle)
		{
			yield return null;
		}
		
		PlayCustomAnimation("followUp", 0.0f, false);
		
		while(!StateMachine.IsIdle)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(LIVINGSPIT_DELAY);
		
		if(a_finishCallback != null)
		{
			a_finishCallback();
		}
	}
	
	private IEnumerator DoSpreadShot(System.Action a_finishCallback)
	{
		PlayCustomAnimation("spitWindUp", 0.0f, false);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormMassSpitHaulking);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormSwing, 0.6f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormMassSpitSpitting, 0.7f);
		
		while(!StateMachine.IsIdle)
		{
			yield return null;
		}
		
		PlayCustomAnimation("spitSwing", 0.0f, false);
		
		if(m_isMad)
		{
			DealConfusionDamage(m_equippedMelee.Damage * -3);
		}
			
		// Seven directions fanned between down-right and steeply up-right; each is mirrored on x
		// by Forward and flattened to z = 0 before launch.
		Vector3[] _angles = DravalixMath.GetLegacyConeVectors((Vector3.right + Vector3.down).normalized,
		                                                      (Vector3.up * 2 + Vector3.right).normalized, 7);
		
		for(int i = (_angles.Length - 1); i >= 0; i--)
		{
			GameObject _spitProjectile = Instantiate(m_spitProjectile, SpitPosition, Quaternion.identity) as GameObject;
			
			_spitProjectile.GetComponent<WormSpit>().Caster = this;
			// The second launch argument grows by 5.5 per index, from 0 at index 0 to 33 at index
			// 6.
			_spitProjectile.GetComponent<WormSpit>().LaunchSpit(Vector3.Scale(_angles[i], new Vector3((int)Forward, 1, 0)),
			                                                    5.5f * i, true, 1);
			
			// Draws each direction in the scene view for BURROW_DELAY seconds; it has no effect on
			// gameplay.
			Debug.DrawRay(collider.bounds.center, _angles[i] * 50, Color.red, BURROW_DELAY);
		}
		
		while(!StateMachine.IsIdle)
		{
			yield return null;
		}
		
		PlayCustomAnimation("spitFollowUp", 0.0f, false);
		
		while(!StateMachine.IsIdle)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(SPREATSHOT_DELAY);
		
		if(a_finishCallback != null)
		{
			a_finishCallback();
		}
	}
	
	private IEnumerator DoSpawnMinions(System.Action a_finishCallback)
	{		
		// Adds one slot for a sister fly from level 9, so the array holds 3, 4 or 5 minions, and
		// the fly takes the last slot.
		int ASTRAL_ADDS = 0;
		
		if(m_gameManager.LevelNum >= 9)
		{
			ASTRAL_ADDS = 1;
		}
		
		Enemy[] m_minions = new Enemy[m_numMinions + ASTRAL_ADDS];
		
		// Players are found by tag and shuffled again before each target choice, so each minion
		// picks a random player.
		List<GameObject> m_players = new List<GameObject>((GameObject.FindGameObjectsWithTag("Player")));

		for(int i = 0; i < m_numMinions; i++)
		{
			// Each appendage spawns at a random x between the emerge points, 15 units above the
			// left point, starts burrowed and gets a spit range of 100.
			SpitWorm _spitWorm = EnemyType.ENEMY_WormBossAppendage.Spawn(new Vector3(UnityEngine.Random.Range(m_leftEmergePoint.x, m_rightEmergePoint.x), m_leftEmergePoint.y + 15, 0)) as SpitWorm;
			_spitWorm.MoveToOptimalPosition(_spitWorm.transform.position, Direction.DIRECTION_None);
			_spitWorm.DifficultyLevel = m_minionDifficulty;
			_spitWorm.StartBurrowed = true;
			_spitWorm.GetComponent<AI_SpitWorm>().SpitRange = 100.0f;
			
			m_players.Shuffle();
			
			// Targets the first shuffled player if it has a Character, otherwise the second if
			// that one does; if neither has one, no target is set.
			if(m_players.Count > 0)
			{
				Character _player = m_players[0].GetComponent<Character>();
				
				if(_player != null)
				{
					_spitWorm.GetComponent<EnemyAI>().SetAttackTarget(_player);
				}
				else if(m_players.Count > 1)
				{
					if(m_players[1].GetComponent<Character>() != null)
					{
						_spitWorm.GetComponent<EnemyAI>().SetAttackTarget(m_players[1].GetComponent<Character>());
					}
				}
			}
			
			m_minions[i] = _spitWorm;
			// Registers each spawn with the current room's enemy count.
			m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(_spitWorm.gameObject);
		}
		
		if(m_gameManager.LevelNum >= 9)
		{
			SisterFly _sisterFly;
			
			if(DravalixMath.FiftyFifty())
			{
				// The sister spawns midway between the emerge points, 20 units above the right
				// point, as either type with equal chance, at difficulty 8.
				_sisterFly = EnemyType.ENEMY_BossSister.Spawn(new Vector3((m_rightEmergePoint.x - m_leftEmergePoint.x) / 2 + m_leftEmergePoint.x,
			                              m_rightEmergePoint.y + 20, 0)) as SisterFly;
			}
			else
			{
				_sisterFly = EnemyType.ENEMY_BossPoisonSister.Spawn(new Vector3((m_rightEmergePoint.x - m_leftEmergePoint.x) / 2 + m_leftEmergePoint.x,
			                              m_rightEmergePoint.y + 20, 0)) as SisterFly;
			}
			
			ParticleManager.SpawnEnemyPoofParticle(_sisterFly.transform.position);
			_sisterFly.DifficultyLevel = (8);
			
			m_players.Shuffle();
			
			if(m_players.Count > 0)
			{
				Character _player = m_players[0].GetComponent<Character>();
				
				if(_player != null)
				{
					_sisterFly.GetComponent<EnemyAI>().SetAttackTarget(_player);
				}
			}
			
			m_minions[m_minions.Length - 1] = _sisterFly;
			m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(_sisterFly.gameObject);
		}
		
		int _destroyedCount = 0;
		
		// Destroys the appendage objects, at most ten of them, once the minions are out.
		for(int i = 0; i < m_appendages.Length; i++)
		{
			if(m_appendages[i] != null && _destroyedCount < 10)
			{
				Destroy(m_appendages[i]);
				_destroyedCount ++;
			}
		}
		
		bool _allDead = false;
		
		// Polls every PARRY_TIME seconds. The scan breaks at the first surviving minion and
		// reaches the last index only when every slot is null, which Unity also reports for
		// destroyed objects; with [null, alive, null] it breaks at index 1 and keeps waiting.
		while(!_allDead)
		{
			for(int i = 0; i < m_minions.Length; i++)
			{
				if(m_minions[i] != null)
				{
					//no we are not all dead yet
					break;
				}
				
				if(i == m_numMinions + ASTRAL_ADDS -1)
				{
					//all minions are dead now
					_allDead = true;
				}
			}
		
			yield return new WaitForSeconds(PARRY_TIME);
		}
		
		yield return new WaitForSeconds(SPAWNMINION_DELAY);
		
		// Advances the phase and drops the shield; from phase 2 on, TakeDamage's switch has no
		// case, so the shield is not raised again.
		m_currentThreshold ++;
		
		m_invulnerable = false;
		
		if(a_finishCallback != null)
		{
			a_finishCallback();
		}
	}
	
	// Interface / Copypasta ==================================================
	public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount,
	                                int a_staggerAmount, Vector3 a_momentum, float a_hitTime,
	                                bool a_causeFlinch = true, bool a_causeAirFlinch = true)
	{
		
		// Once Ragdoll has run, every hit is ignored.
		if(m_isDying)
		{
			return;	
		}
		
		// Living spit damage never hurts the worm; any other damage applies only while the worm is
		// not invulnerable.
		if(a_type != DamageType.DAMAGE_LivingSpit)
		{
			if(!m_invulnerable)
			{
				base.TakeDamage(a_damageSource, a_type, a_damageAmount,
			                	a_staggerAmount, a_momentum, a_hitTime,
				                  a_causeFlinch, a_causeAirFlinch);
			
				// The shield check runs after base damage, so the hit that crosses a threshold
				// still lands in full: 520/1000 minus 40 gives 0.48 and raises the first shield.
				switch(m_currentThreshold)
				{
				case 0:
					if(((float)CurrentHealth / (float)MaxHealth) < INVULN_HP_THRESHOLD_ONE)
					{
						m_invulnerable = true;
					}
					break;
	
				case 1:
					if(((float)CurrentHealth / (float)MaxHealth) < INVULN_HP_THRESHOLD_TWO)
					{
						m_invulnerable = true;
					}
					break;
				}
				
				if(m_currentHealth > 0)
				{
					// Effect damage (aspect, breath or persistent types) plays hurt and smack
					// sounds at most once per second through the Invoke reset; spells have a 40%
					// chance and melee-like hits a 70% chance of a hurt sound.
					if(!m_damagedByEffect && (a_type == DamageType.DAMAGE_GenericAspect ||
					   a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant()))
					{
						m_damagedByEffect = true;
						Invoke("WaitForSFX", 1.0f);
						
						PlayHurtSFX();
						SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
					}
					else if(a_type == DamageType.DAMAGE_Spell)
					{
						if(Random.Range(0.0f,1.0f) > (0.6))
						{
							PlayHurtSFX();
						}
					}
					else if (a_type == DamageType.DAMAGE_Melee || a_type == DamageType.DAMAGE_GenericLaunch ||
					         a_type == DamageType.DAMAGE_FrozenLaunch || a_type == DamageType.DAMAGE_Pot ||
					         a_type == DamageType.DAMAGE_BalorShockwave)
					{
						if(Random.Range(0.0f,1.0f) > (0.3))
						{
							PlayHurtSFX();
						}
					}
				}
				else if (m_currentHealth <= 0 && (a_type == DamageType.DAMAGE_GenericAspect ||
				                                  a_type  == DamageType.DAMAGE_GenericBreath ||
				                                  a_type.IsPersistant()))
				{
					SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
				}
			}
		}
		else
		{
			// A living spit hit is reassigned to the worm as its source with 100 damage, and the
			// DamageZone's parent object is destroyed.
			DamageZone _dz = a_damageSource as DamageZone;
			
			if(_dz)
			{
				_dz.Source = this;
				_dz.Damage = LIVINGSPIT_DAMAGE;
			}
			
			//pop the visual of the side of the worm too
			Destroy(_dz.transform.parent.gameObject);
		}
	}
	
	private void WaitForSFX()
	{
		m_damagedByEffect = false;
	}
	
	private void PlayHurtSFX()
	{
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormHurt);
	}
	
	public void SetHidden(bool a_isHidden)
	{
		// Switches the controller, body renderer, launch collider and its component, and the
		// Renderer child of each remaining appendage, then spawns a burrow particle 9 units up or
		// an emerge particle at the position.
		m_controller.enabled = !a_isHidden;
		m_renderer.enabled = !a_isHidden;
		m_ChildCollider.collider.enabled = !a_isHidden;
		m_ChildCollider.enabled = !a_isHidden;
		
		for(int i = 0; i < m_appendages.Length; i++)
		{
			if(m_appendages[i] != null)
			{
				m_appendages[i].transform.FindChild("Renderer").gameObject.SetActive(!a_isHidden);
			}
		}
		
		if(a_isHidden)
		{
			ParticleManager.SpawnWormBurrowParticle(transform.position + new Vector3(0, m_burrowParticleOffset, 0));
		}
		else
		{
			ParticleManager.SpawnWormEmergeParticle(transform.position + new Vector3(0, m_emergeParticleOffset, 0));
		}
	}
	
	public override void CinematicDoneMessage(System.Action a_callbackFunction)
	{
		base.CinematicDoneMessage(a_callbackFunction);
		
		// Stores the callback that DoShowOff waits on.
		m_showOffCallback = a_callbackFunction;
	}
	
	public override bool Killed(Vector3 a_momentum)
	{
		// Rewards run only when the base class reports the kill: hard mode records the alternate
		// boss and normal mode the regular one, and both unlock the same spirit and spell.
		if(base.Killed(a_momentum))
		{
			if(m_hardMode)
			{
				PersistentManager.SetBossDefeated(BossType.BOSS_MawAlt);
			}
			else
			{
				PersistentManager.SetBossDefeated(BossType.BOSS_Maw);
			}
			
			UnlockManager.UnlockSpirit(UnlockType.UNLOCK_TheMaw);
			UnlockManager.UnlockSpell(UnlockType.UNLOCK_LivingSpit);
			
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormDeath);
			
			return true;
		}
		
		return false;
	}
	
	protected override void Ragdoll(Vector3 a_momentum)
	{
		// Marks the worm as dying first so that TakeDamage stops processing hits.
		m_isDying = true;
		ParticleManager.SpawnGiantWormDeathParticle(transform.position);
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniExplosion);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormLivingSpitImpact);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormDeathSpray);

		// During a burrow the hide animation is already playing, so WaitForDeath only waits, while
		// DeathAnim crossfades into hide first; both remove the AI and destroy the object after
		// the hide clip's length.
		if(m_burrowing)
		{
			StartCoroutine("WaitForDeath", Vector3.zero);
		}
		else
		{
			StartCoroutine("DeathAnim", Vector3.zero);
		}
	}

	IEnumerator DeathAnim(Vector3 a_momentum)
	{
		Destroy(m_ai);
		animation.CrossFade("hide");

		yield return new WaitForSeconds(animation["hide"].length);
		Destroy(transform.gameObject);
	}

	IEnumerator WaitForDeath(Vector3 a_momentum)
	{
		Destroy(m_ai);
		yield return new WaitForSeconds(animation["hide"].length);
		Destroy(transform.gameObject);
	}
	
	// Accessors ==============================================================
	public Vector3 SpitPosition
	{
		get
		{
			// Flattens the spit cast point to z = 0.
			return Vector3.Scale(m_spitCastPoint.position, new Vector3(1, 1, 0));
		}
	}
	
	/// <summary>
	/// Assigned through these setters; the points bound minion spawn positions and decide the
	/// facing in Emerge.
	/// </summary>
	public Vector3 LeftEmerge
	{
		get
		{
			return m_leftEmergePoint;
		}
		
		set
		{
			m_leftEmergePoint = value;
		}
	}
	
	public Vector3 RightEmerge
	{
		get
		{
			return m_rightEmergePoint;
		}
		
		set
		{
			m_rightEmergePoint = value;
		}
	}
}
