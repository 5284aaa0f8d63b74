using UnityEngine;

/// <summary>
/// Lets enemies pass through the spike base geometry while they are inside this trigger.
/// </summary>
public class SpikeCollisionDetector : MonoBehaviour
{
	protected GameManager m_gameManager;

	public Collider m_baseGeometry;

	private void Awake()
	{
		m_gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
	}

	/// <summary>
	/// Called when an enemy first enters the collier.
	/// </summary>
	/// <param name="a_collider">The colider that entered.</param>
	private void OnTriggerEnter( Collider a_collider )
	{
		// Ignoring only starts while the game is active. Exit restores collision in any state, so
		// a state change mid-contact can't leave it ignored.
		if( a_collider != null && CanAct() )
		{
			Character target = a_collider.GetComponent<Character>();
			// The Character must be an Enemy, so players keep colliding with the base.
			if( target != null && target as Enemy != null && m_baseGeometry != null )
			{
				Physics.IgnoreCollision(a_collider, m_baseGeometry, true);
			}
		}
	}

	/// <summary>
	/// Called when an enemy exits the collider.
	/// </summary>
	/// <param name="a_collider">The collider that exited.</param>
	private void OnTriggerExit(Collider a_collider)
	{
		Character target = a_collider.GetComponent<Character>();
		if (target != null && target as Enemy != null && m_baseGeometry != null)
		{
			Physics.IgnoreCollision(a_collider, m_baseGeometry, false);
		}
	}

	/// <summary>
	/// Check to make sure this platform can act. It can only act if the game state is 'active'.
	/// </summary>
	/// <returns>True if the platform can act. False if it cannot.</returns>
	private bool CanAct()
	{
		return m_gameManager.State == GameManager.GameState.STATE_Active;
	}
}
