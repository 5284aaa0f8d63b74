/*
 * Gives armored health to a player who touches the altar, rolls for a bonus item, and raises
 * m_shouldDestroy for ShamashRoom to act on.
 */
using UnityEngine;

public class ShamashAltar : MonoBehaviour
{
    /// <summary>
    /// Counted in hearts of 100 units each: three hearts give 300 armored health, and Gilgamesh
    /// gets one more heart, for 400.
    /// </summary>
    const int HEART_GAIN = 3;

    public bool m_shouldDestroy = false;
    public bool m_isGilgamesh = false;

    GameManager m_gameManager;

    void Awake()
    {
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    void OnTriggerEnter(Collider a_collider)
    {
        Player player = a_collider.GetComponent<Player>();

        if (player != null && m_gameManager.State != GameManager.GameState.STATE_Transitioning)
        {
            if (player is Gilgamesh)
            {
                m_isGilgamesh = true;
                player.AdjustArmoredHealth((HEART_GAIN + 1) * 100);
            }
            else
            {
                player.AdjustArmoredHealth(HEART_GAIN * 100);
            }
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ArmorHearts);
            ParticleManager.SpawnShamashBurstParticle(player.collider.bounds.center);
            // About a 5 percent chance also drops the Shamash item at the altar.
            if (Random.Range(0.0f, 1.0f) <= 0.05f)
			{
				ParticleManager.SpawnItemPoofParticle(transform.position);
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
				LootManager.GetShamash(transform.position, false, false);
			}
            m_shouldDestroy = true;
        }
    }
}
