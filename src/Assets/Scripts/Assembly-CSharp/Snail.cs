/*
 * A boss enemy, built on Enemy, whose public attack methods each start a coroutine by name. Each
 * coroutine plays animation stages, waits on StateMachine.IsIdle between them, and then runs the
 * caller's callback. Shared flags tie the attacks together. HideInShell sets m_isHidden and
 * advances m_currentThreshold. TakeDamage reads that threshold to turn on m_invulnerable, which
 * the next hide clears again. Slimeballs and the vomit particle are tracked in fields so that
 * Cleanup can remove them when Ragdoll stops every coroutine and Invoke for the death sequence.
 */
using System;
using System.Collections;
using UnityEngine;

public class Snail : Enemy
{
	private const float POST_SWIPE = 1f;

	private const float POST_VOMIT = 2f;

	private const float POST_ROCKS = 2f;

	private const float POST_FLIES = 2f;

	public const float HIDE_HP_THRESHOLD_ONE = 0.75f;

	public const float HIDE_HP_THRESHOLD_TWO = 0.5f;

	public const float HIDE_HP_THRESHOLD_THREE = 0.25f;

	public const float INVULN_HP_THRESHOLD_ONE = 0.6f;

	public const float INVULN_HP_THRESHOLD_TWO = 0.35f;

	public const float INVULN_HP_THRESHOLD_THREE = 0.05f;

	private const float m_vomitSpeed = 40f;

	private const float m_vomitLength = 30f;

	/// <summary>
	/// Base health. Start passes it through ScaleHealth and then doubles the result from level 9
	/// on.
	/// </summary>
	public int m_eMaxHealth;

	/// <summary>
	/// Counts completed shell hides. TakeDamage uses it to pick the health fraction that triggers
	/// invulnerability: 0 or 1 gives 0.35, 2 gives 0.05, and 3 or more matches no case.
	/// </summary>
	private int m_currentThreshold;

	/// <summary>
	/// Set by TakeDamage once health drops below the current fraction, and cleared when
	/// DoHideInShell finishes. While it is set, every hit is ignored and Update shows the shield.
	/// </summary>
	private bool m_invulnerable;

	/// <summary>
	/// Stored by CinematicDoneMessage. DoFlourish polls each frame until it is non-null.
	/// </summary>
	private Action m_cinematicCallback;

	private Transform m_clawStart;

	private Transform m_clawEnd;

	public GameObject m_slimeballPrefab;

	public Transform m_secretionPoint;

	public float m_slimeballSpeed;

	public int m_slimeballDamage;

	private GameObject m_slimeballInstance;

	/// <summary>
	/// Corner positions in the order TopRight, TopLeft, BottomLeft, BottomRight. The slimeball goes
	/// up to index 0's y, left to 1's x, down to 2's y, then right to 3's x.
	/// </summary>
	private Vector3[] m_slimeCorners;

	/// <summary>
	/// Ring buffer of 10 extra slimeballs that Cleanup can destroy. The index wraps, so an 11th
	/// ball overwrites slot 0 and drops the reference to the older ball.
	/// </summary>
	private GameObject[] m_slimeExtraSlimeballs;

	private int m_slimeLastIndex;

	private bool m_isHidden;

	private CharacterController m_characterController;

	private Collider m_childCollider;

	public EnemyType[] m_parasiteTypes;

	public float[] m_parasiteOdds;

	public int m_parasiteSpawns;

	private Transform m_parasiteSpawnPosition;

	/// <summary>
	/// One slot per parasite spawn, sized in Awake. DoSpawnParasites skips the attack while any
	/// slot still holds a live enemy.
	/// </summary>
	private Enemy[] m_currentParasites;

	private bool m_parasitesActive;

	public GameObject m_rockPrefab;

	public float m_rainLength;

	public float m_timeBetweenRainRocks;

	private Vector3 m_leftRainBoundary;

	private Vector3 m_rightRainBoundary;

	public GameObject m_vomitCollisionPrefab;

	public int m_vomitDamage = 150;

	private Vector3 m_vomitStartDir;

	private Vector3 m_vomitEndDir;

	private Transform m_vomitParticleSpawnPosition;

	private GameObject m_vomitParticle;

	/// <summary>
	/// Throttles the hurt sound for effect damage to once per second. WaitForSFX resets it.
	/// </summary>
	private bool m_damagedByEffect;

	/// <summary>
	/// Set by Ragdoll. It blocks all further damage and any extra slime trail that has not yet
	/// started.
	/// </summary>
	private bool m_isDying;

	public bool m_altMode;

	/// <summary>
	/// Number of extra slime trails added after each main trail. HideInShell increments it only in
	/// alt mode or from level 9 on.
	/// </summary>
	private int m_extraSlimeCount;

