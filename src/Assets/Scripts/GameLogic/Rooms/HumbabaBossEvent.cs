/*
 * Runs a boss room. On a first visit, Initialize spawns the boss prefab, counts it as a room enemy
 * and locks the module. It also shows the boss HUD and hands the boss its arena references. On a
 * revisit, Initialize skips the fight and calls FinishRoom at once. Update unlocks the module and
 * hides the HUD after the boss reference becomes null. Once the module allows a room change, it
 * drops loot, restores the level music and calls FinishRoom, which disables this component so that
 * the reward path runs only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class HumbabaBossEvent : RoomEvent
{
    private const string BOSS_NAME = "Humbaba";

    public GameObject FinishBarrier;
    public GameObject JumpPad;
    public GameObject BossSpawnPosition;
    public GameObject Loot;
    public GameObject LootSpawnPoint;
    public GameObject FloorSpikesObject;
    public GameObject FlashFreezeLeft;
    public GameObject FlashFreezeRight;
    public Transform[] SpikeLaunchPositions;
    public GameObject AstralTearSpawnPoint;
    public GameObject[] SpikedPlatforms;

    public GameObject m_exitToDisable;
    public GameObject m_collisionToDestroy;

    private Humbaba m_boss;

    public HumbabaBossEvent()
    {

    }

    public override void Initialize(Module a_module, bool a_previouslyVisited = false, object a_savedData = null)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

        if (!m_previouslyVisited)
        {
            // LookRotation(Vector3.left) spawns the boss facing negative x. The new object is
            // registered with the module's enemy count before the lock is set.
            GameObject go = Instantiate(Resources.Load(EnemyType.ENEMY_Humbaba.ResourcePath()), BossSpawnPosition.transform.position, Quaternion.LookRotation(Vector3.left)) as GameObject;
            m_module.UpdateCurrentEnemyRoomCount(go);
            m_module.ForceLock = true;
            m_boss = go.GetComponent<Humbaba>();
            m_gameManager.GUI.ActivateBossHUD(BOSS_NAME, m_boss);

            m_boss.Spikes = FloorSpikesObject.GetComponent<IceSpikes>();
            // Only the x of each marker is used for the two borders. The height is read from the
            // left marker alone.
            m_boss.LeftFlashFreezeBorder = FlashFreezeLeft.transform.position.x;
            m_boss.RightFlashFreezeBorder = FlashFreezeRight.transform.position.x;
            m_boss.FlashFreezeHeight = FlashFreezeLeft.transform.position.y;
            m_boss.TearPosition = AstralTearSpawnPoint.transform.position;
            m_boss.SpikedPlatforms = SpikedPlatforms;

            List<Vector3> projectileShotPositions = new List<Vector3>();
            // The loop walks the launch transforms backwards, so ShotPositions is in reverse
            // inspector order: transforms A, B, C give the array [C, B, A].
            for (int i = SpikeLaunchPositions.Length - 1; i >= 0; --i)
            {
                projectileShotPositions.Add(SpikeLaunchPositions[i].position);
            }
            m_boss.ShotPositions = projectileShotPositions.ToArray();
        }
        else
        {
            // On a revisit no boss is spawned, so m_boss stays null and the Update unlock block
            // does nothing because ForceLock was never set here.
            this.FinishRoom();
        }

    }

    public void Start()
    {
        // The exit is hidden only on a first visit. FinishRoom shows it again when the room is
        // done.
        if (m_exitToDisable != null)
        {
            if (!m_previouslyVisited)
            {
                m_exitToDisable.SetActive(false);
            }
        }
    }


    public void Update()
    {
        if (m_initialized)
        {

            // Unity's equality makes a destroyed boss compare equal to null. Testing ForceLock
            // first means the unlock and the HUD removal happen only once.
            if (m_boss == null)
            {
                if (m_module.ForceLock)
                {
                    m_module.ForceLock = false;
                    m_gameManager.GUI.DeactivateBossHUD();
                }
            }

            // Because FinishRoom disables this component, this block can run at most once per
            // room.
            if (m_module.RoomChangeAllowed())
            {

                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
                ParticleManager.SpawnItemPoofParticle(LootSpawnPoint.transform.position);
                Instantiate(Loot, LootSpawnPoint.transform.position, Quaternion.identity);

                // A theme not listed here leaves the current music playing.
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

                this.FinishRoom();
            }
        }
    }

    /// <summary>
    /// No state of its own is saved, so a revisit depends only on the previously-visited flag.
    /// </summary>
    public override object UnInitialize()
    {
        return base.UnInitialize();
    }

    /// <summary>
    /// This method is shared by the revisit path and the win path. FinishBarrier and JumpPad must
    /// be assigned, while the exit and the collision object are optional.
    /// </summary>
    private void FinishRoom()
    {
        if (m_exitToDisable != null)
        {
            m_exitToDisable.SetActive(true);
        }

        if (m_collisionToDestroy != null)
        {
            GameObject.Destroy(m_collisionToDestroy);
        }

        GameObject.Destroy(FinishBarrier);
        this.JumpPad.SetActive(true);

        // A disabled MonoBehaviour no longer receives Update, which stops the loot from being
        // spawned every frame.
        this.enabled = false;
    }
}
