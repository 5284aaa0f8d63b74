/*
 * Runs the alchemist boss fight. Start copies the inspector stats into the base character fields,
 * wires up the lightning and poison hazards, and, if the normal boss was beaten before, has a 50%
 * chance to switch to hard mode. The public Begin/Start/Spawn methods start each attack: they
 * drive iTween paths, pots and coroutines that end through callbacks or by waiting for the pot to
 * be destroyed. TakeDamage turns m_invulnerable on when health falls below the threshold picked by
 * m_currentThreshold; LabAssistants turns it off and moves to the next threshold. SetHidden and
 * SetShielded switch colliders, renderers and the shield's alpha together, and Update shows
 * m_invulnerable on the boss bar and the outline every frame.
 */
using System.Collections;
using UnityEngine;

public class BossAlchemist : Enemy {
    // Attack types
    public enum AttackTypes {
        Attack_None,
        Attack_LightningRush,
        Attack_FirePillar,
        Attack_PoisonRain,
        Attack_IceSpikes,
        Attack_Invalid
    };

	/// <summary>
	/// These bound the alpha of the shield material. TweenShield moves the alpha by
	/// m_shieldTweenSpeed per second, so a full fade between 0 and 0.4588 takes about 0.46 seconds.
	/// </summary>
	private const float m_minShield = 0.0f;
	private const float m_maxShield = 0.45882353f; // 117/255
	private const float m_shieldTweenSpeed = 1f;

    public const float HIDE_HP_THRESHOLD_ONE = 0.75f;
    public const float HIDE_HP_THRESHOLD_TWO = 0.5f;
    public const float HIDE_HP_THRESHOLD_THREE = 0.25f;

    /// <summary>
    /// These are fractions of max health. TakeDamage checks only the one that matches
    /// m_currentThreshold (0, 1 or 2). For example, with 1000 max health at threshold 0, the boss
    /// becomes invulnerable once health drops below 600.
    /// </summary>
    public const float INVULN_HP_THRESHOLD_ONE = 0.6f;
    public const float INVULN_HP_THRESHOLD_TWO = 0.35f;
    public const float INVULN_HP_THRESHOLD_THREE = 0.05f;

    /// <summary>
    /// Start copies these inspector values into the base stats. In normal mode m_eMaxHealth goes
    /// through ScaleHealth; in hard mode it is multiplied by HARD_MODE_HEALTH_MULTIPLIER instead.
    /// </summary>
    public float m_eDashTime = 0.0f;
    public int m_eMaxHealth = 0;
    public int m_eMaxEnergy = 0;
    public int m_eMeleePower = 0;
    public int m_eRangedPower = 0;
    public int m_eMeleeSpeed = 0;
    public int m_eRangedSpeed = 0;
    public float m_eKnockbackTime = 0.0f;

    /// <summary>
    /// Start copies these into the hazard components once, so changing them afterwards has no
    /// effect on the hazards.
    /// </summary>
    public int m_poisonRainDamage = 50;
    public int m_lightningDamage = 50;

    // objects
    public GameObject m_potPrefab = null;
    /// <summary>
    /// This is the one pot the boss currently holds. SpawnPot replaces it and CastSpell destroys
    /// it. IceAttack and PoisonRain poll it until it compares equal to null, which for a Unity
    /// object is also true once it has been destroyed.
    /// </summary>
    public GameObject m_potInstance = null;
    public GameObject m_shield = null;
    /// <summary>
    /// Reading Renderer.material gives this object its own material instance, so fading the shield
    /// does not affect other users of the shared material.
    /// </summary>
    private Material m_shieldMaterial = null;
    public GameObject m_drinkPot = null;
    public GameObject m_LightningField = null;
    public GameObject m_IceSpikes = null;
    /// <summary>
    /// PoisonRain indexes these two arrays in parallel, so the particle array must cover every zone
    /// index that a poison rain can reach.
    /// </summary>
    public GameObject[] m_poisonRainZones = null;
    public GameObject[] m_poisonRainParticles = null;
    /// <summary>
    /// SetThrowType must be called to set this before Attack runs, because Attack instantiates it.
    /// </summary>
    private GameObject m_projectile = null;
	public Transform m_throwOrigin = null;
    public float m_throwSpeed = 0.0f;
    public GameObject m_Cauldron = null;
    public GameObject m_CauldronSpoon = null;
    public GameObject[] m_labAssistantSpawnPoints = null;
    public GameObject m_potSpawnPoint = null;
    public GameObject m_launchCollider = null;

