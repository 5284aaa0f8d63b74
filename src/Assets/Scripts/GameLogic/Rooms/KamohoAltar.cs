/*
 * Provides an altar trigger that consumes enemies and punishes players. An enemy that enters takes
 * a zero-damage knockback toward the altar and is destroyed 0.2 seconds later. Each such enemy is
 * counted in m_eatenCount, which KamohoRoom reads through EatenCount. A player that enters outside
 * a scene transition loses 1400 health and is launched upward.
 */
using UnityEngine;

public class KamohoAltar : MonoBehaviour
{
	private int m_eatenCount;
	public bool m_shouldDestroy;
	private GameManager m_gameManager;
	private float m_launchForce = 100.0f;
	
	private void Awake()
	{
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}
	
	private void OnTriggerEnter(Collider a_collider)
	{
		Enemy enemy = a_collider.GetComponent<Enemy>();
		Player player = a_collider.GetComponent<Player>();

		if (enemy != null)
		{
			// The direction points from the enemy toward the altar, so the 30-unit knockback pulls
			// it inward.
			Vector3 impactDirection = (transform.position - enemy.transform.position).normalized;

			enemy.TakeDamage(null, DamageType.DAMAGE_None, 0, 0, impactDirection * 30.0f, 0.25f, true, true);
			Destroy(enemy.transform.root.gameObject, 0.2f);
			ParticleManager.SpawnKamohoBloodParticle(enemy.collider.bounds.center);
			ParticleManager.SpawnKamohoBloodParticle(transform.position + Vector3.up * 4.0f);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KamohoSword);

			++m_eatenCount;
			// The module's enemy count is updated as each enemy is consumed.
			m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(null);
		}

		if (player != null)
		{
			if (m_gameManager.State != GameManager.GameState.STATE_Transitioning)
			{
				// The launch force depends on the character: 75 for Theseus, 150 for everyone
				// else.
				if (player is Theseus)
				{
					m_launchForce = 75.0f;
				}
				else
				{
					m_launchForce = 150.0f;
				}

				Vector3 pushDirection = Vector3.up;

				// At 100 health per heart, this is fourteen hearts of damage.
				player.AdjustHealth(-1400);
				player.TakeDamage(null, DamageType.DAMAGE_None, 0, 0, pushDirection * m_launchForce, 0.25f, true, true);
			}
		}
	}

	public int EatenCount()
	{
		return m_eatenCount;
	}
}
