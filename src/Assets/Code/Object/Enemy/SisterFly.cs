/*
 * Implements a boss variant of MamaFly whose defeat is recorded and whose unlocks are granted once
 * two deaths have been counted in a shared static counter. On levels 4 to 8 it enters hard mode:
 * 1.5x health, 3 eggs per birth and a hatch timer on the egg prefab's Egg component multiplied by
 * 1.5.
 */
using UnityEngine;
using System;

public class SisterFly : MamaFly
{
	private const int DEATH_COUNT_TO_UNLOCK = 2;
	private const float HARD_MODE_HEALTH_MODIFIER = 1.5f;
	private const int HARD_MODE_EGG_COUNT = 3;

	private static int s_deathCount;
	private bool m_hardMode;

	protected override void Start()
	{
		m_isBoss = true;

		base.Start();

		// Static counter shared by every instance, reset whenever any instance starts.
		s_deathCount = 0;

		if( m_gameManager.LevelNum > 3 && m_gameManager.LevelNum < 9 )
		{
			m_hardMode = true;
			
			if( m_egg.GetComponent<Egg>() != null )
			{
				m_egg.GetComponent<Egg>().m_hatchTimer *= HARD_MODE_HEALTH_MODIFIER;
			}
		}
		
		if(m_hardMode)
		{
			// Replaces the health that base.Start scaled; e.g. m_eMaxHealth 1000 becomes 1500.
			m_maxHealth = (int)(m_eMaxHealth*HARD_MODE_HEALTH_MODIFIER);
			m_currentHealth = m_maxHealth;
			m_projectileAmount = HARD_MODE_EGG_COUNT;
		}
	}
	
	public override void MoveToOptimalPosition(Vector3 a_position, Direction a_oldDirection = Direction.DIRECTION_None)
	{
	}
	
	public override void CinematicDoneMessage(Action a_callbackFunction)
	{
		base.CinematicDoneMessage(a_callbackFunction);

		// Calls the callback right after the base handling.
		a_callbackFunction();
	}
	
	public override bool Killed(Vector3 a_momentum)
	{
		if(base.Killed(a_momentum))
		{
			s_deathCount++;

			// Once the count reaches 2, records the hard-mode or normal defeat and unlocks the
			// spirit and weapon.
			if( s_deathCount >= DEATH_COUNT_TO_UNLOCK )
			{
				if( m_hardMode )
				{
					PersistentManager.SetBossDefeated(BossType.BOSS_SistersAlt);
				}
				else
				{
					PersistentManager.SetBossDefeated(BossType.BOSS_Sisters);
				}

				UnlockManager.UnlockSpirit(UnlockType.UNLOCK_TheSisters);
				UnlockManager.UnlockWeapon(UnlockType.UNLOCK_TheMasher);
			}

			return true;
		}
		
		return false;
	}
}