	public bool Hidden
	{
		get
		{
			return m_isHidden;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_currentParasites = new Enemy[m_parasiteSpawns];
		m_parasitesActive = false;
		m_isDying = false;
		m_slimeCorners = new Vector3[4];
		// The scene objects are found by name. If any of them or their children is missing, Awake
		// fails with a null reference.
		GameObject gameObject = GameObject.Find("SlimeCorners");
		m_slimeCorners[0] = gameObject.transform.FindChild("TopRight").position;
		m_slimeCorners[1] = gameObject.transform.FindChild("TopLeft").position;
		m_slimeCorners[2] = gameObject.transform.FindChild("BottomLeft").position;
		m_slimeCorners[3] = gameObject.transform.FindChild("BottomRight").position;
		GameObject gameObject2 = GameObject.Find("RockZone");
		m_leftRainBoundary = gameObject2.transform.FindChild("Leftbound").transform.position;
		m_rightRainBoundary = gameObject2.transform.FindChild("Rightbound").transform.position;
		m_clawStart = base.transform.FindChild("Hips/R_TopArm/R_TopArm1/R_TopArm2");
		m_clawEnd = base.transform.FindChild("Hips/R_TopArm/R_TopArm1/R_TopArm2/R_TopArmEnd");
		m_characterController = GetComponent<CharacterController>();
		m_childCollider = base.transform.FindChild("ChildCollider").collider;
		m_parasiteSpawnPosition = base.transform.FindChild("Hips/Shell/FlySpawnPosition");
		m_vomitParticleSpawnPosition = base.transform.FindChild("Hips/Spine/Spine1/Spine2/Head/Tooth4");
		m_slimeExtraSlimeballs = new GameObject[10];
		m_slimeLastIndex = 0;
		m_currentThreshold = 0;
	}

	protected override void Start()
	{
		base.Start();
		m_isBoss = true;
		// The scaled value becomes both max and current health before the level check below may
		// double it.
		m_maxHealth = ScaleHealth(m_eMaxHealth);
		m_currentHealth = m_maxHealth;
		EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);
		m_resistsFlinching = true;
		m_resistsExternalMovementForces = true;
		m_resistsComboKnockback = true;
		m_movement.CanRotateFreely = true;
		// A coin flip picks the variant. It recolours both materials, and it also decides the
		// defeat record in Killed and the slime escalation in HideInShell.
		if (DravalixMath.FiftyFifty())
		{
			m_altMode = true;
			base.transform.FindChild("Renderer").renderer.materials[0].SetColor("_PrimaryColor", new Color(0.6392157f, 0.26666668f, 0.26666668f));
			base.transform.FindChild("Renderer").renderer.materials[0].SetColor("_SecondColor", new Color(0.5882353f, 0.46666667f, 0.28235295f));
			base.transform.FindChild("Renderer").renderer.materials[1].SetColor("_PrimaryColor", new Color(0.6392157f, 0.26666668f, 0.26666668f));
			base.transform.FindChild("Renderer").renderer.materials[1].SetColor("_SecondColor", new Color(0.5882353f, 0.46666667f, 0.28235295f));
		}
		else
		{
			m_altMode = false;
		}
		// The doubling happens after scaling, so a scaled 1000 becomes 2000 for both max and
		// current health.
		if (m_gameManager.LevelNum >= 9)
		{
			m_maxHealth *= 2;
			m_currentHealth = m_maxHealth;
		}
	}

	protected override void Update()
	{
		base.Update();
		// Each frame, the boss bar shield icon and the outline colour are synced with
		// m_invulnerable. The bar may be absent, hence the null checks.
		if (m_invulnerable)
		{
			if (m_gameManager.GUI.BossBar != null)
			{
				m_gameManager.GUI.BossBar.ShieldActive = true;
			}
			m_material.SetColor("_OutlineColor", Color.white);
		}
		else
		{
			if (m_gameManager.GUI.BossBar != null)
			{
				m_gameManager.GUI.BossBar.ShieldActive = false;
			}
			m_material.SetColor("_OutlineColor", m_baseOutlineColor);
		}
	}

	public void Flourish(Action a_callbackFunction)
	{
		// Starting by string name lets StopAllCoroutines in Ragdoll cancel the attack. The
		// callback runs only if the coroutine reaches its end.
		StartCoroutine("DoFlourish", a_callbackFunction);
	}

	public void FaceSwipe(Action a_callbackFunction)
	{
		StartCoroutine("DoFaceSwipe", a_callbackFunction);
	}

	public void SpawnSlimeTrail(Action a_callbackFunction)
	{
		StartCoroutine("DoSlimeTrail", a_callbackFunction);
		// The extras are staggered one second apart after the main trail. With a count of 2, they
		// start at 1s and 2s, and each adds its own 0.3s delay before spawning.
		if (m_extraSlimeCount > 0)
		{
			for (int i = 0; i < m_extraSlimeCount; i++)
			{
				Invoke("SpawnExtraSlimeTrail", 1f * (float)(i + 1));
			}
		}
	}

	public void Vomit(Action a_callbackFunction)
	{
		StartCoroutine("DoVomit", a_callbackFunction);
	}

	public void StingChameleon(Action a_callbackFunction)
	{
		StartCoroutine("DoStingChameleon", a_callbackFunction);
	}

