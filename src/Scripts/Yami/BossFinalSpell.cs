/*
 * Controls the final boss's spell item. It carries five prebuilt Spell instances and fires them in
 * timed coroutine patterns. Each cast runs the same steps: DisplaySpell spins the item up and
 * settles it at yaw 180 with that attack's texture. The matching spell is then equipped and fired
 * toward shuffled players or random points. HideSpell turns the item to yaw 0, and after
 * POST_CAST_DELAY the finish callback hands control back to the AI. The boss's Threshold scales
 * how many projectiles each pattern fires.
 */
using UnityEngine;
using System;
using System.Collections;

public class BossFinalSpell : BossFinalItem 
{
	private enum AttackType
	{
		Shard, 
		Burst, 
		Spread,
		Boomerang,
		Mayhem
	}
	
	private const float BURST_TIME = 0.1f;
	private const int BURST_COUNT = 3;
	private const float SHOTGUN_OFFSET_ANGLE = 10f;
	private const int SHOTGUN_ADDITIONAL_SHOTS = 1;
	private const float MAYHEM_SHOT_DELAY = 0.2f;
	private const float POST_CAST_DELAY = 2f;
	
	/// <summary>
	/// Prefabs for the extra spells. Start creates one instance of each and attaches it to this
	/// item.
	/// </summary>
	public GameObject m_boomerangSpellPrefab;
	public GameObject m_burstSpellPrefab;
	public GameObject m_shotgunSpellPrefab;
	public GameObject m_turretSpellPrefab;
	
	private Spell m_bulletSpell;
	private Spell m_boomerangSpell;
	private Spell m_burstSpell;
	private Spell m_turretSpell;
	private Spell m_shotgunSpell;
	
	/// <summary>
	/// Throttles the smack sound from damage-over-time and aspect hits to at most once per second
	/// while alive.
	/// </summary>
	private bool m_damagedByEffect;
	
	/// <summary>
	/// The spinning sound started by DisplaySpell, kept so it can be destroyed when the spin ends
	/// or when the item is destroyed mid-spin.
	/// </summary>
	private AudioSource m_spellSpinningSFX;
	
	/// <summary>
	/// One cached texture slot per AttackType, indexed by the enum value. Slots are filled lazily
	/// by LoadSpellTexture.
	/// </summary>
	private Texture[] m_spellTextures;
	
	protected override void Awake() {
		base.Awake();
		m_spellTextures = new Texture[System.Enum.GetNames(typeof(AttackType)).Length];
	}
	
	// Use this for initialization
	protected override void Start()
    {
		base.Start();

        m_primaryColor = m_boss.PrimaryColor;
        m_secondaryColor = m_boss.SecondaryColor;
		
		// The Shard texture (slot 0) is loaded up front so the item shows a texture before its
		// first cast.
		LoadSpellTexture(AttackType.Shard);
		m_material.mainTexture = m_spellTextures[0];
		
		// The start spell becomes the bullet spell. The four extra spells below are created at
		// this item's position and each is attached to it.
		EquipSpell(Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject, true);
		m_bulletSpell = m_equippedSpell;
		
		GameObject t_boomerang = Instantiate(m_boomerangSpellPrefab, transform.position, Quaternion.identity) as GameObject;
		m_boomerangSpell = t_boomerang.GetComponent<Spell>();
		m_boomerangSpell.EquipSpell(this, false);
		
		GameObject t_burst = Instantiate(m_burstSpellPrefab, transform.position, Quaternion.identity) as GameObject;
		m_burstSpell = t_burst.GetComponent<Spell>();
		m_burstSpell.EquipSpell(this, false);
		
		GameObject t_shotgun = Instantiate(m_shotgunSpellPrefab, transform.position, Quaternion.identity) as GameObject;
		m_shotgunSpell = t_shotgun.GetComponent<Spell>();
		m_shotgunSpell.EquipSpell(this, false);

		GameObject t_turret = Instantiate(m_turretSpellPrefab, transform.position, Quaternion.identity) as GameObject;
		m_turretSpell = t_turret.GetComponent<Spell>();
		m_turretSpell.EquipSpell(this, false);
		
		// Reselects the bullet spell once all the spells are attached. Each cast routine later
		// swaps m_equippedSpell to the spell it fires.
		m_equippedSpell = m_bulletSpell;
    }
	
