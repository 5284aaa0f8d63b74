/*
 * When a player touches the altar outside a level transition, it trades 150 non-armored health for
 * 100 armored health and knocks the player away from the altar. Each touch has a 2.5 percent
 * chance to drop the Itzli aspect. When it does, the altar marks the room event as broken and its
 * aspect as spawned, and the room's Update then removes the spike.
 */
using UnityEngine;

public class BloodForMetalAltar : MonoBehaviour
{
    private GameManager m_gameManager;
    private BloodForMetalRoom m_roomEvent;

    private float m_launchForce = 100.0f;

    private void Awake()
    {
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    private void Start()
    {
        m_roomEvent = GameObject.FindGameObjectWithTag("RoomEvent").GetComponent<BloodForMetalRoom>();
    }

    private void OnTriggerEnter(Collider a_collider)
    {

        Player player = a_collider.GetComponent<Player>();
        if (player != null && m_gameManager.State != GameManager.GameState.STATE_Transitioning)
        {
            // Theseus is launched with half the force; the field is set on every touch, so the
            // smaller value does not carry over to the next player.
            if (player is Theseus) m_launchForce = 50;
            else m_launchForce = 100;
            // The direction points from the altar to the player, so the push sends the player away
            // from it.
            Vector3 dir = (player.transform.position - transform.position).normalized;

            player.AdjustNonArmoredHealth(-150);
            player.TakeDamage(null, DamageType.DAMAGE_None, 0, 0, dir * m_launchForce, 0.25f, true, true);

            player.AdjustArmoredHealth(100);

            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpikeImpale);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ArmorHearts, 0.3f);
            ParticleManager.SpawnBloodAltarParticle(transform.position + Vector3.up * 3);

            // A roll of at most 0.025 drops the aspect, which is 2.5 percent of touches.
            if (Random.Range(0.0f, 1.0f) <= 0.025f)
            {
                ParticleManager.SpawnItemPoofParticle(transform.position);
                LootManager.GetItzli(transform.position, false, false);
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
                if (m_roomEvent != null)
                {
                    m_roomEvent.IsBroken = true;
                    m_roomEvent.m_aspectSpawned = true;
                }
            }
        }
    }
}
