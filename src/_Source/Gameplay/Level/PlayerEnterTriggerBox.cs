using UnityEngine;

/// <summary>
/// This script enables an event system for when a player enters or exits this trigger. It is meant to be attached to the room object
/// which has a collider on it. It could end up taking model space, however.
/// </summary>
public class PlayerEnterTriggerBox : MonoBehaviour
{
	// Delegate stuff
	public delegate void PlayerEnteredEvent(Player a_Player);
	/// <summary>
	/// Both events share one delegate type. Each fires only when at least one handler is attached.
	/// </summary>
	public event PlayerEnteredEvent PlayerEntered;
	public event PlayerEnteredEvent PlayerExited;

	/// <summary>
	/// Called when a player enters the trigger.
	/// </summary>
	/// <param name="a_collider">The collider that entered this trigger.</param>
	protected virtual void OnTriggerEnter( Collider a_collider )
	{
		// Subscribers receive the Player on the collider's root object, so a tagged child collider
		// still reports its owning player.
		if( a_collider.transform.CompareTag( "Player" ) && PlayerEntered != null )
		{
			PlayerEntered(a_collider.transform.root.GetComponent<Player>());
		}
	}


	/// <summary>
	/// Called when a player exits the trigger.
	/// </summary>
	/// <param name="a_collider">The collider that exited this trigger.</param>
	protected virtual void OnTriggerExit( Collider a_collider )
	{
		if( a_collider.transform.CompareTag( "Player" ) && PlayerExited != null )
		{
			PlayerExited(a_collider.transform.root.GetComponent<Player>());
		}
	}
}
