/*
 * Counts down a ten-second lifetime and turns trigger contacts into damage or destruction: a
 * ShellCollider takes the rock's full health as damage, a knocked-back or fast Character is hit
 * through ObjectDeath, and fast contact with tagged scenery first arms m_breakOnTerrain, then on
 * later contacts deals speed-based damage. ObjectDeath plays a sound, spawns particles and
 * destroys m_gameObjectRoot.
 */
using UnityEngine;

public class FallingRock : DynamicObject 
{
	public int m_damage;
	
	private float m_lifeTime = 10.0f;

	protected override void Start()
	{
		base.Start();
		
		m_type = DynamicObject.DynamicObjectType.TYPE_Pot;
		m_breakOnTerrain = false;
    }

	protected override void Update()
	{
		m_lifeTime -= Time.deltaTime;
		if (m_lifeTime <= 0.0f)
			ObjectDeath(false);
	}
	
	protected override void OnTriggerEnter(Collider a_other)
	{
		Character other = a_other.GetComponent<Character>();
		
		if (a_other.gameObject.name.Equals("ShellCollider"))
		{
			TakeDamage(m_health, Vector3.zero, null);
			
			if (a_other.transform.root.GetComponent<AI_Snail>() != null)
				a_other.transform.root.GetComponent<AI_Snail>().OnShellStruck();
		}
		else if ((other != null && (other.StateMachine.IsBeingKnockedBack || rigidbody.velocity.magnitude > 10.0f)))
		{
			// Once terrain breaking is armed, the Player no longer breaks the rock here, though
			// other characters still do.
			if (m_breakOnTerrain == false || other.gameObject.CompareTag("Player") == false)
			{
				m_thrown = true;

				if (m_health > 0)
				{
					// Health is set to -1 first, so a further contact fails the check above and
					// does not repeat the hit.
					m_health = -1;
					ObjectDeath(m_thrown, other.gameObject);
				}
			}
		}
		else if (a_other.CompareTag("Seasonal") || a_other.CompareTag("OneWay") || a_other.CompareTag("Blocker") || a_other.CompareTag("DynamicObject"))
		{
			if (rigidbody.velocity.magnitude > 10.0f)
			{
				if (m_breakOnTerrain && a_other.CompareTag("DynamicObject") == false)
				{
					// The cast applies before the multiply, so a speed of 12.7 gives 12 * 10 = 120
					// damage.
					TakeDamage((int)rigidbody.velocity.magnitude * 10, Vector3.zero, null);
				}
				else
				{
					m_breakOnTerrain = true;
				}
			}
		}
	}

	public override void TakeDamage(int a_damageAmount, Vector3 a_momentum, Character a_damageSource)
	{
		base.TakeDamage(a_damageAmount, a_momentum, a_damageSource);
		
		gameObject.layer = Layer.InteractiveObjects;

		if (m_health <= 0)
		{
			m_thrown = false;
			ObjectDeath(m_thrown);
		}
	}

	protected override void ObjectDeath(bool a_thrown, GameObject a_victim = null)
	{
		if(a_victim != null && a_thrown == true)
		{
			if(m_shouldLaunch == true)
			{
				a_victim.GetComponent<Character>().TakeDamage(this , DamageType.DAMAGE_Rock, m_damage, 0, rigidbody.velocity.normalized * m_power , 0 , true , true);
			}
			else
			{
				a_victim.GetComponent<Character>().TakeDamage(this , DamageType.DAMAGE_Rock, m_damage, 0, Vector3.zero, 0 , true , true);
			}
		}

		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BruteRockExplode);
		ParticleManager.SpawnRockBreakParticle(transform.position + new Vector3(0.0f, 2.25f, 0.0f));

		Destroy(m_gameObjectRoot);
    }
}
