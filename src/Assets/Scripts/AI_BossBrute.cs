/*
 * Runs a boss brute's attack loop: each attack is started with StartAction as its completion
 * callback, so finishing one attack chooses the next. With nothing queued it picks an attack at
 * random and writes a matching follow-up into the partner brute's m_nextAttack, so the pair
 * coordinate. A queued attack runs once and is then cleared. In debug mode the show-off ends in
 * DoNothing, so the loop never starts.
 */
using UnityEngine;

public class AI_BossBrute : EnemyAI
{
	#region Public Members
	public bool m_debugMode;
	#endregion
	#region Private Members
	private BossBrute m_brute;
	private AI_BossBrute m_bruteBro;
	private Attacks m_nextAttack = Attacks.None;
	enum Attacks
	{
		None = 0,
		PoundJump = 1,
		Shockwave = 2,
		Earthquake = 3,
	}
	#endregion
	#region Start Methods
	protected override void Start()
	{
		base.Start();
		m_brute = m_character as BossBrute;
		m_bruteBro = m_brute.BruteBro.GetComponent<AI_BossBrute>();
		if(!m_debugMode) {
			m_brute.ShowOff(StartAction);
		}
		else {
			m_brute.ShowOff(DoNothing);
		}
	}
	#endregion
	#region Update Methods
	public void StartAction()
	{
		if(m_nextAttack == Attacks.None) {
			//Do a random attack
			switch(Random.Range(0,3)){
				case 0:
					if(m_brute.m_type == EnemyType.ENEMY_BossBruteAOE) {
						m_brute.Earthquake(StartAction);
						m_bruteBro.m_nextAttack = Attacks.PoundJump;
					}
					else {
						m_brute.PoundJump(StartAction);
						m_bruteBro.m_nextAttack = Attacks.Earthquake;
					}
					break;
				case 1:
					m_brute.Earthquake(StartAction);
					m_bruteBro.m_nextAttack = Attacks.Earthquake;
					break;
				case 2:
					m_brute.ShockwaveCombo(StartAction);
					m_bruteBro.m_nextAttack = Attacks.Shockwave;
					break;
			}
		}
		else {
			//Do predefined attack
			switch(m_nextAttack) {
				case Attacks.PoundJump:
					m_brute.PoundJump(StartAction);
					break;
				case Attacks.Earthquake:
					m_brute.Earthquake(StartAction);
					break;
				case Attacks.Shockwave:
					m_brute.ShockwaveCombo(StartAction);
					break;
			}
			// Clearing the queue makes the next callback draw a random attack again.
			m_nextAttack = Attacks.None;
		}
	}
	#endregion
	#region Public Methods
	public override void OnTakeDamage(Character a_damageSource)
	{
		
	}
	public void DoNothing()
	{
	}
	#endregion
}
