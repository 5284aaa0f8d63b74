/*
 * Runs a trial room that strips every tagged player's spirits and aspects on entry and gives them
 * back once a player reaches this object's trigger. Initialize gathers the players into m_players,
 * which RemovePlayerPowers, RestorePlayerPowers and UnInitialize all share, so it must run before
 * any of them. Reaching the trigger marks the trial complete, destroys the wave object, spawns the
 * reward and restores powers. UnInitialize returns m_complete, which comes back as a_savedData on
 * the next visit and decides whether the trial runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaijinRoom : RoomEvent
{
	static string m_greetingMessage = Localize.String("瑞金移除你的力量并以此作为考验。");
	static string m_successMessage = Localize.String("做得好。接受这份礼物。 ");
	static string m_brokenMessage = Localize.String("这里没你可做的事。");
	
    public Transform m_itemSpawnPoint;
    public GameObject m_waves;
	
	/// <summary>
	/// Rebuilt on every Initialize from the objects tagged "Player" that carry a Player component,
	/// then cleared and nulled in UnInitialize.
	/// </summary>
	List<Player> m_players;

    bool m_complete = false;
    /// <summary>
    /// Once true, UnInitialize leaves the background music alone, because the level theme track has
    /// already been started.
    /// </summary>
    bool m_normalMusicPlaying = false;

	public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
		m_players = new List<Player>();
		
		GameObject[] playerObjects = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject go in playerObjects)
		{
			Player player = go.GetComponent<Player>();
			if(player != null)
			{
				m_players.Add(player);
			}
		}
        // Saved data is the bool that UnInitialize returned on the last exit, so a trial left
        // unfinished starts again on return.
        if (a_savedData != null)
        {
            m_complete = (bool)a_savedData;
        }

        if (!a_previouslyVisited)
        {
			PersistentManager.SetEventRoomVisited(EventType.EVENT_Raijin);
			
            SoundManager.PlayBGMAudio(SoundType.SOUND_Trial, true, false);
            m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
			
			RemovePlayerPowers();
        }
        else if (!m_complete)
        {
            SoundManager.PlayBGMAudio(SoundType.SOUND_Trial, true, false);
            m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
			
			RemovePlayerPowers();
        }
        else
        {
            // In a completed room the music flag is set so leaving does not swap tracks, and this
            // event's own object is removed.
            m_normalMusicPlaying = true;
            m_gameManager.GUI.SendMessageText(m_brokenMessage, true);
            Destroy(transform.gameObject);
        }
	}
	
	public override object UnInitialize()
	{
        // Leaving switches to the theme track only while the trial track is still playing; a theme
        // outside these five cases starts no track here.
        if (!m_normalMusicPlaying)
        {
            switch (m_gameManager.Level.LevelTheme)
            {
                case LevelManager.LevelType.LEVEL_Spring:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Spring, true, false);
                    break;
                case LevelManager.LevelType.LEVEL_Summer:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Summer, true, false);
                    break;
                case LevelManager.LevelType.LEVEL_Fall:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Fall, true, false);
                    break;
                case LevelManager.LevelType.LEVEL_Winter:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Winter, true, false);
                    break;
                case LevelManager.LevelType.LEVEL_Astral:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Astral, true, false);
                    break;
            }
        }
		// Powers are restored on exit even when the trial was never finished, so players do not
		// leave the room still stripped.
		RestorePlayerPowers();
		m_players.Clear();
		m_players = null;
		return m_complete;
	}

    void OnTriggerEnter(Collider a_collider)
    {
        Player collider = a_collider.GetComponent<Player>();
        // Ignores non-players, any entry after completion, and entries while the game is
        // transitioning.
        if (collider != null && !m_complete && m_gameManager.State != GameManager.GameState.STATE_Transitioning)
        {
            switch (m_gameManager.Level.LevelTheme)
            {
                case LevelManager.LevelType.LEVEL_Spring:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Spring, true, false);
                    break;
                case LevelManager.LevelType.LEVEL_Summer:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Summer, true, false);
                    break;
                case LevelManager.LevelType.LEVEL_Fall:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Fall, true, false);
                    break;
                case LevelManager.LevelType.LEVEL_Winter:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Winter, true, false);
                    break;
                case LevelManager.LevelType.LEVEL_Astral:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Astral, true, false);
                    break;
            }
            m_normalMusicPlaying = true;
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);

            m_complete = true;
            Destroy(m_waves);
            PopulateAltar();
			
			RestorePlayerPowers();
            m_gameManager.GUI.SendMessageText(m_successMessage, true);
        }
    }

    private void PopulateAltar()
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ItemPoofIn);
        ParticleManager.SpawnItemPoofParticle(m_itemSpawnPoint.position);
        // Spawns the reward at m_itemSpawnPoint; the returned pickup is not kept.
        Pickup p = LootManager.GetRaijin(m_itemSpawnPoint.position, false, false);
    }
	
	void RemovePlayerPowers()
	{
		// The null checks skip players whose objects have been destroyed since Initialize
		// collected them.
		for(int i = 0; i < m_players.Count; ++i)
		{
			if(m_players[i] != null)
			{
				m_players[i].DisableSpirits();
				m_players[i].DisableAspects(null);
			}
		}
	}
	
	void RestorePlayerPowers()
	{
		for(int i = 0; i < m_players.Count; ++i)
		{
			if(m_players[i] != null)
			{
				m_players[i].EnableAspects();
				m_players[i].EnableSpirits();
			}
		}
	}
}
