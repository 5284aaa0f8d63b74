/*
 * When this explosion object is destroyed, every Character within 10 units that is an enemy of
 * Source receives a slow effect.
 */
using UnityEngine;

public class BossFinalSkadiExplosion : MonoBehaviour
{
	public Character Source {get; set;}
	
	public void OnDestroy()
	{
		Collider[] cols = Physics.OverlapSphere(transform.position, 10.0f);
		
		for (int i = cols.Length - 1; i >= 0; i--)
		{
			Character target = cols[i].GetComponent<Character>();
			
			if (target != null && FactionManager.IsEnemy(Source, target))
			{
				target.GiveSlowEffect(0.33f, 3.0f);
			}
		}
	}
}
