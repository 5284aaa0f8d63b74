/*
 * Provides a one-use healing altar. Player contact outside a scene transition heals 300, or 500000
 * for Chulainn, and then records m_isChulainn. A 5% roll may also drop loot. Finally it sets
 * m_shouldDestroy, which LughRoom polls to pick its message and hide the altar.
 */
using UnityEngine;

public class LughAltar : MonoBehaviour
{
    private const int HEART_GAIN = 3;

	public bool m_shouldDestroy = false;
	public bool m_isChulainn = false;
    private GameManager m_gameManager;

	private void Awake()
	{
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}

    private void OnTriggerEnter(Collider a_collider)
    {
        Player player = a_collider.GetComponent<Player>();
        if (player != null)
        {
            if (m_gameManager.State != GameManager.GameState.STATE_Transitioning)
            {
                // The Chulainn case also sets m_isChulainn, which makes LughRoom show its special
                // message.
                if (player is Chulainn)
                {
                    m_isChulainn = true;
                    player.AdjustHealth(500000);
                }
                else
                {
                    player.AdjustHealth(300);
                }
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WholeHealthPickup);

                // The float range includes both ends, giving roughly a 5% chance.
                if (Random.Range(0.0f, 1.0f) <= 0.05f)
                {
                    ParticleManager.SpawnItemPoofParticle(transform.position);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
                    LootManager.GetLugh(transform.position, false);
                }

                // The altar does not hide itself; LughRoom deactivates it on its next Update.
                m_shouldDestroy = true;
            }
        }
    }
}
