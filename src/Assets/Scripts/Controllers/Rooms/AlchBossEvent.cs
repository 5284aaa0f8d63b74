/*
 * Stages the alchemist boss fight. On a first visit Initialize spawns the boss, locks the room,
 * wires the room's hazard objects into it and shows its HUD; a delayed SpawnPot then brings in the
 * cauldron. Update unlocks the room once the boss object is gone. When the module allows leaving,
 * Update drops loot, restores the level's theme music and calls FinishRoom, which opens the exit
 * and disables this component so that sequence runs once. On a return visit Initialize goes
 * straight to FinishRoom.
 */
using UnityEngine;
public class AlchBossEvent : RoomEvent 
{
    private const string BOSS_NAME = "The Master Alchemist";
    public GameObject FinishBarrier;
    public GameObject JumpPad;

    public GameObject LightningPath;
    public GameObject SpikesObject;
    public GameObject[] PoisonRainZones;
    public GameObject[] PoisonRainParticles;
    public GameObject[] LabAssistantSpawns;
    public GameObject Cauldron;
    public GameObject CauldronSpoon;
    public GameObject PotSpawnPoint;
    public Transform NeutralPosition;

    public GameObject Loot;
    public GameObject LootSpawnPoint;

    private BossAlchemist m_boss;
    public GameObject m_doorToDeactivate;

    public override void Initialize (Module a_module, bool a_previouslyVisited = false, object a_savedData = null)
    {
        base.Initialize (a_module, a_previouslyVisited, a_savedData);
        if( m_previouslyVisited == false )
        {
            GameObject boss = Instantiate(Resources.Load("Characters/Enemies/Bosses/BossAlchemist"), NeutralPosition.position, Quaternion.identity) as GameObject;
            m_module.UpdateCurrentEnemyRoomCount(boss);
            // Prevent the player from leaving the room.
            m_module.ForceLock = true;

            // Scene objects are handed to the boss right after it spawns; the cauldron is handed
            // over later, in SpawnPot.
            m_boss = boss.GetComponent<BossAlchemist>();
            m_boss.m_IceSpikes = SpikesObject;
            m_boss.m_poisonRainZones = PoisonRainZones;
            m_boss.m_poisonRainParticles = PoisonRainParticles;
            m_boss.m_CauldronSpoon = CauldronSpoon;
            m_boss.m_labAssistantSpawnPoints = LabAssistantSpawns;
            m_boss.m_potSpawnPoint = PotSpawnPoint;
            
            m_gameManager.GUI.ActivateBossHUD("大师炼金师", m_boss, null);

            // Invoked by name after 0.7 s, so renaming SpawnPot silently stops the cauldron from
            // appearing.
            Invoke("SpawnPot", 0.7f);
        }
        else
        {
            FinishRoom();
        }
    }

    public void Start()
    {
        // The door is hidden only on a first visit; FinishRoom turns it back on.
        if( m_doorToDeactivate != null && m_previouslyVisited == false )
        {
            m_doorToDeactivate.SetActive(false);
        }
    }

    public void Update()
    {
        if( !m_initialized )
        {
            return;
        }

        // Unity reports a destroyed boss as null. Requiring ForceLock to still be set makes this
        // unlock block run only once.
        if( m_boss == null && m_module.ForceLock == true )
        {
            m_module.ForceLock = false;
            m_gameManager.GUI.DeactivateBossHUD();
            Cauldron.animation.Stop();
            // Adding a Rigidbody hands the stopped cauldron over to physics.
            Cauldron.AddComponent<Rigidbody>();
        }

        if( this.m_module.RoomChangeAllowed() )
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);

            ParticleManager.SpawnItemPoofParticle(LootSpawnPoint.transform.position);
            Instantiate(Loot, LootSpawnPoint.transform.position, Quaternion.identity);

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

            FinishRoom();
        }

    }

    private void FinishRoom()
    {
        if( m_doorToDeactivate != null )
        {
            m_doorToDeactivate.SetActive(true);
        }
        Destroy(FinishBarrier);
        this.JumpPad.SetActive(true);

        // Disabling the component stops Update, so the loot and music are not repeated every
        // frame.
        this.enabled = false;
    }

    private void SpawnPot()
    {
        this.Cauldron.SetActive(true);
        ParticleManager.SpawnEnemyPoofParticle( this.Cauldron.transform.position );

        this.m_boss.m_Cauldron = this.Cauldron;
        this.Cauldron.animation.Play("CauldronWiggle");
    }
}
