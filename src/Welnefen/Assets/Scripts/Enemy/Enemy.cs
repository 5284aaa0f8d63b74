/*
 * Adds shared enemy behaviour on top of Character: faction setup, a minimap icon, a red damage
 * flash, stagger, wall bounces after a launch, loot and death handling. Awake and Start cache the
 * renderer material's shader values. Update uses those values to restore colours after a hit, and
 * it tracks the direction of travel while the enemy is launched, frozen or burning.
 * OnControllerColliderHit reads that direction to apply one bounce per knockback. The bounce can
 * deal damage, spread fire, or shatter ice onto nearby allies. The bounce guard and launch flags
 * are cleared in Update once the enemy leaves the knockback states.
 */
using UnityEngine;

public abstract class Enemy : Character
{
    public float m_enemyBounceFactor = 25f;
    public int m_enemyBounceDamage = 100;
    public float m_chanceToDropInfluence = -0.0001f;
    public int m_amountOfInluenceToDrop = 1;

    public EnemyType m_type;

    protected bool m_isDamaged;
    protected Color m_damagedColor;
    protected Color m_currentColor;
    protected float m_damagedTimer;

    protected bool m_resistsComboKnockback;
    protected bool m_tookBounceDamage;
    protected bool m_tookLaunchDamage;

    protected int m_difficultyLevel;

    public const int CHARACTER_DAMAGE_INCREMENT = 25;

    protected Vector3 m_cachedMomentum;

    protected Player m_hitByPlayer;

    /// <summary>
    /// Outline colour given to enemies that join the player's factions, 1 or 2.
    /// </summary>
    private readonly Color FRIENDLY_FACTION_OUTLINE_COLOR = new Color(0, 148.0f / 255.0f, 0);

    protected Vector3 m_positionLastFrame;
    protected Vector3 m_launchedDirection;

    protected Character m_killedBy;

    protected Enemy()
    {
	}

    protected override void Awake()
    {
        base.Awake();

        // Faction 3 is the hostile faction tested in TakeDamage for pot-launch stats.
        m_factionNumber = 3;

        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);

