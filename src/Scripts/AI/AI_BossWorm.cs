using UnityEngine;

// Drives the worm boss (BossWorm): after its show-off it keeps burrowing, coming up at the left or right emerge
// point and spitting from there; each time its health falls under a hide threshold it stays under and sends its minions.
public class AI_BossWorm : EnemyAI
{
	private BossWorm m_worm;
	private int m_numTimesHidden;

	protected override void Start()
	{
		base.Start();
		m_worm = m_character as BossWorm;
		m_numTimesHidden = 0;
		m_worm.ShowOff(StartAction);
	}

	public void StartAction()
	{
		if (CheckHideHPThresholds())
		{
			m_numTimesHidden++;
			m_worm.Burrow(SpawnMinions);
		}
		else
		{
			m_worm.Burrow(EmergeAndAttack);
		}
	}

	private void SpawnMinions()
	{
		m_worm.SpawnMinions(EmergeAndAttack);
	}

	private void EmergeAndAttack()
	{
		m_worm.Emerge(DravalixMath.FiftyFifty() ? m_worm.LeftEmerge : m_worm.RightEmerge, Attack);
	}

	private void Attack()
	{
		if (DravalixMath.FiftyFifty())
		{
			m_worm.LivingSpit(StartAction);
		}
		else
		{
			m_worm.SpreadShot(StartAction);
		}
	}

	// Whether the worm's health has fallen under the hide threshold for the number of times it has hidden
	private bool CheckHideHPThresholds()
	{
		float _health = (float)m_worm.CurrentHealth / (float)m_worm.MaxHealth;
		switch (m_numTimesHidden)
		{
			case 0:
				return _health < BossWorm.HIDE_HP_THRESHOLD_ONE;
			case 1:
				return _health < BossWorm.HIDE_HP_THRESHOLD_TWO;
			default:
				return false;
		}
	}
}
