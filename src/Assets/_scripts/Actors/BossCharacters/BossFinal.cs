/*
 * Runs the scripted final boss fight and its ending. Awake reads from StoryManager which god the
 * boss wears, and Start uses that to choose textures, colors, icon and stats. Outside code drives
 * the fight through ShowOff, SpawnShield and DespawnShield, each of which starts a named
 * coroutine; ShowOff waits until CinematicDoneMessage has stored a callback. SpawnShield blows
 * players and enemies away, raises the shield and spawns a weapon, a spell and an aspect that idle
 * along ItemIdlePath, while DespawnShield drops the shield for a while and then runs SpawnShield
 * again. The first lethal hit revives the boss to half health, and the second runs the unlocks and
 * FinalCutscene, which swaps the roles of player and god and then loads the victory level.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Behavior for a source-originating boss monster.
/// </summary>
public class BossFinal : Enemy
{
    // ----------------------------------------------------------------------
    //  Variables
    // ----------------------------------------------------------------------
    public int m_eMaxHealth;				// This boss's maximum health

    /// <summary>
    /// Instantiated by DoSpawnShield at ItemIdlePath[0]; each prefab must carry the matching
    /// BossFinalWeapon, BossFinalSpell or BossFinalAspect component, or the GetComponent result is
    /// null and setting Boss on it throws.
    /// </summary>
    public GameObject m_weaponPrefab;		// Prefab for the weapon to spawn
    public GameObject m_spellPrefab;		// Prefab for the spell to spawn
    public GameObject m_aspectPrefab;		// Prefab for the aspect to spawn
    
    /// <summary>
    /// DoSpawnShield unparents this object so it stays in place while the boss is pushed, and tints
    /// it with the primary color and piece texture before showing it; Start hides it at first.
    /// </summary>
    public GameObject m_shield;				// Shield particle
    public Transform[] m_ItemIdleTransformPath; // (Designer-curated) waypoints the items in the fight idle on

    // State variables
    private System.Action m_showOffCallback;	// Callback for showing off
    /// <summary>
    /// Overwritten on every pass through DoSpawnShield, so after a despawn and respawn cycle these
    /// fields point at the newest items.
    /// </summary>
    private BossFinalWeapon m_weaponInstance;	// Spawned boss weapon
    private BossFinalSpell m_spellInstance;		// Spawned boss spell
    private BossFinalAspect m_aspectInstance;	// Spawned boss aspect
   
    /// <summary>
    /// Gates TakeDamage and the final-death branch of Killed; it is false during the resurrection
    /// and for good after the final death.
    /// </summary>
    private bool m_canBeKilled;						// Can this boss be killed?
    /// <summary>
    /// The first call to Killed sets this, so the revival happens once and the next lethal hit is
    /// the final death.
    /// </summary>
    private bool m_hasRevived;						// Did this boss revive itself?
    /// <summary>
    /// Fight stage: 0 at start, 1 once health first drops below half, and 2 after the revival;
    /// other code reads and writes it through Threshold.
    /// </summary>
    private int m_threshold;						// The threshold of boss pieces to shatter
    /// <summary>
    /// Set in Awake from StoryManager and read by SetupColors in Start and by the cutscene
    /// dialogue; CurrentGod lets the cutscene assign a god to a freshly spawned boss.
    /// </summary>
    private BossType m_currentGod;					// the god th player has the Remnant of
    /// <summary>
    /// Chosen in SetupColors and shown beside the resurrection messages; it stays null if
    /// m_currentGod matches none of the switch cases.
    /// </summary>
    private Texture2D m_currentGodIcon;				// icon for the god this player has the remnant of
    
    // Visuals
    public Texture m_memnonPieces;		// The texture to map onto the boss's weapon, spell, and aspect
    /// <summary>
    /// SetupColors copies the one matching m_currentGod into m_spellPieces, which textures the
    /// shield and is exposed through PiecesTexture.
    /// </summary>
    public Texture m_gilgameshPieces;	// The texture to map onto the boss's weapon
    public Texture m_theseusPieces;		// The texture to map onto the boss's weapon
    public Texture m_midasPieces;		// The texture to map onto the boss's weapon
    public Texture m_chulainnPieces;	// The texture to map onto the boss's weapon
    public Texture m_ghatPieces;		// The texture to map onto the boss's weapon
    public Texture m_hanumanPieces;		// The texture to map onto the boss's weapon

    /// <summary>
    /// SetupColors puts the one matching m_currentGod on the main texture of the child objects
    /// named Renderer and Renderer2.
    /// </summary>
    public Texture m_memnonGod;
    public Texture m_gilgameshGod;
    public Texture m_theseusGod;
    public Texture m_midasGod;
    public Texture m_chulainnGod;
    public Texture m_ghatGod;
    public Texture m_hanumanGod;
    /// <summary>
    /// Null until SetupColors finds a matching god.
    /// </summary>
    private Texture m_spellPieces;			// The current set of texture pieces

    /// <summary>
    /// Color pairs per god; SetupColors copies one pair into m_primaryColor and m_secondaryColor,
    /// and the primary one tints the shield. The three-argument Color constructor leaves alpha at
    /// 1.
    /// </summary>
    private Color m_memnonPrimary = new Color(0.7460f, 0.2180f, 0.0940f);
    private Color m_memnonSecondary = new Color(0.8630f, 0.3400f, 0.2150f);
    private Color m_hanumanPrimary = new Color(0.0f, 0.0f, 0.0f);
    private Color m_hanumanSecondary = new Color(1.0f, 1.0f, 1.0f);
    private Color m_ghatPrimary = new Color(0.2810f, 0.7340f, 0.3240f);
    private Color m_ghatSecondary = new Color(0.2810f, 0.7340f, 0.3240f);
    private Color m_midasPrimary = new Color(0.7f, 0.54f, 0.0f);
    private Color m_midasSecondary = new Color(0.5f, 0.34f, 0.0f);
    private Color m_theseusPrimary = new Color(0.2470f, 0.2750f, 0.0980f);
    private Color m_theseusSecondary = new Color(0.5960f, 0.1020f, 0.5330f);
    private Color m_gilgameshPrimary = new Color(0.1950f, 0.2660f, 0.6250f);
    private Color m_gilgameshSecondary = new Color(0.2810f, 0.7340f, 0.3240f);
    private Color m_chulainnPrimary = new Color(0.4340f, 0.0660f, 0.4220f);
    private Color m_chulainnSecondary = new Color(0.5040f, 0.2150f, 0.8630f);

    // Textures
    public Texture2D m_blackPixel;
    /// <summary>
    /// Fade textures: FinalCutscene switches the camera fade to white so its cuts flash white, then
    /// sets black back once it has requested the level change.
    /// </summary>
    public Texture2D m_whitePixel;

    // Story beacon particle
    private GameObject m_pillarParticle;

    // ----------------------------------------------------------------------
    //  Methods
    // ----------------------------------------------------------------------
    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    protected override void Awake()
    {
        // Base class call
        base.Awake();

        // STate initialization
        m_threshold = 0;
        // The boss starts killable and not yet revived, so the first lethal hit goes to the
        // revival branch of Killed.
        m_hasRevived = false;
        m_canBeKilled = true;

        // Read in Awake so the value is ready when Start calls SetupColors; anything that sets
        // CurrentGod before Start runs changes the look the boss gets.
        m_currentGod = StoryManager.GetAstralBoss();
    }

    /// <summary>
    /// Start is called just before any of the Update methods is called the first time.
    /// </summary>
    protected override void Start()
    {
        // The base setup runs first, then SetupColors, which needs m_currentGod from Awake.
        base.Start();
       
       
        // Also sets m_currentGodIcon, which the resurrection messages use later.
        SetupColors();
     
        // Setup stats
        m_isBoss        	 = true;
        // The designer value is passed through ScaleHealth and the boss starts at full health.
        m_maxHealth      	 = ScaleHealth(m_eMaxHealth);
        m_currentHealth		 = m_maxHealth;

        // Setup equipment
        EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);

        // Setup resistances
        m_resistsFlinching = true;
        // Together with flinch and combo knockback resistance this keeps hits from moving or
        // interrupting the boss; the wind push in DoSpawnShield skips the boss itself.
        m_resistsExternalMovementForces = true;
        m_resistsComboKnockback = true;

        // State initialization
        m_showOffCallback = null;

        // Hide the shield
        m_shield.SetActive(false);
    }

    /// <summary>
    /// Make this boss move into an active idle and wait until
    /// a player does something to wake it up.
    /// </summary>
    /// <param name="a_finishCallback">callback function when finished showing off</param>
    public void ShowOff(System.Action a_finishCallback)
    {
        // Started by name, so StopAllCoroutines in Killed also cancels it; the string form passes
        // a single argument, which here is the callback.
        StartCoroutine("DoShowOff", a_finishCallback);
    }

    /// <summary>
    /// Spawn the boss's shield, which cannot be damaged.
    /// </summary>
    /// <param name="a_finishCallback">callback function when shield is spawned</param>
    public void SpawnShield(System.Action a_finishCallback)
    {
        // The callback fires only after the whole push, shield and item spawning sequence has
        // ended, several seconds later.
        StartCoroutine("DoSpawnShield", a_finishCallback);
    }

    /// <summary>
    /// Despawn the boss's shield so we know we can't hurt it.
    /// </summary>
    /// <param name="a_finishCallback">callback function when shield deactivated</param>
    public void DespawnShield(System.Action a_finishCallback)
    {
        // The callback is passed on to the SpawnShield started at the end of the cycle, so it
        // fires after the shield and a fresh set of items are back, not when the shield drops.
        StartCoroutine("DoDespawnShield", a_finishCallback);
    }

    /// <summary>
    /// Co-routine for showing off to the player when a player comes into the boss fight area
    /// </summary>
    /// <param name="a_finishCallback"></param>
    IEnumerator DoShowOff(System.Action a_finishCallback)
    {
        // Wait for callback function
        while (m_showOffCallback == null)
            yield return null;

        // Runs the stored cinematic callback once, then waits one frame before reporting back to
        // the caller.
        m_showOffCallback();
        yield return null;

        // A null callback is allowed; Callback skips it.
        Callback(a_finishCallback);
    }

    /// <summary>
    /// Co-routine for spawning the boss's shield which blocks all incoming damage
    /// until the player beats on the shield some and under goes the wind effect.
    /// </summary>
    /// <param name="a_finishCallback"></param>
    IEnumerator DoSpawnShield(System.Action a_finishCallback)
    {
        // First detach the shield from this enemy, disable collision 
	    //   so the Zephyrus wind effect can affect the boss
        m_shield.transform.parent = null;
	    // The collider and the movement controller are turned off here and are not turned back on
	    // anywhere in this class.
	    GetComponent<CapsuleCollider>().enabled = false;
	    m_movement.Controller.enabled = false;

        // Get a list of players and enemies
        GameObject[] _players = GameObject.FindGameObjectsWithTag("Player");
        // Both lists are snapshots taken once, so objects spawned during the push are not affected
        // and destroyed ones show up as null entries.
        GameObject[] _enemies = GameObject.FindGameObjectsWithTag("CleanUp");

        // The breath particle appears 10 units left of and 3 units above the middle item position.
        ParticleManager.SpawnZephyrusBreathParticle(MidItemPosition + Vector3.left * 10.0f + Vector3.up * 3.0f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ZephyrusSword);

        // Cleared while the shield is up; DoDespawnShield sets it back to true when the shield
        // drops.
        m_magnetic = false;
	    // The push lasts 25 frames: every frame each target's ForwardForce is set to -110 again,
	    // while the push particle is spawned only on the first frame (i == 0), so each target gets
	    // exactly one particle.
	    for (int i = 0; i < 25; i++)
	    {
            // Set players
		    for (int j = _players.Length - 1; j >= 0; j--)
		    {
			    // Players without a Movement component are skipped and are not pushed.
			    Movement _movement = _players[j].GetComponent<Movement>();
			
			    if (_movement != null)
			    {
				    _movement.ForwardForce = -110f;
				    if (i == 0)
				    {
					    // Placed beyond the target's right edge: with a collider center at x = 5
					    // and width 2, the particle sits at x = 7, one unit past the edge.
					    GameObject _particle = ParticleManager.SpawnZephyrusPushParticle(_players[j].collider.bounds.center + new Vector3(_players[j].collider.bounds.size.x, 0, 0));
					
					    // Parented so it travels with the pushed target; DelayedKillParticleTrail
					    // ends it 0.3 seconds later.
					    _particle.transform.parent = _players[j].transform;
					    StartCoroutine("DelayedKillParticleTrail", _particle);
				    }
			    }
		    }
		
		    // Set enemies
		    for (int j = _enemies.Length - 1; j >= 0; j--)
		    {
		    	// Skips entries destroyed since the snapshot (Unity's == null is true for them)
		    	// and the boss's own object.
		    	if (_enemies[j] != null && _enemies[j] != gameObject)
		    	{
					Movement _movement = _enemies[j].GetComponent<Movement>();
					
					if (_movement != null)
					{
						_movement.ForwardForce = -110f;
						if (i == 0)
						{
							GameObject _particle = ParticleManager.SpawnZephyrusPushParticle(_enemies[j].collider.bounds.center + new Vector3(_enemies[j].collider.bounds.size.x, 0, 0));
						
							_particle.transform.parent = _enemies[j].transform;
							StartCoroutine("DelayedKillParticleTrail", _particle);
						}
					}
				}
		    }
		
		    yield return null;
	    }
	    yield return null;	// Wait an extra frame to try to help ensure that the shield is never seen

	    // Enable the shield
	    m_shield.renderer.material.SetColor("_Color", m_primaryColor);
	    m_shield.renderer.material.SetTexture("_Texture", m_spellPieces);
	    m_shield.SetActive(true);

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossShieldHit);
	
	    // Timeline from here: weapon at about 0.5 s, spell 2.5 s after it, aspect 2.5 s after
	    // that, then the callback.
	    yield return new WaitForSeconds(0.5f);

        // Spawn weapon1
		ParticleManager.SpawnEnemyPoofParticle(ItemIdlePath[0]);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofIn);
		
		m_weaponInstance = (Instantiate(m_weaponPrefab, ItemIdlePath[0], Quaternion.identity) as GameObject).GetComponent<BossFinalWeapon>();
		// Each spawned item is counted as an enemy of the current room, as the spell and aspect
		// are below.
		m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(m_weaponInstance.gameObject);
		
		// The item needs its Boss reference before it starts idling.
		m_weaponInstance.Boss = this;
		
		yield return null;
		// Only the weapon is turned 180 degrees about Y, one frame after it spawns.
		m_weaponInstance.transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		// The empty delegate means nothing reacts when the item's idle call reports back.
		m_weaponInstance.IdleOnPath(ItemIdlePath, delegate { return; });
		   
	    yield return new WaitForSeconds(2.5f);
        
	    // Spawn weapon2
		ParticleManager.SpawnEnemyPoofParticle(ItemIdlePath[0]);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofIn);
		
		// No frame wait or rotation here, unlike the weapon.
		m_spellInstance = (Instantiate(m_spellPrefab, ItemIdlePath[0], Quaternion.identity) as GameObject).GetComponent<BossFinalSpell>();
		m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(m_spellInstance.gameObject);
		
		m_spellInstance.Boss = this;
		m_spellInstance.IdleOnPath(ItemIdlePath, delegate { return; });
		
		yield return new WaitForSeconds(2.5f);
		
		ParticleManager.SpawnEnemyPoofParticle(ItemIdlePath[0]);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofIn);
		
		m_aspectInstance = (Instantiate(m_aspectPrefab, ItemIdlePath[0], Quaternion.identity) as GameObject).GetComponent<BossFinalAspect>();
		m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(m_aspectInstance.gameObject);
		
		m_aspectInstance.Boss = this;
		m_aspectInstance.IdleOnPath(ItemIdlePath, delegate { return; });

        // Fires right after the aspect is spawned; the three items are still idling then.
        Callback(a_finishCallback);
    }

    /// <summary>
    /// Delayed kill particle trail.
    /// </summary>
    IEnumerator DelayedKillParticleTrail(GameObject a_particle)
    {
        // Gives the trail 0.3 seconds of life before ParticleManager ends it.
        yield return new WaitForSeconds(0.3f);

        ParticleManager.KillParticleTrail(a_particle);
    }

    /// <summary>
    /// Co-routine for despawning the shield
    /// </summary>
    /// <param name="a_callbackFunction"></param>
    IEnumerator DoDespawnShield(System.Action a_callbackFunction)
    {
        // Restores the flag cleared in DoSpawnShield and removes the shield at once.
        m_magnetic = true;
        m_shield.SetActive(false);

        // The boss stays unshielded for 4.5 seconds of real game time.
        yield return new WaitForSeconds(4.5f);

        // Starts the full wind push and item spawning again, which overwrites the item instance
        // fields with new objects.
        SpawnShield(a_callbackFunction);
    }
	
	/// <summary>
	/// Player has hit the boss, cause damage.
	/// </summary>
	public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
	{
        // During the resurrection and after the final death every hit is ignored, sounds included.
        if (!m_canBeKilled)
            return;

		// While shielded no damage reaches the base class, but the stage check and the sounds
		// below still run.
		if (!IsShielded)
		{
			// Save pending death; we don't care about pending death in the last boss fight
			// because player pieces of the boss will be shattering away instead.
			m_pendingDeath = false;
			base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
		}
		
		// Final check for stage of boss fight
        if (m_threshold == 0 && CurrentHealth < (MaxHealth * 0.5f))
            m_threshold++;
		
		// Play special sound
		if (IsShielded && a_type != DamageType.DAMAGE_FireDOT && a_type != DamageType.DAMAGE_PoisonDOT && 
            a_type != DamageType.DAMAGE_GenericAspect && a_type != DamageType.DAMAGE_GenericBreath)
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossShieldHit);
        else if(m_currentHealth > 0)
        {
            // Effect damage makes a sound at most once a second: the flag blocks repeats until
            // WaitForSFX clears it one second later.
            if (!m_damagedByEffect && (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant()))
            {
                m_damagedByEffect = true;
                Invoke("WaitForSFX", 1.0f);
                PlayHurtSFX();
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
            else if (a_type == DamageType.DAMAGE_Spell)
            {
                // Random.Range with float bounds returns a value from 0 to 1, so spell hits play
                // the hurt sound about 40% of the time.
                if (UnityEngine.Random.Range(0f, 1f) > 0.6)
                {
                    PlayHurtSFX();
                }
            }
            else if (a_type == DamageType.DAMAGE_Melee
                || a_type == DamageType.DAMAGE_GenericLaunch
                || a_type == DamageType.DAMAGE_FrozenLaunch
                || a_type == DamageType.DAMAGE_Pot
                || a_type == DamageType.DAMAGE_BalorShockwave)
            {
                // Physical hits pass this check about 70% of the time.
                if (UnityEngine.Random.Range(0f, 1f) > 0.3)
                {
                    PlayHurtSFX();
                }
            }
        }
        else if (m_currentHealth <= 0)
        {
            // At zero health only effect damage still makes a sound, with no hurt cry.
            if (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
        }
  
	}

    /// <summary>
    /// Wait for sound effects
    /// </summary>
    void WaitForSFX()
    {
        // Called through Invoke one second after an effect hit; CancelInvoke in Killed can cancel
        // it.
        m_damagedByEffect = false;
    }

    /// <summary>
    /// playing the SFX probably every time player hits the boss
    /// </summary>
    void PlayHurtSFX()
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossFinalBossHurt);
    }
    /// <summary>
    /// Shared by TakeDamage and WaitForSFX; starts false.
    /// </summary>
    bool m_damagedByEffect = false;

	/// <summary>
	/// Boss has been killed.
	/// </summary>
	public override bool Killed(Vector3 a_momentum)
	{
		// First lethal hit: the boss is kept at 1 health, locked against damage, moved to stage 2,
		// and its AI is held until StartResurrection ends.
		if (!m_hasRevived)
        {
            m_canBeKilled = false;

            m_hasRevived = true;
            CurrentHealth = 1;
            m_threshold = 2;
			
			GetComponent<AI_BossFinal>().ForceWait = true;
            StartCoroutine("StartResurrection");
			
			// Killed returns false on every path.
			return false;
        }
        else if (m_canBeKilled)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossFinalBossDeath);
            // Cleared at once so further hits during the cutscene are ignored.
            m_canBeKilled = false;

            // Unlocks come before the snapshot; after that the AI is stopped and all coroutines
            // and pending Invokes, including WaitForSFX and any shield cycle, are cancelled before
            // FinalCutscene starts, so the cutscene itself is not stopped.
            DoUnlocks();
            m_gameManager.TakeSnapshot();

            GetComponent<AI_BossFinal>().DisableAI = true;
            StopAllCoroutines();
            CancelInvoke();
			
			// Player is victorious!
            PersistentManager.SaveGameDifficultyLevel(1);

            StartCoroutine("FinalCutscene");

            return false;
        }
		
		// Reached when the boss has revived but cannot be killed yet, for example during the
		// resurrection.
		return false;
	}

    /// <summary>
    /// The first time the boss is killed, it revives itself
    /// </summary>
    IEnumerator StartResurrection()
    {
        // The boss bar is hidden while the message HUD shows the two lines.
        m_gameManager.GUI.ActiveMessageHUD = true;
        m_gameManager.GUI.ActiveBossBar = false;

        // Each line is shown with the current god's icon from SetupColors and stays 1.5 seconds.
        m_gameManager.GUI.SendMovieMessageText(Localize.String("Impressive..."), m_currentGodIcon);
        yield return new WaitForSeconds(1.5f);

        m_gameManager.GUI.SendMovieMessageText(Localize.String("但还不够！ "), m_currentGodIcon);
        yield return new WaitForSeconds(1.5f);

        // The particle appears at the center of the boss's collider.
        ParticleManager.SpawnKaliAvoidDeathParticle(collider.bounds.center);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KaliBody);

        m_gameManager.GUI.ActiveMessageHUD = false;
        m_gameManager.GUI.ActiveBossBar = true;
        // Health climbs toward half of max by 1% of max per frame, rounded up: with MaxHealth 1000
        // it goes 1, 11, 21 … 491, 500, about 50 frames; with MaxHealth 10 the step of 0.1 is
        // rounded up to a full point each frame.
        while (CurrentHealth < (MaxHealth * 0.5f))
        {
            CurrentHealth = Mathf.CeilToInt(Mathf.MoveTowards(CurrentHealth, (MaxHealth * 0.5f), MaxHealth * 0.01f));
            yield return null;
        }
	
        // Only after the refill is the boss killable again and its AI released.
        m_pendingDeath = false;
        m_canBeKilled = true;
        GetComponent<AI_BossFinal>().ForceWait = false;
    }

    /// <summary>
    /// Signals that the cinematic footage has ended, and play has now started.
    /// </summary>
    public override void CinematicDoneMessage(System.Action a_callbackFunction)
    {
        base.CinematicDoneMessage(a_callbackFunction);
        // Storing the callback releases DoShowOff, which waits for it.
        m_showOffCallback = a_callbackFunction;
    }

    /// <summary>
    /// Callback on the finished delegite.
    /// </summary>
    void Callback(System.Action a_finishCallback)
    {
        // Lets callers pass null when they need no notice.
        if (a_finishCallback != null)
            a_finishCallback();
    }

    /// <summary>
    /// Do player unlocks for the first active player.
    /// </summary>
    void DoUnlocks()
    {
        // Read before the switch below calls SetAstralBoss, so it is the god just beaten; that god
        // becomes playable again.
        UnlockType _prevPlayerType = StoryManager.GetAstralBoss().ConvertToUnlockType();

        if (m_gameManager.ActivePlayers != null)
        {
            // Only the first slot holding a Player is used; the break after the switch leaves the
            // loop even if the type matched no case.
            for (int i = 0; i < m_gameManager.NumPlayers; i++)
            {
                if (m_gameManager.ActivePlayers[i] != null && m_gameManager.ActivePlayers[i].GetComponent<Player>() != null)
                {
                    switch (m_gameManager.ActivePlayers[i].GetComponent<Player>().TypeOfPlayer)
                    {
                        // Each case records the character that won, makes that character the next
                        // astral boss, locks it as a player, unlocks the beaten god as a player
                        // and grants the matching achievement.
                        case PlayerType.PLAYER_Memnon:
                            PersistentManager.SetDefeatedGameWith(PlayerType.PLAYER_Memnon);
                            StoryManager.SetAstralBoss(BossType.BOSS_Memnon);
                            UnlockManager.LockPlayer(UnlockType.UNLOCK_Memnon);
                            UnlockManager.UnlockPlayer(_prevPlayerType);
                            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_BEAT_GAME_MEM);
                            break;

                        case PlayerType.PLAYER_Theseus:
                            PersistentManager.SetDefeatedGameWith(PlayerType.PLAYER_Theseus);
                            StoryManager.SetAstralBoss(BossType.BOSS_Theseus);
                            UnlockManager.LockPlayer(UnlockType.UNLOCK_Theseus);
                            UnlockManager.UnlockPlayer(_prevPlayerType);
                            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_BEAT_GAME_THES);
                            break;

                        case PlayerType.PLAYER_Gilgamesh:
                            PersistentManager.SetDefeatedGameWith(PlayerType.PLAYER_Gilgamesh);
                            StoryManager.SetAstralBoss(BossType.BOSS_Gilgamesh);
                            // Gilgamesh also unlocks a weapon, and Ghat below also unlocks two
                            // spells.
                            UnlockManager.UnlockWeapon(UnlockType.UNLOCK_AxeOfMightyHeroes);
                            UnlockManager.LockPlayer(UnlockType.UNLOCK_Gilgamesh);
                            UnlockManager.UnlockPlayer(_prevPlayerType);
                            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_BEAT_GAME_GIL);
                            break;

                        case PlayerType.PLAYER_Chulainn:
                            PersistentManager.SetDefeatedGameWith(PlayerType.PLAYER_Chulainn);
                            StoryManager.SetAstralBoss(BossType.BOSS_Chulainn);
                            UnlockManager.LockPlayer(UnlockType.UNLOCK_Chulainn);
                            UnlockManager.UnlockPlayer(_prevPlayerType);
                            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_BEAT_GAME_CHU);
                            break;

                        case PlayerType.PLAYER_Ghat:
                            PersistentManager.SetDefeatedGameWith(PlayerType.PLAYER_Ghat);
                            StoryManager.SetAstralBoss(BossType.BOSS_Ghat);
                            UnlockManager.UnlockSpell(UnlockType.UNLOCK_Totgun);
                            UnlockManager.UnlockSpell(UnlockType.UNLOCK_Turst);
                            UnlockManager.LockPlayer(UnlockType.UNLOCK_Ghat);
                            UnlockManager.UnlockPlayer(_prevPlayerType);
                            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_BEAT_GAME_GHAT);
                            break;

                        case PlayerType.PLAYER_Midas:
                            PersistentManager.SetDefeatedGameWith(PlayerType.PLAYER_Midas);
                            StoryManager.SetAstralBoss(BossType.BOSS_Midas);
                            UnlockManager.LockPlayer(UnlockType.UNLOCK_Midas);
                            UnlockManager.UnlockPlayer(_prevPlayerType);
                            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_BEAT_GAME_MIDAS);
                            break;

                        case PlayerType.PLAYER_Hanuman:
                            PersistentManager.SetDefeatedGameWith(PlayerType.PLAYER_Hanuman);
                            StoryManager.SetAstralBoss(BossType.BOSS_Hanuman);
                            UnlockManager.LockPlayer(UnlockType.UNLOCK_Hanuman);
                            UnlockManager.UnlockPlayer(_prevPlayerType);
                            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_BEAT_GAME_HAN);
                            break;               
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Setup colors of remnant and visuals
    /// </summary>
    void SetupColors()
    {
        // Fill up the spell's texture with the boss pieces
        switch (m_currentGod)
        {
            case BossType.BOSS_Memnon:
                m_spellPieces = m_memnonPieces;
                m_primaryColor = m_memnonPrimary;
                m_secondaryColor = m_memnonSecondary;
                // Both child objects, Renderer and Renderer2, must exist, or FindChild returns
                // null and the call throws.
                transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", m_memnonGod);
                transform.FindChild("Renderer2").renderer.material.SetTexture("_MainTex", m_memnonGod);
                m_currentGodIcon = Memnon.GetCharacterIcon();
		
                break;
            case BossType.BOSS_Gilgamesh:
                m_spellPieces = m_gilgameshPieces;
                m_primaryColor = m_gilgameshPrimary;
                m_secondaryColor = m_gilgameshSecondary;
                transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", m_gilgameshGod);
                transform.FindChild("Renderer2").renderer.material.SetTexture("_MainTex", m_gilgameshGod);
                m_currentGodIcon = Gilgamesh.GetCharacterIcon();
    		
                break;
            case BossType.BOSS_Theseus:
                m_spellPieces = m_theseusPieces;
                m_primaryColor = m_theseusPrimary;
                m_secondaryColor = m_theseusSecondary;
                transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", m_theseusGod);
                transform.FindChild("Renderer2").renderer.material.SetTexture("_MainTex", m_theseusGod);
                m_currentGodIcon = Theseus.GetCharacterIcon();
                
                break;
            case BossType.BOSS_Midas:
                m_spellPieces = m_midasPieces;
                m_primaryColor = m_midasPrimary;
                m_secondaryColor = m_midasSecondary;
                transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", m_midasGod);
                transform.FindChild("Renderer2").renderer.material.SetTexture("_MainTex", m_midasGod);
                m_currentGodIcon = Midas.GetCharacterIcon();
                
                break;
            case BossType.BOSS_Chulainn:
                m_spellPieces = m_chulainnPieces;
                m_primaryColor = m_chulainnPrimary;
                m_secondaryColor = m_chulainnSecondary;
                transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", m_chulainnGod);
                transform.FindChild("Renderer2").renderer.material.SetTexture("_MainTex", m_chulainnGod);
                m_currentGodIcon = Chulainn.GetCharacterIcon();
                
                break;
            case BossType.BOSS_Ghat:
                m_spellPieces = m_ghatPieces;
                m_primaryColor = m_ghatPrimary;
                m_secondaryColor = m_ghatSecondary;
                transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", m_ghatGod);
                transform.FindChild("Renderer2").renderer.material.SetTexture("_MainTex", m_ghatGod);
                m_currentGodIcon = Ghat.GetCharacterIcon();
    		
                break;
            case BossType.BOSS_Hanuman:
                m_spellPieces = m_hanumanPieces;
                m_primaryColor = m_hanumanPrimary;
                m_secondaryColor = m_hanumanSecondary;
                transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", m_hanumanGod);
                transform.FindChild("Renderer2").renderer.material.SetTexture("_MainTex", m_hanumanGod);
                m_currentGodIcon = Hanuman.GetCharacterIcon();
    		
                break;
        }
    }
	
	/// <summary>
	/// The ending: the boss's god returns in a new body, the winning player is replaced by a new
	/// boss in the player's image, both say their lines and the beacon carries the old god away
	/// before the victory level loads.
	/// </summary>
	private IEnumerator FinalCutscene()
	{
        m_gameManager.GUI.ActiveMessageHUD = true;
        m_gameManager.GUI.ActiveBossBar = false;
		// Puts the game into its transitioning state for the whole cutscene.
		m_gameManager.State = GameManager.GameState.STATE_Transitioning;
		
		// Prepare
		Fade _fade = Camera.main.GetComponent<Fade>();
		_fade.SetFadeTexture(m_whitePixel);
		
		// Store off the player type
        PlayerType _playerType = PlayerType.PLAYER_Invalid;
        Player _player = null;
        // Same first-player rule as DoUnlocks, so the hero picked here is the one the unlocks were
        // for.
        if (m_gameManager.ActivePlayers != null)
        {
            for (int i = 0; i < m_gameManager.NumPlayers; i++)
            {
                if (m_gameManager.ActivePlayers[i] != null && m_gameManager.ActivePlayers[i].GetComponent<Player>() != null)
                {
                    _player = m_gameManager.ActivePlayers[i].GetComponent<Player>();
                    _playerType = _player.TypeOfPlayer;
					break;
                }
            }
        }
        
		yield return null;
		
		// Prepare player for next action
        for (int i = 0; i < m_gameManager.NumPlayers; i++)
        {
            if (m_gameManager.ActivePlayers[i] != null && m_gameManager.ActivePlayers[i].GetComponent<Player>() != null)
            {
                Player _curPlayer = m_gameManager.ActivePlayers[i].GetComponent<Player>();
				_curPlayer.Forward = Character.ForwardDirection.FORWARD_Right;
				_curPlayer.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
			}
		}
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaijinZap);
		// A 0.05 second fade-out with a zap sound hides the swap below.
		_fade.FadeOut(0.05f, null);
		yield return new WaitForSeconds(0.05f);
		
		// Spawn new player 
        Enemy _newPlayer = null;

        // The new character matches the god the boss had worn and appears 5 units above the boss's
        // collider center.
        switch (m_currentGod)
        {
            case BossType.BOSS_Memnon:
                _newPlayer = EnemyType.ENEMY_BossPlayerMemnon.Spawn(DravalixMath.ZeroZ(transform.collider.bounds.center + new Vector3(0.0f, 5.0f)));
                break;
            case BossType.BOSS_Theseus:
                _newPlayer = EnemyType.ENEMY_BossPlayerTheseus.Spawn(DravalixMath.ZeroZ(transform.collider.bounds.center + new Vector3(0.0f, 5.0f)));
                break;
            case BossType.BOSS_Gilgamesh:
                _newPlayer = EnemyType.ENEMY_BossPlayerGilgamesh.Spawn(DravalixMath.ZeroZ(transform.collider.bounds.center + new Vector3(0.0f, 5.0f)));
                break;
            case BossType.BOSS_Ghat:
                _newPlayer = EnemyType.ENEMY_BossPlayerGhat.Spawn(DravalixMath.ZeroZ(transform.collider.bounds.center + new Vector3(0.0f, 5.0f)));
                break;
            case BossType.BOSS_Midas:
                _newPlayer = EnemyType.ENEMY_BossPlayerMidas.Spawn(DravalixMath.ZeroZ(transform.collider.bounds.center + new Vector3(0.0f, 5.0f)));
                break;
            case BossType.BOSS_Chulainn:
                _newPlayer = EnemyType.ENEMY_BossPlayerChulainn.Spawn(DravalixMath.ZeroZ(transform.collider.bounds.center + new Vector3(0.0f, 5.0f)));
                break;
            case BossType.BOSS_Hanuman:
                _newPlayer = EnemyType.ENEMY_BossPlayerHanuman.Spawn(DravalixMath.ZeroZ(transform.collider.bounds.center + new Vector3(0.0f, 5.0f)));
                break;
        }
        // Counted as a room enemy like the items.
        m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(_newPlayer.gameObject);
		
		// Start the display
		_fade.FadeIn(0.75f, null);
		
		// Hide the boss
        foreach (Renderer _rend in GetComponentsInChildren<Renderer>())
            _rend.enabled = false;
        foreach (Collider _collider in GetComponentsInChildren<Collider>())
            _collider.enabled = false;

        // Started without waiting, so the beacon descends during the dialogue that follows.
        StartCoroutine("StartStoryBeacon", _newPlayer);
        yield return new WaitForSeconds(1.2f);

        // The freed god speaks first, with its own icon.
        switch (m_currentGod)
        {
            case BossType.BOSS_Memnon:  m_gameManager.GUI.SendMovieMessageText(Localize.String("你最好不要搞砸了。 "), Memnon.GetCharacterIcon());
                break;
            case BossType.BOSS_Theseus: m_gameManager.GUI.SendMovieMessageText(Localize.String("你已经证明了自己的价值。 "), Theseus.GetCharacterIcon());
                break;
            case BossType.BOSS_Gilgamesh: m_gameManager.GUI.SendMovieMessageText(Localize.String("……我不知道为什么自己如此迷恋蚂蚁。 "), Gilgamesh.GetCharacterIcon());
                break;
            case BossType.BOSS_Ghat: m_gameManager.GUI.SendMovieMessageText(Localize.String("请勤奋地运用你的新力量。 "), Ghat.GetCharacterIcon());
                break;
            case BossType.BOSS_Midas: m_gameManager.GUI.SendMovieMessageText(Localize.String("我已经感觉到我的力量失去掌控。 "), Midas.GetCharacterIcon());
                break;
            case BossType.BOSS_Chulainn: m_gameManager.GUI.SendMovieMessageText(Localize.String("如此多的折磨机会都给浪费了……"), Chulainn.GetCharacterIcon());
                break;
            case BossType.BOSS_Hanuman: m_gameManager.GUI.SendMovieMessageText(Localize.String("双手形态！终于，我可以打个喷嚏了。 "), Hanuman.GetCharacterIcon());
                break;
        }
        // Yielding on the started coroutine holds the cutscene until the message is shown in full
        // and accept is pressed.
        yield return StartCoroutine("WaitForText");
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaijinZap);
		_fade.FadeOut(0.05f, null);
		yield return new WaitForSeconds(0.05f);
		
		// The hero is hidden and deactivated after the second flash.
		foreach (Renderer _rend in _player.gameObject.GetComponentsInChildren<Renderer>())
            _rend.enabled = false;
		_player.gameObject.SetActive(false);
		
		// Re-spawn boss
        BossFinal _newGod = EnemyType.ENEMY_FinalBoss.Spawn(new Vector3(Mathf.Clamp(_player.transform.position.x - 2.0f, LeftLevelBorder + 20.0f, _newPlayer.transform.position.x - 20.0f), BottomLevelBorder, 0.0f)) as BossFinal;

        // The new boss is a cutscene figure: no AI, facing right, and counted in the room.
        _newGod.GetComponent<AI_BossFinal>().DisableAI = true;
		_newGod.Forward = Character.ForwardDirection.FORWARD_Right;
        m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(_newGod.gameObject);

        // The new boss takes the hero's character as its god, completing the role swap.
        switch (_playerType)
	    {
	        case PlayerType.PLAYER_Memnon: _newGod.CurrentGod = BossType.BOSS_Memnon; break;
            case PlayerType.PLAYER_Theseus: _newGod.CurrentGod = BossType.BOSS_Theseus; break;
            case PlayerType.PLAYER_Gilgamesh: _newGod.CurrentGod = BossType.BOSS_Gilgamesh; break;
            case PlayerType.PLAYER_Ghat: _newGod.CurrentGod = BossType.BOSS_Ghat; break;
            case PlayerType.PLAYER_Midas: _newGod.CurrentGod = BossType.BOSS_Midas; break;
            case PlayerType.PLAYER_Chulainn: _newGod.CurrentGod = BossType.BOSS_Chulainn; break;
            case PlayerType.PLAYER_Hanuman: _newGod.CurrentGod = BossType.BOSS_Hanuman; break;
        }
        
		_fade.FadeIn(0.75f, null);
		
		// Dialog
		
        yield return new WaitForSeconds(1.2f);

        // The hero now speaks in its boss form, then the freed god answers below.
        switch (_playerType)
        {
            case PlayerType.PLAYER_Memnon: m_gameManager.GUI.SendMovieMessageText(Localize.String("正义的新时代要开始了。 "), Memnon.GetCharacterIcon());
                break;
            case PlayerType.PLAYER_Theseus: m_gameManager.GUI.SendMovieMessageText(Localize.String("终于，我的传承安全了。 "), Theseus.GetCharacterIcon());
                break;
            case PlayerType.PLAYER_Gilgamesh: m_gameManager.GUI.SendMovieMessageText(Localize.String("国王万岁。 "), Gilgamesh.GetCharacterIcon());
                break;
            case PlayerType.PLAYER_Ghat: m_gameManager.GUI.SendMovieMessageText(Localize.String("啊，全能。这才是真正的奖品。 "), Ghat.GetCharacterIcon());
                break;
            case PlayerType.PLAYER_Midas: m_gameManager.GUI.SendMovieMessageText(Localize.String("迈达斯的黄金时代开始了。 "), Midas.GetCharacterIcon());
                break;
            case PlayerType.PLAYER_Chulainn: m_gameManager.GUI.SendMovieMessageText(Localize.String("别担心，我会照顾你的宝贵世界。 "), Chulainn.GetCharacterIcon());
                break;
            case PlayerType.PLAYER_Hanuman: m_gameManager.GUI.SendMovieMessageText(Localize.String("胜利！……废话，现在我的鼻子发痒。 "), Hanuman.GetCharacterIcon());
                break;
        }
        yield return StartCoroutine("WaitForText");
		
		switch (m_currentGod)
	    {
	        case BossType.BOSS_Memnon: m_gameManager.GUI.SendMovieMessageText(Localize.String("国王万岁。 "), Memnon.GetCharacterIcon());
                break;
            case BossType.BOSS_Theseus: m_gameManager.GUI.SendMovieMessageText(Localize.String("我很快就会回来测试你。 "), Theseus.GetCharacterIcon());
                break;
            case BossType.BOSS_Gilgamesh: m_gameManager.GUI.SendMovieMessageText(Localize.String("终于，我可以去训练我挥剑的手了。 "), Gilgamesh.GetCharacterIcon());
                break;
            case BossType.BOSS_Ghat: m_gameManager.GUI.SendMovieMessageText(Localize.String("不然我就要从你无能的手中将它夺回来。 "), Ghat.GetCharacterIcon());
                break;
            case BossType.BOSS_Midas: m_gameManager.GUI.SendMovieMessageText(Localize.String("我保证，我会拿回你偷走的东西。 "), Midas.GetCharacterIcon());
                break;
            case BossType.BOSS_Chulainn: m_gameManager.GUI.SendMovieMessageText(Localize.String("不要让自己过得太舒服了……我会向你复仇的。 "), Chulainn.GetCharacterIcon());
                break;
            case BossType.BOSS_Hanuman: m_gameManager.GUI.SendMovieMessageText(Localize.String("垃圾，我的鼻子呢??"), Hanuman.GetCharacterIcon());
                break;
        }
		yield return StartCoroutine("WaitForText");

        // The beacon lifts the freed god away before the victory level is requested.
        yield return StartCoroutine("BeaconFlyAway", _newPlayer);
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
		m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_Victory);
        // The white fade texture set at the start is swapped back for black.
        _fade.SetFadeTexture(m_blackPixel);

	}
	
	/// <summary>
	/// Wait for the player to close the message.
	/// </summary>
	IEnumerator WaitForText()
	{
		// A little hack because text will just flash across the screen without time to read if it's not all there
		while(!MessageHUD.CutSceneMessageFinished)
			yield return null;
		// One frame passes between the two checks and another after the press, so the next step
		// starts on a later frame than the one that saw the press.
		yield return null;

        // Any input device's accept press ends the wait.
        while (!InputManager.PressingAccept(InputType.INPUT_Any))
			yield return null;
		yield return null;
	}

    /// <summary>
    /// Story beacon effect
    /// </summary>
	IEnumerator StartStoryBeacon(Enemy a_character)
	{
		// The character's rig needs a joints object with a Hips child, or FindChild returns null
		// and this throws.
		Transform _bossTrans = a_character.transform.FindChild("joints").FindChild("Hips").transform;
		// Spawned 150 units above the hips and lowered 30 units a second, about 5 seconds,
		// following the hips on x; it aims 1 unit below the character's feet, so the loop ends
		// once it passes their height.
		m_pillarParticle = ParticleManager.SpawnStoryBeacon(new Vector3(_bossTrans.position.x, _bossTrans.position.y + 150.0f));
		while (m_pillarParticle.transform.position.y > a_character.transform.position.y)
		{
			m_pillarParticle.transform.position = new Vector3(_bossTrans.position.x, Mathf.MoveTowards(m_pillarParticle.transform.position.y, a_character.transform.position.y - 1.0f, Time.deltaTime * 30.0f));
			yield return null;
		}
	}

    /// <summary>
    /// Beacon fly away to infinite and beyond
    /// </summary>
	IEnumerator BeaconFlyAway(Enemy a_character)
	{
		Transform _bossTrans = a_character.transform.FindChild("joints").FindChild("Hips").transform;
		// The pillar is snapped under the character in case it stopped early or the character
		// moved.
		m_pillarParticle.transform.position = new Vector3(_bossTrans.position.x, a_character.transform.position.y - 1.0f);
		a_character.GetComponent<Movement>().m_gravity = 0.0f;
		// No gravity and the disabled state keep the character from falling or acting while it is
		// lifted.
		a_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Disabled);
		
		// Blends to the ranged idle pose over PARRY_TIME.
		a_character.animation.CrossFade("rangedIdle", PARRY_TIME);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShamashBreath);

		float _timer = 0.0f;
		// Phase one: rise slowly at 2 units a second until PARRY_RECOVER_TIME.
		while (_timer < PARRY_RECOVER_TIME)
		{
			a_character.transform.position = new Vector3(a_character.transform.position.x, a_character.transform.position.y + (Time.deltaTime * 2));
			_timer += Time.deltaTime;
			yield return null;
		}
		
		// Phase two: hold still until 1.2 seconds have passed; this is skipped if
		// PARRY_RECOVER_TIME is already past it.
		while (_timer < 1.2f)
		{
			_timer += Time.deltaTime;
			yield return null;
		}
		
		// Phase three: pillar and character rise together at 20 units a second until 6 seconds in
		// total.
		while (_timer < 6)
		{
			m_pillarParticle.transform.position = new Vector3(m_pillarParticle.transform.position.x, m_pillarParticle.transform.position.y + (Time.deltaTime * 20));
			a_character.transform.position = new Vector3(a_character.transform.position.x, a_character.transform.position.y + (Time.deltaTime * 20));
			_timer += Time.deltaTime;
			yield return null;
		}
		
	}

    // ----------------------------------------------------------------------
    //  Properties
    // ----------------------------------------------------------------------
    public BossFinalWeapon SpawnedWeapon { get { return m_weaponInstance; } }
    /// <summary>
    /// The setters let the items or other code replace the stored spell and aspect.
    /// </summary>
    public BossFinalSpell SpawnedSpell { get { return m_spellInstance; } set { m_spellInstance = value; } }
    public BossFinalAspect SpawnedAspect { get { return m_aspectInstance; } set { m_aspectInstance = value; } }
    public Texture PiecesTexture { get { return m_spellPieces; } }
    public BossType CurrentGod { get { return m_currentGod; } set { m_currentGod = value; } }

    // Level boundaries
    public float LeftLevelBorder { get; set; }
    /// <summary>
    /// Set from outside; FinalCutscene uses the left and bottom borders to place the respawned
    /// boss.
    /// </summary>
    public float BottomLevelBorder { get; set; }
    public float TopLevelBorder { get; set; }
    public float RightLevelBorder { get; set; }

    // Boss threshold
    public int Threshold { get { return m_threshold; } set { m_threshold = value; } }

    // Mayham Bounds
    public float LeftMayhemBorder { get { return WhirlWindPath[2].x; } }
    /// <summary>
    /// WhirlWindPath needs at least four points: entries 2 and 3 give the left and right edges and
    /// entry 2 also gives the height.
    /// </summary>
    public float RightMayhemBorder { get { return WhirlWindPath[3].x; } }
    public float MayhemHeight { get { return WhirlWindPath[2].y; } }

    // Item boss fight positions
    public Vector3 TopItemPosition { get; set; }
    /// <summary>
    /// DoSpawnShield places the wind breath particle relative to this position.
    /// </summary>
    public Vector3 MidItemPosition { get; set; }
    public Vector3 BottomItemPosition { get; set; }
    /// <summary>
    /// Must be set with at least one point before SpawnShield runs.
    /// </summary>
    public Vector3[] ItemIdlePath { get; set; }
    public Vector3[] WhirlWindPath { get; set; }
    public Vector3[] LaunchPath { get; set; }
}
