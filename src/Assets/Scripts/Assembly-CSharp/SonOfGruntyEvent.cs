/*
 * Runs a boss room. On a first visit it spawns the boss, locks the module and shows the boss HUD.
 * Each frame it releases the lock once the boss is gone, and when the module allows leaving it
 * pays out loot, restores the level's theme music and finishes the room. FinishRoom clears dancing
 * slimeballs, brings back the door and jump pads, and disables the component, which stops Update,
 * so the payout happens once. A revisited room goes straight to FinishRoom from Initialize.
 */
using System;
using UnityEngine;

public class SonOfGruntyEvent : RoomEvent
{
    public GameObject JumpPad;
    public GameObject OtherJumpPad;
    public GameObject BossSpawnPosition;
    public Transform MovePositionLeft;
    public Transform MovePositionBottomLeft;
    public Transform MovePositionRight; 
    public Transform MovePositionBottomRight;
    public GameObject Loot;
    public GameObject LootSpawnPoint;
    public GameObject m_doorToDisable;

    /// <summary>
    /// Stays null on a revisit. After the boss object is destroyed, it compares equal to null under
    /// Unity's overloaded equality.
    /// </summary>
    SonOfGrunty m_sonOfGrunty;

    public SonOfGruntyEvent()
    {
    }

    public override void Initialize(Module a_module, bool a_previouslyVisited = false, object a_savedData = null)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

        if (m_previouslyVisited == false)
        {
            m_sonOfGrunty = EnemyTypeExtensions.Spawn(EnemyType.ENEMY_SonOfGrunty, BossSpawnPosition.transform.position) as SonOfGrunty;
            m_module.UpdateCurrentEnemyRoomCount(m_sonOfGrunty.gameObject);
            m_module.ForceLock = true;

            // Difficulty is the level plus five, capped at 9: level 2 gives 7, and level 6 gives 9
            // rather than 11.
            m_sonOfGrunty.DifficultyLevel = Mathf.Min(m_gameManager.LevelNum + 5, 9);
            m_gameManager.GUI.ActivateBossHUD(Localize.String("野蛮人"), m_sonOfGrunty, null);
        }else{
            FinishRoom();
        }
    }

    public void Start()
    {
        // The door is hidden only while the fight is pending; FinishRoom turns it back on.
        if (m_doorToDisable != null && m_previouslyVisited == false)
        {
            m_doorToDisable.SetActive(false);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // Nothing runs until Initialize has set up the module and the boss.
        if (m_initialized == false) return;

        // The ForceLock check makes the lock release and HUD removal happen once, not on every
        // frame after the boss dies.
        if (m_sonOfGrunty == null && m_module.ForceLock == true)
        {
            m_module.ForceLock = false;
            m_gameManager.GUI.DeactivateBossHUD();
        }

        if (m_module.RoomChangeAllowed() == true)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);

            ParticleManager.SpawnItemPoofParticle(LootSpawnPoint.transform.position);

            Instantiate(Loot, LootSpawnPoint.transform.position, Quaternion.identity);

            // Themes not listed here leave the current music playing.
            switch (m_gameManager.Level.LevelTheme)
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

            FinishRoom();
        }
    }

    void FinishRoom()
    {
        // Only CleanUp-tagged objects that carry a DancingSlimeball are removed, each by
        // destroying its root object after a small poof at that spot.
        GameObject[] slimes = GameObject.FindGameObjectsWithTag("CleanUp");
        for (int i = 0; i < slimes.Length; i++)
        {
            DancingSlimeball slime = slimes[i].GetComponent<DancingSlimeball>();
            if (slime != null)
            {
                ParticleManager.SpawnSmallPoof(slime.transform.root.position);

                Destroy(slime.transform.root.gameObject);
            }
        }
        // re-enable door
        if (m_doorToDisable != null)
        {
            m_doorToDisable.SetActive(true);
        }
        
        JumpPad.SetActive(true);
        OtherJumpPad.SetActive(true);
        enabled = false;
    }

}
