using UnityEngine;

/// <summary>
/// Runs the boss's attack loop. Every attack is given StartAction as its callback, so each finished
/// attack picks the next one, and the loop never ends on its own.
/// </summary>
public class AI_Humbaba : EnemyAI {
	
	// Public Unity Inspector variables.
	public bool	m_debugMode = false;	// When enabled the boss will remain in a simple idle loop for timing different animations.
	
	//-------- PROPERTIES ----------------------------------------------------

	// Private Class variables.
	private Humbaba	m_humbaba;			// Enemy being controlled.
	/// <summary>
	/// Set by OnTakeDamage and used up by the next StartAction. A queued roar therefore waits until
	/// the running attack has finished and called back.
	/// </summary>
	private bool	m_doWintersRoar;	// Whether the boss should do a Winter's Roar next.
	
	//-------- METHODS -------------------------------------------------------
	
	protected override void Start() {
		// Initializer method.
		
		// Jump to Inherited Start.
		base.Start();
		
		// Initialize Private Class Variables.
		m_humbaba = m_character as Humbaba;
		
		// Update character to know AI is fully rotating.
		m_movement.CanRotateFreely = true;
		// Faces the boss left before the intro plays.
		transform.rotation = Quaternion.LookRotation(Vector3.left);
		if(!m_debugMode) {
			m_humbaba.ShowOff(StartAction);
		}
		else {
			// Debug mode still plays the intro, but the empty callback means no attack ever
			// follows it.
			m_humbaba.ShowOff(DoNothing);
		}
	}
	
	/// <summary>
	/// This is the only place m_doWintersRoar is read. Setting the flag several times before this
	/// runs still gives just one roar.
	/// </summary>
	public void StartAction() {
		// Set a random attack.
		
		// Use Winter's Roar.
		if(m_doWintersRoar) {
			// If it is time to do a roar, do it.
			m_humbaba.WintersRoar(StartAction);
			
			// Set that Winter's Roar is not toggled.
			m_doWintersRoar = false;
		}
		else {
			// Otherwise do a random attack.
			switch(Random.Range(0, 3)) {
				// Random.Range(int, int) excludes its maximum, so this picks 0, 1 or 2, each with
				// a one-in-three chance.
				case 0:
					m_humbaba.FlashFreeze(StartAction);
					break;
					
				case 1:
					m_humbaba.FrozenOrb(StartAction);
					break;
					
				case 2:
					m_humbaba.IceAge(StartAction);
					break;
			}
		}
	}
	
	/// <summary>
	/// The stage used here only advances when a roar starts, so each roar threshold can queue only
	/// one roar. Stage 3 and above match no case, so no further roars are queued. The float casts
	/// avoid integer division. For example, 790 / 1000 gives 0.79, which is below 0.8 and queues
	/// the first roar.
	/// </summary>
	public override void OnTakeDamage(Character a_damageSource) {
		// Method called on the AI when it is damaged.
		
		switch(m_humbaba.WintersRoarStage) {
			// Stage 0 uses a strict less-than, while stages 1 and 2 also trigger at exactly the
			// threshold.
			case 0:
				// If the health percentage of the first roar is hit, queue a roar.
				if((float)m_humbaba.CurrentHealth / (float)m_humbaba.MaxHealth < Humbaba.ROAR_HP_THRESHOLD_ONE) {
					m_doWintersRoar = true;
				}
				break;
				
			case 1:
				// If the health percentage of the second roar is hit, queue a roar.
				if((float)m_humbaba.CurrentHealth / (float)m_humbaba.MaxHealth <= Humbaba.ROAR_HP_THRESHOLD_TWO) {
					m_doWintersRoar = true;
				}
				break;
				
			case 2:
				// If the health percentage of the third roar is hit, queue a roar.
				if((float)m_humbaba.CurrentHealth / (float)m_humbaba.MaxHealth <= Humbaba.ROAR_HP_THRESHOLD_THREE) {
					m_doWintersRoar = true;
				}
				break;
		}
	}
	
	public void DoNothing() {
		// Simple method for continuing to use the ShowOff Ienumerator.
	}
}
