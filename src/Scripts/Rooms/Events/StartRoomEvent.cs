/*
 * On the first visit of level 1, lowers each active player into the start room inside a descending
 * beam over DESCEND_TIME seconds. The players are held disabled during the descent and set idle
 * when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartRoomEvent : RoomEvent
{
	const float HEIGHT_OFFSET = 125.0f;
	const float DESCEND_TIME = 6.0f;
	
	public void Start()

	{
		if( !m_previouslyVisited && m_gameManager.LevelNum == 1 )
		{
			StartCoroutine( "Descend" );
		}
	}

	IEnumerator Descend()
	{
		Player[] _players = new Player[m_gameManager.NumPlayers];
		Vector3[] _startPos = new Vector3[m_gameManager.NumPlayers];
		float _offset = 0.0f;
		if( m_gameManager.NumPlayers == 2)
		{
			_offset = 3.0f;
		}

		//to avoid flashing the players in the wrong spot before bringing them down
		yield return null;
		
		for( int i = 0; i < m_gameManager.NumPlayers; i++ )
		{
			_players[i] = m_gameManager.ActivePlayers[i].GetComponent<Player>();
			// With two players, player 0 gets sign(-1) = -1 and shifts 3 left, while player 1 gets
			// Mathf.Sign(0) = 1 and shifts 3 right. With one player the offset is 0.
			_startPos[i] = _players[i].transform.position + (Vector3.right * (Mathf.Sign((float)(i - 1)) * _offset));
			// Lifted HEIGHT_OFFSET above the start. The two-argument Vector3 sets z to 0.
			_players[i].transform.position = new Vector3(_startPos[i].x, _startPos[i].y + HEIGHT_OFFSET);
		}
		
		GameObject[] _pillarParticles = new GameObject[m_gameManager.NumPlayers];
		for( int i = 0; i < m_gameManager.NumPlayers; i++ )
		{
			_pillarParticles[i] = ParticleManager.SpawnStoryBeacon( new Vector3( _startPos[i].x, _startPos[i].y + HEIGHT_OFFSET ) );
		}
		
		float _timer = 0.0f;
		while( _timer < DESCEND_TIME )
		{
			_timer += Time.deltaTime;
			for( int i = 0; i < m_gameManager.NumPlayers; i++ )
			{
				// The disabled state is forced again every frame, in case anything else changes it
				// during the descent.
				if( _players[i].StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Disabled )
				{
					_players[i].StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Disabled);
					_players[i].animation.Play( "rangedIdle" );
				}
				// The beam moves from 125 above the start to 1 below it. The player rides 15 above
				// the beam, so it ends 14 above its start height.
				_pillarParticles[i].transform.position = new Vector3( _startPos[i].x, Mathf.Lerp( _startPos[i].y + HEIGHT_OFFSET, _startPos[i].y - 1.0f, _timer/DESCEND_TIME ) );
				_players[i].transform.position = _pillarParticles[i].transform.position + new Vector3( 0.0f, 15.0f );
			}
			yield return null;
		}
		
		for( int i = 0; i < m_gameManager.NumPlayers; i++ )
		{
			_players[i].StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
			ParticleManager.KillParticleTrail( _pillarParticles[i] );
		}
	}
}
