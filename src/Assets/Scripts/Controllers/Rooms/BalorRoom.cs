/*
 * Runs the Balor survival event. A first visit greets the player and starts StartEvent, which
 * locks the room, shows the eye after 2.5 s, starts it moving and, 0.7 s later, firing. Update
 * counts m_eventTimer down from 30 s, stops the eye firing in the last 2 s and posts the remaining
 * time every 10 s. Once the timer drops below zero, Update runs EndEvent a single time; EndEvent
 * unlocks the room, restores theme music, removes the eye and its leftover projectiles and drops
 * loot. Return visits only show a message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BalorRoom : RoomEvent 
{
	public BalorEventEye m_eye;
	public Transform m_normalLootSpawn;
	public Transform m_aspectSpawn;
	
	private bool m_started = false;
	private float m_eventTime = 30f;
	private float m_eventTimer = 0f;
	private float m_reminderInterval = 10f;
	private float m_reminderIntervalTimer = 0f;
    private string m_greeting = Localize.String("存活巴洛魔的猛攻。 ");
    private string m_midwayBrokenMessage = Localize.String("做得好。 ");
    private string m_brokenMessage = Localize.String("这里没你可做的事。");

	private void Update()
	{
		// m_started becomes true only late in StartEvent, so the 30 s count begins after the eye
		// appears, not at Initialize.
		if ( m_started && m_eventTimer >= 0 )
		{
			m_eventTimer -= Time.deltaTime;
			m_reminderIntervalTimer -= Time.deltaTime;

			// From 2 s left the eye keeps moving but no longer fires.
			if ( m_eventTimer <= 2.0f && m_eye != null )
			{
				m_eye.m_canFire = false;
			}
			//Remind the player of how much time is left
			if ( m_reminderIntervalTimer <= 0 ) 
			{
				// With a 10 s interval starting at 30 s, reminders come at about 20, 10 and 0 s
				// left, rounded to whole seconds.
				m_gameManager.GUI.SendMessageText(Localize.String((Mathf.RoundToInt(m_eventTimer).ToString() + "剩余秒数。 ")), true);
				m_reminderIntervalTimer = m_reminderInterval;
			}
			
			
		}
		//If event has finished
		else if ( m_started )
		{
			// The coroutine is started by name. Clearing m_started right after it makes this
			// branch, and so EndEvent, run only once.
			this.StartCoroutine("EndEvent");
			m_started = false;
		}
	}
	
	//-------------------------------------------------------------------------------// 
	public override void Initialize (Module a_module, bool a_previouslyVisited, object a_savedData)
	{
		base.Initialize (a_module, a_previouslyVisited, a_savedData);
		
		if( a_previouslyVisited == false )
		{
			PersistentManager.SetEventRoomVisited(EventType.EVENT_Balor);
			m_gameManager.GUI.SendMessageText(m_greeting, true);
			m_eventTimer = m_eventTime;
			m_reminderIntervalTimer = m_reminderInterval;
			this.StartCoroutine("StartEvent");
		}
		else
		{
			m_gameManager.GUI.SendMessageText(m_brokenMessage, true);
		}
	}
	
	//-------------------------------------------------------------------------------// 
	private IEnumerator StartEvent()
	{
		m_module.ForceLock = true;
		yield return new WaitForSeconds(2.5f);
		m_eye.transform.gameObject.SetActive(true);
		yield return null;
		ParticleManager.SpawnEnemyPoofParticle(m_eye.transform.position);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);
		SoundManager.PlayBGMAudio(SoundType.SOUND_Trial, true);
		m_started = true;
		m_eye.m_canMove = true;
		yield return new WaitForSeconds(0.7f);
		// The eye's collider is enabled only 0.7 s after the eye appears.
		m_eye.collider.enabled = true;
		m_eye.m_canFire = true;
	}
	
	//-------------------------------------------------------------------------------// 
	private IEnumerator EndEvent()
	{
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofIn);

        switch( m_gameManager.Level.LevelTheme )
        {
        case LevelManager.LevelType.LEVEL_Spring:
            SoundManager.PlayBGMAudio(SoundType.SOUND_Spring, true);
            break;
        case LevelManager.LevelType.LEVEL_Summer:
            SoundManager.PlayBGMAudio(SoundType.SOUND_Summer, true);
            break;
        case LevelManager.LevelType.LEVEL_Fall:
            SoundManager.PlayBGMAudio(SoundType.SOUND_Fall, true);
            break;
        case LevelManager.LevelType.LEVEL_Winter:
            SoundManager.PlayBGMAudio(SoundType.SOUND_Winter, true);
            break;
        case LevelManager.LevelType.LEVEL_Astral:
            SoundManager.PlayBGMAudio(SoundType.SOUND_Astral, true);
            break;
        }

		m_module.ForceLock = false;
		m_gameManager.GUI.SendMessageText(m_midwayBrokenMessage, true);
		ParticleManager.SpawnEnemyPoofParticle(m_eye.transform.position);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofOut);
		m_eye.m_canFire = false;
		m_eye.m_canMove = false;
		m_eye.transform.gameObject.SetActive(false);
		ParticleManager.SpawnItemPoofParticle(m_normalLootSpawn.position);
		LootManager.GetSpirit(m_normalLootSpawn.position);
		
		//Destroy all the magic balls.
		GameObject[] _magicBalls = GameObject.FindGameObjectsWithTag("CleanUp");
		for(int i = 0; i < _magicBalls.Length; i++)
		{
			DancingSlimeball _ball = _magicBalls[i].GetComponent<DancingSlimeball>();
			if (_ball != null)
			{
				ParticleManager.SpawnSmallPoof(_ball.transform.root.position);
				Destroy(_ball.transform.root.gameObject);
				yield return null;
			}
		}
		
		// Roughly a 5% roll for the extra Balor reward at m_aspectSpawn, on top of the spirit that
		// is always dropped.
		if(UnityEngine.Random.Range(0f, 1f) <= 0.05f)
		{
			ParticleManager.SpawnItemPoofParticle(this.m_aspectSpawn.position);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
			LootManager.GetBalor(m_aspectSpawn.position);
		}
	}
}
