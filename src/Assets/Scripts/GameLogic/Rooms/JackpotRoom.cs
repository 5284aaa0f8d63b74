/*
 * Runs a double-or-nothing chest game. Initialize uses the visit flag and the saved state to
 * choose one of three paths: start a round, resume a pending pair of chests, or only show a
 * message. The PopulateRoomItems coroutine replaces both chests, picks the winning index and uses
 * up one round. Update watches for either chest opening and removes the other one. On a win it
 * doubles influence (capped at 999) and starts another round if rounds remain, otherwise it pays
 * the Fortuna reward. On a loss it zeroes influence and ends the game. UnInitialize packs this
 * state into JackpotRoomSavedData for the next visit.
 */
using UnityEngine;
using GNU.Gettext;

/// <summary>
/// This is a snapshot taken by UnInitialize. The completed field receives m_eventRunning, so it is
/// true while a pair of chests waits for a choice. Initialize reads every field except completed.
/// </summary>
public class JackpotRoomSavedData
{
	public Chest chestOne;
	public Chest chestTwo;
	public int currentRound;
	public bool completed;
	public int winner;
	
	public JackpotRoomSavedData(Chest a_chestOne, Chest a_chestTwo, int a_currentRound, int a_winningChest, bool a_completed)
	{
		chestOne = a_chestOne;
		chestTwo = a_chestTwo;
		currentRound = a_currentRound;
		completed = a_completed;
		winner = a_winningChest;
	}
}

public class JackpotRoom : RoomEvent
{
	public Transform[] m_chestSpawnPoints;
	public GameObject m_chestType;

	private Chest m_chestOne;
	private Chest m_chestTwo;
	private int m_winningChest;
	private GameObject m_physicalChestOne;
	private GameObject m_physicalChestTwo;
	private bool m_eventRunning;
	/// <summary>
	/// This counts rounds not yet started, and each PopulateRoomItems call takes one. With the
	/// default of 1, the first round leaves 0, so a win pays the jackpot instead of starting
	/// another round.
	/// </summary>
	public int m_maxRounds = 1;

	private string m_greetingMessage = Localize.String("一个箱子给予财富，一个给予贫穷。好好选。");
	private string m_brokenMessage = Localize.String("这里没你可做的事。");
	private string m_winMessage = Localize.String("你赢了！再测试下你的运气？ ");
	private string m_bigWinnerMessage = Localize.String("Jackpot!");
	private string m_poorPeopleMessage = Localize.String("你有影响力时再回来。");
	private string m_loseMessage = Localize.String("下次好运。 ");

	public JackpotRoom()
	{
	}

	// Use this for initialization
	public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
	{
		// Saved data is read before the branches below, because they test the restored chests and
		// round count.
		base.Initialize(a_module, a_previouslyVisited, a_savedData);

		if (a_savedData != null)
		{
			m_chestOne = (a_savedData as JackpotRoomSavedData).chestOne;
			m_chestTwo = (a_savedData as JackpotRoomSavedData).chestTwo;
			// currentRound holds the rounds remaining, not the index of a round.
			m_maxRounds = (a_savedData as JackpotRoomSavedData).currentRound;
			m_winningChest = (a_savedData as JackpotRoomSavedData).winner;
		}

		if (!a_previouslyVisited)
		{
			PersistentManager.SetEventRoomVisited(EventType.EVENT_Jackpot);

			// With no influence there is nothing to double, so only the refusal message is shown.
			if (Player.CurrentInfluence > 0)
			{
				StartCoroutine("PopulateRoomItems", 0.0f);
			}
			else
			{
				m_gameManager.GUI.SendMessageText(m_poorPeopleMessage, true);
			}
		}
		// Adding this second condition is a bit of a hack, but I think it is sorely justified.
		// That is to say:
		// If the previous player died in the middle of the Jackpot game, make sure to stop leaving the player alive in the exit.
		// This also covers the use case where the player has exactly 1 influence and goes through the room after winning (or getting 0)
		else if (m_chestOne == null && m_chestTwo == null && m_maxRounds > 0)
		{
			// This branch handles saved state with no chests but rounds left. A game that was
			// never set up gets a fresh round, as on a first visit.
			if (Player.CurrentInfluence > 0)
			{
				StartCoroutine("PopulateRoomItems", 0.0f);
			}
			else
			{
				m_gameManager.GUI.SendMessageText(m_poorPeopleMessage, true);
			}
		}
		else if (m_chestOne != null && m_chestTwo != null && m_maxRounds > 0)
		{
			// Both chests were saved and rounds remain. The pending choice resumes without
			// spawning new chests.
			m_eventRunning = true;
			m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
		}
		else
		{
			// Any other saved state ends up here, for example after a loss has set the rounds to
			// 0.
			m_gameManager.GUI.SendMessageText(m_brokenMessage, true);
		}
	}