	public void HideInShell(Action a_callbackFunction)
	{
		StartCoroutine("DoHideInShell", a_callbackFunction);
		// Each hide in this mode adds one extra trail permanently. After two hides, every slime
		// attack launches three balls.
		if (m_altMode || m_gameManager.LevelNum >= 9)
		{
			m_extraSlimeCount++;
		}
	}

	public void EmergeFromShell(Action a_callbackFunction)
	{
		StartCoroutine("DoEmergeFromShell", a_callbackFunction);
	}

	public void SpawnParasites(Action a_callbackFunction)
	{
		StartCoroutine("DoSpawnParasites", a_callbackFunction);
	}

	public void OnShellHit()
	{
		// Only flashes. No damage is applied here.
		FlashColor();
	}

	private IEnumerator DoFlourish(Action a_callbackFunction)
	{
		PlayCustomAnimation("flourish", 0f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailPullingOut, 1.6f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailShuffle, 2.9f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailPullingOutScream, 3.9f);
		// First waits for the flourish animation to end, then for CinematicDoneMessage to supply
		// the cinematic callback. It runs that callback, waits one frame, and then runs its own.
		while (!StateMachine.IsIdle)
		{
			yield return null;
		}
		while (m_cinematicCallback == null)
		{
			yield return null;
		}
		m_cinematicCallback();
		yield return null;
		if (a_callbackFunction != null)
		{
			a_callbackFunction();
		}
	}

	private IEnumerator DoFaceSwipe(Action a_callbackFunction)
	{
		// The windup is slowed to 60% speed before it plays.
		base.animation["swipeWindup"].speed = 0.6f;
		PlayCustomAnimation("swipeWindup", 0f);
		while (!StateMachine.IsIdle)
		{
			yield return null;
		}
		if (m_isMad)
		{
			DealConfusionDamage(m_equippedMelee.Damage * -3);
		}
		PlayCustomAnimation("swipeSwing", 0f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormSwing);
		Vector3 _prevStartPos = m_clawStart.position;
		Vector3 _prevEndPos = m_clawEnd.position;
		// Each frame, the claw segment is tested at its current pose and at 25%, 50% and 75%
		// between last frame and this one, so a fast swing still sweeps the space between. For
		// example, if the tip moves from x=0 to x=4, segments ending at 1, 2, 3 and 4 are checked.
		while (!StateMachine.IsIdle)
		{
			Vector3 _currStartPos = m_clawStart.position;
			Vector3 _currEndPos = m_clawEnd.position;
			Vector3 _prevToCurrStart = _currStartPos - _prevStartPos;
			Vector3 _prevToCurrEnd = _currEndPos - _prevEndPos;
			CheckAttack(_currStartPos, _currEndPos);
			CheckAttack(_prevStartPos + _prevToCurrStart * 0.25f, _prevEndPos + _prevToCurrEnd * 0.25f);
			CheckAttack(_prevStartPos + _prevToCurrStart * 0.5f, _prevEndPos + _prevToCurrEnd * 0.5f);
			CheckAttack(_prevStartPos + _prevToCurrStart * 0.75f, _prevEndPos + _prevToCurrEnd * 0.75f);
			_prevStartPos = _currStartPos;
			_prevEndPos = _currEndPos;
			yield return null;
		}
		PlayCustomAnimation("swipeFollowup", 0f);
		while (!StateMachine.IsIdle)
		{
			yield return null;
		}
		// A one-second recovery before control returns to the caller.
		yield return new WaitForSeconds(1f);
		if (a_callbackFunction != null)
		{
			a_callbackFunction();
		}
	}

	private void CheckAttack(Vector3 a_start, Vector3 a_end)
	{
		// The segment is flattened onto z=0, and the ray extends 2.5 units past its end. A segment
		// of length 3 casts 5.5 units.
		Vector3 origin = new Vector3(a_start.x, a_start.y, 0f);
		Vector3 vector = a_end - a_start;
		vector.z = 0f;
		RaycastHit[] array = Physics.RaycastAll(origin, vector.normalized, vector.magnitude + 2.5f);
		for (int num = array.Length - 1; num >= 0; num--)
		{
			Character component = array[num].transform.GetComponent<Character>();
			// Non-characters and characters that FactionManager does not mark as enemies are
			// skipped.
			if (!(component != null) || !FactionManager.IsEnemy(this, component))
			{
				continue;
			}
			// Knockback points from the ray origin toward the hit object, scaled by the weapon's
			// LaunchFactor.
			Vector3 force = (array[num].transform.position - origin).normalized * m_equippedMelee.LaunchFactor;
			DealMeleeDamage(component, DamageType.DAMAGE_Melee, GetTotalMeleePower(), 0, force, GetTotalMeleeSpeed(), true);
		}
	}

