/*
 * A fire hazard that burns players touching its trigger collider, either timed or infinite. A
 * timed fire counts its lifetime down each frame, stops its particle loops in the last second and
 * then destroys itself, while a dancing flame hops left or right at a fixed interval through its
 * rigidbody. A looping burning sound is started only for timed fires and is destroyed with the
 * fire.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
	public float m_lifetime;
	public int m_damage = 25;
	public bool m_infinite;
	public bool m_isDancingFlame;
	public bool m_isFireflyAura;
	public float m_danceDistance = 15.0f;
	public float m_danceTimer = 1.0f;
	private float m_timer;
	
	public float FireDuration {get{return(m_lifetime);} set{m_lifetime = value;}}
	public bool IsDancing {get{return(m_isDancingFlame);} set{m_isDancingFlame = value;}}
	public float DanceDistance {get{return(m_danceDistance);} set{m_danceDistance = value;}}
	
	private GameManager m_gameManager;
	
	private AudioSource m_clipFireBurning;
	
	
	private bool m_gracefulParticleDeath =true;
	
	void Awake()
	{
		// Only timed fires start the burning sound, so for infinite ones m_clipFireBurning stays
		// null and the loop flag is not touched.
		if(m_infinite == false)
		m_clipFireBurning = SoundManager.PlayInterruptibleAudioClip (SoundType.SOUND_FireBurnning);
		
		if ( m_clipFireBurning != null)
			m_clipFireBurning.loop = true;
		
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}
	
	void Update()
	{
		if(m_infinite == false)
		{
			m_lifetime -= Time.deltaTime;
			
			// Once one second or less remains, the particle systems stop looping so live particles
			// fade out, and the object is scheduled for destruction 1.5 seconds later; the branch
			// stays true on every following frame.
			if (m_lifetime <= 1.0f && m_gracefulParticleDeath == true)
			{
				ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
				
				foreach (ParticleSystem p in particles)
				{
					p.loop = false;
				}
	
				Destroy(gameObject, 1.5f);
			}
			
			if (m_lifetime <= 0.0f)
			{
				// Removing the collider at zero ends the trigger damage while the fading particles
				// finish.
				Destroy(collider);
				Destroy(m_clipFireBurning);
			}
			
			// If flame is launched too fast it could potentially destroy itself, so 
			// check if velocity is too high, if it's ridiculously high, destroy, either
			// this is a hack, or it becomes a feature.
			if (rigidbody.velocity.magnitude > 100.0f)
			{
				Destroy(gameObject);
				Destroy(m_clipFireBurning);
			}
		}
		
		if (m_isDancingFlame)
		{
			m_timer += Time.deltaTime;
			
			if (m_timer >= m_danceTimer)
			{
				SoundManager.PlayOneShotAudioClip (SoundType.SOUND_FireJumping);
				
				// Integer Random.Range excludes its max, so this gives 0 or 1 with equal odds;
				// with a dance distance of 15 the impulse is (7.5, 12, 0) or (-7.5, 12, 0).
				if(Random.Range(0,2) == 0)
				{
					rigidbody.AddForce(new Vector3(0.5f, 0.8f, 0.0f) * m_danceDistance, ForceMode.Impulse);
					m_timer = 0;
				}
				else
				{
					rigidbody.AddForce(new Vector3(-0.5f, 0.8f, 0.0f) * m_danceDistance, ForceMode.Impulse);
					m_timer = 0;
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider a_other)
	{
		// Damage applies only in the active game state; in any other state the player takes none.
		if (a_other.CompareTag("Player") && m_gameManager.State == GameManager.GameState.STATE_Active)
		{
			Character player = a_other.GetComponent<Character>();
			
			// An aura parented under a character burns players only when that owner is not in the
			// player faction; an aura without a Character at its root falls through to plain fire
			// damage.
			if (m_isFireflyAura == true && transform.root.GetComponent<Character>() != null)
			{
				if (player != null && transform.root.GetComponent<Character>().Faction != (int)Character.FactionType.FACTION_Player)
					player.TakeDamage(this, DamageType.DAMAGE_FireAura, m_damage);
			}
			else
			{
				if (player != null)
					player.TakeDamage(this, DamageType.DAMAGE_Fire, m_damage);
			}
		}
	}
	
	void OnTriggerStay(Collider a_other)
	{
		// Same rules as OnTriggerEnter, repeated on each physics step the player stays inside, so
		// contact keeps dealing damage.
		if (a_other.CompareTag("Player") && m_gameManager.State == GameManager.GameState.STATE_Active)
		{
			Character player = a_other.GetComponent<Character>();
			
			if (m_isFireflyAura == true && transform.root.GetComponent<Character>() != null)
			{
				if (player != null && transform.root.GetComponent<Character>().Faction != (int)Character.FactionType.FACTION_Player)
					player.TakeDamage(this, DamageType.DAMAGE_FireAura, m_damage);
			}
			else
			{
				if (player != null)
					player.TakeDamage(this, DamageType.DAMAGE_Fire, m_damage);
			}
		}
	}
}
