/*
 * Works like EnemySpawn but keeps one spawn table per level, clamping levels past the end to the
 * last table. It sets the spawned Enemy's DifficultyLevel from the table's parallel m_difficulty
 * entry.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [System.Serializable]
    public class EnemySpawnArray
    {
        public GameObject[] m_possibleEnemies;
        public float[] m_spawnChances;
        public float[] m_difficulty;
    }

    public EnemySpawnArray[] m_spawns;

    public GameObject SpawnEnemy(int a_levelNumber)
    {
        if (a_levelNumber >= m_spawns.Length)
        {
            a_levelNumber = m_spawns.Length - 1;
        }
        float chance = Random.Range(0.0f, 1.0f);
        float total = 0.0f;
        for (int i = 0; i < m_spawns[a_levelNumber].m_spawnChances.Length; i++)
        {
            total += m_spawns[a_levelNumber].m_spawnChances[i];
            if (total >= chance)
            {
                GameObject enemy = Instantiate(m_spawns[a_levelNumber].m_possibleEnemies[i], transform.position, Quaternion.identity) as GameObject;
                // The cast truncates, so 2.9 becomes 2.
                enemy.GetComponent<Enemy>().DifficultyLevel = (int)m_spawns[a_levelNumber].m_difficulty[i];
                return enemy;
            }
        }

        return null;
    }
}
