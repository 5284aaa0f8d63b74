/*
 * Grants two extra max-health boosts to a player who enters its trigger while keeping current
 * health unchanged, with a small chance to also spawn an extra Tlaloc pickup. It then raises
 * m_shouldDestroy, which TlalocRoom polls to hide the altar.
 */
using UnityEngine;

public class TlalocAltar : MonoBehaviour 
{
	private GameManager m_gameManager;
	
	public bool m_shouldDestroy;
	
	private const int MAX_HEART_GAIN = 2;
	
	void Awake()
	{
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}

    void OnTriggerEnter(Collider a_collider)
    {        
		Player player = a_collider.GetComponent<Player>();
        if (player != null && m_gameManager.State != GameManager.GameState.STATE_Transitioning)
        {	
            GainMaxHealth(player);

            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WholeHealthPickup);

            //5% chance: euphoric tlaloc appears
            float tlocSpawnChance = Random.Range(0.0f, 1.0f);
            if (tlocSpawnChance <= 0.05f)
            {
                ParticleManager.SpawnItemPoofParticle(transform.position);
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
                LootManager.GetTlaloc(transform.position);
                
            }

			// TlalocRoom.Update sees this flag, shows its message and hides the altar.
			m_shouldDestroy = true;
		}
	}
	
	private void GainMaxHealth(Player a_player)
	{
		int currentHealth = a_player.CurrentHealth;
			
		for (int i = 0; i < MAX_HEART_GAIN; ++i) 
		{      
			a_player.ConsumeStatBoost(StatBoost.BoostType.BOOST_MaxHealth, 1); 
		}
		
		// Restoring the saved value means only max health rises; for example, current health of
		// 300 before the boosts is still 300 after them.
		a_player.CurrentHealth = currentHealth;
	}
}