	public GameObject m_doodad1 = null;
	public GameObject m_doodad2 = null;
	public GameObject m_doodad3 = null;
	public GameObject m_doodad4 = null;
	
	private SkinnedMeshRenderer m_renderer = null;
    private CharacterController m_controller = null;
    private EnemyHead m_headBox = null;
    private EnemyLaunchCollider m_ChildCollider = null;
	
	private GameObject m_LightningParticle = null;
    private GameObject m_IceParticle = null;
	
	public int m_firePotsThrown = 4; //Number of fire pots thrown while the lab assisstants are deployed
	/// <summary>
	/// This picks which invulnerability threshold TakeDamage checks. Only LabAssistants increments
	/// it; from 3 onward the switch falls to default and the boss never becomes invulnerable again.
	/// </summary>
	private int m_currentThreshold = 0;
	
	/// <summary>
	/// This inclusive zone range is computed in BeginPoisonRain and read later by the PoisonRain
	/// coroutine once the pot has broken.
	/// </summary>
	private int m_poisonMin = 0;
	private int m_poisonMax = 0;

    /// <summary>
    /// CinematicDoneMessage sets this, and LaughSFX waits every frame until it is non-null.
    /// </summary>
    private System.Action m_cinematicCallback = null;

    /// <summary>
    /// This limits the special hurt sound for effect damage to once per second; WaitForSFX, invoked
    /// one second later, clears it.
    /// </summary>
    private bool m_damagedByEffect = false;

    /// <summary>
    /// While this is true, TakeDamage returns before any damage is applied. Update also uses it to
    /// set the boss bar shield and the outline colour.
    /// </summary>
    private bool m_invulnerable = false;
    /// <summary>
    /// SpawnPot reads this as 1 fire, 2 poison, 3 ice. Any other value spawns the pot with no trail
    /// and no tint.
    /// </summary>
    private int m_potType = 1; // Fire Pot
    public bool m_hardMode = false;

    private const float HARD_MODE_HEALTH_MULTIPLIER = 1.5f;
    private const string HARD_MODE_LAB_ASSISTANT_PATH = "Characters/Enemies/GruntMageLabAssistant";
    private string m_LabAssistantPath = "Characters/Enemies/GruntLabAssistant";
	
