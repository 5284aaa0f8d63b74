/*
 * Hurts, launches and rewards a player who walks into the altar. Each entry outside scene
 * transitions costs 100 health, knocks the player away and adds 40 influence, with explosion sound
 * and particles. A roll of at most 0.025 also drops Agni loot, stops the fire sound and flags the
 * altar for removal.
 */
using UnityEngine;

public class AgniAltar : MonoBehaviour
{
	public bool m_activated;
	public bool m_shouldDestroy; //to determine if we SHOULD destroy this object
	private const int INFLUENCE_GAIN = 40;

	private GameManager m_gameManager;

	private float m_launchForce = 100;

	private AudioSource m_fireSFX;

	public AgniAltar()
	{
	}

	private void Awake()
	{
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

		if (m_fireSFX == null)
		{
			m_fireSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_FireBurnning);
			if (m_fireSFX != null)
			{
				m_fireSFX.loop = true;
			}
		}

	}

	private void OnTriggerEnter(Collider a_collider)
	{
		Player player = a_collider.GetComponent<Player>();
		// m_activated is not checked here, so every new entry repeats the whole effect.
		if (player != null && m_gameManager.State != GameManager.GameState.STATE_Transitioning) {

			if (player is Theseus) {
				m_launchForce = 50;
			}
			else {
				m_launchForce = 100;
			}

			// Knockback points from the altar toward the player; Theseus gets half the force, 50
			// instead of 100.
			Vector3 launch = (player.transform.position - transform.position).normalized;

			player.AdjustHealth(-100);
			player.TakeDamage(null, DamageType.DAMAGE_None, 0, 0, launch * m_launchForce, 0.25f, true, true);
			// Influence is capped at 999, e.g. 980 + 40 gives 999, not 1020.
			Player.CurrentInfluence = Mathf.Min(999, Player.CurrentInfluence + INFLUENCE_GAIN);
			
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniExplosion);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_InfluencePickup, 0.3f);
			ParticleManager.SpawnAgniExplosionParticle(transform.position + Vector3.up * 3.0f);
			
			if (Random.Range(0.0f, 1.0f) <= 0.025f) {
				ParticleManager.SpawnItemPoofParticle(transform.position);
				LootManager.GetAgni(transform.position, false, false);
				
				Destroy(m_fireSFX);
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
				// Only the flag is set; nothing in this class destroys the altar itself.
				m_shouldDestroy = true;
			}

			m_activated = true;
		}
	}
}