        // Every enemy creates its own minimap icon prefab, bound to its transform and controller.
        m_minimapIcon = Instantiate(Resources.Load("Minimap/MinimapIcons/MinimapIcon") as GameObject) as GameObject;
        m_minimapIcon.GetComponent<MinimapIcon>().Initialize(transform, MinimapIcon.IconType.ICON_Enemy, GetComponent<CharacterController>(), Direction.DIRECTION_None);
    }

	protected override void Start()
	{
		base.Start();

		m_characterType = CharacterType.TYPE_Enemy;

        // The base shader values are cached so the damage flash, stagger outline and death can
        // restore them later.
        m_material = transform.FindChild("Renderer").GetComponent<Renderer>().material;

        m_baseOutlineSize = m_material.GetFloat( "_OutlineSize" );
        m_baseOutlineColor = m_material.GetColor( "_OutlineColor" );
        m_baseOutlineAlpha = m_material.GetFloat( "_OutlineAlpha" );
        m_baseTextureColor = m_material.GetColor( "_Color" );
        m_baseTextureEmissiveAmount = m_material.GetFloat( "_EmisAmt" );
		
		m_isDamaged = false;
		m_damagedColor = Color.red;
		m_damagedTimer = 0.0f;
		
		m_resistsComboKnockback = false;
        m_tookBounceDamage = false;
        m_tookLaunchDamage = false;

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            // An enemy to the left of the player faces right, so it spawns facing the player.
            if (transform.position.x < player.transform.position.x)
            {
                Forward = ForwardDirection.FORWARD_Right;
            }
            else
            {
                Forward = ForwardDirection.FORWARD_Left;
            }
        }
        m_cachedMomentum = Vector3.zero;

        m_wasLaunched = false;
        m_wasLaunchedBy = null;

        m_hitByPlayer = null;

        m_positionLastFrame = Vector3.zero;
        m_launchedDirection = Vector3.zero;
	}

	protected override void Update()
	{
        base.Update();
		
		// Bosses never stay staggered
		if ( m_isBoss )
		{
			m_isStaggered = false;
		}
		
		if(m_factionNumber == 1 || m_factionNumber == 2)
		{
			m_baseOutlineColor = FRIENDLY_FACTION_OUTLINE_COLOR;
            m_staggerColor = FRIENDLY_FACTION_OUTLINE_COLOR;
        }

        // While launched, frozen or burning, m_launchedDirection points from the current position
        // back toward the last frame's position. Each enemy skips the first frame because no
        // earlier position exists yet.
        if (m_wasLaunched || m_isFrozen || m_shamashFireDOTActive)
        {
            if (!m_positionLastFrame.Equals(Vector3.zero))
            {
                m_launchedDirection = (m_positionLastFrame - transform.position).normalized;
            }
            m_positionLastFrame = transform.position;
        }
        else
        {
            m_positionLastFrame = Vector3.zero;
            m_launchedDirection = Vector3.zero;
        }

		// The red flash lasts until m_damagedTimer passes PARRY_COUNTER_TIME. The texture then
		// returns to the ailment colour saved at the hit, or to the base colour.
		if (m_isDamaged)
		{
			m_damagedTimer += Time.deltaTime;
            if (m_damagedTimer > PARRY_COUNTER_TIME)
            {
                m_isDamaged = false;
                m_damagedTimer = 0f;
                if (HasAilment())
                {
                    m_material.SetColor("_Color", m_currentColor);
                }
                else
                {
                    m_material.SetColor("_Color", m_baseTextureColor);
                }

                if (m_isStaggered && !m_isBoss)
                {
                    m_material.SetColor("_OutlineColor", m_staggerColor);
                }
                else if (!m_isBoss)
                {
                    m_material.SetColor("_OutlineColor", m_baseOutlineColor);
                }
            }
		}

        // Outside the three knockback states, the once-per-knockback bounce guard and the launch
        // data are reset.
        if (m_stateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Knockback && 
            m_stateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_KnockbackOnAss &&
            m_stateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_KnockbackRecover)
        {
            m_tookBounceDamage = false;
            m_tookLaunchDamage = false;
            m_wasLaunched = false;
            m_wasLaunchedBy = null;
        }
        else if (m_movement.Controller.velocity.x > 0.0f)
        {
            m_forwardDirection = ForwardDirection.FORWARD_Left;
        }
        else if (m_movement.Controller.velocity.x < 0.0f)
        {
            m_forwardDirection = ForwardDirection.FORWARD_Right;
        }
	}

    protected virtual void OnControllerColliderHit(ControllerColliderHit a_hit)
    {
        // At most one bounce is handled per knockback, because m_tookBounceDamage stays set until
        // Update leaves the knockback states.
        if (m_tookBounceDamage)
        {
            return;
        }
        
        if (a_hit.collider.CompareTag("Seasonal") || a_hit.collider.CompareTag("OneWay") || a_hit.collider.tag.Contains("Boundary"))
        {
            if (m_wasLaunched || m_isFrozen || m_shamashFireDOTActive)
            {
                if (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Knockback || m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_KnockbackOnAss)
                {
                    // Grazing contacts are ignored. The absolute dot product of the surface normal
                    // and the travel direction must exceed PARRY_COUNTER_TIME, so a head-on hit
                    // scores near 1 and a glancing one near 0.
                    if (!m_launchedDirection.Equals(Vector3.zero) && Mathf.Abs(Vector3.Dot(a_hit.normal, m_launchedDirection)) > PARRY_COUNTER_TIME)
                    {
                        if (m_stateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_KnockbackOnAss)
                        {
                            m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_KnockbackOnAss);
                        }
						
						// if enemy has been burned by the shamash, spread the fire to nearby allies
						if( m_shamashFireDOTActive )
						{
							ParticleManager.SpawnShamashBigBurstParticle( this.collider.bounds.center );
							SoundManager.PlayOneShotAudioClip( SoundType.SOUND_ShamashExplosion );
							
							// Allies within 15 units that are not already under a damage-over-time
							// effect catch fire; hostile characters are skipped.
							Collider[] hitColliders = Physics.OverlapSphere( this.collider.bounds.center, 15f );
							for(int i = 0; i < hitColliders.Length; i++ )
							{
								Character c = hitColliders[i].gameObject.GetComponent<Character>();
								if( c != null
									&& c != this
									&& !c.EffectedByDOT
									&& !FactionManager.IsEnemy( this, c ) )
								{
									c.GiveFireDOTEffect( true, 4f, 1f, 100 );
								}
							}
						}
						
						Vector3 normalizedVelocity = m_movement.Controller.velocity.normalized;
                        // The bounce pushes along the surface normal, scaled by how much of the
                        // velocity ran along each axis. For example, normal (1,0), factor 25 and
                        // normalized velocity (-0.6,-0.8) give momentum (15,0).
                        m_cachedMomentum.x = a_hit.normal.x * m_enemyBounceFactor * Mathf.Abs(normalizedVelocity.x);
                        m_cachedMomentum.y = a_hit.normal.y * m_enemyBounceFactor * Mathf.Abs(normalizedVelocity.y);
                        m_cachedMomentum.z = 0.0f;
                        m_movement.ForwardForce = m_cachedMomentum.x;
                        m_movement.UpForce = m_cachedMomentum.y;

                        // The dominant normal axis sets the damage. With normal (0.8,0.6) and
                        // bounce damage 100, the enemy takes round(-80); if frozen, it takes that
                        // amount times m_frozenDamageModifier.
                        if (Mathf.Abs(a_hit.normal.x) > Mathf.Abs(a_hit.normal.y))
                        {
                            if (m_isFrozen)
                            {
                                AdjustHealth(Mathf.RoundToInt(m_enemyBounceDamage * m_frozenDamageModifier * -Mathf.Abs(a_hit.normal.x)));

                                Collider[] hitColliders = Physics.OverlapSphere(collider.bounds.center, 15.0f);
                                for (int i = 0; i < hitColliders.Length; ++i)
                                {
                                    Character c = hitColliders[i].GetComponent<Character>();
                                    // A frozen enemy shatters onto nearby allies within 15 units,
                                    // knocking back and freezing each one for 2 seconds. Bosses,
                                    // worms and characters already frozen are excluded.
                                    if (c != null && !c.IsBoss && c != this && !c.IsFrozen && !(c is Worm) && !(c is SpitWorm) && !FactionManager.IsEnemy((Character)this, c))
                                    {
                                        c.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Knockback);
                                        c.FreezeCharacter(2.0f);
                                    }
                                }
                            }
                            else
                            {
                                AdjustHealth(Mathf.RoundToInt(m_enemyBounceDamage * -Mathf.Abs(a_hit.normal.x)));
                            }
                        }
                        else
                        {
                            if (m_isFrozen)
                            {
                                AdjustHealth(Mathf.RoundToInt(m_enemyBounceDamage * m_frozenDamageModifier * -Mathf.Abs(a_hit.normal.y)));

                                Collider[] hitColliders = Physics.OverlapSphere(collider.bounds.center, 15.0f);
                                for (int i = 0; i < hitColliders.Length; ++i)
                                {
                                    Character c = hitColliders[i].GetComponent<Character>();
                                    if (c != null && !c.IsBoss && c != this && !c.IsFrozen && !(c is Worm) && !(c is SpitWorm) && !FactionManager.IsEnemy((Character)this, c))
                                    {
                                        c.FreezeCharacter(2.0f);
                                        c.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Knockback);
                                    }
                                }
                            }
                            else
                            {
                                AdjustHealth(Mathf.RoundToInt(m_enemyBounceDamage * -Mathf.Abs(a_hit.normal.y)));
                            }
                        }

                        m_tookBounceDamage = true;

                        Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(0.25f, 1.75f, false);
                        ParticleManager.SpawnGroundHitParticle(a_hit.point, a_hit.normal);
                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GroundImpacts);

                        if (m_isFrozen)
                        {
                            UnfreezeCharacter();
                        }

                        // When the bounce is lethal and the launcher carries a LyssaBreathEffect,
                        // the launcher gains CHARACTER_DAMAGE_INCREMENT health.
                        if (m_currentHealth <= 0 && m_wasLaunchedBy != null && m_wasLaunchedBy.GetComponent<LyssaBreathEffect>() != null)
                        {
                            m_wasLaunchedBy.AdjustHealth(CHARACTER_DAMAGE_INCREMENT);
                            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HalfHealthPickup);
                        }

                        m_wasLaunched = false;
                        m_wasLaunchedBy = null;

                        // Surfaces with a BossGruntHutCollider are told about the launched enemy
                        // that struck them.
                        BossGruntHutCollider hutCollider = a_hit.transform.GetComponent<BossGruntHutCollider>();
                        if (hutCollider != null)
                        {
                            hutCollider.StruckByLaunch(this, a_hit);
                        }
                    }
                }
            }
        }
    }

    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
	{
		// Shielded enemies take only persistent damage types.
		if ( IsShielded && !a_type.IsPersistant() )
		{
			return;
		}
		
        // Record a pot launched into this enemy
		m_cachedMomentum = a_momentum;
        if (m_factionNumber == 3 && a_type == DamageType.DAMAGE_Pot)
        {
            Stats.SetStat(StatsType.STATS_POTS_LAUNCHED_INTO_ENEMIES, 1);
        }

        if (m_isStaggered)
        {
            // A staggered enemy takes 1.5 times damage from Gilgamesh or his spells, truncated to
            // an int. Spirit bonuses are added on top of that: 100 becomes 150, and a total
            // modifier of 0.2 raises it to 180.
            if (a_damageSource is Gilgamesh || (a_type == DamageType.DAMAGE_Spell && (a_damageSource as SpellMovement).Caster is Gilgamesh))
            {
                a_damageAmount = (int)(a_damageAmount * m_staggerDamageMultiplier);
            }

            // SPIRIT EFFECT: stagger bonus damage
            if (a_damageSource != null && a_damageSource is Character && (a_damageSource as Character).SpiritBuffsEnabled)
            {
                float totalDamagePercentModifier = 0.0f;
                foreach (WeaponAttachment attachment in (a_damageSource as Character).EquippedMeleeWeapon.Attachments)
                {
                    totalDamagePercentModifier += attachment.StaggerBonusDamage();
                }
                foreach (Spirit spirit in (a_damageSource as Character).ConsumedSpirits)
                {
                    totalDamagePercentModifier += spirit.Attachment.StaggerBonusDamage();
                }
                a_damageAmount += Mathf.RoundToInt(a_damageAmount * totalDamagePercentModifier);
            }
        }

        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);

		// The AI is told which character caused the hit. For spells and worm spit that is the
		// caster, not the projectile.
		EnemyAI ai = GetComponent<EnemyAI>();
		if(ai != null && a_damageSource != null)
		{
			if(a_damageSource is SpellMovement)
			{
				ai.OnTakeDamage( ((SpellMovement)a_damageSource).Caster );
			}
			else if( a_damageSource is WormSpit)
			{
				ai.OnTakeDamage( ((WormSpit)a_damageSource).Caster );
			}
			else if(a_damageSource is Character)
			{
				ai.OnTakeDamage(a_damageSource as Character);
			}
		}

        // A lethal hit restores the base texture colour and skips the stagger and flash steps.
        if (m_currentHealth <= 0)
        {
            m_material.SetColor("_Color", m_baseTextureColor);
            return;
        }

		// The Unity object conversion treats a missing or destroyed Player as false.
		if((a_damageSource as Player)){
			m_hitByPlayer = (a_damageSource as Player);
		}else{
			m_hitByPlayer = null;
		}
		
        if (!m_isStaggered)
        {
            // Stagger drains by a_staggerAmount on each hit. Only non-bosses become staggered at
            // zero, and they then take 1.5 times damage.
            m_currentStagger -= a_staggerAmount;
            if (m_currentStagger <= 0 && !m_isBoss)
            {
                m_currentStagger = 0;
                m_isStaggered = true;
                m_staggerDamageMultiplier = 1.5f;
                m_material.SetColor("_OutlineColor", m_staggerColor);
            }
        }

        // The colour in use before the flash is saved, so Update can restore an ailment tint
        // afterwards.
        m_currentColor = m_material.GetColor("_Color");
        m_damagedTimer = 0.0f;
        m_isDamaged = true;
        m_material.SetColor("_Color", m_damagedColor);
    }

    public override void DealMeleeDamage(Character a_damageTarget, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        // Melee damage rises by CHARACTER_DAMAGE_INCREMENT when the astral boss is Gilgamesh, and
        // spell damage rises by the same amount when it is Ghat.
        if (StoryManager.GetAstralBoss() == BossType.BOSS_Gilgamesh)
        {
            a_damageAmount += CHARACTER_DAMAGE_INCREMENT;
        }

        base.DealMeleeDamage(a_damageTarget, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
    }

    public override void DealSpellDamage(SpellMovement a_spell, DamageType a_type, GameObject a_hitObject, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch, bool a_causeAirFlinch)
    {
        if (StoryManager.GetAstralBoss() == BossType.BOSS_Ghat)
        {
            a_damageAmount += CHARACTER_DAMAGE_INCREMENT;
        }

        base.DealSpellDamage(a_spell, a_type, a_hitObject, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
    }

    public void SpawnLoot()
    {
        // Drop influence, the killer's weapon can raise the chance
        float dropChance = Random.Range(0.0f, 1.0f);
        if (m_killedBy != null)
        {
            // The killer's weapon lowers the roll; a lower roll is more likely to drop. The roll
            // is never below 0, so with the default negative threshold influence drops only when
            // the weapon lowers it. For example, 0.3 minus 0.35 gives -0.05, which drops.
            dropChance -= m_killedBy.EquippedMeleeWeapon.GetChanceToDropLoot(m_killedBy);
        }
        
        if (dropChance <= m_chanceToDropInfluence)
        {
            LootManager.GetInfluence(transform.position + Vector3.up, m_amountOfInluenceToDrop);
        }

        // Midas turns his victims to gold
        if(m_killedBy is Midas) { 
            m_material.SetColor("_Color", (new Color(1.0f, 215.0f / 255.0f, 0.0f)));
            m_material.SetColor("_PrimaryColor", (new Color(1.0f, 215.0f / 255.0f, 0.0f)));
            m_material.SetColor("_SecondColor", (new Color(1.0f, 215.0f / 255.0f, 0.0f)));
            m_material.SetColor("_OutlineColor", (new Color(142.0f / 255.0f, 125.0f / 255.0f, 28.0f / 255.0f)));
        }
    }

    public override bool Killed(Vector3 a_momentum)
    {
        // Death side effects run only when the base class confirms the kill.
        if (base.Killed(a_momentum))
        {
            if (m_lastDamageTakenBy != null)
            {
                // PlayerNum is converted to a zero-based index for the kill stats.
                GameStats.SetKills(m_lastDamageTakenBy.PlayerNum - 1);
            }

            if (m_material != null)
            {
                m_material.SetColor("_Color", m_baseTextureColor);
            }

            SpawnLoot();
            if (m_gameManager != null &&
                m_gameManager.Level != null &&
                m_gameManager.Level.CurrentModule != null)
            {
                // The current module's enemy count is updated so room logic sees the death.
                m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(null);
            }

            Transform stunRing = transform.FindChild("StunRing");
            if (stunRing != null)
            {
                Destroy(stunRing.gameObject);
            }

            Transform slamCollider = transform.FindChild("ChildCollider");
            if (slamCollider != null)
            {
                Destroy(slamCollider.gameObject);
            }

            // A killer with aspect buffs triggers every filled aspect slot. Otherwise only its
            // event aspect, if any, is triggered.
            if (m_killedBy != null && m_killedBy.AspectBuffsEnabled)
            {
                for (int i = 0; i < m_killedBy.PlayerAspectSlots; i++)
                {
                    if (m_killedBy.PlayerAspects[i] != null)
                    {
                        m_killedBy.PlayerAspects[i].OnEnemyDeath(m_killedBy, this);
                    }
                }
            }
            else if (m_killedBy != null && m_killedBy.EventAspect != null)
            {
                m_killedBy.EventAspect.OnEnemyDeath(m_killedBy, this);
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    public override int GetTotalMeleePower()
    {
        return m_equippedMelee.Damage;
    }

    public override float GetTotalMeleeSpeed()
    {
        return GetTotalWindUpSpeed() + GetTotalSwingSpeed() + GetTotalFollowUpSpeed();
    }

    public override float GetTotalSwingSpeed()
    {
        // Each point of m_meleeSpeed cuts the swing time by 2.5%, so a speed of 10 turns a 0.4
        // swing into 0.3.
        return m_equippedMelee.SwingTime - (m_equippedMelee.SwingTime * (m_meleeSpeed * 0.025f));
    }

    public override int GetTotalMaxHealth()
    {
        return m_maxHealth;
    }

    /// <summary>
    /// Non-bosses scale by 1 + (DifficultyLevel - 1 + weird) * difficultyscalar. The Memnon astral
    /// boss swaps the scalar to PARRY_TIME and raises the level offset by one. Bosses use 1.3 under
    /// Theseus and 1.0 otherwise, plus 0.5 when two players are alive. For example, 1000 health
    /// under Theseus with two players gives floor(1000 * 1.8) = 1800.
    /// </summary>
    public int ScaleHealth(int a_health)
    {
        float healthScaling;
        float difficultyscalar = MANA_REGEN_RATE;
        int weird = 0;
        if (StoryManager.GetAstralBoss() == BossType.BOSS_Memnon)
        {
            difficultyscalar = PARRY_TIME;
            weird = 1;
        }
        if (!IsBoss)
        {
            healthScaling = 1.0f + ((DifficultyLevel-1 + weird) * difficultyscalar);
        }
        else if (StoryManager.GetAstralBoss() == BossType.BOSS_Theseus && IsBoss)
        {
            healthScaling = 1.3f;
        }
        else
        {
            healthScaling = 1.0f;
        }
        if (IsBoss && m_gameManager.LivingPlayers(null) == 2)
        {
            healthScaling += 0.5f;
        }
        return Mathf.FloorToInt(a_health * healthScaling);
    }

    public bool ResistsComboKnockback { get { return m_resistsComboKnockback; } }

    public bool TookLaunchDamage { get { return m_tookLaunchDamage; } set { m_tookLaunchDamage = value; } }
    public bool TookBounceDamage { get { return m_tookBounceDamage; } set { m_tookBounceDamage = value; } }
    public Vector3 CachedMomentum { get { return m_cachedMomentum; } }
    public Player HitByPlayer { get { return m_hitByPlayer; } }
    public int DifficultyLevel { get { return m_difficultyLevel; } set { m_difficultyLevel = value; } }

    public GameObject MinimapIconObject { get { return m_minimapIcon; } }

    public Vector3 LaunchedDirection { get { return m_launchedDirection; } set { m_launchedDirection = value; } }

    public Character KilledBy { get { return m_killedBy; } set { m_killedBy = value; } }
}
