/*
 * Once the player enters the trigger, keeps them alive by resetting their health to 500, with a
 * pickup sound, each time it drops to 100 or below.
 */
using UnityEngine;

public class TutorialMainTrigger : RoomEvent {
	
	private Character m_player;
	private bool m_triggered;

	protected void Update()
	{
		if (m_triggered)
		{
			if (m_player.CurrentHealth <= 100){
				m_player.CurrentHealth = 500;
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WholeHealthPickup);
			}
		}
	}

	protected void OnTriggerEnter(Collider a_other)
	{
		if (a_other.CompareTag("Player") && !m_triggered)
		{
			m_player = a_other.transform.GetComponentInChildren<Player>();
			m_triggered = true;
		}
	}
}