    /// <summary>
    /// m_shield must already be assigned when Awake runs, because its renderer's material is
    /// fetched here. m_hideLength comes from the length of the "hide" clip.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        m_hideLength = animation["hide"].length;
        m_renderer = GetComponentInChildren<SkinnedMeshRenderer>();
        m_controller = GetComponent<CharacterController>();
        m_headBox = GetComponentInChildren<EnemyHead>();
        m_ChildCollider = GetComponentInChildren<EnemyLaunchCollider>();
        m_shieldMaterial = m_shield.GetComponent<Renderer>().material;
        m_cinematicCallback = null;

    }

    protected override void Start() {
        base.Start();
		
        // This plays the laugh twice and then idles, in step with the two laugh sounds that
        // LaughSFX plays 2.5 seconds apart.
        animation.Play("Laugh");
        animation.PlayQueued("Laugh");
        animation.PlayQueued("idle");
        StartCoroutine("LaughSFX");

        m_characterArchetype = CharacterArchetype.TYPE_Fly;
        m_isBoss = true;
        
        m_maxHealth = ScaleHealth(m_eMaxHealth);
        m_currentHealth = m_maxHealth;
        m_maxMana = m_eMaxEnergy;
        m_currentMana = m_maxMana;
        m_meleePower = m_eMeleePower;
        m_rangedPower = m_eRangedPower;
        m_meleeSpeed = m_eMeleeSpeed;
        m_rangedSpeed = m_eRangedSpeed;
        m_knockbackTime = m_eKnockbackTime;
        m_dashTime = m_eDashTime;
		
        // Initialize Weapons and Spells
        EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);
        GameObject spell = Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject;
        EquipSpell(spell, true);

        // Initialize Hazards
        DamageZone hazard = m_LightningField.GetComponent<DamageZone>();
        hazard.Source = this;
        hazard.DamageType = DamageType.DAMAGE_Lightning;
        hazard.Damage = m_lightningDamage;
        hazard.HitSound = SoundType.SOUND_BossAlchZap;

        foreach (GameObject zone in m_poisonRainZones) {
            hazard = zone.GetComponent<PoisonRain>();
            hazard.Source = this;
            hazard.DamageType = DamageType.DAMAGE_Poison;
            hazard.Damage = m_poisonRainDamage;
            hazard.HitSound = SoundType.SOUND_SerketSword;
        }
		
        m_customAnimationName = "brew_begin";
        m_customAnimationTime = 0.0f;
        // The drink pot starts fully dissolved at -0.1; MaterializeDrinkPot raises the value to 1
        // and then brings it back.
        m_drinkPot.renderer.material.SetFloat("_Dissolve", -0.1f);
		
        // Set boss specific immunities
        m_resistsFlinching = true;
        m_resistsExternalMovementForces = true;
        m_resistsComboKnockback = true;

        // By default the Alchemist faces right
        Forward = ForwardDirection.FORWARD_Right;

        // The chance of hard mode is checked only against the normal boss's defeat flag; Killed
        // records a hard-mode win under a separate boss type.
        if (PersistentManager.GetBossDefeated(BossType.BOSS_Alchemist) && DravalixMath.FiftyFifty()) {
            m_hardMode = true;
        }

        if (m_hardMode) {
            m_LabAssistantPath = HARD_MODE_LAB_ASSISTANT_PATH;
            // This replaces the scaled health from above. For example, an m_eMaxHealth of 2000
            // gives 3000 max and current health.
            m_maxHealth = (int)(m_eMaxHealth * HARD_MODE_HEALTH_MULTIPLIER);
            m_currentHealth = m_maxHealth;
        }

        m_IceSpikes.GetComponent<IceSpikes>().SetSource(this);
    }

    protected override void Update() {
        base.Update();

        // These writes happen every frame, so whenever m_invulnerable changes the bar and outline
        // follow it on the next Update.
        if (m_invulnerable) {
            if (m_gameManager.GUI.BossBar != null)
                m_gameManager.GUI.BossBar.ShieldActive = true;
            m_material.SetColor("_OutlineColor", Color.white);
        } else {
            if (m_gameManager.GUI.BossBar != null)
                m_gameManager.GUI.BossBar.ShieldActive = false;
            m_material.SetColor("_OutlineColor", m_baseOutlineColor);
        }
    }

	/// <summary>
	/// Firing a spell first destroys any pot in hand, then spawns the projectile at the pot spawn
	/// point, rotated by the aim direction combined with the prefab's own rotation.
	/// </summary>
	public override void CastSpell(Vector3 a_direction) {
        base.CastSpell(a_direction);

        if (m_potInstance != null) {
            Destroy(m_potInstance);
        }

        GameObject newProjectile = Instantiate(m_equippedSpell.Projectile, m_potSpawnPoint.transform.position, Quaternion.LookRotation(a_direction) * m_equippedSpell.Projectile.transform.rotation) as GameObject;
		// Only exactly straight up or straight down gets an extra ±90° turn about world X, with
		// the sign taken from the facing direction cast to int. For example, aiming up with a
		// facing value of 1 turns the projectile by -90°.
		if (a_direction.Equals(Vector3.up)) {
			newProjectile.transform.Rotate(Vector3.right, -90.0f * (int)m_forwardDirection, Space.World);
		}
		else if (a_direction.Equals(Vector3.down)) {
			newProjectile.transform.Rotate(Vector3.right, 90.0f * (int)m_forwardDirection, Space.World);
		}
        newProjectile.GetComponent<SpellMovement>().InitializeProjectile(this, m_equippedSpell.Type, a_direction, m_equippedSpell.Projectile, null, null);
    }
	
	/// <summary>
	/// The pot spawns fully dissolved and with its collider off. MaterializePot fades it in, and
	/// EnablePotCollider turns the collider back on only after the pot has been thrown.
	/// </summary>
	public void SpawnPot() {
        // Create the Pot
        m_potInstance = Instantiate(m_potPrefab, m_potSpawnPoint.transform.position, Quaternion.identity) as GameObject;
		m_potInstance.GetComponentInChildren<Renderer>().material.SetFloat("_Dissolve", -0.1f);
        m_potInstance.collider.enabled = false;

        m_potInstance.animation.Play("PotWiggle");

        switch (m_potType) {
            case 1: // Fire Pot
                // The fire trail is shrunk, every transform under it is put on the
                // EnemyProjectiles layer, and it is then placed above and in front of the pot and
                // parented to it so it travels with the throw.
                GameObject fireTrail = ParticleManager.SpawnFireDOTParticle();
				fireTrail.transform.localScale = new Vector3(0.27f, 0.27f, 0.27f);
                foreach (Transform transform in fireTrail.GetComponentsInChildren<Transform>()) {
                    transform.gameObject.layer = Layer.EnemyProjectiles;
                }

                fireTrail.transform.position = m_potInstance.transform.position + new Vector3(0.0f, 3.3f, 1.0f);
                fireTrail.transform.parent = m_potInstance.transform;

                m_potInstance.GetComponentInChildren<Renderer>().material.SetColor("_Color", Color.red);
                break;
            case 2: // Poison Pot
                // This branch assumes the pot has a first child which itself has a first child.
                // Both are moved to the enemy projectile layer, and the first child is raised 2.5
                // and pushed forward 1.
                ParticleManager.SpawnSerketTrail(m_potInstance);
                m_potInstance.transform.GetChild(0).gameObject.layer = Layer.EnemyProjectiles;
                m_potInstance.transform.GetChild(0).GetChild(0).gameObject.layer = Layer.EnemyProjectiles;
                m_potInstance.transform.GetChild(0).position = m_potInstance.transform.GetChild(0).transform.position + new Vector3(0.0f, 2.5f, 1.0f);

                m_potInstance.GetComponentInChildren<Renderer>().material.SetColor("_Color", Color.green);
                break;
            case 3: // Ice Pot
                ParticleManager.SpawnSkadiTrail(m_potInstance);
                m_potInstance.transform.GetChild(0).gameObject.layer = Layer.EnemyProjectiles;
                m_potInstance.transform.GetChild(0).GetChild(0).gameObject.layer = Layer.EnemyProjectiles;
                m_potInstance.transform.GetChild(0).position = m_potInstance.transform.GetChild(0).transform.position + new Vector3(0.0f, 2.5f, 1.0f);

                m_potInstance.GetComponentInChildren<Renderer>().material.SetColor("_Color", Color.blue);
                break;
        }
		
		StartCoroutine("MaterializePot");
	}
	
	public void SetPotType(int a_type) {
        m_potType = a_type;
	}
	
	/// <summary>
	/// This moves _Dissolve toward 1 at one unit per second, so starting from -0.1 the pot appears
	/// in about 1.1 seconds.
	/// </summary>
	private IEnumerator MaterializePot() {
        var _mat = m_potInstance.GetComponentInChildren<Renderer>().material;
        while (_mat.GetFloat("_Dissolve") < 1.0f) {
            _mat.SetFloat("_Dissolve", Mathf.MoveTowards(_mat.GetFloat("_Dissolve"), 1.0f, Time.deltaTime));
            yield return null;
        }
	}
    /// <summary>
    /// The lightning field is switched on for the whole move. Every path ends with iTween calling
    /// LightningAttackDone on this object.
    /// </summary>
    public void BeginLightningAttack() {
        m_LightningField.SetActive(true);
        m_LightningField.collider.enabled = true;

        // The integer Random.Range excludes its upper bound, so choice is 0, 1 or 2: 1 runs the
        // rush path forward, 2 runs it reversed, and 0 runs the circle path at a higher speed.
        int choice = Random.Range(0, 3);
        if (choice == 1) {
            iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("LightningRush"), "speed", 70, "easetype", iTween.EaseType.easeInOutSine, "onComplete", "LightningAttackDone", "onCompleteTarget", gameObject));
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchElectricBallZigZag);
        }
        else if (choice == 2) {
            iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPathReversed("LightningRush"), "speed", 70, "easetype", iTween.EaseType.easeInOutSine, "onComplete", "LightningAttackDone", "onCompleteTarget", gameObject));
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchElectricBallZigZag);
        }
        else {
            iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("LightningCircle"), "speed", 95, "easetype", iTween.EaseType.easeInOutSine, "onComplete", "LightningAttackDone", "onCompleteTarget", gameObject));
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchElectricBallCircle);
        }

        // The particle spawns at the field sphere's centre offset from the boss and is parented to
        // the boss so it follows the path. The stored reference lets LightningAttackDone remove
        // it.
        GameObject newParticle = ParticleManager.SpawnAlchemistLightningParticle(transform.position + (m_LightningField.collider as SphereCollider).center, null);
        newParticle.transform.parent = transform;

        m_LightningParticle = newParticle;

        StartCoroutine("ShrinkBoss");
    }
	
	public void LightningAttackDone() {
        m_LightningField.collider.enabled = false;
        m_LightningField.SetActive(false);
        ParticleManager.KillParticleTrail(m_LightningParticle);      
		
        StartCoroutine("GrowBoss");
	}
	
	/// <summary>
	/// This starts the drink effects together: a zap sound now, drink sounds on a timer, a
	/// lightning particle one unit above the drink pot, and the pot's dissolve cycle.
	/// </summary>
	public void StartDrinkPot() {
        if (m_isMad) {
            DealConfusionDamage(m_equippedMelee.Damage * -3);
        }

		ZapSFX();
		StartCoroutine("DrinkSFX");
		ParticleManager.SpawnRaijinLightning(m_drinkPot.transform.position + new Vector3(0.0f, 1.0f, 0.0f), m_drinkPot);
		StartCoroutine("MaterializeDrinkPot");
	}
	
	/// <summary>
	/// This fades the pot in (about 1.1 seconds from -0.1), holds it for 0.9 seconds, then fades it
	/// back out, about 3.1 seconds in all.
	/// </summary>
	private IEnumerator MaterializeDrinkPot() {
        var _mat = m_drinkPot.GetComponentInChildren<Renderer>().material;
		while (_mat.GetFloat("_Dissolve") < 1.0f) {
            _mat.SetFloat("_Dissolve", Mathf.MoveTowards(_mat.GetFloat("_Dissolve"), 1.0f, Time.deltaTime));
			yield return null;
		}

        yield return new WaitForSeconds(0.9f);

        while (_mat.GetFloat("_Dissolve") > -0.1f) {
            _mat.SetFloat("_Dissolve", Mathf.MoveTowards(_mat.GetFloat("_Dissolve"), -0.1f, Time.deltaTime));
            yield return null;
        }
    }
	
	/// <summary>
	/// The boss scale moves toward 0.3 at 5 units per second, which takes about 0.14 seconds from
	/// full size. The field's local scale is set to the inverse so its world size stays the same;
	/// at a boss scale of 0.5 the field is 2, giving a world size of 1.
	/// </summary>
	private IEnumerator ShrinkBoss() {
		ZapSFX();
        while (gameObject.transform.localScale.x > 0.3f) {
            gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(0.3f, 0.3f, 0.3f), 5 * Time.deltaTime);
			float lightningSize = 1/gameObject.transform.localScale.x;
			m_LightningField.transform.localScale = new Vector3(lightningSize, lightningSize, lightningSize);
            yield return null;
        }
	}

	/// <summary>
	/// This mirrors ShrinkBoss, growing back to 1 while the inverse field scale keeps the lightning
	/// area the same size in the world.
	/// </summary>
	private IEnumerator GrowBoss() {
		ZapSFX();
        while (gameObject.transform.localScale.x < 1.0f) {
            gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), 5 * Time.deltaTime);
			float lightningSize = 1/gameObject.transform.localScale.x;
			m_LightningField.transform.localScale = new Vector3(lightningSize, lightningSize, lightningSize);
            yield return null;
        }
	}

    /// <summary>
    /// The pot is thrown straight down. Its collider stays off for PARRY_TIME seconds, and the
    /// spikes start only once the pot is gone.
    /// </summary>
    public void BeginIceAttack() {
        m_potInstance.GetComponentInChildren<Rigidbody>().AddForce(Vector3.down * m_throwSpeed, ForceMode.Impulse);
        Invoke("EnablePotCollider", PARRY_TIME);
        StartCoroutine("IceAttack");
    }

    /// <summary>
    /// The spikes start once the pot no longer exists and are turned off again by IceAttackDone 4
    /// seconds later.
    /// </summary>
    private IEnumerator IceAttack() {
        while (m_potInstance != null) {
            yield return null;
        }

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BreakPot);
        m_IceSpikes.GetComponent<IceSpikes>().SetSpikesActive(true);
        Invoke("IceAttackDone", 4.0f);
    }
	
	public void IceAttackDone() {
        m_IceSpikes.GetComponent<IceSpikes>().SetSpikesActive(false);
    }

    /// <summary>
    /// The affected zones are clamped to the array. With 5 zones, zone 0 with adjacency 1 gives
    /// 0..1, and zone 4 gives 3..4. a_zone itself must be a valid index, because it is used to aim
    /// the throw.
    /// </summary>
    public void BeginPoisonRain(int a_zone, int a_adjacency) {
        m_poisonMin = Mathf.Max(a_zone - a_adjacency, 0);
        m_poisonMax = Mathf.Min(a_zone + a_adjacency, m_poisonRainZones.Length - 1);

        // The impulse points from the pot toward the centre of the target zone's bounds and has a
        // strength of m_throwSpeed.
        m_potInstance.GetComponentInChildren<Rigidbody>().AddForce((m_poisonRainZones[a_zone].collider.bounds.center - m_potInstance.transform.position).normalized * m_throwSpeed, ForceMode.Impulse);
        Invoke("EnablePotCollider", PARRY_TIME);
        StartCoroutine("PoisonRain");
    }
	
	private IEnumerator PoisonRain() {
        // Wait until the pot breaks to start the effect
        while (m_potInstance != null) {
            yield return null;
        }

        // Activate the hazard areas
        for (int i = m_poisonMin; i <= m_poisonMax; ++i) {
            m_poisonRainZones[i].GetComponent<PoisonRain>().StartRain();
            m_poisonRainParticles[i].GetComponent<ParticleSystem>().Play();
        }
	}
	
	private void EnablePotCollider() {
		m_potInstance.collider.enabled = true;
	}
	
	public void StartLabAssistantPhase() {
		StartCoroutine("LabAssistants");
	}
	
	/// <summary>
	/// The state is switched to Hide, and the coroutine waits until the state machine has left it
	/// before hiding the body.
	/// </summary>
	public IEnumerator LabAssistants(){
        StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Hide);
        while (StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hide)
            yield return null;
		SetHidden(true);

		yield return new WaitForSeconds(0.3f);

		// One assistant spawns at each spawn point. Normal difficulty is the level number plus 5,
		// capped at 9: level 2 gives 7, and level 6 or higher gives 9. Hard mode always uses 3.
		foreach (GameObject _spawnPoint in m_labAssistantSpawnPoints) {
			GameObject _enemy = Instantiate(Resources.Load(m_LabAssistantPath), _spawnPoint.transform.position, Quaternion.identity) as GameObject;

            if (m_hardMode) {
                _enemy.GetComponent<Enemy>().DifficultyLevel = 3;
            } else {
                _enemy.GetComponent<Enemy>().DifficultyLevel = Mathf.Min(m_gameManager.LevelNum + 5, 9);
            }

			_enemy.GetComponent<Character>().MoveToOptimalPosition(_spawnPoint.transform.position, Direction.DIRECTION_None);
            // The blind effect is given an infinite duration, and the room's enemy count is
            // updated with each new assistant.
            _enemy.GetComponent<Character>().GiveBlindEffect(float.PositiveInfinity);
            m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(_enemy);
			
            ParticleManager.SpawnEnemyPoofParticle(_enemy.collider.bounds.center);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofIn);
		}

		// Invulnerability lasts from the moment a threshold is crossed until this point. Moving
		// the threshold here makes TakeDamage check the next, lower health fraction.
		m_invulnerable = false;
		m_currentThreshold++;
	}
	
	/// <summary>
	/// While shielded, the body and launch colliders are off and the shield collider is on, so hits
	/// land on the shield instead.
	/// </summary>
	public void SetShielded(bool a_shielded) {
        IsShielded = a_shielded;
		collider.enabled = !a_shielded;
		m_launchCollider.collider.enabled = !a_shielded;
		m_launchCollider.GetComponent<EnemyLaunchCollider>().enabled = !a_shielded;
		m_shield.collider.enabled = a_shielded;
		StartCoroutine("TweenShield", a_shielded);
	}

    /// <summary>
    /// The tween starts from the shield's current alpha, so a tween in the opposite direction
    /// continues smoothly from wherever the last one stopped.
    /// </summary>
    private IEnumerator TweenShield(bool a_shielded) {
		if (a_shielded) {
			float alpha = m_shieldMaterial.color.a;
			while (alpha < m_maxShield) {
				alpha = Mathf.MoveTowards(alpha, m_maxShield, m_shieldTweenSpeed * Time.deltaTime);
				m_shieldMaterial.color = new Color(m_shieldMaterial.color.r, m_shieldMaterial.color.g, m_shieldMaterial.color.b, alpha);
				yield return null;
			}
		}
		else {
			float alpha = m_shieldMaterial.color.a;
			while (alpha > m_minShield) {
				alpha = Mathf.MoveTowards(alpha, m_minShield, m_shieldTweenSpeed * Time.deltaTime);
				m_shieldMaterial.color = new Color(m_shieldMaterial.color.r, m_shieldMaterial.color.g, m_shieldMaterial.color.b, alpha);
				yield return null;
			}
		}
	}

	public void Hide() {
        StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Hide);
        StartCoroutine(Hiding());
	}
	
	public void Unhide() {
		SetHidden(false);
	}
	
	/// <summary>
	/// The projectile is held at the throw origin until the state reaches the single melee attack,
	/// then held 0.06 seconds more before being released. The projectile prefab must have a
	/// WormSpit component.
	/// </summary>
	private IEnumerator Attack(Vector3 a_target) {
		yield return new WaitForSeconds(0.31958333f); // to sync attack to animation
		
		// equip toxin vial
		GameObject _thrownObject = Instantiate(m_projectile) as GameObject;
		_thrownObject.transform.parent = m_throwOrigin;
		_thrownObject.transform.localPosition = Vector3.zero;
		_thrownObject.GetComponent<WormSpit>().Caster = this;

        if (m_isMad) {
            DealConfusionDamage(m_equippedMelee.Damage * -3);
        }

        // Wait for the animation to progress
		while (m_stateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack) {
			yield return null;
		}
		yield return new WaitForSeconds(0.06f); // hold the object in hand

		// throw spit
		_thrownObject.transform.parent = null;
		// The impulse aims from the projectile's collider centre to the target. Its collider is
		// enabled only after Enemy.MANA_REGEN_RATE seconds, which are used here as the delay.
		_thrownObject.rigidbody.AddForce((a_target - _thrownObject.collider.bounds.center).normalized * m_throwSpeed, ForceMode.Impulse);
		yield return new WaitForSeconds(Enemy.MANA_REGEN_RATE);
		_thrownObject.collider.enabled = true;
	}

    /// <summary>
    /// This uses the same wait-out-the-Hide-state pattern as LabAssistants before hiding.
    /// </summary>
    private IEnumerator Hiding() {
        while (StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hide) {
            yield return null;
        }
        SetHidden(true);
    }

    /// <summary>
    /// Visible means shielded, and hidden means not shielded.
    /// </summary>
    public void SetHidden(bool a_isHidden) {
        m_controller.enabled = !a_isHidden;
        m_renderer.enabled = !a_isHidden;

		m_doodad1.renderer.enabled = !a_isHidden;
		m_doodad2.renderer.enabled = !a_isHidden;
		m_doodad3.renderer.enabled = !a_isHidden;
		m_doodad4.renderer.enabled = !a_isHidden;

        m_headBox.collider.enabled = !a_isHidden;
        m_ChildCollider.collider.enabled = !a_isHidden;
        m_ChildCollider.enabled = !a_isHidden;
		
        // SetShielded(false) turns the body and launch colliders back on, so the hidden branch
        // below turns them off again after it. The poof spawns at the collider's centre before
        // those colliders are disabled.
        SetShielded(!a_isHidden);
        ParticleManager.SpawnEnemyPoofParticle(collider.bounds.center);
        if (a_isHidden) {
            collider.enabled = false;
            m_launchCollider.collider.enabled = false;
            m_launchCollider.GetComponent<EnemyLaunchCollider>().enabled = false;
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofOut);
        } else {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofIn);
        }
    }
	
	public void SetThrowType(ProjectileType a_projectile) {
        m_projectile = Resources.Load(a_projectile.ResourcePath()) as GameObject;
	}

    /// <summary>
    /// An invulnerable boss returns before base.TakeDamage is called. Otherwise the branches below
    /// run after the base call and only choose sounds, the pot achievement and the next
    /// invulnerability state.
    /// </summary>
    public override void TakeDamage(
            object a_damageSource,
            DamageType a_type,
            int a_damageAmount,
            int a_staggerAmount,
            Vector3 a_momentum,
            float a_hitTime,
            bool a_causeFlinch = true,
            bool a_causeAirFlinch = true) {
        if (m_invulnerable) {
            return;
        }

        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);

        // Determine whether or not the boss' shields are active. Ekyto's Aspect and Enkidu's Breath can pierce the shield.
        if (IsShielded && a_type != DamageType.DAMAGE_FireDOT
                && a_type != DamageType.DAMAGE_PoisonDOT
                && a_type != DamageType.DAMAGE_GenericAspect
                && a_type != DamageType.DAMAGE_GenericBreath) {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossShieldHit);
        } else if (m_currentHealth > 0) {
            // Play a special damage sound effect if the damage is coming from Enkidu's Breath or Ekyto's Aspect.
            if (!m_damagedByEffect && (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())) {
                m_damagedByEffect = true;
                Invoke("WaitForSFX", 1.0f);
                PlayHurtSFX();
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            } else {
                // Regular progression hurt sound damage
                if (a_type == DamageType.DAMAGE_Spell) {
                    // A spell hit plays the hurt sound on about 40% of hits, and the melee and
                    // launch family below on about 70%.
                    if (Random.Range(0f, 1f) > .6) {
                        PlayHurtSFX();
                    }
                } else if (a_type == DamageType.DAMAGE_Melee
                        || a_type == DamageType.DAMAGE_GenericLaunch
                        || a_type == DamageType.DAMAGE_FrozenLaunch
                        || a_type == DamageType.DAMAGE_Pot
                        || a_type == DamageType.DAMAGE_BalorShockwave) {
                    if (Random.Range(0f, 1f) > .3) {
                        PlayHurtSFX();
                    }
                }
            }
        } else if (m_currentHealth <= 0) {
            if (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant()) {
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
            // The pot achievement needs the killing hit itself to be pot damage.
            if (a_type == DamageType.DAMAGE_Pot) {
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_KILL_ALCH_WITH_POT);
            }
		}
		
		// verify current threshold status
		switch (m_currentThreshold) {
		case 0: // Till threshold 1
			if ((float)CurrentHealth/MaxHealth < INVULN_HP_THRESHOLD_ONE) { 
				// Phase 2 - Lab Assistants
				m_invulnerable = true;
			}
			break;
		case 1: // Till threshold 2
			if ((float)CurrentHealth/MaxHealth < INVULN_HP_THRESHOLD_TWO) {
				// Phase 3 - Fire Pots
				m_invulnerable = true;
			}
			break;
		case 2: // Till threshold 3
			if ((float)CurrentHealth/MaxHealth < INVULN_HP_THRESHOLD_THREE) {
				// Phase 4 - Steroids
				m_invulnerable = true;
			}
			break;
		default:
			break;
		}
    }

    private void WaitForSFX() {
        m_damagedByEffect = false;
    }
	
	private void PlayHurtSFX() {
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchHurt);
	}

    /// <summary>
    /// Cleanup and unlocks happen only when the base Killed returns true. Hard-mode wins are
    /// recorded under the alternate boss type.
    /// </summary>
    public override bool Killed(Vector3 a_momentum) {
        if (base.Killed(a_momentum)) {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchDeath);
            SetShielded(false);
            Destroy(m_shield);
            Destroy(m_LightningField);
            m_IceSpikes.GetComponent<IceSpikes>().SetSpikesActive(false);
            m_IceSpikes.GetComponent<IceSpikes>().KillSpikes();
            if (m_hardMode) {
                PersistentManager.SetBossDefeated(BossType.BOSS_AlchemistAlt);
            } else {
                PersistentManager.SetBossDefeated(BossType.BOSS_Alchemist);
            }
            UnlockManager.UnlockSpirit(UnlockType.UNLOCK_TheAlchemist);
            UnlockManager.UnlockSpell(UnlockType.UNLOCK_FirePillar);
            return true;
        }
        return false;
    }
	
    private void ZapSFX() {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchStatic);
	}
	
	/// <summary>
	/// The four drink sounds play at 1.0, 1.5, 2.0 and 2.4 seconds after the coroutine starts.
	/// </summary>
	private IEnumerator DrinkSFX() {
		yield return new WaitForSeconds(1.0f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchDrink);
		yield return new WaitForSeconds(0.5f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchDrink);
		yield return new WaitForSeconds(0.5f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchDrink);
		yield return new WaitForSeconds(0.4f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchDrink);
		
	}
	
	/// <summary>
	/// After the two laughs, this waits for the cinematic callback, calls it, waits one frame, and
	/// then marks the AI_BossAlchemist component on this object as done with the cinematic.
	/// </summary>
	private IEnumerator LaughSFX() {
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchLaugh);
		yield return new WaitForSeconds(2.5f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchLaugh);
        while (m_cinematicCallback == null) {
            yield return null;
        }
        m_cinematicCallback();
        yield return null;
        GetComponent<AI_BossAlchemist>().CinematicDone = true;
	}

    /// <summary>
    /// This stores the callback so that LaughSFX can call it once the laughs have played.
    /// </summary>
    public override void CinematicDoneMessage(System.Action a_callbackFunction) {
        base.CinematicDoneMessage(a_callbackFunction);
        m_cinematicCallback = a_callbackFunction;
    }
}
