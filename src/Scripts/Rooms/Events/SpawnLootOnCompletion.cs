/*
 * Rewards clearing a room. On the first visit it polls SpawnLoot every 0.25 s until the module
 * allows a room change. Then each player with a Character gets a weighted-random drop at the
 * nearest waypoint, and its weapon and aspects are told the room was completed. After that the
 * polling stops.
 */
using UnityEngine;

public class SpawnLootOnCompletion : RoomEvent
{
	public GameObject[] m_loot;
	public float[] m_spawnChances;

	public override void Initialize( Module a_module, bool a_previouslyVisited = false, object a_savedData = null )
	{
		base.Initialize( a_module, a_previouslyVisited, a_savedData );

		if(!a_previouslyVisited)
        {
        	InvokeRepeating("SpawnLoot", 0.25f, 0.25f);
		}
    }
	
	public void SpawnLoot()
	{
		if(m_module.RoomChangeAllowed())
		{
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			if(players != null)
			{
				// The start point is far from any waypoint, so the first player's drop is never
				// shifted.
				Vector3 totalPos = new Vector3(-100000.0f, -100000.0f, -100000.0f);
				foreach( GameObject player in players )
				{
					if( player.GetComponent<Character>() == null )
					{
						continue;
					}

					//slightly randomize position so it doesn't end up under the previous loot
					Waypoint waypoint = Pathfinding.FindNearestWaypoint( m_module.Waypoints, player.transform.position);
					Vector3 pos = waypoint.transform.position;
					// If this drop would land within 5 units of the previous one, the search moves
					// 5 units against the sign of x. A player at x 12 searches from x 7, and a
					// player at x -3 searches from x 2.
					if( Vector3.Distance( totalPos, pos ) < 5.0f )
					{
						pos = Pathfinding.FindNearestWaypoint( m_module.Waypoints, player.transform.position + new Vector3( -5.0f * Mathf.Sign(player.transform.position.x), 0.0f, 0.0f )).transform.position;
					}
					totalPos = pos;
					
					float myLoot = Random.Range(0.0f, 1.0f);
					float chance = 0.0f;
					// Cumulative weights: with chances {0.5, 0.3}, a roll of 0.6 passes 0.5 and
					// stops at 0.8, giving index 1. A roll of 0.9 matches nothing, so no loot
					// drops. m_spawnChances needs at least as many entries as m_loot.
					for(int i = 0; i < m_loot.Length; i++)
					{
						chance += m_spawnChances[i];
						if(myLoot <= chance)
						{
							ParticleManager.SpawnItemPoofParticle( pos + new Vector3( 0.0f, 5.0f, 0.0f ));
							SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Win );
							
							GameObject droppedLoot = Instantiate(m_loot[i], pos + new Vector3(0.0f, 5.0f, 0.0f), Quaternion.identity) as GameObject;
							// Pickups are woken in place. Any other drop is snapped to the first
							// surface hit straight below it; if nothing is hit, it stays 5 units
							// up.
							if(droppedLoot.GetComponent<Pickup>())
							{
							    droppedLoot.GetComponentInChildren<Pickup>().AwakeFromContainer();
							}
							else
							{
							    RaycastHit m_hit;
							    if(Physics.Raycast(droppedLoot.transform.position, Vector3.down, out m_hit))
							    {
									droppedLoot.transform.position = m_hit.point;
									ParticleManager.SpawnExplosionParticle(m_hit.point);
							    }
							}
							break;
						}
					}
					Character characterScript = player.GetComponent<Character>();
					characterScript.EquippedMeleeWeapon.AdjustHealth( characterScript );

					if( characterScript.AspectBuffsEnabled )
					{
						for( int i = 0; i < characterScript.PlayerAspectSlots; ++i )
						{
							if( characterScript.PlayerAspects[i] != null )
							{
								characterScript.PlayerAspects[i].UpdateRoomCompletionCount( characterScript );
							}
						}
					}
					else if( characterScript.EventAspect != null )
					{
						characterScript.EventAspect.UpdateRoomCompletionCount( characterScript );
					}
				}
			}
			// Cancelling here makes the reward happen once. UnInitialize also cancels, so leaving
			// before completion stops the polling.
			CancelInvoke();
		}
	}
	
	public override object UnInitialize()
	{
		CancelInvoke();
		return base.UnInitialize();
	}
}
