/*
 * Spawns one container prefab at this object's position, chosen by a cumulative roll over the
 * parallel arrays m_possibleContainers and m_spawnChances. A spawned bonus altar is recorded as
 * the current module's bonus-room exit. SpawnContainer also stores the season name that ApplyTheme
 * reads when it replaces the container's first swappable child with a random seasonal piece of the
 * same geometry.
 */
using UnityEngine;
using System.Collections;

public class ContainerSpawn : MonoBehaviour 
{
	public GameObject[] m_possibleContainers;
	public float[] m_spawnChances;
    private string m_seasonTheme;

    // Use this for initialization
    void Start () 
	{
		
	}

    public GameObject SpawnContainer(string a_season)
    {
        m_seasonTheme = a_season;
		float chance = Random.Range(0.0f, 1.0f);
		float total = 0.0f;
		for (int i=0; i < m_spawnChances.Length; i++)
		{
			total += m_spawnChances[i];
			// With chances 0.5 and 0.3 and a roll of 0.9, the total never reaches the roll and
			// null is returned. The chances need to sum to at least 1 for a container to always
			// appear.
			if (total >= chance)
			{
                GameObject container = Instantiate(m_possibleContainers[i], transform.position, Quaternion.identity) as GameObject;
                if (container.name.Contains("BonusAltar"))
                {
                    GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level.CurrentModule.BonusRoomExit = container;
                }
				return container;
			}
		}

		return null;
	}

    private IEnumerator ApplyTheme(GameObject a_container)
    {
        yield return null;
        if (a_container != null)
        {
            string geometry = a_container.name;
            if (geometry.Contains("(Clone)"))
            {
                // "(Clone)" is seven characters long, so this trims the suffix Instantiate adds
                // and the name matches the seasonal folder.
                geometry = geometry.Substring(0, geometry.Length - 7);
            }
            for (int i = 0; i < a_container.transform.childCount; i++)
            {
                GameObject child = a_container.transform.GetChild(i).gameObject;
                // Only the first child not tagged NoSwap is removed.
                if (!child.CompareTag("NoSwap"))
                {
                    Destroy(child);
                    break;
                }
            }
            GameObject newPiece = Instantiate(Resources.Load(ResourcePaths.RandomResourceFromPath("SeasonalAssets/LevelPieces/" + m_seasonTheme + "/" + geometry))) as GameObject;
            newPiece.transform.parent = a_container.transform;
            newPiece.transform.localPosition = Vector3.zero;
            newPiece.transform.localRotation = Quaternion.identity;
            newPiece.transform.localScale = Vector3.one;
        }
        else
        {
            Debug.Log("没有可运用主题的容器");
        }
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawCube(transform.position, new Vector3(2.0f, 2.0f, 2.0f));
    }
}
