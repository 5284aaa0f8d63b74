/*
 * Spawns stationary fire emitters as the boss loses health and removes them when it dies. Each hit
 * goes through TakeDamage, which applies the base damage and then compares the health fraction to
 * the next threshold in a fixed sequence of 80%, 60%, 40% and 20%. When a threshold is crossed, it
 * instantiates a fire at one of the points assigned from outside through FireSpawnPoints.
 * m_numFiresSpawned tracks progress through that sequence, and m_fires keeps every fire so Killed
 * can destroy them.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossChulainn : BossPlayer
{
    private const int FIREBALL_DAMAGE = 50;

    public GameObject m_firePrefab;

    /// <summary>
    /// Read at indices 2, 1, 0 and then 3 as the thresholds are crossed, so it needs at least four
    /// entries before health first reaches 80%.
    /// </summary>
    private Vector3[] m_fireSpawns;
    private List<GameObject> m_fires;
    /// <summary>
    /// Selects which threshold the switch checks next; once it reaches 4, the default case ends
    /// fire spawning for this boss.
    /// </summary>
    private int m_numFiresSpawned;

    protected override void Start()
    {
        base.Start();

        // Set Colors
        m_primaryColor = new Color(0.434f, 0.066f, 0.422f);
        m_secondaryColor = new Color(0.504f, 0.215f, 0.863f);

        m_numFiresSpawned = 0;
        m_fires = new List<GameObject>();
    }

    public Vector3[] FireSpawnPoints
    {
        get { return m_fireSpawns; }
        set { m_fireSpawns = value; }
    }

    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
        // Only one threshold is tested per hit. For example, with 100 max health, one hit down to
        // 30 spawns only the 80% fire, and a later hit down to 25 spawns the 60% fire.
        switch (m_numFiresSpawned)
        {
            case 0:
                // spawn at 80%
                if (((float)CurrentHealth / (float)MaxHealth) <= 0.8f)
                {
                    m_fires.Add(SetupFire(m_fireSpawns[2]));
                    ++m_numFiresSpawned;
                }
                break;
            case 1:
                // spawn at 60%
                if (((float)CurrentHealth / (float)MaxHealth) <= 0.6f)
                {
                    m_fires.Add(SetupFire(m_fireSpawns[1]));
                    ++m_numFiresSpawned;
                }
                break;
            case 2:
                // spawn at 40%
                if (((float)CurrentHealth / (float)MaxHealth) <= 0.4f)
                {
                    m_fires.Add(SetupFire(m_fireSpawns[0]));
                    ++m_numFiresSpawned;
                }
                break;
            case 3:
                // spawn at 20%
                if (((float)CurrentHealth / (float)MaxHealth) <= 0.2f)
                {
                    m_fires.Add(SetupFire(m_fireSpawns[3]));
                    ++m_numFiresSpawned;
                }
                break;
            default:
                break;
        }
    }

    private GameObject SetupFire(Vector3 a_position)
    {
        // The prefab must carry a BossChulainnFireballSpawner, because its damage settings are
        // assigned without a null check.
        GameObject fire = Instantiate(m_firePrefab, a_position, Quaternion.identity) as GameObject;
        BossChulainnFireballSpawner fs = fire.GetComponent<BossChulainnFireballSpawner>();
        fs.Damage = FIREBALL_DAMAGE;
        fs.DamageSource = this;
        fs.Type = DamageType.DAMAGE_Fire;
        return fire;
    }

    public override bool Killed(Vector3 a_momentum)
    {
        if (base.Killed(a_momentum))
        {
            // Fires are cleared only when base.Killed reports the kill; otherwise they keep
            // burning.
            for (int i = m_fires.Count - 1; i >= 0; --i)
            {
                Destroy(m_fires[i]);
            }
            return true;
        }
        return false;
    }
}