	public void CastShard(Action a_finishCallback)
	{
		// Every Cast method starts its coroutine by name and passes the callback through. The
		// callback runs only after the whole pattern and POST_CAST_DELAY finish.
		StartCoroutine("DoCastShard", a_finishCallback);
	}
	
	public void CastBurst(Action a_finishCallback)
	{
		StartCoroutine("DoCastBurst", a_finishCallback);
	}
	
	public void CastSpread(Action a_finishCallback)
	{
		StartCoroutine("DoCastSpread", a_finishCallback);
	}
	
	public void CastBoomerang(Action a_finishCallback)
	{
		StartCoroutine("DoCastBoomerang", a_finishCallback);
	}
	
	public void CastMayhem(Action a_finishCallback)
	{
		StartCoroutine("DoCastMayhem", a_finishCallback);
	}
	
	private IEnumerator DoCastShard(Action a_finishCallback)
	{
		yield return StartCoroutine("DisplaySpell", AttackType.Shard);
		m_equippedSpell = m_bulletSpell;
		if (m_isMad) {
			DealConfusionDamage(m_equippedMelee.Damage * -3);
		}
		GameObject[] t_targets = GameObject.FindGameObjectsWithTag("Player");
        int i = 0;
		// The loop runs Threshold + 1 times. For example, Threshold 2 gives three shots 0.4 s
		// apart, and each shot aims at a freshly shuffled first player.
		while (i++ < m_boss.Threshold + 1)
		{
			t_targets.Shuffle();
			SpawnSpell(collider.bounds.center,
						(t_targets[0].collider.bounds.center - collider.bounds.center).normalized);
			yield return new WaitForSeconds(0.4f);
		}
		yield return StartCoroutine("HideSpell");
		yield return new WaitForSeconds(POST_CAST_DELAY);
		Callback(a_finishCallback);
	}
	
	private IEnumerator DoCastBurst(Action a_finishCallback)
	{
		yield return StartCoroutine("DisplaySpell", AttackType.Burst);
		m_equippedSpell = m_burstSpell;
		if (m_isMad) {
			DealConfusionDamage( m_equippedMelee.Damage * -3 );
		}
		GameObject[] t_targets = GameObject.FindGameObjectsWithTag("Player");
        int i = 0;
		// The burst fires Threshold + 1 volleys. Each volley locks one target position and fires
		// BURST_COUNT (3) shots 0.1 s apart at it, then waits 0.4 s.
		while (i++ < m_boss.Threshold + 1)
		{
			t_targets.Shuffle();
			Vector3 t_targetPos = t_targets[0].collider.bounds.center;
			int j = 0;
			while (j++ < BURST_COUNT)
			{
				SpawnSpell(collider.bounds.center,
							(t_targetPos - collider.bounds.center).normalized);
				yield return new WaitForSeconds(BURST_TIME);
			}
			yield return new WaitForSeconds(0.4f);
		}
		yield return StartCoroutine("HideSpell");
		yield return new WaitForSeconds(POST_CAST_DELAY);
		Callback(a_finishCallback);
	}
	
	private IEnumerator DoCastSpread(Action a_finishCallback)
	{
		yield return StartCoroutine("DisplaySpell", AttackType.Spread);
		m_equippedSpell = m_shotgunSpell;
		if (m_isMad) {
			DealConfusionDamage( m_equippedMelee.Damage * -3 );
		}
		GameObject[] t_targets = GameObject.FindGameObjectsWithTag("Player");
		// The spread fires one wave, or two once Threshold exceeds 1.
		int t_shots = 1;
		if (m_boss.Threshold > 1)
			t_shots += SHOTGUN_ADDITIONAL_SHOTS;
        int i = 0;
		while (i++ < t_shots)
		{
			t_targets.Shuffle();
			Vector3 t_targetDir = (t_targets[0].collider.bounds.center - collider.bounds.center).normalized;
			SpawnSpell(collider.bounds.center, t_targetDir);
            int j = 0;
			// Each wave has one centre shot plus a pair per step, at plus and minus 10 degrees
			// times (j + 1) about the z axis. Example: Threshold 3 gives 1 + CeilToInt(1.5) = 3
			// steps, so 7 shots spanning ±30 degrees, twice.
			while (j < 1 + Mathf.CeilToInt(m_boss.Threshold / 2f))
			{
				Quaternion t_rotUp = Quaternion.AngleAxis(SHOTGUN_OFFSET_ANGLE * (j + 1), Vector3.forward);
				Quaternion t_rotDown = Quaternion.AngleAxis(-SHOTGUN_OFFSET_ANGLE * (j + 1), Vector3.forward);
				SpawnSpell(collider.bounds.center, t_rotUp * t_targetDir);
				SpawnSpell(collider.bounds.center, t_rotDown * t_targetDir);
				j++;
			}
			yield return new WaitForSeconds(0.4f);
		}
		yield return StartCoroutine("HideSpell");
		yield return new WaitForSeconds(POST_CAST_DELAY);
		Callback(a_finishCallback);
	}
	
