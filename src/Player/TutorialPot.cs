using UnityEngine;

/// <summary>
/// Breakable pot that damages an enemy it hits and breaks on terrain at speed.
/// </summary>
public class TutorialPot : DynamicObject
{
    public int m_throwDamage = 100;
    public int m_staggerDamage = 100;
    public Texture[] m_potTextures;

    // pot color options  --------------
    private Color[] m_potColors;
    //-----------------------------------

    //Time required after throwing the pot before it can damage the player that
    //threw it or any enemies with a ground hit only.
    private const float TIME_TILL_GROUND_DAMAGE_ALLOWED = 0.1f;

    //Flags.
    protected bool m_groundCollisionEnabled;

    //What character broke the pot.
    protected Character m_damageSource;

    protected bool m_objectDied;

    //---------------------------------------------------------------------------------
    //
    // Start().
    //
    //---------------------------------------------------------------------------------
    protected override void Start()
    {
        base.Start();

        this.m_potColors = new Color[] {
            new Color(126.0f / 255.0f, 115.0f / 255.0f, 115.0f / 255.0f),
            new Color(66.0f / 255.0f, 54.0f / 255.0f, 16.0f / 255.0f),
            new Color(44.0f / 255.0f, 47.0f / 255.0f, 79.0f / 255.0f),
            Color.white,
            new Color(35.0f / 255.0f, 56.0f / 255.0f, 34.0f / 255.0f),
            new Color(35.0f / 255.0f, 20.0f / 255.0f, 20.0f / 255.0f)
        };
        this.m_type = DynamicObjectType.TYPE_Pot;

        // pick a texture randomly ----
        int wIndex = Random.Range(0, m_potTextures.Length);
        // Texture and tint are chosen on their own. The int Random.Range excludes its maximum, and
        // an empty m_potTextures makes the index invalid.
        int bIndex = Random.Range(0, m_potColors.Length);

        this.renderer.material.SetTexture("_MainTex", m_potTextures[wIndex]);
        this.renderer.material.SetColor("_Color", m_potColors[bIndex]);

        // Half of the pots face the other way.
        if (DravalixMath.FiftyFifty())
        {
            //Rotate 180 on y.
            this.transform.root.transform.Rotate(Vector3.up, 180.0f);
        }

        

        //Initialize flags.
        this.m_groundCollisionEnabled = true;
        this.m_objectDied = false;
    }


    //---------------------------------------------------------------------------------
    //
    // EnableGroundCollision().
    //
    //---------------------------------------------------------------------------------
    private void EnableGroundCollision()
    {
        this.m_groundCollisionEnabled = true;
    }


    //---------------------------------------------------------------------------------
    //
    // OnTriggerEnter().
    //
    //---------------------------------------------------------------------------------
    protected override void OnTriggerEnter( Collider a_other )
    {
        Enemy tempEnemy = a_other.GetComponent<Enemy>();
        // The pot breaks on an enemy that is being knocked back, or on any enemy it hits faster
        // than 10.
        if (tempEnemy != null && (tempEnemy.StateMachine.IsBeingKnockedBack || this.rigidbody.velocity.magnitude > 10.0f))
        {
            this.m_thrown = true;
            // Setting health to -1 before ObjectDeath stops a second trigger from running this
            // again.
            if( this.m_health > 0 )
            {
                this.m_health = -1;
                this.ObjectDeath(this.m_thrown, a_other.transform.gameObject);
            }
        }
        else if (a_other.CompareTag("Seasonal") || a_other.CompareTag("OneWay") || a_other.CompareTag("Blocker") || a_other.tag.Contains("Boundary"))
        {
            //If it has enough forward velocity, destroy it.
            if (this.rigidbody.velocity.magnitude > 10.0f && this.m_breakOnTerrain && this.m_groundCollisionEnabled)
            {
                // Start sets m_type to TYPE_Pot, so the pot takes damage equal to its whole
                // health.
                if (this.m_type == DynamicObjectType.TYPE_Pot)
                {
                    //Pots do a solid amount of damage on drop or throw, no matter the height.
                    this.TakeDamage(this.m_health, Vector3.zero, null);
                }
                else
                {
                    // The cast applies before the multiply. A speed of 12.7 gives 12 * 10 = 120.
                    this.TakeDamage((int)this.rigidbody.velocity.magnitude * 10, Vector3.zero, null);
                }
            }
        }
    }

    //---------------------------------------------------------------------------------
    //
    // OnTriggerStay().
    //
    //---------------------------------------------------------------------------------
    protected override void OnTriggerStay( Collider a_collider )
    {

    }


