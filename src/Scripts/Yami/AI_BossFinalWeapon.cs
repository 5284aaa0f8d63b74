/*
 * Runs the final boss's weapon item as a loop. Attack moves it to the boss's mid item position.
 * Each of its four moves calls back into StartAction until a return order sends it idling along
 * m_returnPath.
 */
using UnityEngine;

public class AI_BossFinalWeapon : AI_BossFinalItem {

	private BossFinalWeapon m_weapon;
	
	protected override void Start() {
		base.Start();
		
		m_weapon = m_character as BossFinalWeapon;
	}
	
	public override void Attack()
	{
		m_weapon.MoveToAttackPosition(m_weapon.Boss.MidItemPosition, StartAction);
	}
	
	public override void StartAction()
	{
		if (m_isOrderedToReturn)
		{
			m_weapon.IdleOnPath(m_returnPath, ReportReturn);
			m_isOrderedToReturn = false;
		}
		else
		{
			// Integer Random.Range leaves out the 4, so cases 0 to 3 each come up a quarter of the
			// time.
			switch (Random.Range(0, 4))
			{
				case 0:
					m_weapon.Swing(StartAction);
					break;
				case 1:
					m_weapon.Chop(StartAction);
					break;
				case 2:
					m_weapon.Whirlwind(m_weapon.Boss.WhirlWindPath, StartAction);
					break;
				case 3:
					m_weapon.Launch(StartAction);
					break;
			}
		}
	}
}
