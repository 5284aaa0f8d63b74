using System;
using UnityEngine;

public class BossMidasRock : DynamicObject
{
    const float TIME_TILL_GROUND_DAMAGE_ALLOWED = 0.1f;

    public int m_throwDamage = 100;
    public int m_staggerDamage = 100;
    public Texture[] m_potTextures;
	private Color[] m_potColors;
	protected Character m_damageSource;
    protected bool m_objectDied;

    protected override void Start()
	{
        // Initialize variables
        base.Start();
        
		// Set appearance
        rigidbody.AddTorque(new Vector3(UnityEngine.Random.Range(-3.0f, 3.0f), UnityEngine.Random.Range(-3.0f, 3.0f), UnityEngine.Random.Range(-3.0f, 3.0f)), ForceMode.Impulse);

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BruteRockExplode);
	}
    
    protected override void OnTriggerEnter(Collider a_other)
    {
        Character targetCharacter = a_other.GetComponent<Character>();
        if (targetCharacter != null)
        {
            // Attack characters that are not in our faction
            if (FactionManager.IsEnemy(m_damageSource, targetCharacter) && m_health > 0)
            {
                // Do not allow rock bottoms
                m_health = -1;
                ObjectDeath(m_thrown, a_other.transform.gameObject);
            }
        }
        else if (a_other.CompareTag("Seasonal") || a_other.CompareTag("OneWay") || a_other.tag.Contains("Boundary"))
        {
            // Attempt to break on contact with a platform or something at a sufficient velocity
            TakeDamage((int)rigidbody.velocity.magnitude * 10, Vector3.zero, null);
        }
    }
    public Character DamageSource
    {
        get { return m_damageSource; }
        set { m_damageSource = value; }
    }
     
	
    public override void TakeDamage(int a_damageAmount, Vector3 a_momentum, Character a_damageSource)
	{
        base.TakeDamage(a_damageAmount, a_momentum, a_damageSource);
        // A rock broken by damage dies with no victim, so it hurts no one.
        if (m_health <= 0)
        {
            m_thrown = false;
			ObjectDeath(m_thrown);
        }
	}

    protected override void ObjectDeath(bool a_thrown, GameObject a_victim = null)
	{
        // Don't allow multiple attempts at destruction
        if (!m_objectDied)
        {
            // If we killed an enemy make it take damage
            if (a_victim != null)
            {
                int damage = m_throwDamage;

                // Make the victim take damage as if it is hit by a generic projectile
                if (m_shouldLaunch)
                {
                    a_victim.GetComponent<Character>().TakeDamage(this, DamageType.DAMAGE_GenericProjectile, damage, m_staggerDamage, rigidbody.velocity.normalized * m_power);
                }
                else
                {
                    a_victim.GetComponent<Character>().TakeDamage(this, DamageType.DAMAGE_GenericProjectile, damage, m_throwDamage, Vector3.zero);
                }
            }

            // Spawn loot
            SpawnLoot();
            m_levelModule.UpdatePersistentObjectList(m_gameObjectRoot, false);

            // Spawn the particle
            ParticleManager.SpawnPotBreakParticle(transform.position + new Vector3(0.0f, 2.25f, 0.0f));
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GoldenStat);
            m_objectDied = true;

            // The root is destroyed so the whole falling prefab goes, not only the child holding
            // this script.
            Destroy(m_gameObjectRoot);
        }
	}

    protected virtual void SpawnLoot()
    {
        // Give the player influence
        LootManager.GetInfluence(DravalixMath.ZeroZ(transform.position), 1);
    }
}
