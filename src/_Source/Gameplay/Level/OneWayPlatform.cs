/*
 * When a player, an enemy, or a CleanUp-tagged object with an Enemy component enters this trigger,
 * collision between its CharacterController and the parent platform's collider is switched off,
 * and it is switched back on when that object leaves. This lets such characters pass through the
 * platform while inside the trigger volume.
 */
using UnityEngine;

public class OneWayPlatform : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	private void OnTriggerEnter(Collider a_other)
	{
		if ( a_other.CompareTag( "Player" ) || a_other.CompareTag( "Enemy" ) || 
			( a_other.CompareTag( "CleanUp" ) && a_other.GetComponent<Enemy>() != null ) )
		{
			// The solid collider is read from the parent transform, so this component must sit on
			// a child object of the platform.
			Transform platform = transform.parent;
			Physics.IgnoreCollision( a_other.transform.GetComponent<CharacterController>(), 
				platform.GetComponent<Collider>() );
		}		
	}
    private void OnTriggerExit(Collider a_other)
    {
		if ( a_other.CompareTag( "Player" ) || a_other.CompareTag( "Enemy" ) ||
			( a_other.CompareTag( "CleanUp" ) && a_other.GetComponent<Enemy>() != null ) )
		{
			Transform platform = transform.parent;
			Physics.IgnoreCollision( a_other.transform.GetComponent<CharacterController>(),
				platform.GetComponent<Collider>(), false );
		}		
    }
}
