using System.Collections;
using UnityEngine;

/// <summary>
/// A platform that deals 100 impact damage to any Character entering its trigger, and then pushes
/// that Character sideways.
/// </summary>
public class SpikedPlatform : MonoBehaviour {
	
	//-------- PROPERTIES ----------------------------------------------------

	private Character SourceCharacter {get;set;} // Character that created this spells.

	//-------- METHODS -------------------------------------------------------

	private void OnTriggerEnter(Collider a_collider) {
		// Collision Trigger Enter reponse method.
		
		Character _character = a_collider.GetComponent<Character>();
		if(_character != null) {
			_character.TakeDamage(SourceCharacter, DamageType.DAMAGE_Impact, 100, 0, Vector3.zero, 0);
			// Started by name, so the string must match PushAway.
			StartCoroutine("PushAway", _character);
		}
	}
	
	private IEnumerator PushAway(Character a_character) {
		// Slowly push the character away from the middle after damage.
		
		Movement _movement = null;
		if(a_character != null) {
			_movement = a_character.GetComponent<Movement>();
		}
		
		// Sets the force for 7 frames in a row. The null checks are repeated each frame because
		// the character may be destroyed during the push.
		for (int i = 0; i < 7; ++i) {
			if(a_character != null && _movement != null)
				_movement.ForwardForce = 31 * Mathf.Sign(a_character.transform.position.x - this.transform.position.x);
			yield return null;
		}
	}
}
