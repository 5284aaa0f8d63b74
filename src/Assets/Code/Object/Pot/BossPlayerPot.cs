/*
 * Implements a pot variant that breaks on contact with any Character that is an enemy of whoever
 * last damaged it, not only Enemy components. Once a Player damages it, it moves to the
 * interactive-objects layer. Instead of normal loot, it may spawn a small fly that is added to the
 * room's enemy count.
 */
using UnityEngine;

public class BossPlayerPot : Pot
{
	public float m_flySpawnChance;

	protected override void OnTriggerEnter( Collider a_other )
	{
		Character otherChar = a_other.GetComponent<Character>();
		// The faction check against m_damageSource means the pot only hits characters hostile to
		// its last attacker.
		if(otherChar != null && (otherChar.StateMachine.IsBeingKnockedBack || rigidbody.velocity.magnitude > 10f) && FactionManager.IsEnemy(m_damageSource, a_other.GetComponent<Character>()))
		{
			m_thrown = true;
			
			// Make pot die on enemy contact.
			if(m_health > 0)
			{
				m_health = -1;
				ObjectDeath(m_thrown, a_other.transform.gameObject);
			}
		}
		else if( ( a_other.CompareTag( "Seasonal" ) ||
				   a_other.CompareTag( "OneWay" ) ||
				   a_other.CompareTag( "Blocker" ) ||
				   a_other.tag.Contains( "Boundary" ) ) &&
				 rigidbody.velocity.magnitude > 10f &&
				 m_breakOnTerrain &&
				 m_groundCollisionEnabled )
		{
			if(m_type == DynamicObjectType.TYPE_Pot)
			{
				TakeDamage(m_health, Vector3.zero, null);
			}
			else
			{
				TakeDamage((int)rigidbody.velocity.magnitude * 10, Vector3.zero, null);
			}
		}
		
	}

	public override void TakeDamage(int a_damageAmount, Vector3 a_momentum, Character a_damageSource ) 
	{
		// Call base to take damage as normal
		base.TakeDamage(a_damageAmount, a_momentum, a_damageSource);
		
		if(a_damageSource is Player)
		{
			// Applied after the base damage, and only for Player sources.
			gameObject.layer = Layer.InteractiveObjects;
		}
	}

	protected override void SpawnLoot()
	{
		// E.g. m_flySpawnChance 0.25 spawns a fly on about a quarter of breaks; otherwise nothing
		// drops.
		if (UnityEngine.Random.Range(0f, 1f) < m_flySpawnChance)
		{
			Enemy fly = EnemyType.ENEMY_SmallFly.Spawn(transform.position);
			// Registers the fly so the room counts it as a live enemy.
			m_levelModule.UpdateCurrentEnemyRoomCount(fly.gameObject);
		}
	}		
}
