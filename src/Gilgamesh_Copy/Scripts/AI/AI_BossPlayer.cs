/*
 * Runs a boss's action loop by passing StartAction as the completion callback of every boss move,
 * so each finished move picks the next one. The order of priority is a subclass special move, then
 * two one-time breath attacks at health thresholds, then a dash trail, then a random attack from
 * four. Start begins the loop after the ShowOff intro, or never in debug mode, where DoNothing is
 * the callback.
 */
using UnityEngine;

public class AI_BossPlayer : EnemyAI
{
	public bool m_debugMode = false;
	const float DASH_TIME = 5.0f;
	BossPlayer m_boss;
	private float m_dashTimer = 0f;
	private int m_breathStage = 0;
	private int m_lastAttack = -1;

	protected override void Start()
	{
		base.Start();
		m_boss = m_character as BossPlayer;
		// Infinity blocks the dash until OnTakeDamage sets a real countdown, and it is set back
		// after each dash.
		m_dashTimer = float.PositiveInfinity;
		m_breathStage = 0;
		m_lastAttack = -1;

		if(!m_debugMode)
			m_boss.ShowOff(StartAction);
		else
			m_boss.ShowOff(DoNothing);
	}

	protected override void Update()
	{
		base.Update();

		m_dashTimer -= Time.deltaTime;
	}

	public void StartAction()
	{
		if(CheckDoSpecial())
		{
			m_boss.SpecialMove(StartAction);
		}
		else if(CheckHealthThreshold())
		{
			if(m_breathStage == 0)
				m_boss.TiamatBreath(StartAction);
			else
				m_boss.SerketBreath(StartAction);

			// Advancing the stage makes each breath fire once. A boss dropping from full health to
			// 30% does Tiamat, then Serket on the very next choice.
			m_breathStage += 1;
		}
		else if(m_dashTimer < 0)
		{
			m_boss.DashTrail(StartAction);
			m_dashTimer = float.PositiveInfinity;
		}
		else
		{
			int num = Random.Range(0, 4);
			// Rerolls until the attack differs from the last one. The initial -1 accepts any first
			// roll.
			while(num == m_lastAttack)
			{
				num = Random.Range(0, 4);
			}

			switch(num)
			{
			case 0:
				m_boss.PotAttack(StartAction);
				m_lastAttack = 0;
				break;
			case 1:
				m_boss.BlinkAttack(StartAction);
				m_lastAttack = 1;
				break;
			case 2:
				m_boss.LokiSpell(StartAction);
				m_lastAttack = 2;
				break;
			case 3:
				m_boss.ParryStance(StartAction);
				m_lastAttack = 3;
				break;
			default:
				Debug.LogError("Boss action out of range in AI_BossPlayer");
				break;
			}
		}
	}

	bool CheckHealthThreshold()
	{
		bool retValue = false;
		switch(m_breathStage)
		{
		case 0:
			// The float casts avoid integer division. For example, 190/300 gives 0.633, which
			// triggers stage 0.
			retValue = (float)m_boss.CurrentHealth/(float)m_boss.MaxHealth <= 0.666666666f;
			break;
		case 1:
			retValue = (float)m_boss.CurrentHealth/(float)m_boss.MaxHealth <= 0.333333333f;
			break;
		default:
			break;
		}

		return retValue;
	}

	protected virtual bool CheckDoSpecial()
	{
		return false;
	}

	public override void OnTakeDamage(Character a_damageSource)
	{
		// Each hit restarts the 5 s countdown, so the dash fires only after 5 s pass without a
		// hit.
		m_dashTimer = DASH_TIME;
	}

	public void DoNothing(){}
}