    //---------------------------------------------------------------------------------
    //
    // TakeDamage().
    //
    //---------------------------------------------------------------------------------
    public override void TakeDamage( int a_damageAmount, Vector3 a_momentum, Character a_damageSource )
    {
        // Base runs first so m_health is already reduced when it is checked below.
        base.TakeDamage(a_damageAmount, a_momentum, a_damageSource);

        //Disable ground collision for a moment, if the pot got momentum.
        if (a_momentum.magnitude > 0.0f)
        {
            // A pot with momentum ignores ground breaks for 0.1 s, so it is not broken straight
            // away by the terrain it was knocked from.
            this.m_groundCollisionEnabled = false;
            this.Invoke("EnableGroundCollision", TIME_TILL_GROUND_DAMAGE_ALLOWED);
        }

        if (a_damageSource is Character)
        {
            // A null source keeps the previous breaker.
            this.m_damageSource = a_damageSource as Character;
        }

        if( this.m_health <= 0 )
        {
            // Breaking from damage hurts no victim.
            this.m_thrown = false;
            this.ObjectDeath(this.m_thrown, null);
        }
    }


    //---------------------------------------------------------------------------------
    //
    // ObjectDeath().
    //
    //---------------------------------------------------------------------------------
    protected override void ObjectDeath( bool a_thrown, GameObject a_victim = null )
    {
        // Destroy is deferred, so the trigger path and the damage path could both reach this in
        // one frame. The flag lets only the first one run.
        if( this.m_objectDied == false )
        {
            //Did we kill someone by hitting them?
            if (a_victim != null && a_thrown)
            {
                int tempDamage = this.m_throwDamage;

                //Check for Spirit Pot Damage Boost attachment effects.
                if (this.m_launchedBy != null && this.m_launchedBy is Player)
                {
                    // The boost is a fraction added on top. Example: 100 damage with a 0.25 boost
                    // gives 125.
                    tempDamage += Mathf.RoundToInt(tempDamage * this.GetTotalPotDamageBoost(this.m_launchedBy as Character));
                }

                //Did we need to launch the enemy?
                if (this.m_shouldLaunch)
                {
                    //Launch with a little extra.
                    a_victim.GetComponent<Character>().TakeDamage(this, DamageType.DAMAGE_GenericProjectile, tempDamage, this.m_staggerDamage, (this.rigidbody.velocity.normalized * this.m_power), 0f, true, true);
                }
                else
                {
                    a_victim.GetComponent<Character>().TakeDamage(this, DamageType.DAMAGE_GenericProjectile, tempDamage, this.m_staggerDamage, Vector3.zero, 0f, true, true);
                }
            }

            //Notify character broke us, it may have mattered;
            if (this.m_damageSource != null && this.m_damageSource is Player)
            {
                this.m_damageSource.EquippedMeleeWeapon.PotBroken();
            }

            //See if this pot contains an active key for us.
            this.SpawnLoot();

            //Remove persistent stuff.
            this.m_levelModule.UpdatePersistentObjectList(this.m_gameObjectRoot, false);

            //Spawn & play sound, pot broken.
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BreakPot);

            //May want to offset or tailor these for different sides of the pot. May eventually just have a single origin for throws, too.
            ParticleManager.SpawnPotBreakParticle(this.transform.position + new Vector3(0.0f, 2.25f, 0.0f));

            //Clean up.
            this.m_objectDied = true;
            Destroy(this.m_gameObjectRoot);
        }
    }


    //---------------------------------------------------------------------------------
    //
    // SpawnLoot().
    //
    //---------------------------------------------------------------------------------
    protected virtual void SpawnLoot()
    {

    }


    //---------------------------------------------------------------------------------
    //
    // GetTotalPotDamageBoost().
    //
    //---------------------------------------------------------------------------------
    protected float GetTotalPotDamageBoost(Character a_character)
    {
        // Sums the PotDamageBoost values of the blade's attachments and the consumed spirits'
        // attachments. The result is 0 for a null character or when spirit buffs are off.
        float tempTotal = 0.0f;

        if (a_character != null && a_character.SpiritBuffsEnabled == true)
        {
            //Check attachments on the blade.
            foreach (WeaponAttachment wa in a_character.EquippedMeleeWeapon.Attachments)
            {
                tempTotal += wa.PotDamageBoost();
            }

            //Check attachments on spirits in the weapon.
            foreach (Spirit s in a_character.ConsumedSpirits)
            {
                tempTotal += s.Attachment.PotDamageBoost();
            }
        }

        return tempTotal;
    }
}
