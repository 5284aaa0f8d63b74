/*
 * Pulls a pickup toward a player. Once a player enters the trigger while influence is below its
 * 999 cap, the whole root object moves each frame toward the player's controller center and stops
 * floating.
 */
using UnityEngine;

public class Pickup_Magnetism : MonoBehaviour
{
	private Player m_player;
	private bool m_attract;
	private Vector3 m_direction;
	private float m_speed = 13;
		
	public Pickup_Magnetism()
	{
	}
		
	private void Update() {
		if (m_attract && m_player != null) {
			m_direction = (m_player.CharacterMovement.Controller.bounds.center - transform.position).normalized;
			transform.root.Translate(m_direction * m_speed * Time.deltaTime, Space.World);
		
			if (Time.timeScale > 0) {
				// Speed grows 1% per frame, not per second, e.g. 13 becomes about 35 after 100
				// frames; paused frames don't add to it.
				m_speed *= 1.01f;
			}
		}
	}
	
	private void OnTriggerEnter(Collider a_other) {
		if (a_other != null && a_other.transform.root != null && a_other.transform.root.GetComponent<Player>() != null && Player.CurrentInfluence < 999) { //Player.CurrentInfluence 999 is max influence
			m_player = a_other.transform.root.GetComponent<Player>();
			m_attract = true;
			
			transform.root.GetComponentInChildren<Pickup>().Floating = false;
		}
	}
}
