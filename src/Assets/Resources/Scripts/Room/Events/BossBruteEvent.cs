/*
 * Runs a boss room with two linked brute bosses. On a first visit, Initialize turns the rock spawn
 * transforms into position arrays that both bosses share, spawns the bosses, and makes each the
 * other's BruteBro. It also counts them as room enemies, locks the module and shows the boss HUD.
 * Update unlocks the room and hides the HUD once both bosses are gone, then drops the loot and
 * calls FinishRoom when the module allows leaving. FinishRoom removes the barrier, enables the
 * jump pad and disables the component, which stops Update.
 */
using UnityEngine;

public class BossBruteEvent : RoomEvent
{
    public GameObject FinishBarrier;
    public GameObject JumpPad;
    public GameObject BossSpawnPosition;
    public GameObject BossSpawnPosition2;

    public Transform[] GroundRockSpawns;
    public Transform[] WallRockSpawns;
    public Transform[] CeilingRockSpawns;

    public GameObject Loot;
    public GameObject LootSpawnPoint;

    private BossBrute m_boss1;
    private BossBrute m_boss2;

    public override void Initialize(Module a_module, bool a_previouslyVisited = false, object a_savedData = null)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

        if (!m_previouslyVisited)
        {
            // Positions are copied once, and both bosses get the same array instances.
            Vector3[] groundSpawns = new Vector3[GroundRockSpawns.Length];
            for (int i = 0; i < GroundRockSpawns.Length; i++)
            {
                groundSpawns[i] = GroundRockSpawns[i].position;
            }

            Vector3[] wallSpawns = new Vector3[WallRockSpawns.Length];
            for (int i = 0; i < WallRockSpawns.Length; i++)
            {
                wallSpawns[i] = WallRockSpawns[i].position;
            }

            Vector3[] ceilingSpawns = new Vector3[CeilingRockSpawns.Length];
            for (int i = 0; i < CeilingRockSpawns.Length; i++)
            {
                ceilingSpawns[i] = CeilingRockSpawns[i].position;
            }

            m_boss1 = (BossBrute)(EnemyType.ENEMY_BossBruteAOE.Spawn(BossSpawnPosition2.transform.position));
            m_boss1.MoveToOptimalPosition(m_boss1.transform.position, Direction.DIRECTION_None);

            m_boss2 = (BossBrute)(EnemyType.ENEMY_BossBruteAreaDenial.Spawn(BossSpawnPosition.transform.position));
            m_boss2.MoveToOptimalPosition(m_boss2.transform.position, Direction.DIRECTION_None);

            m_boss1.BruteBro = m_boss2;
            m_boss2.BruteBro = m_boss1;

            m_boss1.GroundRockSpawns = groundSpawns;
            m_boss1.WallRockSpawns = wallSpawns;
            m_boss1.CeilingRockSpawns = ceilingSpawns;

            m_boss2.GroundRockSpawns = groundSpawns;
            m_boss2.WallRockSpawns = wallSpawns;
            m_boss2.CeilingRockSpawns = ceilingSpawns;

            m_module.UpdateCurrentEnemyRoomCount(m_boss1.gameObject);
            m_module.UpdateCurrentEnemyRoomCount(m_boss2.gameObject);

            m_module.ForceLock = true;
            m_gameManager.GUI.ActivateBossHUD(Localize.String("粉碎兄弟"), m_boss1, m_boss2);
            
        }
        else
        {
            // A revisit skips the fight and opens the exits at once; disabling the component keeps
            // Update from dropping the loot again.
            FinishRoom();
        }
    }

    public override object UnInitialize()
    {
        return base.UnInitialize();
    }

    public void Update()
    {
        if (!m_initialized)
            return;

        // Unity's null comparison is true for destroyed objects, so this runs once both bosses are
        // destroyed, and clearing ForceLock keeps it from repeating.
        if (m_boss1 == null && m_boss2 == null && m_module.ForceLock)
        {
            m_module.ForceLock = false;
            m_gameManager.GUI.DeactivateBossHUD();
        }

        // FinishRoom disables this component, so the loot is spawned at most once.
        if (m_module.RoomChangeAllowed())
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
            ParticleManager.SpawnItemPoofParticle(LootSpawnPoint.transform.position);
            Instantiate(Loot, LootSpawnPoint.transform.position, Quaternion.identity);
            FinishRoom();
        }
    }

    private void FinishRoom()
    {
        Destroy(FinishBarrier);
        JumpPad.SetActive(true);
        enabled = false;
    }
}
