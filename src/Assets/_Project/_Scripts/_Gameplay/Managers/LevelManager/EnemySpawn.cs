/*
 * Instantiates one prefab from m_possibleEnemies, chosen by a cumulative roll against the matching
 * m_spawnChances entries, or returns null when the chances sum below the roll.
 */
using UnityEngine;

public class EnemySpawn : MonoBehaviour 
{
	public GameObject[] m_possibleEnemies;
	public float[] m_spawnChances;
	
	public GameObject SpawnEnemy()
	{
		float chance = Random.Range(0.0f, 1.0f);
		float total = 0.0f;
		for (int i=0; i < m_spawnChances.Length; i++)
		{
			total += m_spawnChances[i];
			if (total >= chance)
			{
				GameObject enemy = Instantiate(m_possibleEnemies[i], transform.position, Quaternion.identity) as GameObject;
				return enemy;
			}
		}
		
		return null;
	}
}
