/*
 * Runs one boss aspect as a loop of random spells. Attack moves it to the boss's bottom item
 * position, and StartAction is the callback of that move and of every cast, so each callback picks
 * the next action.
 */
using UnityEngine;
using System;

public class AI_BossFinalAspect : AI_BossFinalItem
{
	private BossFinalAspect m_aspect;
	/// <summary>
	/// -1 matches no action, so the first draw never rerolls.
	/// </summary>
	private int m_lastAttack = -1;

	protected override void Start ()
	{
		base.Start ();
		m_aspect = m_character as BossFinalAspect;
	}

	public override void Attack()
	{
		m_aspect.MoveToAttackPosition (m_aspect.Boss.BottomItemPosition, StartAction);
	}

	public override void StartAction()
	{
		if (m_isOrderedToReturn) 
		{
			m_aspect.IdleOnPath (m_returnPath, ReportReturn);
			// Cleared so that the next StartAction goes back to casting.
			m_isOrderedToReturn = false;

		} 
		else 
		{
			int action = UnityEngine.Random.Range (0, 8);
			// Draws again until the spell differs from the last one; e.g. after 3, any of the
			// other seven values 0 to 7 is kept.
			while (action == m_lastAttack) 
			{ 
				action =  UnityEngine.Random.Range (0, 8);
			}
			
			m_lastAttack = action;

			switch (action)
			{
			case 0:
				m_aspect.CastAgni(StartAction);
				break;
			case 1:
				m_aspect.CastSkadi(StartAction);
				break;
			case 2:
				m_aspect.CastRaijin(StartAction);
				break;
			case 3:
				m_aspect.CastShamash(StartAction);
				break;
			case 4:
				m_aspect.CastSerket(StartAction);
				break;
			case 5:
				m_aspect.CastItzli(StartAction);
				break;
			case 6:
				m_aspect.CastKamoho(StartAction);
				break;
			case 7:
				m_aspect.CastFortuna(StartAction);
				break;
			}
		}
	}
}
