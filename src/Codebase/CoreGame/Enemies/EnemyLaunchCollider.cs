/*
 * Makes a launched enemy act as a projectile. While its owning Enemy was launched, each other
 * Enemy this trigger touches is handled once per launch: it takes damage and knockback credited to
 * the launcher when hostile to it, and the two CharacterControllers stop colliding. The enter and
 * stay callbacks share the per-launch hit list and the list of suppressed colliders. Update calls
 * IgnoreCollidersNoMore once the owner is neither frozen nor knocked back, which restores those
 * collisions and empties the hit list. The trigger also reports dashes by hostile players and
 * keeps this enemy in each overlapping player's InsideObjectList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyLaunchCollider : MonoBehaviour
{
    /// <summary>
    /// The Enemy this trigger belongs to; every hit, faction check and InsideObjectList entry
    /// refers to it.
    /// </summary>
    private Enemy m_thisEnemy;

    /// <summary>
    /// Base damage dealt to each enemy struck during a launch; a frozen launcher scales it by the
    /// target's FrozenDamageModifier, so 400 with a modifier of 1.5 gives 600.
    /// </summary>
    public int m_enemyLaunchedCollisionDamage = 400;

    /// <summary>
    /// Divides the launcher's CachedMomentum.x to get the horizontal push given to a target that is
    /// not itself launched; with the defaults a cached x of 20 becomes 20 / 4 = 5, paired with the
    /// upward push of 10 below, for momentum (5, 10, 0).
    /// </summary>
    public float m_launchedCachedMomentumXDivisor = 4f;
    public float m_launchedConstantUpMomentum = 10f;
    
    // List of colliders to have ignored no longer
    private List<Collider> m_ignoredColliders;
    // List of enemies hit per launch
    private List<Character> m_hitEnemiesThisLaunch;
    // List of players in collider
    private List<GameObject> m_playersInCollider;
    
    /// <summary>
    /// Looks for the Enemy on the root object first and falls back to the root's children, so the
    /// trigger may sit anywhere in the enemy's hierarchy; the three lists must exist before any
    /// trigger callback or Update runs.
    /// </summary>
    private void Awake()
    {
        m_thisEnemy = transform.root.GetComponent<Enemy>();
        if (m_thisEnemy == null)
        {
            m_thisEnemy = transform.root.GetComponentInChildren<Enemy>();
        }
        m_ignoredColliders = new List<Collider>();
        m_hitEnemiesThisLaunch = new List<Character>();
        m_playersInCollider = new List<GameObject>();
    }
    
    private void OnDestroy()
    {
        m_thisEnemy = null;
        
        m_ignoredColliders.Clear();
        m_ignoredColliders = null;
    }

    /// <summary>
    /// Removes this enemy from the InsideObjectList of each player still tracked, then forgets
    /// them, so no player keeps this enemy listed once the trigger stops reporting its exits.
    /// </summary>
    private void OnDisable()
    {
        for (int i = 0; i < m_playersInCollider.Count; i++)
        {
            if (m_playersInCollider[i] != null && m_playersInCollider[i].GetComponent<Player>() != null)
            {
                m_playersInCollider[i].GetComponent<Player>().InsideObjectList.Remove(m_thisEnemy);
            }
        }
        m_playersInCollider.Clear();
    }

    /// <summary>
    /// Restores collisions and resets the hit list on every frame the owner is neither frozen nor
    /// being knocked back, so the launch window lasts as long as the knockback; while frozen the
    /// list is kept, so a frozen enemy cannot hit the same target twice.
    /// </summary>
    private void Update()
    {
        if (m_thisEnemy != null && m_thisEnemy.StateMachine != null && !m_thisEnemy.IsFrozen)
        {
            if (!m_thisEnemy.StateMachine.IsBeingKnockedBack)
            {
                IgnoreCollidersNoMore();
            }
        }
    }

    /// <summary>
    /// End the ignoring of collisions 
    /// </summary>
    public void IgnoreCollidersNoMore()
    {
        if (m_ignoredColliders.Count > 0)
        {
            foreach (var t in m_ignoredColliders)
            {
                if (t != null)
                {
                    // A disabled collider is enabled just for the IgnoreCollision call and then
                    // disabled again, so its enabled state ends as it began.
                    if (t.enabled)
                    {
                        Physics.IgnoreCollision(transform.root.GetComponent<CharacterController>(), t, false);
                    }
                    else
                    {
                        t.enabled = true;
                        Physics.IgnoreCollision(transform.root.GetComponent<CharacterController>(), t, false);
                        t.enabled = false;
                    }
                }
            }
        }
        
        // Both lists are emptied even when nothing was ignored, which is what lets the next launch
        // hit the same enemies again.
        m_ignoredColliders.Clear();
        m_hitEnemiesThisLaunch.Clear();
    }
    
    private void OnTriggerEnter(Collider a_collider)
    {
        if (a_collider != null)
        {
            // A dashing player hostile to this enemy counts as a dash hit: with aspect buffs on,
            // every non-null player aspect gets OnDashHit, otherwise only the event aspect does.
            Character iPlayer = a_collider.transform.GetComponent<Character>();
            if (iPlayer && (iPlayer is Player) && FactionManager.IsEnemy(iPlayer, m_thisEnemy) && iPlayer.StateMachine.IsDashing)
            {
                if (iPlayer.AspectBuffsEnabled)
                {
                    foreach (var playerAspect in iPlayer.PlayerAspects)
                    {
                        if (playerAspect != null)
                            playerAspect.OnDashHit(iPlayer, m_thisEnemy);
                    }
                }
                else
                {
                    if (iPlayer.EventAspect != null)
                    {
                        iPlayer.EventAspect.OnDashHit(iPlayer, m_thisEnemy);
                    }
                }

                // Spirit buffs add OnDashHit calls on each attachment of the equipped melee weapon
                // and on the attachment of each consumed spirit, independent of the aspect branch
                // above.
                if (iPlayer.SpiritBuffsEnabled)
                {
                    foreach (WeaponAttachment attachment in iPlayer.EquippedMeleeWeapon.Attachments)
                    {
                        attachment.OnDashHit(iPlayer, m_thisEnemy);
                    }

                    foreach (Spirit spirit in iPlayer.ConsumedSpirits)
                    {
                        spirit.Attachment.OnDashHit(iPlayer, m_thisEnemy);
                    }
                }
            }
        }
        
        
        // Records each player object once and adds this enemy to that player's InsideObjectList;
        // the Contains check stops repeated enters from adding duplicates, and OnTriggerExit or
        // OnDisable undoes both.
        if (a_collider.transform.root.CompareTag("Player")
            && a_collider.transform.GetComponent<Player>() != null
            && a_collider.gameObject != null
            && !m_playersInCollider.Contains(a_collider.gameObject))
        {
            m_playersInCollider.Add(a_collider.gameObject);
            a_collider.transform.GetComponent<Player>().InsideObjectList.Add(m_thisEnemy);
        }
        
        
        // Colliders in the enemy's own hierarchy are skipped, so a launched enemy never hits
        // itself.
        if (a_collider.transform.root.gameObject != transform.root.gameObject)
        {
            Enemy enemy = a_collider.GetComponent<Enemy>();
            if (m_thisEnemy != null && enemy != null && m_thisEnemy.WasLaunched)
            {
                // Each target is handled at most once per launch; later contacts with an already
                // hit enemy only suppress collision again, until IgnoreCollidersNoMore clears this
                // list.
                if (!m_hitEnemiesThisLaunch.Contains(enemy))
                {
                    m_hitEnemiesThisLaunch.Add(enemy);
                    enemy.TookLaunchDamage = true;
                    // The launcher's weapon aspects, or its event aspect when aspect buffs are
                    // off, hear of the hit before the faction check, so they run even when the
                    // target is on the launcher's side.
                    if (m_thisEnemy.WasLaunchedBy != null)
                    {
                        if (m_thisEnemy.WasLaunchedBy.AspectBuffsEnabled)
                        {
                            foreach (var aspect in m_thisEnemy.WasLaunchedBy.WeaponAspects)
                            {
                                if (aspect != null)
                                    aspect.WeaponHitDuringLaunch(m_thisEnemy, enemy);
                            }
                        }
                        else
                        {
                            if (m_thisEnemy.WasLaunchedBy.EventAspect != null)
                            {
                                m_thisEnemy.WasLaunchedBy.EventAspect.WeaponHitDuringLaunch(m_thisEnemy, enemy);
                            }
                        }
                    }
                    
                    
                    // A launch with no recorded launcher damages any enemy it touches; otherwise
                    // only targets hostile to the launcher take damage, and the launcher is passed
                    // as the damage source.
                    if (m_thisEnemy.WasLaunchedBy == null || FactionManager.IsEnemy(m_thisEnemy.WasLaunchedBy, enemy))
                    {
                        // A target that is itself launched gets zero momentum; any other target is
                        // pushed by a fraction of the launcher's cached horizontal momentum plus a
                        // fixed upward push.
                        if (enemy.WasLaunched)
                        {
                            // A frozen launcher deals frozen launch damage, 400 times the target's
                            // FrozenDamageModifier rounded to the nearest int, and freezes the
                            // target for 2 seconds.
                            if (m_thisEnemy.IsFrozen)
                            {
                                enemy.TakeDamage(m_thisEnemy.WasLaunchedBy, DamageType.DAMAGE_FrozenLaunch, Mathf.RoundToInt(m_enemyLaunchedCollisionDamage * enemy.FrozenDamageModifier), 0, Vector3.zero, 0.0f);
                                enemy.FreezeCharacter(2.0f);
                            }
                            else
                            {
                                enemy.TakeDamage(m_thisEnemy.WasLaunchedBy, DamageType.DAMAGE_GenericLaunch, m_enemyLaunchedCollisionDamage, 0, Vector3.zero, 0.0f);   
                            }
                        }
                        else
                        {
                            if (m_thisEnemy.IsFrozen)
                            {
                                enemy.TakeDamage(m_thisEnemy.WasLaunchedBy, DamageType.DAMAGE_FrozenLaunch, Mathf.RoundToInt(m_enemyLaunchedCollisionDamage * enemy.FrozenDamageModifier), 0,
                                    new Vector3(m_thisEnemy.CachedMomentum.x / m_launchedCachedMomentumXDivisor, m_launchedConstantUpMomentum, 0), 0.0f);
                                enemy.FreezeCharacter(2.0f);
                            }
                            else
                            {
                                enemy.TakeDamage(m_thisEnemy.WasLaunchedBy, DamageType.DAMAGE_GenericLaunch, m_enemyLaunchedCollisionDamage, 0,
                                    new Vector3(m_thisEnemy.CachedMomentum.x / m_launchedCachedMomentumXDivisor, m_launchedConstantUpMomentum, 0), 0.0f);   
                            }
                        }
                        
                        // The two CharacterControllers stop colliding so the launched body passes
                        // through the target; the target's controller is stored so
                        // IgnoreCollidersNoMore can restore the pair after the launch.
                        Collider lThisCollider = transform.root.GetComponent<CharacterController>();
                        Collider lOtherCollider = a_collider.transform.root.GetComponent<CharacterController>();
                        
                        m_ignoredColliders.Add(a_collider.transform.root.GetComponent<CharacterController>());
                        if (lThisCollider != null && lOtherCollider != null)
                        {
                            Physics.IgnoreCollision(lThisCollider, lOtherCollider);
                        }

                        // A particle at the centre of the target's controller bounds and a
                        // collision sound mark each damaging hit.
                        ParticleManager.SpawnEnemyCollideParticle(enemy.CharacterMovement.Controller.bounds.center);
                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ArialCollisions);
                    }
                    else
                    {
                        // Targets friendly to the launcher take no damage but are still passed
                        // through.
                        m_ignoredColliders.Add(a_collider.transform.root.GetComponent<CharacterController>());
                        Physics.IgnoreCollision(transform.root.GetComponent<CharacterController>(), a_collider.transform.root.GetComponent<CharacterController>());
                    }
                }
                else
                {
                    m_ignoredColliders.Add(a_collider.transform.root.GetComponent<CharacterController>());
                    Physics.IgnoreCollision(transform.root.GetComponent<CharacterController>(), a_collider.transform.root.GetComponent<CharacterController>());
                }
            }
        }
    }

    private void OnTriggerExit(Collider a_other)
    {
        // Finds the exiting player's object in the tracked list and undoes what OnTriggerEnter
        // added.
        if (a_other.transform.root.CompareTag("Player") && m_playersInCollider != null && m_playersInCollider.Count > 0)
        {
            foreach (var t in m_playersInCollider)
            {
                if (t != null)
                {
                    if (a_other.gameObject == t)
                    {
                        t.GetComponent<Player>().InsideObjectList.Remove(m_thisEnemy);
                        m_playersInCollider.Remove(a_other.gameObject);
                        // Leaving the loop right after removing is required, because a List
                        // changed during foreach throws on the next iteration.
                        break;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Repeats the launch hit logic of OnTriggerEnter for bodies that stay in the trigger, so an
    /// enemy already overlapping when the launch starts, which raises no new enter event, is still
    /// hit once; the per-launch hit list keeps it from taking damage on every physics step.
    /// </summary>
    private void OnTriggerStay(Collider a_collider)
    {
        if (m_thisEnemy == null || !m_thisEnemy.WasLaunched)
            return;
        
        if (a_collider.transform.root.gameObject != transform.root.gameObject)
        {
            Enemy enemy = a_collider.GetComponent<Enemy>();
            if (m_thisEnemy != null && enemy != null && m_thisEnemy.WasLaunched)
            {
                if (!m_hitEnemiesThisLaunch.Contains(enemy))
                {
                    m_hitEnemiesThisLaunch.Add(enemy);
                    enemy.TookLaunchDamage = true;
                    if (m_thisEnemy.WasLaunchedBy != null)
                    {
                        if (m_thisEnemy.WasLaunchedBy.AspectBuffsEnabled)
                        {
                            foreach (var aspect in m_thisEnemy.WasLaunchedBy.WeaponAspects)
                            {
                                if (aspect != null)
                                    aspect.WeaponHitDuringLaunch(m_thisEnemy, enemy);
                            }
                        }
                        else
                        {
                            if (m_thisEnemy.WasLaunchedBy.EventAspect != null)
                            {
                                m_thisEnemy.WasLaunchedBy.EventAspect.WeaponHitDuringLaunch(m_thisEnemy, enemy);
                            }
                        }
                    }
                    

                    
                    // Same faction rule, damage values, freezing and momentum as on enter.
                    if (m_thisEnemy.WasLaunchedBy == null || FactionManager.IsEnemy(m_thisEnemy.WasLaunchedBy, enemy))
                    {
                        if (enemy.WasLaunched)
                        {
                            if (m_thisEnemy.IsFrozen)
                            {
                                enemy.TakeDamage(m_thisEnemy.WasLaunchedBy, DamageType.DAMAGE_FrozenLaunch, Mathf.RoundToInt(m_enemyLaunchedCollisionDamage * enemy.FrozenDamageModifier), 0, Vector3.zero, 0.0f);
                                enemy.FreezeCharacter(2.0f);
                            }
                            else
                            {
                                enemy.TakeDamage(m_thisEnemy.WasLaunchedBy, DamageType.DAMAGE_GenericLaunch, m_enemyLaunchedCollisionDamage, 0, Vector3.zero, 0.0f);   
                            }
                        }
                        else
                        {
                            if (m_thisEnemy.IsFrozen)
                            {
                                enemy.TakeDamage(m_thisEnemy.WasLaunchedBy, DamageType.DAMAGE_FrozenLaunch, Mathf.RoundToInt(m_enemyLaunchedCollisionDamage * enemy.FrozenDamageModifier), 0,
                                    new Vector3(m_thisEnemy.CachedMomentum.x / m_launchedCachedMomentumXDivisor, m_launchedConstantUpMomentum, 0), 0.0f);
                                enemy.FreezeCharacter(2.0f);
                            }
                            else
                            {
                                enemy.TakeDamage(m_thisEnemy.WasLaunchedBy, DamageType.DAMAGE_GenericLaunch, m_enemyLaunchedCollisionDamage, 0,
                                    new Vector3(m_thisEnemy.CachedMomentum.x / m_launchedCachedMomentumXDivisor, m_launchedConstantUpMomentum, 0), 0.0f);   
                            }
                        }
                        
                        // As on enter, the pair stops colliding and the target's controller is
                        // stored for IgnoreCollidersNoMore to restore.
                        m_ignoredColliders.Add(a_collider.transform.root.GetComponent<CharacterController>());
                        Physics.IgnoreCollision(transform.root.GetComponent<CharacterController>(), a_collider.transform.root.GetComponent<CharacterController>());
                        
                        ParticleManager.SpawnEnemyCollideParticle(enemy.CharacterMovement.Controller.bounds.center);
                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ArialCollisions);
                    }
                    else
                    {
                        m_ignoredColliders.Add(a_collider.transform.root.GetComponent<CharacterController>());
                        Physics.IgnoreCollision(transform.root.GetComponent<CharacterController>(), a_collider.transform.root.GetComponent<CharacterController>());
                    }
                }
                else
                {
                    // An already hit enemy is passed through again without further damage.
                    m_ignoredColliders.Add(a_collider.transform.root.GetComponent<CharacterController>());
                    Physics.IgnoreCollision(transform.root.GetComponent<CharacterController>(), a_collider.transform.root.GetComponent<CharacterController>());
                }
            }
        }
    }
}