	private IEnumerator DoCastBoomerang(Action a_finishCallback)
	{
		yield return StartCoroutine("DisplaySpell", AttackType.Boomerang);
		m_equippedSpell = m_boomerangSpell;
		if (m_isMad) {
			DealConfusionDamage( m_equippedMelee.Damage * -3 );
		}
		GameObject[] t_targets = GameObject.FindGameObjectsWithTag("Player");
		// Only a single boomerang is fired, whatever the Threshold.
		t_targets.Shuffle();
		SpawnSpell(collider.bounds.center,
					(t_targets[0].collider.bounds.center - collider.bounds.center).normalized);
		yield return new WaitForSeconds(0.4f);
		yield return StartCoroutine("HideSpell");
		yield return new WaitForSeconds(POST_CAST_DELAY);
		Callback(a_finishCallback);
	}
	
	private IEnumerator DoCastMayhem(Action a_finishCallback)
	{
		yield return StartCoroutine("DisplaySpell", AttackType.Mayhem);
		m_equippedSpell = m_turretSpell;
		if (m_isMad) {
			DealConfusionDamage( m_equippedMelee.Damage * -3 );
		}
		// Mayhem fires 5 rounds, or 10 once Threshold is above 0. Each round has 1 shot, or 2 once
		// Threshold is above 1, and rounds are 0.2 s apart.
		int t_shots = 5;
		if (m_boss.Threshold > 0)
			t_shots *= 2;
		int t_simultaneousShots = 1;
		if (m_boss.Threshold > 1)
			t_simultaneousShots = 2;
        int i = 0;
		while (i++ < t_shots)
		{
            int j = 0;
			while (j++ < t_simultaneousShots)
			{
				// The shots do not aim at players. Each points at a random x between the boss's
				// left and right mayhem borders, at MayhemHeight and z 0.
				SpawnSpell(collider.bounds.center,
							(new Vector3(UnityEngine.Random.Range(m_boss.LeftMayhemBorder, m_boss.RightMayhemBorder), m_boss.MayhemHeight, 0f) - transform.collider.bounds.center).normalized);
			}
			yield return new WaitForSeconds(MAYHEM_SHOT_DELAY);
		}
		yield return StartCoroutine("HideSpell");
		yield return new WaitForSeconds(POST_CAST_DELAY);
		Callback(a_finishCallback);
	}
	
	public Texture SpellPieces
	{
		get { return m_boss.PiecesTexture; }
	}

	public override void TakeDamage(object a_damageSource, DamageType a_type,
            int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch, bool a_causeAirFlinch) {

		base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);

