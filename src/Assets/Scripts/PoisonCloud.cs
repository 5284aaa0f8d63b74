using UnityEngine;

public class PoisonCloud : MonoBehaviour 
{
	public float m_lifetime;									// lol poison lives.
	public bool m_infinite;										// for some reason, we need a poison trap that doesn't die.
	public bool m_isActuallyLightning;							// flag for thunder

	private bool m_isPoisonFromWorm; //Flag so the SFX doesn't finish playing for the infinite poison breath
	private GameManager m_gameManager;							// 游戏managerreference
	public int m_damage = 25;									// 有毒云damage.
	public float m_slowAmount = 0.5f;							// slow amount to give.
	public float m_slowTime = 0.1f;								// slow time to give.
	private bool m_gracefulParticleDeath = true;				// disable emitting motherfuckers!
	/// <summary>
	/// Faction 1 hits Enemy-tagged characters whose faction is not 1. Any other value hits
	/// Player-tagged characters.
	/// </summary>
	private int m_faction = 3;
	private DamageType m_kindOfDamage = DamageType.DAMAGE_PoisonAura;

	private void Awake()
	{
        // Delayed because Awake runs inside Instantiate. The delay lets the spawner set
        // IsPoisonFromWorm and m_infinite before the sound is chosen.
        Invoke("PlayLifetimeSFX",.1f);
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		// Read only in Awake, so only the prefab value counts. Setting it later has no effect on
		// the damage type.
		if(m_isActuallyLightning)
		{
			m_kindOfDamage = DamageType.DAMAGE_LightningBall;
		}
	}

    void PlayLifetimeSFX()
    {
		// Infinite clouds never play a lifetime sound.
		if(!m_infinite && !m_isPoisonFromWorm)
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PoisonCloud);
		}
		else if(!m_infinite && m_isPoisonFromWorm)
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WormPoisonCloud);
		}
    }
	
	// Handle updates.
	private void Update()
	{
		if(!m_infinite) // decrease poison seconds.
		{
			m_lifetime -= Time.deltaTime;
			
			// wait for poison to die a second to stop emitting particles and fade them.
			if(m_lifetime <= 1.0f && m_gracefulParticleDeath == true)
			{
				foreach(ParticleSystem psystem in GetComponentsInChildren<ParticleSystem>())
				{
					psystem.loop = false;
				}
				Destroy(gameObject, 3.5f);
			}
			
			// 有毒云只 damages 当 it's alive.
			if(m_lifetime <= 0.0f)
			{
				// With the collider gone the trigger callbacks stop, so nothing is poisoned while
				// the particles fade.
				Destroy(collider); //stop applying poison
			}
		}
	}

	// Damage stuff that's poisoned.
	private void OnTriggerEnter(Collider a_other)
	{
		Character characterReference = a_other.GetComponent<Character>();
		// Damage only applies while the game is Active.
		if(m_gameManager.State == GameManager.GameState.STATE_Active)
		{
			//Dump that shit on the player dude.
			if(m_faction != 1)
			{
				if(a_other.CompareTag("Player") && characterReference != null)
				{
					characterReference.TakeDamage(this, m_kindOfDamage, m_damage, 0, Vector3.zero, 0.25f, true, true);

					// Also, slow.
					characterReference.GiveSlowEffect(m_slowAmount, m_slowTime, false);
				}
			}
			//Dump that shit on the enemy aligned dude.
			else if(m_faction == 1)
			{
				if(a_other.CompareTag("Enemy") && characterReference != null)
				{
					if(characterReference.Faction != 1)
					{
						characterReference.TakeDamage(this, m_kindOfDamage, m_damage, 0, Vector3.zero, 0.25f, true, true);
						
						// Also, slow.
						characterReference.GiveSlowEffect(m_slowAmount, m_slowTime, false);
					}
				}
			}
		}
	}

	// Ensure we always poison.
	private void OnTriggerStay(Collider a_other)
	{
		// Get poisond reference.
		Character characterReference = a_other.GetComponent<Character>();
		
		// Only do cool things when game is running.
		if(m_gameManager.State == GameManager.GameState.STATE_Active)
		{
			// Check for player poisoning scenario.
			if(m_faction != 1)
			{
				if(a_other.CompareTag("Player") && characterReference != null)
				{
					// Runs on every physics step while overlapping. At the default 25 damage this
					// stacks quickly, and the short slow keeps being renewed.
					characterReference.TakeDamage(this, m_kindOfDamage, m_damage, 0, Vector3.zero, 0.25f, true, true);
					
					// Also, slow.
					characterReference.GiveSlowEffect(m_slowAmount, m_slowTime, false);
				}				
			}
			// Check for enemy aligned poisoning scenario.
			else if(m_faction == 1)
			{
				if(a_other.CompareTag("Enemy") && characterReference != null)
				{
					if(characterReference.Faction != 1)
					{
						characterReference.TakeDamage(this, m_kindOfDamage, m_damage, 0, Vector3.zero, 0.25f, true, true);
						
						// Also, slow.
						characterReference.GiveSlowEffect(m_slowAmount, m_slowTime, false);
					}
				}			
			}
		}
	}

	// Get/Set PoisondCloud duration.
	public float PoisonDuration
	{
		get
		{
			return m_lifetime;
		}
		set
		{
			m_lifetime = value;
		}
	}

	// Get/Set the Poison faction.
	public int PoisonFaction
	{
		get
		{
			return m_faction;
		}
		set
		{
			m_faction = value;
		}
	}

    public bool IsPoisonFromWorm
    {
        get { return m_isPoisonFromWorm; }
        set { m_isPoisonFromWorm = value; }
    }
}
