/*
 * Turns TargetDirection and the forward input into m_moveDirection for a flying character. When
 * both are nonzero it switches the state machine to walking and scales the direction by speed.
 * Otherwise it switches to idle and bobs vertically. Three sorted raycasts, one ahead and one on
 * each side in the XY plane, then bend the direction away from objects tagged Hazardous. InCombat
 * skips all of this and uses TargetSpeedMultiplier, while air movement only forces the idle state.
 */
using UnityEngine;

public class FlyMovement : Movement
{
    public Vector3 TargetDirection { get; set; }

    public float TargetSpeedMultiplier { get; set; }

    protected override void GroundMovement()
    {
		// A zero input or a zero TargetDirection both lead to the idle branch.
		if (Mathf.Abs(m_forwardInput) > 0.0f && TargetDirection != Vector3.zero)
		{
			//switch state
			if (m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Walking)
				m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Walking);
			
			//calculate direction
			m_moveDirection = TargetDirection * m_forwardInput;
			// Example: direction (1,0,0), input 0.5, speed 4 and modifier 1 give (2,0,0).
			m_moveDirection *= (m_moveSpeed * m_moveSpeedModifier);
		}
		else
		{
			//switch state
			if (m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Idle)
				m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
			
			//buffer
			m_moveDirection = Vector3.up * Mathf.Sin(Time.realtimeSinceStartup);
			// A zero effective speed cancels the sine bob, so a stopped flyer stays still.
			if ((m_moveSpeed * m_moveSpeedModifier) == 0.0f)
				m_moveDirection = Vector3.zero;
		}
		
		
		//consider environment
		RaycastHit[] hits = Physics.RaycastAll(collider.bounds.center, m_moveDirection, m_moveDirection.magnitude * 2.0f);
		// RaycastAll gives no order, so hits are sorted nearest first and the loop reacts to the
		// closest tagged object.
		System.Array.Sort(hits, delegate (RaycastHit hit1, RaycastHit hit2) { return hit1.distance.CompareTo(hit2.distance); });
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].transform.CompareTag("Hazardous"))
			{
				// Turns at most 0.5 radians toward the hazard's right axis with the length kept. A
				// negative x scale flips that axis.
				m_moveDirection = Vector3.RotateTowards(m_moveDirection, hits[i].transform.right * hits[i].transform.localScale.x, 0.5f, 0.0f);
				break;
			}
			else if (hits[i].transform.CompareTag("Seasonal"))
			{
				// A Seasonal object nearer than any hazard ends the scan, so hazards behind it are
				// ignored.
				break;
			}
		}
		
		//consider environment again
		hits = Physics.RaycastAll(collider.bounds.center, Vector3.Cross(m_moveDirection, Vector3.forward), m_moveDirection.magnitude);
		// The cross product with forward gives a perpendicular in the XY plane. It is built from
		// the direction after the first adjustment.
		System.Array.Sort(hits, delegate (RaycastHit hit1, RaycastHit hit2) { return hit1.distance.CompareTo(hit2.distance); });
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].transform.CompareTag("Hazardous"))
			{
				m_moveDirection = Vector3.RotateTowards(m_moveDirection, hits[i].transform.right * hits[i].transform.localScale.x, 0.5f, 0.0f);
				break;
			}
			else if (hits[i].transform.CompareTag("Seasonal"))
			{
				break;
			}
		}
		
		//consider environment again
		hits = Physics.RaycastAll(collider.bounds.center, -Vector3.Cross(m_moveDirection, Vector3.forward), m_moveDirection.magnitude);
		// Same check on the opposite side.
		System.Array.Sort(hits, delegate (RaycastHit hit1, RaycastHit hit2) { return hit1.distance.CompareTo(hit2.distance); });
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].transform.CompareTag("Hazardous"))
			{
				m_moveDirection = Vector3.RotateTowards(m_moveDirection, hits[i].transform.right * hits[i].transform.localScale.x, 0.5f, 0.0f);
				break;
			}
			else if (hits[i].transform.CompareTag("Seasonal"))
			{
				break;
			}
		}
    }
    
    protected override void InCombat()
    {
		// The auto-property defaults to zero, so combat movement is zero until
		// TargetSpeedMultiplier is set.
		m_moveDirection = TargetDirection * m_moveSpeed * m_moveSpeedModifier * TargetSpeedMultiplier;
    }
    
    /// <summary>
    /// Changes state on every call, with no current-state check.
    /// </summary>
    protected override void AirMovement()
    {
		//switch state
		m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
    }
}
