/*
 * Runs an aspect trial room. Initialize records every Player-tagged object, takes away their
 * spirits and the chosen aspect, plays trial music and greets them, unless saved data marks the
 * trial as done. Touching this object's trigger completes the trial: it spawns the aspect reward,
 * gives the powers back, destroys the blocking objects and returns to theme music. UnInitialize
 * gives powers back, restores theme music if the trial was left unfinished, and returns the
 * completion flag as the room's saved state for the next Initialize. m_players is shared by all of
 * these steps and exists only between Initialize and UnInitialize.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AspectTrialRoom : RoomEvent 
{
	public GameObject[] m_objectsToDestroy;
	public Transform m_aspectSpawnPoint;
	/// <summary>
	/// Chooses the visited-event flag, the disabled aspect, the greeting and the reward.
	/// TYPE_Invalid and TYPE_Max match none of these.
	/// </summary>
	public TrialType m_trialType;

	private bool m_eventComplete;
	private List<Player> m_players;
    /// <summary>
    /// True once theme music is back, or never left; it tells UnInitialize not to restart it.
    /// </summary>
    private bool m_normalMusicPlaying;

    /// <summary>
    /// RemovePlayerPowers replaces this with trial-specific text before it is shown.
    /// </summary>
    private string m_greetingMessage = Localize.String("一个试炼等待着你。 ");
    private string m_brokenMessage = Localize.String("这里没你可做的事");
    private string m_successMessage = Localize.String("做得好。接受这份礼物。 ");

    public enum TrialType
    {
        TYPE_Invalid	= 0,
        TYPE_Zephyrus,
        TYPE_Loki,
        TYPE_Skadi,
        TYPE_Hermes,
        TYPE_Max
    };

    //-------------------------------------------------------------------------------// 
    private void Awake()
    {
        // The ignore-raycast layer keeps this trigger volume out of raycasts, and the tag marks it
        // as a room event.
        gameObject.layer = Layer.IgnoreRaycast;
        gameObject.tag = "RoomEvent";
    }

    //-------------------------------------------------------------------------------// 
    public override void Initialize (Module a_module, bool a_previouslyVisited, object a_savedData)
	{
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

        m_players = new List<Player>();

        // Record players so they can get their powers back upon completion
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        // Objects tagged Player that have no Player component are skipped.
        for( int i = 0; i < players.Length; i++ )
        {
            Player player = players[i].GetComponent<Player>();
            if( player != null )
            {
                m_players.Add(player);
            }
        }

        if( a_savedData != null )
        {
            m_eventComplete = (bool)a_savedData;
        }
		
		// A first visit and an unfinished return visit both restart the trial; only the first
		// visit also marks the event as visited.
		if( a_previouslyVisited == false )
		{
			switch( this.m_trialType )
			{
			case TrialType.TYPE_Hermes:
				PersistentManager.SetEventRoomVisited(EventType.EVENT_Hermes);
				break;
			case TrialType.TYPE_Loki:
				PersistentManager.SetEventRoomVisited(EventType.EVENT_Loki);
				break;
			case TrialType.TYPE_Skadi:
				PersistentManager.SetEventRoomVisited(EventType.EVENT_Skadi);
				break;
			case TrialType.TYPE_Zephyrus:
				PersistentManager.SetEventRoomVisited(EventType.EVENT_Zephyrus);
				break;
			}

			SoundManager.PlayBGMAudio(SoundType.SOUND_Trial, true);
			// Must run before the greeting is sent, because it swaps m_greetingMessage for the
			// trial's text. If no players were found, the generic greeting is shown.
			this.RemovePlayerPowers();
			m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
		}
		else if( m_eventComplete == false )
		{
            SoundManager.PlayBGMAudio(SoundType.SOUND_Trial, true);
            this.RemovePlayerPowers();
            m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
        }
        else
        {
            // The trial is already complete and trial music never started, so this flag keeps
            // UnInitialize from switching the music.
            m_normalMusicPlaying = true;
            m_gameManager.GUI.SendMessageText(m_brokenMessage, true);
		}
	}

    //-------------------------------------------------------------------------------// 
    public override object UnInitialize ()
    {
        // Put back normal music once the room changes
        if( m_normalMusicPlaying == false )
        {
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
        }
        
        // Players who leave mid-trial get their powers back here as well.
        RestorePlayerPowers();
        m_players.Clear();
        m_players = null;
        return m_eventComplete;
    }

    //-------------------------------------------------------------------------------// 
    private void OnTriggerEnter( Collider a_collider )
	{
		Player player = a_collider.GetComponent<Player>();
		
		// Ignored during room transitions and after completion, so the reward spawns once per
		// trial.
		if( player != null && m_eventComplete == false && m_gameManager.State != GameManager.GameState.STATE_Transitioning )
        {
            m_eventComplete = true;
            m_normalMusicPlaying = true;
            this.PopulateAltar();
			RestorePlayerPowers();
			m_gameManager.GUI.SendMessageText(m_successMessage, true);
			this.BreakShit();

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
        }
	}
	
	//-------------------------------------------------------------------------------// 
	private void PopulateAltar()
	{
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ItemPoofIn);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
		ParticleManager.SpawnItemPoofParticle(this.m_aspectSpawnPoint.position);

		// Sounds and the particle play for any type, but a reward spawns only for the four trial
		// types.
		switch(this.m_trialType)
		{
		case TrialType.TYPE_Hermes:
			LootManager.GetHermes(this.m_aspectSpawnPoint.position);
			break;
		case TrialType.TYPE_Loki:
			LootManager.GetLoki(this.m_aspectSpawnPoint.position);
			break;
		case TrialType.TYPE_Skadi:
			LootManager.GetSkadi(this.m_aspectSpawnPoint.position);
			break;
		case TrialType.TYPE_Zephyrus:
			LootManager.GetZephyrus(this.m_aspectSpawnPoint.position);
			break;
		}
	}

	//-------------------------------------------------------------------------------// 
	private void RemovePlayerPowers()
	{
		for( int i = 0; i < m_players.Count; i++ )
		{
			if( m_players[i] != null )
			{
				// Spirits are disabled for every trial type. The aspect that is disabled and the
				// greeting that is set depend on the type; the greeting is reassigned once per
				// player with the same text.
				m_players[i].DisableSpirits();

				switch(this.m_trialType)
				{
				case TrialType.TYPE_Hermes:
					m_players[i].DisableAspects(new AspectOfHermes());
                    m_greetingMessage = Localize.String("试炼：赫耳墨斯用双重空中冲刺替代你的技能");
					break;
				case TrialType.TYPE_Loki:
					m_players[i].DisableAspects(new AspectOfLoki());
					m_greetingMessage = Localize.String("试炼：洛基用强化冲刺替代你的技能");
					break;
				case TrialType.TYPE_Skadi:
					m_players[i].DisableAspects(new AspectOfSkadi());
					m_greetingMessage = Localize.String("试炼：斯卡迪在施法时用轻如鸿毛替代你的技能");
					break;
				case TrialType.TYPE_Zephyrus:
					m_players[i].DisableAspects(new AspectOfZephyrus());
					m_greetingMessage = Localize.String("试炼：善风用双重跳跃替代你的技能");
					break;
				}
			}
		}
	}
	
	//-------------------------------------------------------------------------------// 
	private void RestorePlayerPowers()
	{
		for( int i = 0; i < m_players.Count; i++ )
		{
			if( m_players[i] != null )
			{
				m_players[i].EnableAspects();
				m_players[i].EnableSpirits();
			}
		}
	}

	//-------------------------------------------------------------------------------// 
	private void BreakShit()
	{
		// Each listed object gets a particle at its position before it is destroyed. This runs
		// once, because OnTriggerEnter guards it with m_eventComplete.
		for( int i = 0; i < m_objectsToDestroy.Length; i++ )
		{
			ParticleManager.SpawnHideShitParticle(m_objectsToDestroy[i].transform.position);
			Destroy(m_objectsToDestroy[i]);
		}
	}
}
