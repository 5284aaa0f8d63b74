/*
 * Runs a slot machine room. A player in the machine's trigger presses melee or special to pay
 * COST_TO_PLAY influence; after ROLL_TIME, PullFinished calls SpawnLoot, which drops favorable
 * loot or spawns an enemy at a random spawn point. Without enough influence, FailSlot plays a
 * short fail animation instead. m_on and m_failed block new pulls while an animation runs, and the
 * list of players in the trigger drives their indicators. UnInitialize returns the favorable loot
 * table and Initialize restores it on a revisit, so one-time rewards already won stay removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CasinoRoom : RoomEvent
{
    #region Constants
    const int COST_TO_PLAY = 5;
    const int INFLUENCE_DROP_AMOUNT = 10;
    /// <summary>
    /// Compared with a roll from 0 to 1 minus the players' combined luck. A roll of 0.5 with luck
    /// 0.2 gives 0.3, which is at most 0.4, so the pull is favorable.
    /// </summary>
    const float CHANCE_FOR_FAVORABLE_LOOT = 0.4f;
    const float ROLL_TIME = 1.5f;
    const float FAIL_TIME = 0.67f;
    #endregion

	#region Instance variables
	public LootType[] m_favorableLoot;
	/// <summary>
	/// Weights are summed in order against a roll to pick the m_favorableLoot entry with the same
	/// index; m_unfavorableSpawnChances does the same for m_unfavorableLoot.
	/// </summary>
	public float[] m_favorableSpawnChances;
	public GameObject[] m_unfavorableLoot;
	public float[] m_unfavorableSpawnChances;

	public Transform m_lootSpawnPoint;
	public Transform[] m_enemySpawnPoints;
	private bool m_on;
	private bool m_failed;
	private List<Player> m_insideMachineTrigger;
	#endregion

	#region Methods
	public override void Initialize( Module a_module, bool a_previouslyVisited, object a_savedData )
	{
		base.Initialize( a_module, a_previouslyVisited, a_savedData );

		m_insideMachineTrigger = new List<Player>();

		PersistentManager.SetEventRoomVisited( EventType.EVENT_Casino );

		if ( a_previouslyVisited )
		{
			// Restores the table saved by UnInitialize, in which rewards already won are set to
			// LOOT_Invalid.
			m_favorableLoot = a_savedData as LootType[];
		}

		m_on = false;
		m_failed = false;
	}


	public override object UnInitialize()
	{
		for ( int i = 0; i < m_insideMachineTrigger.Count; ++i )
		{
			m_insideMachineTrigger[i].Indicator( false );
		}

		m_insideMachineTrigger.Clear();
		m_insideMachineTrigger = null;

		return m_favorableLoot;
	}

	void OnTriggerStay( Collider other )
	{
		Player _p = other.GetComponent<Player>();

		// A pull needs an active game, an idle machine and a room the module would let players
		// leave. Rumble is set for any press, whether it pays or fails.
		if ( m_gameManager.State == GameManager.GameState.STATE_Active &&
			 !m_on &&
			 !m_failed &&
			 m_module.RoomChangeTheoreticallyAllowed() &&
			 _p != null
			)
		{
			if ( InputManager.PressingMelee( _p.ControllerType ) ||
				 InputManager.PressingSpecial( _p.ControllerType ) )
			{
				_p.StateMachine.Rumble = true;
				if ( Player.CurrentInfluence >= COST_TO_PLAY )
				{
					PullSlot( _p );
				}
				else
				{
					FailSlot();
				}
			}
		}

		// Indicators for all tracked players show only while the machine is idle and the room
		// could be left. Otherwise all are hidden, so they turn off during a roll or fail
		// animation.
		if ( !m_on &&
			 !m_failed &&
			 m_module.RoomChangeTheoreticallyAllowed() &&
			_p != null )
		{
			if ( !m_insideMachineTrigger.Contains( _p ) )
			{
				m_insideMachineTrigger.Add( _p );

			}

			for ( int i = 0; i < m_insideMachineTrigger.Count; ++i )
			{
				m_insideMachineTrigger[i].Indicator( true );
			}
		}
		else
		{
			for ( int i = 0; i < m_insideMachineTrigger.Count; ++i )
			{
				m_insideMachineTrigger[i].Indicator( false );
			}
		}
	}

	void OnTriggerEnter( Collider other )
	{
		Player _p = other.GetComponent<Player>();
		if ( _p != null && !m_on && !m_failed )
		{
			GameManager.GUI.SendMessageText ( Localize.String( "测试你的命运……" ) + COST_TO_PLAY + Localize.String( "影响力。 " ), false );
		}

		// Players are tracked even while the machine is busy, so OnTriggerStay can light their
		// indicator once it goes idle.
		if ( _p != null && !m_insideMachineTrigger.Contains( _p ) )
		{
			m_insideMachineTrigger.Add( _p );
		}
	}

	void OnTriggerExit( Collider other )
	{
		Player _p = other.GetComponent<Player>();
		if ( _p != null && m_insideMachineTrigger.Contains( _p ) )
		{
			m_insideMachineTrigger.Remove( _p );
			_p.Indicator( false );
		}
	}

	void PullSlot( Player a_player )
	{
		animation.Play( "CasinoAnim" );
		m_on = true;
		// Influence is charged before the roll. The result is decided only when PullFinished runs
		// ROLL_TIME seconds later.
		Player.CurrentInfluence -= COST_TO_PLAY;
		ParticleManager.SpawnAltarParticle( transform.position + new Vector3( 0.0f, 9.0f, 0.0f ) );
		SoundManager.PlayOneShotAudioClip( SoundType.SOUND_PlayerWeaponHit );
		SoundManager.PlayOneShotAudioClip( SoundType.SOUND_GambleRolling );
		Invoke( "PullFinished", ROLL_TIME );
	}


	void PullFinished()
	{
		animation.Play( "CasinoIdle" );
		m_on = false;
		SpawnLoot();
	}

	void FailSlot()
	{
		animation.Play( "CasinoFail" );
		m_failed = true;
		SoundManager.PlayOneShotAudioClip( SoundType.SOUND_PlayerWeaponHit );
		SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Fail, 0.3f );
		Invoke( "FailFinished", FAIL_TIME );
	}

	void FailFinished()
	{
		animation.Play( "CasinoIdle" );
		m_failed = false;
	}

	void SpawnLoot()
	{
		float _plusChance = 0.0f;
		GameObject[] _players = GameObject.FindGameObjectsWithTag( "Player" );

		for ( int i = 0; i < _players.Length; ++i )
		{
			Player _player = _players[i].GetComponent<Player>();
			if ( _player != null )
			{
				_plusChance += _player.GetTotalLuck();
			}
		}

		// Luck from every object tagged Player that has a Player is summed and lowers this value,
		// so more luck makes the favorable branch likelier.
		float _chanceGoodLoot = Random.Range( 0.0f, 1.0f ) - _plusChance;

		if ( _chanceGoodLoot <= CHANCE_FOR_FAVORABLE_LOOT )
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Win );
			ParticleManager.SpawnItemPoofParticle( m_lootSpawnPoint.position );
			GameManager.GUI.SendMessageText( Localize.String( "财神向你们微笑。" ), false );

			int _index = 0;
			# region Get unique loot
			do
			{
				// Luck is added here, which pushes the roll toward later entries. While walking
				// the weights, _index tracks the last valid entry passed. If the roll lands in a
				// bucket, that bucket wins even if it is invalid, and the do-while rolls again.
				// Example with weights 0.5 and 0.5, entry 0 invalid: a roll of 0.3 stops at 0 and
				// repeats, 0.7 picks 1, and a roll above 1.0 keeps the last valid index.
				float _chanceLoot = Random.Range( 0.0f, 1.0f ) + _plusChance;
				float _currChance = 0.0f;
				for ( int i = 0; i < m_favorableSpawnChances.Length; ++i )
				{
					_currChance += m_favorableSpawnChances[i];
					if ( m_favorableLoot[i] != LootType.LOOT_Invalid )
					{
						_index = i;
					}
					if ( _chanceLoot <= _currChance )
					{
						_index = i;
						break;
					}
				}
			}
			while ( m_favorableLoot[_index] == LootType.LOOT_Invalid );
			# endregion Get unique loot

			#region Spawn actual loot
			// Hearts and influence can drop again and again. Every other type listed is set to
			// LOOT_Invalid after it drops, so later rolls, including those after a revisit, skip
			// it.
			switch ( m_favorableLoot[_index] )
			{
			case LootType.LOOT_HalfHeart:
			{
				LootManager.GetHalfHeart( m_lootSpawnPoint.position, false, false );
				break;
			}
			case LootType.LOOT_FullHeart:
			{
				LootManager.GetFullHeart( m_lootSpawnPoint.position, false, false );
				break;
			}
			case LootType.LOOT_ArmoredHeart:
			{
				LootManager.GetFullArmoredHeart( m_lootSpawnPoint.position, false, false );
				break;
			}
			case LootType.LOOT_BreathOfFortuna:
			{
				LootManager.GetBreathOfFortuna( m_lootSpawnPoint.position );
				m_favorableLoot[_index] = LootType.LOOT_Invalid;
				break;
			}
			case LootType.LOOT_Influence:
			{
				LootManager.GetInfluence( m_lootSpawnPoint.position, INFLUENCE_DROP_AMOUNT );
				break;
			}
			case LootType.LOOT_GenericSpell:
			{
				LootManager.GetSpell( m_gameManager.LevelNum, m_lootSpawnPoint.position, false, false );
				m_favorableLoot[_index] = LootType.LOOT_Invalid;
				break;
			}
			case LootType.LOOT_Spirit:
			{
				LootManager.GetSpirit( m_lootSpawnPoint.position, false, false );
				m_favorableLoot[_index] = LootType.LOOT_Invalid;
				break;
			}
			case LootType.LOOT_AspectOfFortuna:
			{
				LootManager.GetFortuna( m_lootSpawnPoint.position, false, false );
				m_favorableLoot[_index] = LootType.LOOT_Invalid;
				break;
			}
			case LootType.LOOT_UniqueWeapon:
			{
				LootManager.GetUniqueWeapon( m_lootSpawnPoint.position, false, false );
				m_favorableLoot[_index] = LootType.LOOT_Invalid;
				break;
			}
			case LootType.LOOT_UniqueSpell:
			{
				LootManager.GetUniqueSpell( m_lootSpawnPoint.position, false, false );
				m_favorableLoot[_index] = LootType.LOOT_Invalid;
				break;
			}
			}
			#endregion Spawn actual loot
		}
		else
		{
			int _trapPos = Random.Range( 0, m_enemySpawnPoints.Length );

			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_EnemyPoofIn );
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Fail, 0.3f );
			ParticleManager.SpawnEnemyPoofParticle( m_enemySpawnPoints[_trapPos].transform.position );
			GameManager.GUI.SendMessageText( "你的贪婪将成为你的祸根。" , false);
			# region Get unfavorable Enemy
			float _chanceLoot = Random.Range( 0.0f, 1.0f );
			float _currChance = 0.0f;
			int _index = 0;
			// Same weighted walk, but without luck. A roll beyond the summed weights leaves _index
			// at 0.
			for ( int i = 0; i < m_unfavorableSpawnChances.Length; ++i )
			{
				_currChance += m_unfavorableSpawnChances[i];
				if ( _chanceLoot <= _currChance )
				{
					_index = i;
					break;
				}
			}
			#endregion Get unfavorable loot

			GameObject _unfavoredTrapInstance = Instantiate( m_unfavorableLoot[_index],
				m_enemySpawnPoints[_trapPos].position, Quaternion.identity) as GameObject;

			// A spawn with a Fly component is given an attack target: the first object in the
			// shuffled Player-tagged list that has a Player, so a random player. Other enemies are
			// moved to the spawn point instead. Both kinds count toward the room's enemies.
			if ( _unfavoredTrapInstance.GetComponentInChildren<Fly>() != null )
			{
				_players = GameObject.FindGameObjectsWithTag( "Player" );
				_players.Shuffle();
				for ( int i = 0; i < _players.Length; ++i )
				{
					Player _player = _players[i].GetComponent<Player>();
					if ( _player != null)
					{
						_unfavoredTrapInstance.GetComponent<EnemyAI>().SetAttackTarget( _player );
						break;
					}
				}
				_unfavoredTrapInstance.GetComponentInChildren<Enemy>().DifficultyLevel = m_gameManager.LevelNum;
				m_module.UpdateCurrentEnemyRoomCount( _unfavoredTrapInstance );
			}
			else if ( _unfavoredTrapInstance.GetComponentInChildren<Enemy>() != null )
			{
				_unfavoredTrapInstance.GetComponent<Enemy>().MoveToOptimalPosition( m_enemySpawnPoints[_trapPos].position );
				m_module.UpdateCurrentEnemyRoomCount( _unfavoredTrapInstance );
				_unfavoredTrapInstance.GetComponentInChildren<Enemy>().DifficultyLevel = m_gameManager.LevelNum;
			}
		}
	}
	#endregion 
}