		// Effect damage (fire or poison over time, generic aspect or breath) plays a smack sound
		// while the item is alive, then stays silent for 1 s until WaitForSFX clears the flag. A
		// killing hit of those types always plays it.
		if (m_currentHealth > 0) {
			if (!m_damagedByEffect) {
				if( a_type == DamageType.DAMAGE_FireDOT ||
					a_type == DamageType.DAMAGE_PoisonDOT ||
					a_type == DamageType.DAMAGE_GenericAspect ||
					a_type == DamageType.DAMAGE_GenericBreath ) {
						
					SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
					m_damagedByEffect = true;
					Invoke("WaitForSFX", 1f);
				}
			}
		} else if (m_currentHealth <= 0) {
			if( a_type == DamageType.DAMAGE_FireDOT ||
				a_type == DamageType.DAMAGE_PoisonDOT ||
				a_type == DamageType.DAMAGE_GenericAspect ||
				a_type == DamageType.DAMAGE_GenericBreath ) {
					
				SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
			}
		}
	}

	private void WaitForSFX() {
		m_damagedByEffect = false;
	}
	
	private IEnumerator DisplaySpell(AttackType m_type)
	{
		// The texture for this attack is loaded on first use only.
		if (m_spellTextures[(int)m_type] == null)
		{
			LoadSpellTexture(m_type);
		}
		
		m_spellSpinningSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_BossFinalSpellSpinning);
		
		m_material.mainTexture = m_spellTextures[(int)m_type];
		// Spin-up: speed climbs 300 deg/s each second from 400 to 700, which takes about a second.
		float t_rotSpeed = 400;
		while (t_rotSpeed < 700)
		{
			t_rotSpeed += 300f * Time.deltaTime;
			transform.Rotate(Vector3.up, t_rotSpeed * Time.deltaTime);
			yield return null;
		}
		// For eight frames the item turns a fixed 700 degrees per frame, not scaled by frame time.
		for (int i = 0; i < 8; i++)
		{
			transform.Rotate(Vector3.up, t_rotSpeed);
			yield return null;
		}
		// Slowdown from 700 to 120 deg/s at 300 deg/s², about 1.9 s.
		while (t_rotSpeed > 120)
		{
			t_rotSpeed -= 300f * Time.deltaTime;
			transform.Rotate(Vector3.up, t_rotSpeed * Time.deltaTime);
			yield return null;
		}
		// The rest of the turn is measured so the spin ends at yaw 180. For example, at yaw 300
		// the value is -120, which wraps to 240 degrees.
		float t_remaining = 180f - transform.eulerAngles.y;
		if (t_remaining < 0)
			t_remaining += 360f;
		while (t_remaining != 0)
		{
			transform.Rotate(Vector3.up, t_rotSpeed * Time.deltaTime);
			// MoveTowards clamps at exactly 0, so the loop ends with no overshoot. The rotation is
			// snapped to yaw 180 afterwards anyway.
			t_remaining = Mathf.MoveTowards(t_remaining, 0, t_rotSpeed * Time.deltaTime);
			yield return null;
		}
		
		Destroy(m_spellSpinningSFX);
		
		transform.rotation = Quaternion.Euler(0f, 180f, 0f);
	}
	
	private IEnumerator HideSpell()
	{
		// Hiding turns half a revolution, starting at 300 deg/s and easing toward 120 deg/s, then
		// snaps to yaw 0.
		float t_rotSpeed = 300;
		float t_remaining = 180f;
		while (t_remaining != 0)
		{
			transform.Rotate(Vector3.up, t_rotSpeed * Time.deltaTime);
			t_remaining = Mathf.MoveTowards(t_remaining, 0, t_rotSpeed * Time.deltaTime);
			t_rotSpeed = Mathf.MoveTowards(t_rotSpeed, 120, 300f * Time.deltaTime);
			yield return null;
		}
		transform.rotation = Quaternion.Euler(0f, 0f, 0f);
	}
	
	/// <summary>
	/// Fills the cache slot for one attack type from Resources. A missing asset leaves the slot
	/// null, and DisplaySpell then tries to load it again on the next cast.
	/// </summary>
	void LoadSpellTexture(AttackType m_type) {
		switch (m_type)
		{
			case AttackType.Shard:
				m_spellTextures[(int)m_type] = Resources.Load("SpellIcons/ScrollTextures/RANGE_Bullet_Scroll") as Texture;
			break;
			case AttackType.Burst:
				m_spellTextures[(int)m_type] = Resources.Load("SpellIcons/ScrollTextures/RANGE_Burst_Scroll") as Texture;
			break;
			case AttackType.Spread:
				m_spellTextures[(int)m_type] = Resources.Load("SpellIcons/ScrollTextures/RANGE_Shotgun_Scroll") as Texture;
			break;
			case AttackType.Boomerang:
				m_spellTextures[(int)m_type] = Resources.Load("SpellIcons/ScrollTextures/RANGE_BoomerangT1_Scroll") as Texture;
			break;
			case AttackType.Mayhem:
				m_spellTextures[(int)m_type] = Resources.Load("SpellIcons/ScrollTextures/RANGE_Turret_Scroll") as Texture;
			break;
		}
	}
	
	protected override void OnDestroy() {
		base.OnDestroy();
		// If the item is destroyed during DisplaySpell, the spinning sound would otherwise keep
		// playing. The explosion sound plays whenever the item is destroyed.
		Destroy(m_spellSpinningSFX);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniExplosion);
	}
}