	public override object UnInitialize()
	{
		CancelInvoke();
		
		// m_maxRounds is stored as currentRound, so a revisit resumes with the same number of
		// rounds left.
		JackpotRoomSavedData dataToSend = new JackpotRoomSavedData(m_chestOne, m_chestTwo, m_maxRounds, m_winningChest, m_eventRunning);
		return dataToSend;
	}

	// Update is called once per frame
	private void Update()
	{
		// Both chests are tested every frame. The opened chest decides which one is destroyed, and
		// m_winningChest (0 or 1) decides the outcome.
		if (m_eventRunning)
		{
			if (m_chestOne != null && m_chestOne.IsOpening())
			{
				m_eventRunning = false;
				
				m_module.UpdatePersistentObjectList(m_chestTwo.transform.root.gameObject, false);
				ParticleManager.SpawnItemPoofParticle(m_chestTwo.transform.position);
				Destroy(m_chestTwo.transform.root.gameObject);
				
				if (m_winningChest == 0)
				{
					// Influence is doubled, then capped: 300 becomes 600, and 600 becomes 999
					// instead of 1200.
					Player.CurrentInfluence = Mathf.Min(Player.CurrentInfluence * 2, 999);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_InfluencePickup, 0.5f);
					ParticleManager.SpawnInfluenceBurstParticle(m_chestOne.transform.position);
					
					// If rounds remain, a new pair is spawned after 3 seconds. If none remain,
					// this win is the final jackpot.
					if (m_maxRounds > 0)
					{
						m_gameManager.GUI.SendMessageText(m_winMessage, true);
						StartCoroutine("PopulateRoomItems", 3.0f);
					}
					else
					{
						m_gameManager.GUI.SendMessageText(m_bigWinnerMessage, true);
						LootManager.GetFortuna(m_chestSpawnPoints[0].position, false);
						SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
					}
				}
				else
				{
					// A loss wipes influence and sets rounds to 0. A later visit then takes the
					// message-only branch in Initialize.
					Player.CurrentInfluence = 0;
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fail);
					m_gameManager.GUI.SendMessageText(m_loseMessage, true);
					m_maxRounds = 0;
				}
			} 
			// This mirrors the chest-one branch for winner index 1, with the particle burst and
			// loot raised 5 units.
			if (m_chestTwo != null && m_chestTwo.IsOpening())
			{
				m_eventRunning = false;
				
				m_module.UpdatePersistentObjectList(m_chestOne.transform.root.gameObject, false);
				ParticleManager.SpawnItemPoofParticle(m_chestOne.transform.position);
				Destroy(m_chestOne.transform.root.gameObject);
				
				if (m_winningChest == 1)
				{
					Player.CurrentInfluence = Mathf.Min(Player.CurrentInfluence * 2, 999);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_InfluencePickup, 0.5f);
					ParticleManager.SpawnInfluenceBurstParticle(m_chestTwo.transform.position + Vector3.up * 5.0f);
					
					if (m_maxRounds > 0)
					{
						m_gameManager.GUI.SendMessageText(m_winMessage, true);
						StartCoroutine("PopulateRoomItems", 3.0f);
					}
					else
					{
						m_gameManager.GUI.SendMessageText(m_bigWinnerMessage, true);
						LootManager.GetFortuna(m_chestSpawnPoints[1].position + Vector3.up * 5.0f, false);
						SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
					}
				}
				else
				{
					Player.CurrentInfluence = 0;
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fail);
					m_gameManager.GUI.SendMessageText(m_loseMessage, true);
					m_maxRounds = 0;
				}
			}
		}
	}

	/// <summary>
	/// Spawns a fresh round after a_waitTime seconds. Old chests are cleared first and replaced at
	/// the same two spawn points.
	/// </summary>
	private System.Collections.IEnumerator PopulateRoomItems(float a_waitTime)
	{
		yield return new WaitForSeconds(a_waitTime);

		ParticleManager.SpawnItemPoofParticle(m_chestSpawnPoints[0].position);
		ParticleManager.SpawnItemPoofParticle(m_chestSpawnPoints[1].position);
		Destroy(m_physicalChestOne);
		Destroy(m_physicalChestTwo);

		// Waiting one frame lets the destroyed chests leave the scene before the new ones appear
		// in the same spots.
		yield return null;

		m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
		// The integer overload of Random.Range excludes its maximum, so the winner is 0 or 1 with
		// equal odds.
		m_winningChest = UnityEngine.Random.Range(0, 2);

		m_physicalChestOne = Instantiate(m_chestType, m_chestSpawnPoints[0].position, Quaternion.identity) as GameObject;
		m_physicalChestTwo = Instantiate(m_chestType, m_chestSpawnPoints[1].position, Quaternion.identity) as GameObject;

		m_chestOne = m_physicalChestOne.GetComponentInChildren<Chest>();
		m_chestTwo = m_physicalChestTwo.GetComponentInChildren<Chest>();
		
		// The round is counted and the game is armed only once both chests exist, so Update never
		// tests a half-built pair.
		m_maxRounds--;
		m_eventRunning = true;
	}
}