	private IEnumerator DoSlimeTrail(Action a_callbackFunction)
	{
		// A 0.3s delay before the ball appears at the secretion point.
		yield return new WaitForSeconds(0.3f);
		ParticleManager.SpawnBossSnailSlimeballBirth(m_secretionPoint.position);
		m_slimeballInstance = UnityEngine.Object.Instantiate(m_slimeballPrefab, m_secretionPoint.position, Quaternion.identity) as GameObject;
		AudioSource _slimeballLifetimeSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_BossWormLivingSpitLifetime);
		DamageZone _damageZone = m_slimeballInstance.GetComponent<DamageZone>();
		// The damage zone is attributed to the boss, so hits count as its slime damage.
		_damageZone.Source = this;
		_damageZone.Damage = m_slimeballDamage;
		_damageZone.DamageType = DamageType.DAMAGE_Slime;
		_damageZone.HitSound = SoundType.SOUND_SerketSword;
		float movePos = m_slimeCorners[0].y;
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormSpittigLivingSpit);
		// Each leg moves along one axis at m_slimeballSpeed units per second. MoveTowards stops
		// exactly on the corner coordinate, which ends the loop. Because the tests are strict, a
		// leg whose target is already passed is skipped.
		while (m_slimeballInstance.transform.position.y < movePos)
		{
			m_slimeballInstance.transform.position = new Vector3(m_slimeballInstance.transform.position.x, Mathf.MoveTowards(m_slimeballInstance.transform.position.y, movePos, m_slimeballSpeed * Time.deltaTime), 0f);
			yield return null;
		}
		movePos = m_slimeCorners[1].x;
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailSimeBallTurnCorner);
		while (m_slimeballInstance.transform.position.x > movePos)
		{
			m_slimeballInstance.transform.position = new Vector3(Mathf.MoveTowards(m_slimeballInstance.transform.position.x, movePos, m_slimeballSpeed * Time.deltaTime), m_slimeballInstance.transform.position.y, 0f);
			yield return null;
		}
		movePos = m_slimeCorners[2].y;
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailSimeBallTurnCorner);
		while (m_slimeballInstance.transform.position.y > movePos)
		{
			m_slimeballInstance.transform.position = new Vector3(m_slimeballInstance.transform.position.x, Mathf.MoveTowards(m_slimeballInstance.transform.position.y, movePos, m_slimeballSpeed * Time.deltaTime), 0f);
			yield return null;
		}
		movePos = m_slimeCorners[3].x;
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailSimeBallTurnCorner);
		while (m_slimeballInstance.transform.position.x < movePos)
		{
			m_slimeballInstance.transform.position = new Vector3(Mathf.MoveTowards(m_slimeballInstance.transform.position.x, movePos, m_slimeballSpeed * Time.deltaTime), m_slimeballInstance.transform.position.y, 0f);
			yield return null;
		}
		ParticleManager.SpawnSpitHitParticle(m_slimeballInstance.transform.position);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormLivingSpitImpact);
		// Destroys the looping lifetime sound's AudioSource along with the ball.
		UnityEngine.Object.Destroy(_slimeballLifetimeSFX);
		UnityEngine.Object.Destroy(m_slimeballInstance);
		m_slimeballInstance = null;
		yield return null;
		if (a_callbackFunction != null)
		{
			a_callbackFunction();
		}
	}

	private IEnumerator DoExtraSlimeTrail()
	{
		// m_isDying is checked only once, before the delay. A trail already under way is stopped
		// by StopAllCoroutines in Ragdoll instead.
		if (!m_isDying)
		{
			yield return new WaitForSeconds(0.3f);
			ParticleManager.SpawnBossSnailSlimeballBirth(m_secretionPoint.position);
			GameObject _slimeballInstance = UnityEngine.Object.Instantiate(m_slimeballPrefab, m_secretionPoint.position, Quaternion.identity) as GameObject;
			AudioSource _slimeballLifetimeSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_BossWormLivingSpitLifetime);
			DamageZone _damageZone = _slimeballInstance.GetComponent<DamageZone>();
			_damageZone.Source = this;
			_damageZone.Damage = m_slimeballDamage;
			_damageZone.DamageType = DamageType.DAMAGE_Slime;
			_damageZone.HitSound = SoundType.SOUND_SerketSword;
			// Recorded in the ring buffer so that Cleanup can destroy it if the boss dies
			// mid-flight.
			m_slimeExtraSlimeballs[m_slimeLastIndex] = _slimeballInstance;
			m_slimeLastIndex++;
			m_slimeLastIndex %= m_slimeExtraSlimeballs.Length;
			float movePos = m_slimeCorners[0].y;
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormSpittigLivingSpit);
			while (_slimeballInstance.transform.position.y < movePos)
			{
				_slimeballInstance.transform.position = new Vector3(_slimeballInstance.transform.position.x, Mathf.MoveTowards(_slimeballInstance.transform.position.y, movePos, m_slimeballSpeed * Time.deltaTime), 0f);
				yield return null;
			}
			movePos = m_slimeCorners[1].x;
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailSimeBallTurnCorner);
			while (_slimeballInstance.transform.position.x > movePos)
			{
				_slimeballInstance.transform.position = new Vector3(Mathf.MoveTowards(_slimeballInstance.transform.position.x, movePos, m_slimeballSpeed * Time.deltaTime), _slimeballInstance.transform.position.y, 0f);
				yield return null;
			}
			movePos = m_slimeCorners[2].y;
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailSimeBallTurnCorner);
			while (_slimeballInstance.transform.position.y > movePos)
			{
				_slimeballInstance.transform.position = new Vector3(_slimeballInstance.transform.position.x, Mathf.MoveTowards(_slimeballInstance.transform.position.y, movePos, m_slimeballSpeed * Time.deltaTime), 0f);
				yield return null;
			}
			movePos = m_slimeCorners[3].x;
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailSimeBallTurnCorner);
			while (_slimeballInstance.transform.position.x < movePos)
			{
				_slimeballInstance.transform.position = new Vector3(Mathf.MoveTowards(_slimeballInstance.transform.position.x, movePos, m_slimeballSpeed * Time.deltaTime), _slimeballInstance.transform.position.y, 0f);
				yield return null;
			}
			ParticleManager.SpawnSpitHitParticle(_slimeballInstance.transform.position);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormLivingSpitImpact);
			UnityEngine.Object.Destroy(_slimeballLifetimeSFX);
			UnityEngine.Object.Destroy(_slimeballInstance);
			_slimeballInstance = null;
			yield return null;
		}
	}

	private void SpawnExtraSlimeTrail()
	{
		StartCoroutine("DoExtraSlimeTrail");
	}

	private IEnumerator DoVomit(Action a_callbackFunction)
	{
		PlayCustomAnimation("vomitWindupOne", 0f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailPreVomiting);
		while (!StateMachine.IsIdle)
		{
			yield return null;
		}
		PlayCustomAnimation("vomitSwingOne", 0f);
		if (m_isMad)
		{
			DealConfusionDamage(m_equippedMelee.Damage * -3);
		}
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailVomit);
		while (!StateMachine.IsIdle)
		{
			yield return null;
		}
		// The vomit particle is parented to the tooth so it follows the head. The damage colliders
		// below take their position and aim from it.
		m_vomitParticle = ParticleManager.SpawnBossSnailVomit(m_vomitParticleSpawnPosition.position + Vector3.up);
		m_vomitParticle.transform.parent = m_vomitParticleSpawnPosition;
		PlayCustomAnimation("vomitWindupTwo", 0f);
		// Starting at 1 makes the first collider spawn on the second frame (1→2, then 2→0). The
		// second loop starts at 0, so it first spawns on the third frame.
		int _frameCounter = 1;
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailVomiting);
		while (!StateMachine.IsIdle)
		{
			_frameCounter++;
			_frameCounter %= 3;
			if (_frameCounter == 0)
			{
				// Every third frame a collider is spawned 1.5 units left of the particle, with z
				// zeroed. It is pushed by an impulse of 48 along the particle's left direction,
				// turned -19° about z, and it is destroyed after PARRY_RECOVER_TIME seconds.
				GameObject _test = UnityEngine.Object.Instantiate(m_vomitCollisionPrefab, Vector3.Scale(m_vomitParticle.transform.position + new Vector3(-1.5f, 0f), new Vector3(1f, 1f, 0f)), Quaternion.identity) as GameObject;
				_test.SetActive(true);
				DamageZone _zone = _test.GetComponent<DamageZone>();
				_zone.Damage = m_vomitDamage;
				_zone.DamageType = DamageType.DAMAGE_Slime;
				_zone.Source = this;
				_zone.HitSound = SoundType.SOUND_SerketSword;
				_test.rigidbody.AddForce(Vector3.Scale(Quaternion.AngleAxis(-19f, Vector3.forward) * m_vomitParticle.transform.rotation * Vector3.left * 48f, new Vector3(1f, 1f, 0f)), ForceMode.Impulse);
				UnityEngine.Object.Destroy(_test, PARRY_RECOVER_TIME);
			}
			yield return null;
		}
		PlayCustomAnimation("vomitSwingTwo", 0f);
		_frameCounter = 0;
		while (!StateMachine.IsIdle)
		{
			_frameCounter++;
			_frameCounter %= 3;
			if (_frameCounter == 0)
			{
				GameObject _damageCollider = UnityEngine.Object.Instantiate(m_vomitCollisionPrefab, Vector3.Scale(m_vomitParticle.transform.position + new Vector3(-1.5f, 0f), new Vector3(1f, 1f, 0f)), Quaternion.identity) as GameObject;
				_damageCollider.SetActive(true);
				DamageZone _zone = _damageCollider.GetComponent<DamageZone>();
				_zone.Damage = m_vomitDamage;
				_zone.DamageType = DamageType.DAMAGE_Slime;
				_zone.Source = this;
				_zone.HitSound = SoundType.SOUND_SerketSword;
				_damageCollider.rigidbody.AddForce(Vector3.Scale(Quaternion.AngleAxis(-19f, Vector3.forward) * m_vomitParticle.transform.rotation * Vector3.left * 48f, new Vector3(1f, 1f, 0f)), ForceMode.Impulse);
				UnityEngine.Object.Destroy(_damageCollider, PARRY_RECOVER_TIME);
			}
			yield return null;
		}
		float _time = 0f;
		float _killTime = ParticleManager.KillParticleTrail(m_vomitParticle);
		PlayCustomAnimation("vomitFollowup", 0f);
		// The tail spray lasts one third of the particle's kill time. Each pass spawns one
		// stronger collider (-22°, force 50, no offset), waits three frames and adds three frames'
		// worth of deltaTime. A 1.5s kill time at 60 fps gives about 10 colliders over 0.5s.
		while (_time < _killTime / 3f && m_vomitParticle != null)
		{
			GameObject _damageCollider = UnityEngine.Object.Instantiate(m_vomitCollisionPrefab, Vector3.Scale(m_vomitParticle.transform.position, new Vector3(1f, 1f, 0f)), Quaternion.identity) as GameObject;
			_damageCollider.SetActive(true);
			DamageZone _zone = _damageCollider.GetComponent<DamageZone>();
			_zone.Damage = m_vomitDamage;
			_zone.DamageType = DamageType.DAMAGE_Slime;
			_zone.Source = this;
			_zone.HitSound = SoundType.SOUND_SerketSword;
			_damageCollider.rigidbody.AddForce(Vector3.Scale(Quaternion.AngleAxis(-22f, Vector3.forward) * m_vomitParticle.transform.rotation * Vector3.left * 50f, new Vector3(1f, 1f, 0f)), ForceMode.Impulse);
			UnityEngine.Object.Destroy(_damageCollider, PARRY_RECOVER_TIME);
			_time += Time.deltaTime * 3f;
			yield return null;
			yield return null;
			yield return null;
		}
		while (!StateMachine.IsIdle)
		{
			yield return null;
		}
		yield return new WaitForSeconds(2f);
		if (a_callbackFunction != null)
		{
			a_callbackFunction();
		}
	}

	private IEnumerator DoStingChameleon(Action a_callbackFunction)
	{
		PlayCustomAnimation("roofSpikeWindup", 0f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailPound, 0.95f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailPound, 1.4f);
		while (!StateMachine.IsIdle)
		{
			yield return null;
		}
		PlayCustomAnimation("roofSpikeSwing", 0f);
		// The rock dust particle sits at the midpoint of the top edge, between corners 0 and 1.
		GameObject _particle = ParticleManager.SpawnBossSnailRockFallParticle(new Vector3((m_slimeCorners[0].x + m_slimeCorners[1].x) / 2f, m_slimeCorners[0].y, 0f));
		while (!StateMachine.IsIdle)
		{
			yield return null;
		}
		// The rain runs as its own coroutine, so rocks may keep falling after this attack's
		// callback fires.
		StartCoroutine("MakeItRain");
		PlayCustomAnimation("roofSpikeFollowup", 0f);
		while (!StateMachine.IsIdle)
		{
			yield return null;
		}
		ParticleManager.KillParticleTrail(_particle);
		// shellIdle is played with an infinite argument, leaving the boss in its shell pose.
		PlayCustomAnimation("shellIdle", float.PositiveInfinity);
		yield return new WaitForSeconds(2f);
		if (a_callbackFunction != null)
		{
			a_callbackFunction();
		}
	}

	private IEnumerator MakeItRain()
	{
		float _xLeft = m_leftRainBoundary.x;
		float _xRight = m_rightRainBoundary.x;
		float _y = m_leftRainBoundary.y;
		// The rock count is the whole number of intervals that fit in the rain length. A 5s rain
		// with 0.4s between rocks gives 12 rocks, each at a random x between the boundaries at the
		// left boundary's height.
		int _rocks = Mathf.FloorToInt(m_rainLength / m_timeBetweenRainRocks);
		// The camera shake lasts the full rain length.
		Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(m_rainLength, 1.8f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerGilgameshEarthquake);
		for (int i = 0; i < _rocks; i++)
		{
			GameObject _obj = UnityEngine.Object.Instantiate(m_rockPrefab, new Vector3(UnityEngine.Random.Range(_xLeft, _xRight), _y, 0f), Quaternion.identity) as GameObject;
			_obj.GetComponentInChildren<Rigidbody>().AddForce(Vector3.down, ForceMode.Impulse);
			yield return new WaitForSeconds(m_timeBetweenRainRocks);
		}
	}

	private IEnumerator DoHideInShell(Action a_callbackFunction)
	{
		PlayCustomAnimation("shellmodeIn", 0f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailScream);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailShuffle, 0.3f);
		while (!StateMachine.IsIdle)
		{
			yield return null;
		}
		// Invulnerability ends here, and the threshold advances so the next drop uses the next
		// fraction. Turning off the CharacterController and the child collider removes the body's
		// collision while hidden.
		PlayCustomAnimation("shellIdle", float.PositiveInfinity);
		m_isHidden = true;
		m_invulnerable = false;
		m_currentThreshold++;
		m_characterController.enabled = false;
		m_childCollider.gameObject.SetActive(false);
		if (a_callbackFunction != null)
		{
			a_callbackFunction();
		}
	}

	private IEnumerator DoEmergeFromShell(Action a_callbackFunction)
	{
		PlayCustomAnimation("shellmodeOut", 0f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailShuffle);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailPullingOutShort, 0.5f);
		while (!StateMachine.IsIdle)
		{
			yield return null;
		}
		m_isHidden = false;
		// Restores the collision removed by DoHideInShell. AI_Snail must be on the same object for
		// the next call to succeed.
		m_characterController.enabled = true;
		m_childCollider.gameObject.SetActive(true);
		GetComponent<AI_Snail>().ClearShellStruck();
		if (a_callbackFunction != null)
		{
			a_callbackFunction();
		}
	}

	private IEnumerator DoSpawnParasites(Action a_callbackFunction)
	{
		int num;
		// Scans for any live parasite. Unity's null comparison treats destroyed enemies as null,
		// so dead parasites free their slots. If one is found, the attack skips straight to the 2s
		// wait and the callback.
		for (num = 0; num < m_currentParasites.Length; num++)
		{
			if (m_currentParasites[num] != null)
			{
				m_parasitesActive = true;
				break;
			}
			m_parasitesActive = false;
		}
		if (!m_parasitesActive)
		{
			PlayCustomAnimation("parasitesWindup", 0f);
			while (!StateMachine.IsIdle)
			{
				yield return null;
			}
			PlayCustomAnimation("parasitesSwing", 0f);
			// The spawns are spread over 70% of the swing clip. A 2s swing with 4 spawns gives
			// 0.35s between them.
			float _parasiteSpawnDelay = base.animation["parasitesSwing"].length * 0.7f / (float)m_parasiteSpawns;
			GameObject _particle = ParticleManager.SpawnBossSnailFlySpitParticle(m_parasiteSpawnPosition.position + new Vector3(3f, -1.5f, 0f));
			for (num = 0; num < m_parasiteSpawns; num++)
			{
				// Weighted pick over cumulative odds. With odds {0.5, 0.3, 0.2} and a roll of
				// 0.65, the running sum reaches 0.8 at index 1, so that type spawns. If the odds
				// total less than 1, a high roll spawns nothing for that slot.
				float rand = UnityEngine.Random.Range(0f, 1f);
				float _chanceSum = 0f;
				for (int i = 0; i < m_parasiteOdds.Length; i++)
				{
					_chanceSum += m_parasiteOdds[i];
					if (rand < _chanceSum)
					{
						SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailBirth);
						SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing);
						Enemy _enemy = (UnityEngine.Object.Instantiate(Resources.Load(m_parasiteTypes[i].ResourcePath()), m_parasiteSpawnPosition.position, Quaternion.identity) as GameObject).GetComponent<Enemy>();
						// Parasite difficulty is the level plus 5, capped at 9. Level 2 gives 7,
						// and level 6 or higher gives 9.
						_enemy.DifficultyLevel = Mathf.Min(m_gameManager.LevelNum + 5, 9);
						m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(_enemy.gameObject);
						m_currentParasites[num] = _enemy;
						// Two frames pass before the launch, and the enemy may be gone by then,
						// hence the check. The launch direction is random up and to the left,
						// scaled by 80, and FlyRecover takes over 0.7s later.
						yield return null;
						yield return null;
						if (_enemy != null)
						{
							_enemy.TakeDamage(null, DamageType.DAMAGE_GenericLaunch, 0, 0, new Vector3(UnityEngine.Random.Range(-1f, -0.3f), UnityEngine.Random.Range(0f, 1f), 0f) * 80f, MANA_REGEN_RATE);
							StartCoroutine("FlyRecover", _enemy);
						}
						break;
					}
					if ((float)(num + 1) < (float)m_parasiteSpawns)
					{
						yield return new WaitForSeconds(_parasiteSpawnDelay);
					}
				}
			}
			ParticleManager.KillParticleTrail(_particle);
			while (!StateMachine.IsIdle)
			{
				yield return null;
			}
			PlayCustomAnimation("parasitesFollowup", 0f);
			while (!StateMachine.IsIdle)
			{
				yield return null;
			}
			PlayCustomAnimation("shellIdle", float.PositiveInfinity);
		}
		yield return new WaitForSeconds(2f);
		if (a_callbackFunction != null)
		{
			a_callbackFunction();
		}
	}

	private IEnumerator FlyRecover(Enemy a_fly)
	{
		yield return new WaitForSeconds(0.7f);
		if (a_fly != null && a_fly.GetComponent<EnemyAI>() != null)
		{
			// Returns the launched parasite to idle, then aims it at a randomly shuffled player.
			a_fly.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
			GameObject[] _players = GameObject.FindGameObjectsWithTag("Player");
			_players.Shuffle();
			if (_players.Length > 0 && _players[0] != null)
			{
				a_fly.GetComponent<EnemyAI>().SetAttackTarget(_players[0].GetComponent<Character>());
			}
			else if (_players.Length > 1 && _players[1] != null)
			{
				a_fly.GetComponent<EnemyAI>().SetAttackTarget(_players[1].GetComponent<Character>());
			}
		}
	}

	protected override void Ragdoll(Vector3 a_momentum)
	{
		// Death replaces the base ragdoll with an animated sequence. Pending Invoke calls (extra
		// trails, WaitForSFX) and every running attack are cancelled before DeathAnim starts.
		m_isDying = true;
		CancelInvoke();
		StopAllCoroutines();
		StartCoroutine("DeathAnim", a_momentum);
	}

	private IEnumerator DeathAnim(Vector3 a_momentum)
	{
		// Removing the AI first stops new attacks from being requested. Cleanup then clears the
		// projectiles.
		UnityEngine.Object.Destroy(GetComponent<AI_Snail>());
		Cleanup();
		// Waits the length of the death clip, then stops animation and hands the momentum to the
		// base ragdoll.
		yield return new WaitForSeconds(base.animation["death"].length);
		base.animation.Stop();
		base.Ragdoll(a_momentum);
	}

	public override bool Killed(Vector3 a_momentum)
	{
		// Records the variant-specific defeat and grants the unlocks only when the base kill
		// succeeds.
		if (base.Killed(a_momentum))
		{
			if (m_altMode)
			{
				PersistentManager.SetBossDefeated(BossType.BOSS_HermitAlt);
			}
			else
			{
				PersistentManager.SetBossDefeated(BossType.BOSS_Hermit);
			}
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailDeathScream);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BrutePound, 1.7f);
			UnlockManager.UnlockSpirit(UnlockType.UNLOCK_TheHermit);
			UnlockManager.UnlockWeapon(UnlockType.UNLOCK_TheLinkblade);
			return true;
		}
		return false;
	}

	private void Cleanup()
	{
		if (m_slimeballInstance != null)
		{
			UnityEngine.Object.Destroy(m_slimeballInstance);
		}
		for (int i = 0; i < m_slimeExtraSlimeballs.Length; i++)
		{
			if (m_slimeExtraSlimeballs[i] != null)
			{
				UnityEngine.Object.Destroy(m_slimeExtraSlimeballs[i]);
			}
		}
		// Also kills the vomit particle, whether or not a vomit attack is in progress.
		ParticleManager.KillParticleTrail(m_vomitParticle);
	}

	public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
	{
		// Hiding blocks every hit except persistent damage types. Dying or invulnerability blocks
		// all damage.
		if ((!m_isHidden || a_type.IsPersistant()) && !m_isDying && !m_invulnerable)
		{
			base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
			if (m_currentHealth > 0)
			{
				// Effect damage plays the hurt sound at most once per second. Spell hits play it
				// 40% of the time, and the listed physical types 70% of the time.
				if (!m_damagedByEffect && (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant()))
				{
					m_damagedByEffect = true;
					Invoke("WaitForSFX", 1f);
					PlayHurtSFX();
					SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
				}
				else if (a_type == DamageType.DAMAGE_Spell)
				{
					if ((double)UnityEngine.Random.Range(0f, 1f) > 0.6)
					{
						PlayHurtSFX();
					}
				}
				else if (a_type == DamageType.DAMAGE_Melee || a_type == DamageType.DAMAGE_GenericLaunch || a_type == DamageType.DAMAGE_FrozenLaunch || a_type == DamageType.DAMAGE_Pot || a_type == DamageType.DAMAGE_BalorShockwave)
				{
					if ((double)UnityEngine.Random.Range(0f, 1f) > 0.3)
					{
						PlayHurtSFX();
					}
				}
			}
			else if (m_currentHealth <= 0 && (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant()))
			{
				SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
			}
			// Checked after every accepted hit. With max 1000 at threshold 0, dropping to 340
			// (0.34 < 0.35) sets invulnerability until the next hide. At threshold 2, health must
			// fall below 50.
			switch (m_currentThreshold)
			{
			case 0:
				if ((float)CurrentHealth / (float)MaxHealth < 0.35f)
				{
					m_invulnerable = true;
				}
				break;
			case 1:
				if ((float)CurrentHealth / (float)MaxHealth < 0.35f)
				{
					m_invulnerable = true;
				}
				break;
			case 2:
				if ((float)CurrentHealth / (float)MaxHealth < 0.05f)
				{
					m_invulnerable = true;
				}
				break;
			}
		}
	}

	public override void CinematicDoneMessage(Action a_callbackFunction)
	{
		base.CinematicDoneMessage(a_callbackFunction);
		// Keeps the callback so that DoFlourish can run it after its animation.
		m_cinematicCallback = a_callbackFunction;
	}

	private void WaitForSFX()
	{
		// Re-enables the effect-damage hurt sound one second after it last played.
		m_damagedByEffect = false;
	}

	private void PlayHurtSFX()
	{
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormHurt);
	}
}
