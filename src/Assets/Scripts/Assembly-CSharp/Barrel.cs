using UnityEngine;

public class Barrel : DynamicObject
{
    public int m_enemyExplodeDamage = 100;
    public int m_playerExplodeDamage = 100;
    public float m_radius = 10.0f;
    public Texture m_primeTexture;
    public bool m_isBackpack;
    public Vector3 m_backpackInitialLocalPosition;
    bool m_explosionTriggered;
    float m_explosionTimer;
    float m_animationExplosionTimer;
    float m_explosionDelay;
    bool m_hasTimerStarterd;
    Character m_source;
    AudioSource m_clipFuseLit;

    public Barrel()
    {
    }

    /// <summary>
    /// Subscribes to module changes so the barrel is destroyed when the level switches module.
    /// OnDestroy removes the handler.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        //Initialize source
        m_source = null;

        //pass a reference for letvel module delegate
        if (m_gameManager != null && m_gameManager.Level != null)
        {
            m_gameManager.Level.StartModuleChange += Level_StartModuleChange;
        }
    }

    void Level_StartModuleChange()
    {
        Destroy(m_gameObjectRoot);
    }

    protected override void Start()
    {
        base.Start();

        //Set type
        m_type = DynamicObjectType.TYPE_Exploder;

        //Initialize explosion variables
        m_explosionTriggered = false;
        m_explosionTimer = 0.0f;
        m_animationExplosionTimer = 0.0f;
        // Fuse length in seconds. ObjectDeath copies it into the countdown when the barrel is
        // armed.
        m_explosionDelay = 2.3f;

        if (m_isBackpack == true)
        {
            // Recorded so a carried barrel can be held at this spot while its fuse burns.
            m_backpackInitialLocalPosition = transform.localPosition;
        }
    }

    protected override void Update()
    {
        //Count down to explosion if exploding....
        if (m_explosionTriggered == true)
        {
            // Counts down only while armed. DisarmBomb clears the flag to stop it.
            m_explosionTimer -= Time.deltaTime;

            if (m_explosionTimer < 0.0f)
            {
                // Explode destroys the root, and Unity defers that to the end of the frame. The
                // timer is then pushed far out so Explode cannot run again meanwhile.
                Explode();

                //Destroy after time
                m_explosionTimer = 100.0f;
            }

            if (m_isBackpack == true)
            {
                // Pinned every frame while armed, overriding anything that moves it.
                transform.localPosition = m_backpackInitialLocalPosition;
            }
        }
    }

    //COLLISIONS
    protected override void OnTriggerEnter(Collider a_other)
    {
        //Check if being knocked back
        Enemy character = a_other.GetComponent<Enemy>();
        // An enemy being knocked back into the barrel arms it. ObjectDeath only starts the fuse,
        // so the blast still waits m_explosionDelay. The health check makes this happen once.
        if (character != null && character.StateMachine.IsBeingKnockedBack == true)
        {
            //INSTANT EXPLOSION IF THROWN
            m_thrown = true;        //Hack! Set it to true, so that it can be triggered manually
            if (m_health > 0)
            {
                m_health = -1;
                ObjectDeath(m_thrown, a_other.transform.gameObject);
            }
        }
        else
        {
            //OR if velocity is too high and was hit by enemy..
            if (character != null && rigidbody.velocity.magnitude > 10.0f)
            {
                //INSTANT EXPLOSION IF THROWN
                m_thrown = true;        //Hack! Set it to true, so that it can be triggered manually
                if (m_health > 0)
                {
                    m_health = -1;
                    ObjectDeath(m_thrown, a_other.transform.gameObject);
                }
            }
            // otherwise destroy barrel if it hits terrain at high enough speed
            else if (a_other.CompareTag("Seasonal") || a_other.CompareTag("OneWay")
                || a_other.CompareTag("Blocker") || a_other.tag.Contains("Boundary"))
            {
                if (rigidbody.velocity.magnitude > 10.0f && m_breakOnTerrain == true)
                {
                    // Damage is the truncated speed times ten: 12.7 units/s gives 120.
                    int damageAmount = ((int)rigidbody.velocity.magnitude) * 10;
                    TakeDamage(damageAmount, Vector3.zero, null);
                }
            }
        }
    }

    
    public override void TakeDamage(int a_damageAmount, Vector3 a_momentum, Character a_damageSource)
    {
        // Backpack barrels take the damage without knockback momentum.
        if (m_isBackpack == true)
        {
            base.TakeDamage(a_damageAmount, Vector3.zero, a_damageSource);
        }
        else
        {
            base.TakeDamage(a_damageAmount, a_momentum, a_damageSource);
        }

        // Arms once at zero health. The delay is reset to 2.3 s before ObjectDeath copies it into
        // the timer.
        if (m_health <= 0)
        {
            m_thrown = false;
            if (m_explosionTriggered == false)
            {
                m_explosionDelay = 2.3f;
                BombArmedAnimation();

                //Add lit fuse sound.. and record it, so we can disable it when it explodes
                m_clipFuseLit = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_BombFuseLit);

                ObjectDeath(m_thrown);
            }
        }

        // The hit sound plays once. DisarmBomb clears the flag so the next hit plays it again.
        if (m_hasTimerStarterd == false)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BarrelHit);
            m_hasTimerStarterd = true;
        }
    }

    protected override void ObjectDeath(bool a_thrown, GameObject a_victim = null)
    {
        // Arms only once; later calls leave the running countdown alone.
        if (m_explosionTriggered == false)
        {
            m_explosionTriggered = true;
            m_explosionTimer = m_explosionDelay;
            BombArmedAnimation();
        }
    }

    void Explode()
    {
        //create a particle and send it flying
        ParticleManager.SpawnExplosionParticle(transform.position);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BarrelExplode);
        Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(0.3f, 1.0f, false);

        Vector3 explosionPos = transform.position;

        // Effects always play, but damage and force are applied only while the game is active.
        if (m_gameManager.State == GameManager.GameState.STATE_Active)
        {
            //Explode, send force to everyone in vicinity - and amount of force depends on proximity
            Collider[] colliders = Physics.OverlapSphere(explosionPos, m_radius);
            foreach (Collider hit in colliders)
            {
                Character enemyCharacter = hit.transform.GetComponent<Character>();
                if (enemyCharacter != null && enemyCharacter as Enemy != null)
                {
                    // The aim point sits 5 units below the barrel so the push angles upward.
                    Vector3 hitPos = hit.transform.position;

                    //slight tweak to aim slightly down - since palyer is currently a little higher

                    Vector3 aimPos = explosionPos - new Vector3(0f, 5f, 0f);

                    //calculate direction
                    Vector3 explosionDirection = hitPos - aimPos;

                    enemyCharacter.TakeDamage(this, DamageType.DAMAGE_Explosion, m_enemyExplodeDamage, 0, explosionDirection.normalized * m_power, 1.0f, true, true);
                }
                else if (enemyCharacter != null && enemyCharacter as Player != null)
                {   
                    Vector3 hitPos = hit.transform.position;

                    //slight tweak to aim slightly down - since palyer is currently a little higher

                    Vector3 aimPos = explosionPos - new Vector3(0f, 5f, 0f);

                    //calculate direction
                    Vector3 explosionDirection = hitPos - aimPos;
                    enemyCharacter.TakeDamage(this, DamageType.DAMAGE_Explosion, m_playerExplodeDamage, 0, explosionDirection.normalized * m_power, 1.0f, true, true);
                }
                else if (hit.rigidbody != null && !hit.rigidbody.CompareTag("CleanUp"))
                {
                    // The upward modifier of 5 lifts the push. CleanUp-tagged rigidbodies skip
                    // this branch and fall to the DynamicObject check. An untagged rigidbody gets
                    // only force, never damage.
                    hit.rigidbody.AddExplosionForce(m_power, explosionPos, m_radius, 5.0f, ForceMode.Impulse);
                }
                else if (hit.transform.GetComponent<DynamicObject>())
                {
                    hit.transform.GetComponent<DynamicObject>().TakeDamage(m_enemyExplodeDamage, Vector3.zero, null);
                }
            }
        }
        

        //BUGFIX: Remove this from the module's prefab list so it doesn't respawn when the the player exits the room
        m_levelModule.UpdatePersistentObjectList(m_gameObjectRoot, false);

        // Stops the lit fuse sound along with the barrel.
        Destroy(m_clipFuseLit);
        Destroy(m_gameObjectRoot);
    }

    /// <summary>
    /// Detaches a carried barrel and tosses it forward. Clearing m_explosionTriggered halts both
    /// the countdown and the flash chain. At 50 health, another 50 damage re-arms it.
    /// </summary>
    public void DisarmBomb()
    {
        //Detach and disarm
        transform.parent = null;
        rigidbody.AddForce(transform.forward * 20.0f, ForceMode.Impulse);
        m_isBackpack = false;

        //Disable collider
        transform.collider.enabled = false;
        
        //Disable explosion timer
        m_explosionTriggered = false;

        //Switch bomb texture
        m_material.SetTexture("_MainTex", m_normalTexture);

        //Set temporary health.. meant for easy explode after another 50 damage
        m_health = 50;

        //Start timer.. if not already going..
        m_explosionTimer = 3.0f;

        //Re-Enable collider.. and .. increase timer? - this should avoid player falling
        Invoke("EnableCollider", 1.0f);

        //Allow timer to start after damage
        m_hasTimerStarterd = false;

        //Destroy fuse lit
        Destroy(m_clipFuseLit);
    }

    /// <summary>
    /// Shows the primed texture, then after 1.2 s starts alternating with ArmedBrown.
    /// </summary>
    void BombArmedAnimation()
    {
        m_material.SetTexture("_MainTex", m_primeTexture);

        m_animationExplosionTimer = 1.2f;
        Invoke("ArmedBrown", m_animationExplosionTimer);
    }

    void ArmedRed()
    {
        if (m_explosionTimer > 0.0f && m_explosionTriggered == true)
        {
            m_material.SetTexture("_MainTex", m_primeTexture);
            m_animationExplosionTimer = m_explosionTimer * 0.3f;
            Invoke("ArmedBrown", m_animationExplosionTimer);
        }
    }

    /// <summary>
    /// Brown lasts 10% of the time left and red lasts 30%, so the flashing speeds up toward the
    /// blast. With 1.1 s left, brown shows for 0.11 s, then red for about 0.3 s. The chain ends
    /// when the timer runs out or the barrel is disarmed.
    /// </summary>
    void ArmedBrown()
    {
        if (m_explosionTimer > 0.0f && m_explosionTriggered == true)
        {
            m_material.SetTexture("_MainTex", m_normalTexture);
            m_animationExplosionTimer = m_explosionTimer * 0.1f;
            Invoke("ArmedRed", m_animationExplosionTimer);
        }
    }

    void OnDestroy()
    {
        // deregister this object from the level manager delegate
        m_gameManager.Level.StartModuleChange -= Level_StartModuleChange;
    }

    public Character Source
    {
        get
        {
            return m_source;
        }
        set
        {
            m_source = value;
        }
    }
}
