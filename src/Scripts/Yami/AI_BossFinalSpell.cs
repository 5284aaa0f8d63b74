/*
 * Runs the final boss's spell item as a loop. Attack moves it to the boss's top item position.
 * Each cast then hands control back to StartAction until a return order sends it idling along
 * m_returnPath.
 */
using UnityEngine;

public class AI_BossFinalSpell : AI_BossFinalItem {

	private BossFinalSpell m_spell;
	
	protected override void Start() {
		base.Start();
		m_spell = m_character as BossFinalSpell;
	}
	
	public override void Attack()
	{
		m_spell.MoveToAttackPosition(m_spell.Boss.TopItemPosition, StartAction);
	}
	
	public override void StartAction()
	{
		if (m_isOrderedToReturn)
		{
			// The order is only seen between casts, so a cast already running finishes first;
			// clearing the flag lets the next Attack start a new loop.
			m_spell.IdleOnPath(m_returnPath, ReportReturn);
			m_isOrderedToReturn = false;
		}
		else
		{
			// Integer Random.Range leaves out its upper bound, so values 0 to 4 give each of the
			// five casts an equal chance.
			switch (Random.Range(0, 5))
			{
				case 0:
					m_spell.CastShard(StartAction);
					break;
				case 1:
					m_spell.CastBurst(StartAction);
					break;
				case 2:
					m_spell.CastSpread(StartAction);
					break;
				case 3:
					m_spell.CastBoomerang(StartAction);
					break;
				case 4:
					m_spell.CastMayhem(StartAction);
					break;
			}
		}
	}
}
