/*
 * Component whose Initialize stores a position, count and faction, then starts a coroutine. The
 * coroutine spawns a poison cloud, then m_numToSpawn flies at that position, 0.1 seconds apart.
 * Each fly is set to the given faction, shown as an ally on the minimap and entered into the
 * current module. A fly with an EnemyAI is aimed at a random enemy from a snapshot of the module's
 * enemy list. The component removes itself when done.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SerketBreathEffect : MonoBehaviour
{

    // Local Variables
    Vector3 m_position;
    int m_numToSpawn;
    int m_factionNum;

    GameManager m_gameManager;
    List<GameObject> m_enemyList;

    public void Initialize(Vector3 a_position, int a_numToSpawn, int a_factionNum)
    {
        m_position = a_position;
        m_numToSpawn = a_numToSpawn;
        m_factionNum = a_factionNum;
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        StartCoroutine("SpawnFlies");
    }

    private IEnumerator SpawnFlies()
    {
        int _spawnedFlies = 0;

        ParticleManager.SpawnSerketPoisonCloud(m_position);
        // A copy, so shuffling it below never reorders the module's own list; it is taken once, so
        // enemies added later are not targeted.
        m_enemyList = new List<GameObject>(m_gameManager.Level.CurrentModule.EnemyList);

        while (_spawnedFlies < m_numToSpawn)
        {
            Character _fly = ((GameObject)Instantiate(Resources.Load("Characters/Enemies/FlySmallSerket"), m_position, Quaternion.identity)).GetComponent<Character>();
            _fly.Faction = m_factionNum;
            _fly.MapIcon.GetComponent<MinimapIcon>().Type = MinimapIcon.IconType.ICON_Ally;
            _fly.EnterModule(m_gameManager.Level.CurrentModule);
            // Flies without an EnemyAI are still spawned and counted, but get no target.
            if (_fly.transform.GetComponent<EnemyAI>() != null)
            {
                Character _target = null;
                if (m_enemyList != null)
                {
                    // Reshuffled for each fly, so each fly picks independently. After shuffling,
                    // the first non-null entry with a Character becomes the target.
                    m_enemyList.Shuffle();
                    for (int i = 0; i < m_enemyList.Count; i++)
                    {
                        if (m_enemyList[i] != null && m_enemyList[i].GetComponent<Character>() != null)
                        {
                            _target = m_enemyList[i].GetComponent<Character>();
                            break;
                        }
                    }

                    if (_target != null)
                    {
                        _fly.transform.GetComponent<EnemyAI>().SetAttackTarget(_target);
                    }
                }
            }
            ++_spawnedFlies;
            yield return new WaitForSeconds(0.1f);
        }

        Destroy(this);
    }
}
