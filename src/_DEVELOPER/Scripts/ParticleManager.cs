/*
 * Loads every particle prefab found under the Resources folder "Particle/" into one shared
 * dictionary keyed by path, then spawns copies of them for spells, weapons, enemies, items, breath
 * attacks and environment events. Spawn methods pass a folder relative to that root through
 * ResourcePaths.RandomResourceFromPath and use the returned path as the cache key, so LoadAll or
 * SetParticleCache must fill the cache before any spawn runs, or the lookup throws.
 * Fire-and-forget effects mostly go through SpawnParticle, which turns off looping and schedules
 * destruction once the slowest system has finished. Persistent effects are instead returned or
 * parented to a caller's object and left for the caller to end, for example with KillParticleTrail
 * or KillParticleNoStop. InstantiateAll can run as a coroutine that creates and quickly destroys
 * one copy of each cached prefab, one per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Central class for getting references to particle systems. Loads all the particle prefabs and gives us access
/// to them. Most particle objects get a "CleanUp" tag to be destroyed when switching between states.
/// </summary>
public static class ParticleManager
{
    /// <summary>
    /// Root folder for lookups. GetParticleObject and SpawnParticle prepend it to a relative
    /// folder, so "Explosion" becomes "Particle/Explosion" before it reaches ResourcePaths, and
    /// LoadAll scans under it recursively. SpawnAirSlashParticle and SpawnHitSmokeParticle write
    /// out the same "Particle/" literal themselves, so a change to this value has to be made there
    /// too.
    /// </summary>
    public const string PARTICLE_ROOT = "Particle/";

    /// <summary>
    /// Shared prefab cache keyed by the path strings that ResourcePaths produces. Spawn methods
    /// read it with the dictionary indexer, which throws KeyNotFoundException when a resolved path
    /// was never added. It holds the loaded prefab assets rather than scene instances, so it must
    /// stay filled while spawn calls can still happen.
    /// </summary>
    static Dictionary<string,GameObject> m_particleCache;

    /// <summary>
    /// Runs once before the class is first used, so the cache starts as an empty dictionary and
    /// LoadAll can add to it without a null check. Only SetParticleCache can replace it afterwards.
    /// </summary>
    static ParticleManager()
    {
        m_particleCache = new Dictionary<string, GameObject>();
    }

    /// <summary>
    /// Swaps in a caller-supplied dictionary by reference. Later LoadAll calls then add into the
    /// caller's object, and the caller's own changes are seen by every spawn method. Passing null
    /// leaves the cache null, and the next LoadAll or spawn call throws.
    /// </summary>
    public static void SetParticleCache( Dictionary<string,GameObject> a_cache )
    {
        m_particleCache = a_cache;
    }

    /// <summary>
    /// Fills the cache from Resources and must finish before any Spawn method runs. Calling it
    /// twice on the same dictionary fails at the first path already present, because Dictionary.Add
    /// rejects duplicate keys.
    /// </summary>
    public static void LoadAll()
    {
        // These paths are used verbatim as cache keys, so they must match the strings
        // RandomResourceFromPath later returns for lookups character for character.
        IEnumerable<string> paths = ResourcePaths.FilepathsInDirectoryRecursive( PARTICLE_ROOT );

        foreach ( string path in paths )
        {
            try
            {
                // Resources.Load returns null for a path it cannot resolve, and the "as
                // GameObject" cast gives null for an asset that is not a GameObject. Add stores
                // such null values without throwing, so they only surface when a spawn tries to
                // instantiate them. The catch sees exceptions raised by Add itself, such as the
                // ArgumentException for a duplicate key.
                m_particleCache.Add( path, (Resources.Load( path ) as GameObject));
            }
            catch
            {
                // The replacement exception carries only the path in its message; the caught
                // exception is not attached as an inner exception, so its type and stack trace are
                // lost. Loading stops at the first failure, and entries added before it stay in
                // the cache.
                throw new System.Exception( " Failed to load " + path + ". You probably failed to add this file to perforce (or you deleted it and forgot to update paths)." );
            }
        }
    }

    /// <summary>
    /// Coroutine that makes one short-lived copy of each cached prefab, one per frame. A
    /// MonoBehaviour has to run it with StartCoroutine, since this static class cannot. The
    /// enumeration of Values spans several frames, so adding to or removing from the cache
    /// dictionary while it runs makes the next step throw InvalidOperationException, and that
    /// happens outside the try block.
    /// </summary>
    public static IEnumerator InstantiateAll()
    {
        // Values includes any null entries left by LoadAll. Instantiate throws an
        // ArgumentException for a null original, and the empty catch below skips that prefab.
        foreach ( GameObject _prefab in m_particleCache.Values )
        {
            try
            {
                // The copy is placed 50 units along world forward from the main camera's position,
                // not along the camera's own facing, and destroyed after 0.01 seconds. Camera.main
                // is looked up each time. If no camera is tagged MainCamera it is null and the
                // position access throws; the empty catch swallows that, so nothing is created for
                // that prefab but the loop continues.
                Object.Destroy( Object.Instantiate(
                        _prefab,
                        Camera.main.transform.position + ( Vector3.forward * 50 ),
                        Quaternion.identity ), 0.01f );
            }
            catch { }
            // The yield sits outside the try because C# does not allow yield return inside a try
            // block that has a catch clause. It waits one frame after every prefab, whether or not
            // instantiation succeeded, so N cached prefabs take N frames.
            yield return null;
        }
    }

    /// <summary>
    /// Spawns the chaos trail that follows the chaos spell around.
    /// </summary>
    public static void SpawnChaosTrail( GameObject a_object )
    {
        // Spawned at the spell's position with identity rotation, then parented so it moves with
        // the spell. The caller gets no handle back; the trail disappears with the spell object,
        // because destroying a parent destroys its children, or through its tag.
        GameObject objRef = ( Object.Instantiate(
                GetParticleObject( "SpellEffects/Spell/Chaos" ),
                a_object.transform.position,
                Quaternion.identity ) ) as GameObject;

        // Assigning a tag that is not defined in the project's Tag Manager throws a
        // UnityException, so "CleanUp" must exist there for every spawn that sets it.
        objRef.tag = "CleanUp";
        // Assigning transform.parent keeps world position, rotation and scale, so the trail stays
        // at the spell's pivot where it was created and follows it from then on.
        objRef.transform.parent = a_object.transform;
    }

    /// <summary>
    /// Spawns a particle trail over the player during a dash.
    /// </summary>
    public static GameObject SpawnChaosTrailDash( GameObject a_object )
    {
        // Same setup as SpawnChaosTrail, but the instance is returned so the dash code can end it
        // itself, for example by passing it to KillParticleTrail. Nothing here schedules its
        // destruction.
        GameObject objRef = ( Object.Instantiate(
                GetParticleObject( "SpellEffects/Player/Chaos" ),
                a_object.transform.position,
                Quaternion.identity ) ) as GameObject;

        objRef.tag = "CleanUp";
        objRef.transform.parent = a_object.transform;
        return objRef;
    }

    /// <summary>
    /// Spawns the serket dash trail.
    /// </summary>
    public static GameObject SpawnSerketDashTrail( GameObject a_object )
    {
        // Serket dash variant of the returned, parented trail; only the resource folder differs
        // from SpawnChaosTrailDash.
        GameObject objRef = ( Object.Instantiate(
                GetParticleObject( "SpellEffects/Player/Serket" ),
                a_object.transform.position,
                Quaternion.identity ) ) as GameObject;

        objRef.tag = "CleanUp";
        objRef.transform.parent = a_object.transform;
        return objRef;
    }

    /// <summary>
    /// Spawns the Shamash dash trail.
    /// </summary>
    public static GameObject SpawnShamashDashTrail( GameObject a_object )
    {
        // Same pattern for Shamash, using its Trail subfolder. The returned object is the caller's
        // to end.
        GameObject objRef = ( Object.Instantiate(
                GetParticleObject( "SpellEffects/Player/Shamash/Trail" ),
                a_object.transform.position,
                Quaternion.identity ) ) as GameObject;

        objRef.tag = "CleanUp";
        objRef.transform.parent = a_object.transform;
        return objRef;
    }

    /// <summary>
    /// Spawns itzli spell trail.
    /// </summary>
    public static void SpawnItzliTrail( GameObject a_object )
    {
        // Keeping the prefab in a local lets the same resolved asset supply both the object and
        // the rotation passed to Instantiate.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Itzli" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_object.transform.position,
                prefab.transform.rotation ) ) as GameObject;

        // Euler(0,0,0) is the identity, so this replaces the prefab rotation used at instantiation
        // with the spell's own world rotation. After parenting on the next step, the trail's local
        // rotation is the identity and it turns with the spell.
        objRef.transform.rotation = Quaternion.Euler( 0,0,0 ) * a_object.transform.rotation;

        objRef.transform.parent = a_object.transform;

        objRef.tag = "CleanUp";
    }
        
    /// <summary>
    /// Spawns skadi spell trail.
    /// </summary>
    public static void SpawnSkadiTrail( GameObject a_object )
    {
        // Skadi trail: identity rotation, parented to follow the spell, tagged, and no handle
        // returned.
        GameObject objRef = ( Object.Instantiate(
                GetParticleObject( "SpellEffects/Spell/Skadi/Trail" ),
                a_object.transform.position,
                Quaternion.identity ) ) as GameObject;

        objRef.transform.parent = a_object.transform;

        objRef.tag = "CleanUp";
    }

    /// <summary>
    /// Spawns zephyrus spell trail.
    /// </summary>
    public static void SpawnZephyrusTrail( GameObject a_object, int a_direction )
    {
        // As in SpawnItzliTrail, the prefab's rotation only applies at creation and is replaced
        // two statements later.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Zephyrus" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_object.transform.position,
                prefab.transform.rotation ) ) as GameObject;

        // The world rotation becomes the spell's rotation followed by a half turn about world Z.
        // For a spell with identity rotation the trail ends at Euler(0,0,180). Parenting
        // afterwards keeps this world rotation, so the half-turn offset stays fixed as the spell
        // turns.
        objRef.transform.rotation = Quaternion.Euler( 0, 0, 180 ) * a_object.transform.rotation;

        objRef.transform.parent = a_object.transform;

        objRef.tag = "CleanUp";
    }

    /// <summary>
    /// Spawns Kamoho's single sided particle trail.
    /// </summary>
    public static void SpawnLeftKamohoTrail( GameObject a_object, SpellMovement a_spell )
    {
        // One-sided Kamoho trail. The named child gets the left texture and a start rotation
        // derived from the spell's direction, and the whole object gets an extra quarter turn
        // about Z. SpawnRightKamohoTrail swaps the texture and the signs of that quarter turn.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Kamoho" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_object.transform.position,
                prefab.transform.rotation ) ) as GameObject;

        // The prefab needs a direct child named "SPELL_Kamoho", because FindChild with a plain
        // name searches only immediate children. Without that child, particleObject is null and
        // the next line throws.
        Transform particleObject = objRef.transform.FindChild( "SPELL_Kamoho" );
        // Going through renderer.material gives this instance its own material copy, so swapping
        // the texture does not change the prefab's shared material.
        particleObject.renderer.material.SetTexture( "_MainTex", AspectOfKamoho.m_spellTextureLeft );
        // Vector3.Angle gives 0 to 180 degrees measured from world left. The sign of the y
        // component makes it signed (Mathf.Sign returns 1 for 0), and then 90 is subtracted. Up
        // (0,1,0) gives 90*1-90 = 0; right (1,0,0) gives 180-90 = 90; left gives 0-90 = -90; down
        // gives 90*-1-90 = -180.
        float angle = Vector3.Angle( Vector3.left,
                a_spell.Direction ) * ( Mathf.Sign( a_spell.Direction.y ) ) - 90;
        // startRotation is in radians while the angle above is in degrees, so the right
        // direction's 90 degrees becomes about 1.571.
        particleObject.particleSystem.startRotation = angle * Mathf.Deg2Rad;

        // Unity's Vector3 == compares within a small tolerance, so only directions that are
        // essentially straight up or down count as vertical; diagonals go to the else branch.
        if ( a_spell.Direction == Vector3.up || a_spell.Direction == Vector3.down )
        {
            // Vertical spells get -90 degrees about world Z on top of the spell rotation, and
            // horizontal ones get +90 below. The right-side variant uses the opposite signs.
            objRef.transform.rotation = Quaternion.Euler( 0, 0, -90 ) * a_object.transform.rotation;
        }
        else
        {
            objRef.transform.rotation = Quaternion.Euler( 0, 0, 90 ) * a_object.transform.rotation;
        }
        // Parenting happens after the rotation is chosen, so the chosen world rotation becomes the
        // trail's fixed offset from the spell.
        objRef.transform.parent = a_object.transform;
        // Only the named child system is started here. Other systems in the prefab follow their
        // own play settings.
        particleObject.particleSystem.Play();

        objRef.tag = "CleanUp";
    }

    /// <summary>
    /// Spawns Kamoho's single sided particle trail.
    /// </summary>
    public static void SpawnRightKamohoTrail( GameObject a_object, SpellMovement a_spell )
    {
        // Right-hand mirror of SpawnLeftKamohoTrail: same child and same start-rotation formula,
        // but the right texture and swapped signs for the quarter turn about Z.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Kamoho" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_object.transform.position,
                prefab.transform.rotation ) ) as GameObject;

        Transform particleObject = objRef.transform.FindChild( "SPELL_Kamoho" );
        particleObject.renderer.material.SetTexture( "_MainTex", AspectOfKamoho.m_spellTextureRight );
        // Uses the same formula as the left trail, so both sides share the particle orientation
        // and differ only in texture and object rotation.
        float angle = Vector3.Angle( Vector3.left,
                a_spell.Direction ) * ( Mathf.Sign( a_spell.Direction.y ) ) - 90;
        particleObject.particleSystem.startRotation = angle * Mathf.Deg2Rad;

        // Vertical spells get +90 here and horizontal ones -90, the reverse of the left trail.
        if ( a_spell.Direction == Vector3.up || a_spell.Direction == Vector3.down )
        {
            objRef.transform.rotation = Quaternion.Euler( 0, 0, 90 ) * a_object.transform.rotation;
        }
        else
        {
            objRef.transform.rotation = Quaternion.Euler( 0, 0, -90 ) * a_object.transform.rotation;
        }
        objRef.transform.parent = a_object.transform;
        particleObject.particleSystem.Play();

        objRef.tag = "CleanUp";
    }

    /// <summary>
    /// Spawns Hermes's dash trail.
    /// </summary>
    public static GameObject SpawnHermesDashTrail( GameObject a_object )
    {
        GameObject objRef = ( Object.Instantiate(
                GetParticleObject( "SpellEffects/Spell/Hermes" ),
                a_object.transform.position,
                Quaternion.identity ) ) as GameObject;

        objRef.tag = "CleanUp";
        objRef.transform.parent = a_object.transform;
        return objRef;
    }

    /// <summary>
    /// Spawns Tiamat's single sided particle trail.
    /// </summary>
    public static void SpawnLeftTiamatTrail( GameObject a_object, SpellMovement a_spell )
    {
        // Follows the Kamoho pattern with a child named "SPELL_Tiamat". The start rotation has no
        // -90 offset, and horizontal spells get no extra object rotation.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Tiamat" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_object.transform.position,
                prefab.transform.rotation ) ) as GameObject;

        Transform particleObject = objRef.transform.FindChild( "SPELL_Tiamat" );
        particleObject.renderer.material.SetTexture( "_MainTex", AspectOfTiamat.m_spellTextureLeft );
        // Without the offset, up gives 90, right 180, left 0 and down 90*-1 = -90 degrees; each is
        // converted to radians on the next line.
        float angle = Vector3.Angle( Vector3.left,
                a_spell.Direction ) * ( Mathf.Sign( a_spell.Direction.y ) );
        particleObject.particleSystem.startRotation = angle * Mathf.Deg2Rad;

        // Vertical spells turn -90 about world Z. Horizontal ones keep the spell's own rotation,
        // since Euler(0,0,0) is the identity.
        if ( a_spell.Direction == Vector3.up || a_spell.Direction == Vector3.down )
        {
            objRef.transform.rotation = Quaternion.Euler( 0, 0, -90 ) * a_object.transform.rotation;
        }
        else
        {
            objRef.transform.rotation = Quaternion.Euler( 0, 0, 0 ) * a_object.transform.rotation;
        }
        objRef.transform.parent = a_object.transform;
        particleObject.particleSystem.Play();

        objRef.tag = "CleanUp";
    }

    /// <summary>
    /// Spawns Tiamat's single sided particle trail.
    /// </summary>
    public static void SpawnRightTiamatTrail( GameObject a_object, SpellMovement a_spell )
    {
        // Right-hand Tiamat trail. Unlike the left one, its vertical case also depends on which
        // way the caster faces.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Tiamat" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_object.transform.position,
                prefab.transform.rotation ) ) as GameObject;

        Transform particleObject = objRef.transform.FindChild( "SPELL_Tiamat" );
        particleObject.renderer.material.SetTexture( "_MainTex", AspectOfTiamat.m_spellTextureRight );
        // Offset of -180: right gives 180-180 = 0, left 0-180 = -180, up 90-180 = -90, down
        // -90-180 = -270 degrees.
        float angle = Vector3.Angle( Vector3.left,
                a_spell.Direction ) * ( Mathf.Sign( a_spell.Direction.y ) ) - 180;
        particleObject.particleSystem.startRotation = angle * Mathf.Deg2Rad;

        // Four vertical cases: up with a left-facing caster +90, up otherwise -90, down with a
        // left-facing caster -90, down otherwise +90, so facing left inverts the sign. Any other
        // direction keeps the spell rotation, because Euler(0,0,-0) is the identity.
        if ( a_spell.Direction == Vector3.up )
        {
            // a_spell.Caster is read only for vertical directions, so a null caster throws only in
            // these two branches.
            if ( a_spell.Caster.Forward == Character.ForwardDirection.FORWARD_Left )
            {
                objRef.transform.rotation = Quaternion.Euler( 0, 0, 90 ) * a_object.transform.rotation;
            }
            else
            {
                objRef.transform.rotation = Quaternion.Euler( 0, 0, -90 ) * a_object.transform.rotation;
            }
        }
        else if ( a_spell.Direction == Vector3.down )
        {
            if ( a_spell.Caster.Forward == Character.ForwardDirection.FORWARD_Left )
            {
                objRef.transform.rotation = Quaternion.Euler( 0, 0, -90 ) * a_object.transform.rotation;
            }
            else
            {
                objRef.transform.rotation = Quaternion.Euler( 0, 0, 90 ) * a_object.transform.rotation;
            }
        }
        else
        {
            objRef.transform.rotation = Quaternion.Euler( 0, 0, -0 ) * a_object.transform.rotation;
        }
        objRef.transform.parent = a_object.transform;
        particleObject.particleSystem.Play();

        objRef.tag = "CleanUp";
    }

    /// <summary>
    /// Spawns Hermes particle wings.
    /// </summary>
    public static void SpawnHermesWings( GameObject a_object, SpellMovement a_spell )
    {
        // Uses the same folder as SpawnHermesDashTrail, but keeps the prefab rotation and sets the
        // first child's start rotation from the spell's direction.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Hermes" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_object.transform.position,
                prefab.transform.rotation ) ) as GameObject;

        // GetChild(0) picks the first child by index, not by name, so reordering children in the
        // prefab changes which system is rotated and played. The prefab needs at least one child,
        // and that child needs a ParticleSystem.
        ParticleSystem particleObject = objRef.transform.GetChild( 0 ).particleSystem;
        // Same formula as the Kamoho trail: up 0, right 90, left -90, down -180 degrees.
        float angle = Vector3.Angle( Vector3.left,
                a_spell.Direction ) * ( Mathf.Sign( a_spell.Direction.y ) ) - 90;
        particleObject.startRotation = angle * Mathf.Deg2Rad;
        objRef.transform.parent = a_object.transform;

        objRef.tag = "CleanUp";
        // Only the first child's system is started here; the others follow their own play
        // settings.
        particleObject.Play();
    }

    /// <summary>
    /// Spawns the serket spell trail.
    /// </summary>
    public static void SpawnSerketTrail( GameObject a_object )
    {
        // Serket trail: identity rotation, parented to the spell, tagged, and no handle returned.
        GameObject objRef = ( Object.Instantiate(
                GetParticleObject( "SpellEffects/Spell/Serket/Trail" ),
                a_object.transform.position,
                Quaternion.identity ) ) as GameObject;

        objRef.transform.parent = a_object.transform;

        objRef.tag = "CleanUp";
    }

    /// <summary>
    /// Spawns the osiris spell trail.
    /// </summary>
    public static void SpawnOsirisTrail( GameObject a_object )
    {
        GameObject objRef = ( Object.Instantiate(
                GetParticleObject( "SpellEffects/Spell/Osiris" ),
                a_object.transform.position,
                Quaternion.identity ) ) as GameObject;

        objRef.transform.parent = a_object.transform;

        objRef.tag = "CleanUp";
    }

    /// <summary>
    /// Spawns the shamash spell trail.
    /// </summary>
    public static void SpawnShamashSpellTrail( GameObject a_object )
    {
        GameObject objRef = ( Object.Instantiate(
                GetParticleObject( "SpellEffects/Spell/Shamash/SpellTrail" ),
                a_object.transform.position,
                Quaternion.identity ) ) as GameObject;

        objRef.tag = "CleanUp";
        objRef.transform.parent = a_object.transform;
    }

    /// <summary>
    /// Spawns Lugh's trail on a spell.
    /// </summary>
    public static void SpawnLughSpellTrail( GameObject a_object )
    {
        // The prefab rotation applies only until localRotation is overwritten below.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Lugh" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_object.transform.position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.transform.parent = a_object.transform;
        // localRotation is set after parenting, so the trail keeps a fixed Euler(0,270,45)
        // orientation in the spell's local space, whatever rotation it was created with.
        objRef.transform.localRotation = Quaternion.Euler( 0, 270, 45 );

        objRef.tag = "CleanUp";
    }

    /// <summary>
    /// Spawns the confusion sparkles over the entities head.
    /// </summary>
    public static GameObject SpawnConfusionParticle()
    {
        // Status effects like this one start at the world origin with the prefab rotation, and are
        // neither parented nor timed. The caller must place the returned object, attach it if it
        // should follow an entity, and destroy it when the status ends.
        GameObject prefab = GetParticleObject( "SpellEffects/Weapon/Chaos" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                Vector3.zero,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns the agni fire on fire entities.
    /// </summary>
    public static GameObject SpawnFireDOTParticle()
    {
        // Same ownership as SpawnConfusionParticle: placed at the origin, tagged, and left to the
        // caller.
        GameObject prefab = GetParticleObject( "SpellEffects/Weapon/Agni" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                Vector3.zero,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns itzli stun particle.
    /// </summary>
    public static GameObject SpawnStunParticle()
    {
        // Same ownership as SpawnConfusionParticle, using a nested folder path.
        GameObject prefab = GetParticleObject( "SpellEffects/Weapon/Itzli/Itzli_Effect" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                Vector3.zero,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns the finish particle of the itzli stun.
    /// </summary>
    public static void SpawnStunParticleFinish( Vector3 a_position, GameObject a_object )
    {
        // One-shot effects like this go through SpawnParticle: looping is switched off, the
        // instance destroys itself after its slowest system, and it follows a_object when one is
        // given.
        SpawnParticle( "SpellEffects/Weapon/Itzli/Itzli_Outro", a_position, a_object );
    }

    /// <summary>
    /// Spawns zephyrus knockup effect above the enemy.
    /// </summary>
    public static void SpawnZephyrusKnockupEffectPlayer( Vector3 a_position )
    {
        // The player and enemy knockup variants differ only in resource folder, and neither is
        // parented.
        SpawnParticle( "SpellEffects/Weapon/Zephyrus/WEAPON_ZephyrusRing", a_position );
    }

    /// <summary>
    /// Spawns zephyrus knockup effect above the enemy.
    /// </summary>
    public static void SpawnZephyrusKnockupEffectEnemy( Vector3 a_position )
    {
        SpawnParticle( "SpellEffects/Weapon/Zephyrus/WEAPON_Zephyrus", a_position );
    }

    /// <summary>
    /// Spawns the skadi unfreeze particle effect.
    /// </summary>
    public static void SpawnSkadiUnfreezeParticle( Vector3 a_position, GameObject a_object )
    {
        SpawnParticle( "SpellEffects/Weapon/Skadi", a_position, a_object );
    }

    /// <summary>
    /// Spawns kamoho kill effect.
    /// </summary>
    public static void SpawnKamohoKill( Vector3 a_position )
    {
        SpawnParticle( "SpellEffects/Weapon/Kamoho", a_position );
    }

	/// <summary>
	/// Spawns serket poison cloud effect.
	/// </summary>
    public static void SpawnSerketPoisonCloud( Vector3 a_position )
    {
        SpawnParticle( "SpellEffects/Weapon/Serket/Explosion", a_position );
    }

	/// <summary>
	/// Spawns osiris explosion effect.
	/// </summary>
    public static void SpawnOsirisExplosion( Vector3 a_position )
    {
        SpawnParticle( "SpellEffects/Weapon/Osiris", a_position );
    }

    /// <summary>
    /// Spawns Balors's shockwave particle.
    /// </summary>
    public static void SpawnBalorShockwave( Vector3 a_position, GameObject a_object )
    {
        // One-shot effect that follows a_object through SpawnParticle's optional parent.
        SpawnParticle( "SpellEffects/Weapon/Balor", a_position, a_object );
    }

    /// <summary>
    /// Spawns Raijin's lightning particle.
    /// </summary>
    public static void SpawnRaijinLightning( Vector3 a_position, GameObject a_object )
    {
        SpawnParticle( "SpellEffects/Weapon/Raijin", a_position, a_object );
    }

    /// <summary>
    /// spawns a raijin chain between entities.
    /// </summary>
    public static GameObject SpawnRaijinChain( Vector3 a_position )
    {
        // Raijin chain: identity rotation and tagged, but returned without any scheduled
        // destruction, so the caller moves and removes it.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Raijin" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns the gran bwa weapon buff on the player.
    /// </summary>
    public static GameObject SpawnGranBwaWeapon( Vector3 a_position )
    {
        // Tagged and returned at a_position with no parent and no timed destruction.
        GameObject prefab = GetParticleObject( "SpellEffects/Weapon/GranBwa" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns Hachiman's weapon buff.
    /// </summary>
    public static GameObject SpawnHachimanWeaponBuff( Vector3 a_position, GameObject a_object )
    {
        // Parented buff with no CleanUp tag. It lasts until the caller destroys it or its parent
        // is destroyed.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Hachiman" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;

        // The world placement from a_position is kept when parenting, and the buff then moves with
        // a_object, which must be non-null.
        objRef.transform.parent = a_object.transform;
        return objRef;
    }

    /// <summary>
    /// Spawns the spirit particle on the player when lyssa is buffed.
    /// </summary>
    public static GameObject SpawnLyssaWeaponBuff( Vector3 a_position, GameObject a_object )
    {
        // Same untagged, parented ownership as SpawnHachimanWeaponBuff.
        GameObject prefab = GetParticleObject( "SpellEffects/Weapon/Lyssa" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;

        objRef.transform.parent = a_object.transform;
        return objRef;
    }

    /// <summary>
    /// Spawns Hermes's weapon particle.
    /// </summary>
    public static void SpawnHermesWeapon( Vector3 a_position )
    {
        // Passing null explicitly is the same as leaving a_object out: the effect stays at
        // a_position without a parent.
        SpawnParticle( "SpellEffects/Weapon/Hermes", a_position, null );
    }

    /// <summary>
    /// Spawns the particle for the left Kali weapon.
    /// </summary>
    public static void SpawnKaliWeaponLeft( Vector3 a_position, Transform a_parent )
    {
        // Kali weapon effect: textured, rotated, parented to a_parent (null leaves it at the scene
        // root) and destroyed after its head system finishes.
        GameObject prefab = GetParticleObject( "SpellEffects/Weapon/Kali" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;

        objRef.transform.parent = a_parent;

        // Needs a direct child named "KALI_Head". Its system drives both the look and the
        // destruction time.
        Transform particleObject = objRef.transform.FindChild( "KALI_Head" );
        particleObject.renderer.material.SetTexture( "_MainTex", AspectOfKali.m_weaponTextureLeft );
        // The left side uses 80 degrees and the right side -100, exactly 180 degrees apart.
        particleObject.particleSystem.startRotation = 80 * Mathf.Deg2Rad;

        objRef.tag = "CleanUp";
        // The delay is the head system's start lifetime plus its duration, for example 0.5 + 1 =
        // 1.5 seconds. Other systems in the prefab do not lengthen it.
        Object.Destroy( objRef, particleObject.particleSystem.startLifetime + particleObject.particleSystem.duration );
    }

    /// <summary>
    /// Spawns the particle for the right Kali weapon.
    /// </summary>
    public static void SpawnKaliWeaponRight( Vector3 a_position, Transform a_parent )
    {
        // Mirror of SpawnKaliWeaponLeft with the right texture and a start rotation of -100
        // degrees.
        GameObject prefab = GetParticleObject( "SpellEffects/Weapon/Kali" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;

        objRef.transform.parent = a_parent;

        Transform particleObject = objRef.transform.FindChild( "KALI_Head" );
        particleObject.renderer.material.SetTexture( "_MainTex", AspectOfKali.m_weaponTextureRight );
        particleObject.particleSystem.startRotation = -100 * Mathf.Deg2Rad;

        objRef.tag = "CleanUp";
        Object.Destroy( objRef, particleObject.particleSystem.startLifetime + particleObject.particleSystem.duration );
    }

    /// <summary>
    /// Spawns shiva's critical hit effect.
    /// </summary>
    public static void SpawnShivaCritParticle( Vector3 a_position )
    {
        // Unparented one-shot that removes itself through SpawnParticle.
        SpawnParticle( "SpellEffects/Weapon/Shiva", a_position, null );
    }

    /// <summary>
    /// Spawns shamash's burn particle.
    /// </summary>
    public static GameObject SpawnShamashFireParticle()
    {
        // Placed at the origin with the prefab rotation, tagged, and left to the caller to
        // position and destroy.
        GameObject prefab = GetParticleObject( "SpellEffects/Weapon/Shamash" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                Vector3.zero,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns shamash's big burn burst particle.
    /// </summary>
    public static void SpawnShamashBigBurstParticle( Vector3 a_position )
    {
        // One-shot burst at a_position with no parent.
        SpawnParticle( "SpellEffects/Impacts/Shamash", a_position, null );
    }

    /// <summary>
    /// Spawns lugh's spell on hit effect.
    /// </summary>
    public static void SpawnLughHitParticle( Vector3 a_position )
    {
        SpawnParticle( "SpellEffects/Player/Lugh", a_position, null );
    }

    /// <summary>
    /// Spawns tlaloc's rain impact effect.
    /// </summary>
    public static void SpawnTlalocRainImpact( Vector3 a_position )
    {
        SpawnParticle( "SpellEffects/Spell/Tlaloc", a_position, null );
    }

	/// <summary>
	/// Spawns theseus boss burst for falling from position.
	/// </summary>
    public static void SpawnTheseusBurst( Vector3 a_position )
    {
        SpawnParticle( "Enemies/BossTheseus", a_position );
    }

    /// <summary>
    /// Spawns skadi's slow particle buff.
    /// </summary>
    public static GameObject SpawnSkadiSlowParticle()
    {
        // Slow indicator: origin, prefab rotation, tagged. The caller positions it and destroys
        // it.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Skadi/Slowed" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                Vector3.zero,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns serket's poison effect.
    /// </summary>
    public static GameObject SpawnPoisonDOTParticle()
    {
        // Poison indicator with the same ownership as SpawnSkadiSlowParticle.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Serket/Spell" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                Vector3.zero,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns the gran bwa buff particle.
    /// </summary>
    public static GameObject SpawnGranBwaSpell( Vector3 a_position )
    {
        // Tagged and returned at a_position with identity rotation; nothing here destroys it.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/GranBwa" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns the hachiman spell buff particle.
    /// </summary>
    public static GameObject SpawnHachimanSpellBuff( Vector3 a_position, GameObject a_object )
    {
        // Parented like SpawnHachimanWeaponBuff and, like it, gets no CleanUp tag; a_object must
        // be non-null.
        GameObject prefab = GetParticleObject( "SpellEffects/Weapon/Hachiman" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;

        objRef.transform.parent = a_object.transform;
        return objRef;
    }

    /// <summary>
    /// Spawns the head of kalis spell.
    /// </summary>
    public static GameObject SpawnKaliSpellHead()
    {
        // Placed at the origin with identity rotation, with no tag and no parent, so the caller
        // takes full ownership.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Kali" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                Vector3.zero,
                Quaternion.identity ) ) as GameObject;

        return objRef;
    }

    /// <summary>
    /// Spawns shamash's blind particle on an enemy.
    /// </summary>
    public static GameObject SpawnShamashBlindParticle( Vector3 a_position, Transform a_parent )
    {
        // Created at a_position, then parented to a_parent keeping that world position, tagged and
        // returned.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Shamash/Debuff" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;

        objRef.transform.parent = a_parent;
        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns the lugh spear impact.
    /// </summary>
    public static void SpawnLughSpearImpact( GameObject a_object, Vector3 a_direction )
    {
        // The prefab rotation applies only until the LookRotation below replaces it.
        GameObject prefab = GetParticleObject( "SpellEffects/Weapon/Lugh" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_object.transform.position,
                prefab.transform.rotation ) ) as GameObject;

        // LookRotation points the object's forward (+Z) along a_direction. A zero a_direction
        // gives no usable facing.
        objRef.transform.rotation = Quaternion.LookRotation( a_direction );
        objRef.tag = "CleanUp";
        // Passing the new instance straight to KillParticleTrail stops the root's emission, turns
        // off looping and schedules destruction, so the impact plays once even if the prefab
        // loops.
        KillParticleTrail( objRef );
    }

    /// <summary>
    /// Spawns the left zephyrus jump particle.
    /// </summary>
    public static GameObject SpawnZephyrusJumpLeftParticle( Vector3 a_position )
    {
        // The left and right jump wings are separate prefabs. Both are tagged and returned
        // unparented for the caller to move and destroy.
        GameObject prefab = GetParticleObject( "SpellEffects/Player/Zephyrus/Zephryus_WingsLeft" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns the right zephyrus jump particle.
    /// </summary>
    public static GameObject SpawnZephyrusJumpRightParticle( Vector3 a_position )
    {
        GameObject prefab = GetParticleObject( "SpellEffects/Player/Zephyrus/Zephryus_WingsRight" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns the streak particle effect.
    /// </summary>
    public static void SpawnZephyrusStreakParticle( Vector3 a_position, GameObject a_object )
    {
        // The streaks follow a_object when it is non-null, through SpawnParticle's optional
        // parent.
        SpawnParticle( "SpellEffects/Player/Zephyrus/Streaks", a_position, a_object );
    }

    /// <summary>
    /// Spawns skadi descent particle effect.
    /// </summary>
    public static GameObject SpawnSkadiDescentParticle()
    {
        // Placed at the origin with the prefab rotation, tagged, and returned for the caller to
        // place and end.
        GameObject prefab = GetParticleObject( "SpellEffects/Player/Skadi" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                Vector3.zero,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns the itzli immune particle. Can play within a given time.
    /// </summary>
    public static GameObject SpawnItzliImmuneParticle( Vector3 a_position, GameObject a_object, bool a_playOnce = false )
    {
        // With a_playOnce the effect is fire-and-forget and the method returns null, so callers
        // must not keep or destroy the result in that case; a_object may be null there.
        if ( a_playOnce )
        {
            SpawnParticle( "SpellEffects/Player/Itzli", a_position, a_object );
            return null;
        }
        
        // Persistent variant: parented to a_object, which must be non-null on this path, and
        // returned for the caller to end.
        GameObject prefab = GetParticleObject( "SpellEffects/Player/Itzli" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;
        objRef.transform.parent = a_object.transform;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Instantiate the kamoho compass particle system to the given position.
    /// </summary>
    public static void SpawnKamohoCompass( Vector3 a_position )
    {
        SpawnParticle( "SpellEffects/Player/Kamoho", a_position );
    }

    /// <summary>
    /// Spawns the tiamat water burst effect.
    /// </summary>
    public static void SpawnTiamatPlayerWave( Vector3 a_position )
    {
        // Tagged but not parented; it is not returned and no destruction is scheduled here.
        GameObject prefab = GetParticleObject( "SpellEffects/Player/Tiamat" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";

        // GetComponentsInChildren includes the root's own system and all active descendants
        // (inactive ones are skipped by default), so every active system starts at the same time.
        ParticleSystem[] list = objRef.GetComponentsInChildren<ParticleSystem>();
        foreach ( ParticleSystem particle in list )
        {
            particle.Play();
        }
    }

    /// <summary>
    /// Spawns the gran bwa buff particle.
    /// </summary>
    public static void SpawnGranBwaHealthBoost( Vector3 a_position )
    {
        SpawnParticle( "SpellEffects/Player/GranBwa", a_position );
    }

    /// <summary>
    /// Spawns the hachiman dodge effect.
    /// </summary>
    public static void SpawnHachimanDodgeEffect( Vector3 a_position )
    {
        SpawnParticle( "SpellEffects/Player/Hachiman", a_position );
    }

    /// <summary>
    /// Spawns the hermes particle for dashing effect left.
    /// </summary>
    public static void SpawnHermesDashLeft( Vector3 a_position, GameObject a_object )
    {
        // Turned 180 degrees about Y (Vector3.up*180 is (0,180,0)) to mirror SpawnHermesDashRight,
        // which uses identity. a_object is not used for parenting, so the effect stays where it
        // was spawned.
        GameObject prefab = GetParticleObject( "SpellEffects/Player/Hermes" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.Euler( Vector3.up * 180 ) ) ) as GameObject;

        objRef.tag = "CleanUp";

        // The delay is the largest start lifetime plus duration over all active systems. Totals of
        // 0.4+1.0 and 0.8+0.5 give max(1.4, 1.3) = 1.4 seconds. Looping is left as the prefab sets
        // it, and the timed Destroy removes the object either way.
        float killTime = 0;
        ParticleSystem[] list = objRef.GetComponentsInChildren<ParticleSystem>();
        foreach ( ParticleSystem particle in list )
        {
            if ( particle.startLifetime + particle.duration > killTime )
            {
                killTime = particle.startLifetime + particle.duration;
            }
        }

        Object.Destroy( objRef, killTime );
    }

    /// <summary>
    /// Spawns the hermes particle for dashing effect right.
    /// </summary>
    public static void SpawnHermesDashRight( Vector3 a_position, GameObject a_object )
    {
        // Same steps as SpawnHermesDashLeft, with identity rotation instead of the half turn.
        GameObject prefab = GetParticleObject( "SpellEffects/Player/Hermes" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;

        objRef.tag = "CleanUp";

        float killTime = 0;
        ParticleSystem[] list = objRef.GetComponentsInChildren<ParticleSystem>();
        foreach ( ParticleSystem particle in list )
        {
            if ( particle.startLifetime + particle.duration > killTime )
            {
                killTime = particle.startLifetime + particle.duration;
            }
        }

        Object.Destroy( objRef, killTime );
    }

    /// <summary>
    /// Spawns the kali galvanization shock on the player.
    /// </summary>
    public static void SpawnKaliAvoidDeathParticle( Vector3 a_position )
    {
        // One-shot effect at a_position that removes itself through SpawnParticle.
        SpawnParticle( "SpellEffects/Player/Kali", a_position );
    }

    /// <summary>
    /// Spawns shiva's aura effect.
    /// </summary>
    public static GameObject SpawnShivaAura( Vector3 a_position, Transform a_parent )
    {
        // Created at a_position, then parented and pinned at local (-1,0,0) with identity local
        // rotation, so a_position and the prefab rotation matter only until parenting. With a null
        // a_parent these local values act as world values.
        GameObject prefab = GetParticleObject( "SpellEffects/Player/Shiva/Player/Aura" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.transform.parent = a_parent;
        // localPosition and localRotation are set after parenting, so they are measured in
        // a_parent's space.
        objRef.transform.localPosition = Vector3.left;
        objRef.transform.localRotation = Quaternion.identity;
        return objRef;
    }

    /// <summary>
    /// Spawns shiva's moon ready effect.
    /// </summary>
    public static GameObject SpawnShivaMoon( Vector3 a_position, Transform a_parent )
    {
        // Same pinning pattern as SpawnShivaAura with a different local offset.
        GameObject prefab = GetParticleObject( "SpellEffects/Player/Shiva/Player/Moon" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.transform.parent = a_parent;
        // Fixed local offset of (-3.25, 0, -0.75) from a_parent, with identity local rotation.
        objRef.transform.localPosition = new Vector3( -3.25f, 0, -0.75f );
        objRef.transform.localRotation = Quaternion.identity;
        return objRef;
    }

    /// <summary>
    /// Spawns enemy shiva aura effect.
    /// </summary>
    public static GameObject SpawnEnemyShivaAura( Vector3 a_position, Transform a_parent )
    {
        // Parented, but keeps the world position and prefab rotation it was created with. It gets
        // no tag.
        GameObject prefab = GetParticleObject( "SpellEffects/Player/Shiva/ENEMY" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.transform.parent = a_parent;
        return objRef;
    }

    /// <summary>
    /// Spawns the shamash dash flames.
    /// </summary>
    public static GameObject SpawnShamashDashFlames( Vector3 a_position )
    {
        // Tagged, identity rotation, unparented, and returned for the caller to end.
        GameObject objRef = ( Object.Instantiate(
                GetParticleObject( "SpellEffects/Player/Shamash/Flames" ),
                a_position,
                Quaternion.identity ) ) as GameObject;
        objRef.tag = "CleanUp";

        return objRef;
    }

    /// <summary>
    /// Spawns the Balor cast effect.
    /// </summary>
    public static GameObject SpawnBalorCastBurstParticle()
    {
        // The one-argument Instantiate keeps the prefab's own position and rotation, so the caller
        // must place the returned object. It gets no tag.
        GameObject prefab = GetParticleObject( "SpellEffects/Player/Balor" );
        GameObject objRef = ( Object.Instantiate(
                prefab ) ) as GameObject;
        return objRef;
    }

    /// <summary>
    /// Spawns the osiris get spirit effect.
    /// </summary>
    public static void SpawnOsirisGetSpirit( Vector3 a_position )
    {
        SpawnParticle( "SpellEffects/Player/Osiris", a_position );
    }

    /// <summary>
    /// Spawns a small poof.
    /// </summary>
    public static void SpawnSmallPoof( Vector3 a_position )
    {
        SpawnParticle( "CombatEffects/BalorPoof", a_position );
    }

    /// <summary>
    /// Spawns a tlaloc rain control effect.
    /// </summary>
    public static GameObject SpawnTlalocPlayerRain( Vector3 a_position )
    {
        // Tagged and returned at a_position with the prefab rotation; nothing here destroys it.
        GameObject prefab = GetParticleObject( "SpellEffects/Player/Tlaloc" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns the mana stat up path.
    /// </summary>
    public static void SpawnManaStatUp( Vector3 a_position )
    {
        // Item pickup bursts from here on are one-shots at a_position with no parent.
        SpawnParticle( "ItemEffects/ManaBoostPickup", a_position );
    }

    /// <summary>
    /// Spawns the melee power stat up.
    /// </summary>
    public static void SpawnMeleePowerStatUp( Vector3 a_position )
    {
        SpawnParticle( "ItemEffects/MeleeStatUp", a_position );
    }

    /// <summary>
    /// Spawns the midas boost.
    /// </summary>
    public static void SpawnMidasGoldTouch( Vector3 a_position )
    {
        SpawnParticle( "ItemEffects/MidasGoldTouch", a_position );
    }

    /// <summary>
    /// Spawns wrom burrow particle.
    /// </summary>
    public static void SpawnWormBurrowParticle( Vector3 a_position )
    {
        // Enemy one-shots like this remove themselves through SpawnParticle.
        SpawnParticle( "Enemies/WormBurrow", a_position );
    }

    /// <summary>
    /// Spawns wrom emerge particle.
    /// </summary>
    public static void SpawnWormEmergeParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/WormEmerge", a_position );
    }

    /// <summary>
    /// Spawns wrom death particle.
    /// </summary>
    public static void SpawnWormDeathParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/WormDeath", a_position );
    }

    /// <summary>
    /// Spawns giant wrom death particle.
    /// </summary>
    public static void SpawnGiantWormDeathParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/Maw_DeathExplosion", a_position );
    }

    /// <summary>
    /// Spawns spit wrom death particle.
    /// </summary>
    public static void SpawnSpitWormDeathParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/SpitWorm_DeathExplosion", a_position );
    }

    /// <summary>
    /// Spawns Stalker slash particle.
    /// </summary>
    public static void SpawnStalkerSlashParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/Stalker_Slash", a_position );
    }

    /// <summary>
    /// Spawns brute shockwance particle.
    /// </summary>
    public static void SpawnBruteShockwaveParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/BruteShockwave", a_position );
    }

    /// <summary>
    /// Spawns the alchemist electric lightningn particle.
    /// </summary>
    public static GameObject SpawnAlchemistLightningParticle( Vector3 a_position, Transform a_parent = null )
    {
        // A non-null a_parent pins the effect at local (-1,0,0) with identity local rotation.
        // Without one it stays at a_position in the prefab's rotation. Either way it is untagged
        // and returned.
        GameObject prefab = GetParticleObject( "Enemies/BossAlchemistLightning" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        // Parenting and the local offset happen only when a parent is given, so the unparented
        // case keeps the instantiation values.
        if ( a_parent != null )
        {
            objRef.transform.parent = a_parent;
            objRef.transform.localPosition = Vector3.left;
            objRef.transform.localRotation = Quaternion.identity;
        }
        return objRef;
    }

    /// <summary>
    /// Spawns the alchemist fire pillar.
    /// </summary>
    public static GameObject SpawnAlchemistFirePillar( Vector3 a_position )
    {
        // Like most enemy effects below, the fire pillar is returned untagged and unparented, and
        // its removal is the caller's job.
        GameObject prefab = GetParticleObject( "Enemies/AlchemistFirePillar" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        return objRef;
    }

    /// <summary>
    /// Spawns the alchemist ice fog skillarea.
    /// </summary>
    public static GameObject SpawnAlchemistIceFog( Vector3 a_position )
    {
        // Returned untagged at a_position with the prefab rotation.
        GameObject prefab = GetParticleObject( "Enemies/AlchemsitIceFog" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        return objRef;
    }

    /// <summary>
    /// Spawns the Dragon leap in from floor particle.
    /// </summary>
    public static void SpawnDragonFloorParticle( Vector3 a_position )
    {
        // Floor variant: no extra rotation, so the prefab's own orientation is used.
        SpawnParticle( "Enemies/DragonEmerge", a_position );
    }

    /// <summary>
    /// Spawns the Dragon leap in from left wall particle.
    /// </summary>
    public static void SpawnDragonLeftWallParticle( Vector3 a_position )
    {
        // The integer literal converts to float, so this calls the rotating SpawnParticle overload
        // (an int cannot bind to GameObject). The emerge effect turns -90 degrees about its local
        // Z.
        SpawnParticle( "Enemies/DragonEmerge", a_position, -90 );
    }

    /// <summary>
    /// Spawns the Dragon leap in from right wall particle.
    /// </summary>
    public static void SpawnDragonRightWallParticle( Vector3 a_position )
    {
        // 90 degrees for the right wall, the mirror of the left wall's -90.
        SpawnParticle( "Enemies/DragonEmerge", a_position, 90 );
    }

    /// <summary>
    /// Spawns the Dragon leap in from ceiling particle.
    /// </summary>
    public static void SpawnDragonCeilingParticle( Vector3 a_position )
    {
        // 180 degrees turns the floor effect upside down for the ceiling.
        SpawnParticle( "Enemies/DragonEmerge", a_position, 180 );
    }

    /// <summary>
    /// Spawns the Dragon burrow particle under player from the floor.
    /// </summary>
    public static GameObject SpawnDragonBurrowParticleFloor( Vector3 a_position )
    {
        // The floor burrow keeps the prefab rotation. The wall and ceiling variants below rotate
        // the same prefab about local Z by -90, 90 and 180, matching the emerge effects.
        GameObject prefab = GetParticleObject( "Enemies/DragonBurrow" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        return objRef;
    }

    /// <summary>
    /// Spawns the Dragon burrow particle under player from the left wall.
    /// </summary>
    public static GameObject SpawnDragonBurrowParticleLeftWall( Vector3 a_position )
    {
        GameObject prefab = GetParticleObject( "Enemies/DragonBurrow" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        // Transform.Rotate without a Space argument works in local space, so the -90 is added on
        // top of the prefab rotation.
        objRef.transform.Rotate( Vector3.forward, -90 );

        return objRef;
    }

    /// <summary>
    /// Spawns the Dragon burrow particle under player from the right wall.
    /// </summary>
    public static GameObject SpawnDragonBurrowParticleRightWall( Vector3 a_position )
    {
        GameObject prefab = GetParticleObject( "Enemies/DragonBurrow" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.transform.Rotate( Vector3.forward, 90 );

        return objRef;
    }

    /// <summary>
    /// Spawns the Dragon burrow particle under player from the ceiling.
    /// </summary>
    public static GameObject SpawnDragonBurrowParticleCeiling( Vector3 a_position )
    {
        GameObject prefab = GetParticleObject( "Enemies/DragonBurrow" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.transform.Rotate( Vector3.forward, 180 );

        return objRef;
    }

    /// <summary>
    /// Spawns the turret laser base particle.
    /// </summary>
    public static GameObject SpawnTurretLaserBaseParticle( Vector3 a_position )
    {
        // Returned untagged and unparented; the turret code owns its lifetime.
        GameObject prefab = GetParticleObject( "Enemies/TurretLaserBase" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;
        return objRef;
    }

    /// <summary>
    /// Spawns the turret laser impact particle.
    /// </summary>
    public static GameObject SpawnTurretLaserImpactParticle( Vector3 a_position )
    {
        GameObject prefab = GetParticleObject( "Enemies/TurretLaserImpact" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;
        return objRef;
    }

    /// <summary>
    /// Spawns the turret bounce particle at a location / direction.
    /// </summary>
    public static void SpawnTurretBounceMuzzleFlash( Vector3 a_position, Vector3 a_direction )
    {
        // Every system gets a start rotation derived from the firing direction, and the object is
        // destroyed after the slowest one.
        GameObject prefab = GetParticleObject( "Enemies/TurretBounceMuzzleFlash" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;

        // The array includes the root's system, if it has one, and every active descendant's
        // system.
        ParticleSystem[] particles = objRef.GetComponentsInChildren<ParticleSystem>();
        // Signed angle from world left, converted straight to radians with no offset. Down
        // (0,-1,0) gives 90*-1 = -90 degrees, about -1.571; right gives 180 degrees, about 3.142.
        float angle = Vector3.Angle( Vector3.left,
                a_direction ) * ( Mathf.Sign( a_direction.y ) ) * Mathf.Deg2Rad;

        float killTime = 0;

        // The loop runs backwards, but order does not change the result: every system gets the
        // same rotation and only the largest delay is kept.
        for ( int i = particles.Length - 1; i >= 0; --i )
        {
            particles[i].startRotation = angle;

            if ( ( particles[i].duration + particles[i].startLifetime ) > killTime )
            {
                killTime = ( particles[i].duration + particles[i].startLifetime );
            }
        }

        objRef.tag = "CleanUp";
        // Looping is not turned off here, so the timed Destroy alone ends the effect.
        Object.Destroy( objRef, killTime );
    }

    /// <summary>
    /// Spawns the turret bomb particle at a location / direction.
    /// </summary>
    public static void SpawnTurretBombMuzzleFlash( Vector3 a_position, Vector3 a_direction )
    {
        // Same steps as SpawnTurretBounceMuzzleFlash with a different folder.
        GameObject prefab = GetParticleObject( "Enemies/TurretBombMuzzleFlash" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;

        ParticleSystem[] particles = objRef.GetComponentsInChildren<ParticleSystem>();
        float angle = Vector3.Angle( Vector3.left,
                a_direction ) * ( Mathf.Sign( a_direction.y ) ) * Mathf.Deg2Rad;

        float killTime = 0;

        for ( int i = particles.Length - 1; i >= 0; --i )
        {
            particles[i].startRotation = angle;

            if ( ( particles[i].duration + particles[i].startLifetime ) > killTime )
            {
                killTime = ( particles[i].duration + particles[i].startLifetime );
            }
        }

        objRef.tag = "CleanUp";
        Object.Destroy( objRef, killTime );
    }

    /// <summary>
    /// Spawns the turret bounce spell impact particle at a location.
    /// </summary>
    public static void SpawnTurretBounceSpellImpact( Vector3 a_position )
    {
        // Unparented one-shot impact at a_position.
        SpawnParticle( "Enemies/TurretBounceSpellImpact", a_position );
    }

    /// <summary>
    /// spawns the boss snail vomit particle.
    /// </summary>
    public static GameObject SpawnBossSnailVomit( Vector3 a_position )
    {
        // The snail boss effects are returned untagged and unparented for the boss code to manage.
        GameObject prefab = GetParticleObject( "Enemies/HermitVomit" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        return objRef;
    }

    /// <summary>
    /// spawns the boss snail fly spit particle.
    /// </summary>
    public static GameObject SpawnBossSnailFlySpitParticle( Vector3 a_position )
    {
        GameObject prefab = GetParticleObject( "Enemies/HermitFlySpit" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        return objRef;
    }

    /// <summary>
    /// Spawns boss snail rock fall particle.
    /// </summary>
    public static GameObject SpawnBossSnailRockFallParticle( Vector3 a_position )
    {
        GameObject prefab = GetParticleObject( "Enemies/HermitRockFall" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        return objRef;
    }

    /// <summary>
    /// Spawns boss snail slimeball birth particle.
    /// </summary>
    public static void SpawnBossSnailSlimeballBirth( Vector3 a_position )
    {
        // One-shot at a_position that removes itself through SpawnParticle.
        SpawnParticle( "Enemies/HermitAcidBallBirth", a_position );
    }

    /// <summary>
    /// Spawns stalker boss eye particle.
    /// </summary>
    public static GameObject SpawnBossStalkerEyeParticle( Vector3 a_position )
    {
        // Returned untagged with the prefab rotation; the caller moves and removes it.
        GameObject prefab = GetParticleObject( "Enemies/BossStalkerEye" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        return objRef;
    }

    /// <summary>
    /// Sponws Humbaba's winter roar first ice burst particle when player is between the spikes.
    /// </summary>
    public static void SpawnHumbabaWintersRoarFirstParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/HumbabaSpikeLanding", a_position );
    }

    /// <summary>
    /// Sponws Humbaba's winter roar shard hit particle when the shard hits the player.
    /// </summary>
    public static void SpawnHumbabaShardHitParticle( Vector3 a_position, Vector3 a_lookDirection )
    {
        // The look direction's Z is cleared with ZeroZ and the result normalised.
        // DravalixMath.AngleDir's result is then passed as a_rotationDegrees, turning the impact
        // about its local Z.
        SpawnParticle(
                "Enemies/HumbabaShardImpact",
                a_position,
                DravalixMath.AngleDir( Vector3.up,
                Vector3.Normalize( a_lookDirection.ZeroZ() ) ) );
    }

    /// <summary>
    /// Spawns frozen orb spawn particle.
    /// </summary>
    public static void SpawnFrozenOrbSpawnParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/Humbaba_OrbSpawn", a_position );
    }

    /// <summary>
    /// Spawns frozen orb explosion particle.
    /// </summary>
    public static void SpawnFrozenOrbBreakParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/Humbaba_OrbBreak", a_position );
    }

    /// <summary>
    /// Humbaba flash freeze spawn particle.
    /// </summary>
    public static void SpawnHumbabaFlashFreezeSpawnParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/Humbaba_FlashFreezeSpawn", a_position );
    }

    /// <summary>
    /// Humbaba ground slam spawn particle.
    /// </summary>
    public static void SpawnHumbabaGroundSlamParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/HumbabaGroundSlam", a_position );
    }

    /// <summary>
    /// Humbaba ice age spawn particle.
    /// </summary>
    public static void SpawnHumbabaIceAgeSpawnParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/HumbabaIceAgeSpawn", a_position );
    }

    /// <summary>
    /// Humbaba ice fog particle.
    /// </summary>
    public static GameObject SpawnHumbabaIceFog( Vector3 a_position )
    {
        // Returned untagged and unparented, like the other boss area effects.
        GameObject prefab = GetParticleObject( "Enemies/HumbabaIceFog" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        return objRef;
    }

    /// <summary>
    /// Humbaba astral tear particle.
    /// </summary>
    public static GameObject SpawnHumbabaAstralTear( Vector3 a_position )
    {
        GameObject prefab = GetParticleObject( "Enemies/Humbaba_AstralTear" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        return objRef;
    }

    /// <summary>
    /// Shamash fire burn particle.
    /// </summary>
    public static void SpawnDashFirePillar( Vector3 a_position )
    {
        SpawnParticle( "Enemies/FinalBoss_ShamashFirePillarSpawn", a_position );
    }

    /// <summary>
    /// Chulainn explosion particle.
    /// </summary>
    public static void SpawnChulainnFireballExplosion( Vector3 a_position )
    {
        SpawnParticle( "Enemies/FX_FireBallBreak", a_position );
    }

	/// <summary>
	/// Zephyrus push particle.
	/// </summary>
    public static GameObject SpawnZephyrusPushParticle( Vector3 a_position )
    {
        // Reuses the Zephyrus spell-trail folder, but unparented and untagged at a_position.
        GameObject prefab = GetParticleObject( "SpellEffects/Spell/Zephyrus" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        return objRef;
    }

	/// <summary>
	/// Raijin lightning bolt particle.
	/// </summary>
    public static void SpawnRaijinLightningParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/FinalBossLightingBolt", a_position );
    }

	/// <summary>
	/// Spawns the item glow pillar.
	/// </summary>
    public static GameObject SpawnItemGlowPillar( Vector3 a_position )
    {
        // Tagged and returned at a_position; nothing here destroys it.
        GameObject prefab = GetParticleObject( "CombatEffects/ItemBeacon" );
        GameObject objRef = ( Object.Instantiate(

                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

	/// <summary>
	/// Spawns the altar burst particle.
	/// </summary>
    public static void SpawnAltarParticle( Vector3 a_position )
    {
        // The environment bursts that follow are one-shots at a_position, removed through
        // SpawnParticle.
        SpawnParticle( "Environment/AltarOn", a_position );
    }

	/// <summary>
	/// Spawns the blood altar burst particle.
	/// </summary>
    public static void SpawnBloodAltarParticle( Vector3 a_position )
    {
        SpawnParticle( "Environment/BloodAltarOn", a_position );
    }
    
    /// <summary>
    /// Spawns kali's burst particle.
    /// </summary>
    public static void SpawnKaliBurstParticle( Vector3 a_position )
    {
        SpawnParticle( "Environment/KaliEvent/Burst", a_position );
    }

    /// <summary>
    /// Spawns tiamat's burst particle.
    /// </summary>
    public static void SpawnTiamatBurstParticle( Vector3 a_position )
    {
        SpawnParticle( "Environment/TiamatEvent", a_position );
    }

    /// <summary>
    /// Spawns shamash's burst particle.
    /// </summary>
    public static void SpawnShamashBurstParticle( Vector3 a_position )
    {
        SpawnParticle( "Environment/ShamashEvent", a_position );
    }

    /// <summary>
    /// Spawns kamoho's burst particle.
    /// </summary>
    public static void SpawnKamohoBloodParticle( Vector3 a_position )
    {
        SpawnParticle( "Environment/KamohoEvent", a_position );
    }

    /// <summary>
    /// Spawns the influence burst particle.
    /// </summary>
    public static void SpawnInfluenceBurstParticle( Vector3 a_position )
    {
        SpawnParticle( "Environment/JackpotEvent", a_position );
    }

    /// <summary>
    /// Spawns the raijin burst particle.
    /// </summary>
    public static void SpawnRaijinEventParticle( Vector3 a_position )
    {
        SpawnParticle( "Environment/RaijinEvent", a_position );
    }

    /// <summary>
    /// Spawns the hide shit burst particle.
    /// </summary>
    public static void SpawnHideShitParticle( Vector3 a_position )
    {
        SpawnParticle( "Environment/HideShit", a_position );
    }

	/// <summary>
	/// Spawns the story creecy beacon.
	/// </summary>
    public static GameObject SpawnStoryBeacon( Vector3 a_position )
    {
        // Tagged and returned, with no timed destruction.
        GameObject prefab = GetParticleObject( "Environment/FX_StoryBeacon" );
        GameObject objRef = ( Object.Instantiate(

                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

	/// <summary>
	/// Spawns the spell cast particle.
	/// </summary>
    public static GameObject SpawnSpellCastParticle()
    {
        // Spawned at the origin, untagged and unparented; the caller must place and destroy it.
        GameObject prefab = GetParticleObject( "CombatEffects/SpellCast" );
        GameObject objRef = ( Object.Instantiate(

                prefab,
                Vector3.zero,
                prefab.transform.rotation ) ) as GameObject;

        return objRef;
    }

	/// <summary>
	/// Spawns the spell cast core particle.
	/// </summary>
    public static GameObject SpawnSpellCastCoreParticle()
    {
        // Same ownership as SpawnSpellCastParticle, using the Glow subfolder.
        GameObject prefab = GetParticleObject( "CombatEffects/SpellCast/Glow" );
        GameObject objRef = ( Object.Instantiate(

                prefab,
                Vector3.zero,
                prefab.transform.rotation ) ) as GameObject;

        return objRef;
    }

	/// <summary>
	/// Spawns the spell cast burst particle.
	/// </summary>
    public static void SpawnSpellCastBurstParticle( Vector3 a_position, Vector3 a_direction, Player a_player )
    {
        // Oriented along the cast direction, optionally recoloured for the player, then handed
        // straight to KillParticleTrail so it plays once.
        GameObject prefab = GetParticleObject( "CombatEffects/SpellCast/Burst" );
        GameObject objRef = ( Object.Instantiate(
                prefab, // The particle effect we are trying to instantiate.
                a_position, // The position of the charcter at the time the particle is spawned.
                ( ( Quaternion.LookRotation( a_direction ) ) // The direction of where the ability was used.
                        * Quaternion.Euler( Vector3.down * 90 ) ) ) as GameObject );

        // Vertical casts get an extra 90 degrees about the object's local X, since Rotate works in
        // local space by default. The rotation at creation faces a_direction and then turns -90
        // about local Y, because Vector3.down*90 is (0,-90,0). The check uses Unity's approximate
        // Vector3 equality.
        if ( a_direction == Vector3.up || a_direction == Vector3.down )
        {
            objRef.transform.Rotate( Vector3.right * 90 );
        }
        
        // With a null a_player the prefab's own texture and colour stay.
        if ( a_player != null )
        {
            // The first child by index must have both a Renderer and a ParticleSystem.
            // renderer.material gives the instance its own material copy.
            objRef.transform.GetChild( 0 ).renderer.material.SetTexture( "_MainTex", a_player.ParticleTexture );
            objRef.transform.GetChild( 0 ).particleSystem.startColor = a_player.ParticleTextureColor;
        }
        objRef.tag = "CleanUp";
        // The delay KillParticleTrail returns is ignored here; the object still removes itself
        // after that delay.
        KillParticleTrail( objRef );
    }

	/// <summary>
	/// Spawns the spell hit particle.
	/// </summary>
    public static void SpawnSpellHitParticle( Vector3 a_position, Player a_player, bool a_moveToFrontLayer = false )
    {
        // Recoloured for the player, optionally moved to the front layer, and destroyed after
        // FX_SpellPoof's lifetime.
        GameObject prefab = GetParticleObject( "CombatEffects/SpellHit" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        // Needs a direct child "FX_SpellPoof" with a ParticleSystem, which itself has a direct
        // child "FX_Pieces". Both are found by name only.
        ParticleSystem pieces = objRef.transform.FindChild( "FX_SpellPoof" ).particleSystem;

        if ( a_player != null )
        {
            Transform pieces2 = pieces.transform.FindChild( "FX_Pieces" );
            // The poof takes the player's primary colour; the pieces take the particle colour and
            // the particle texture on their own material copy.
            pieces.startColor = a_player.PrimaryColor;
            pieces2.particleSystem.startColor = a_player.ParticleTextureColor;
            pieces2.renderer.material.SetTexture( "_MainTex", a_player.ParticleTexture );
        }

        // Only these three objects change layer. Deeper descendants keep the prefab's layer.
        // Layer.FrontMostOrtho is assigned as the layer index.
        if ( a_moveToFrontLayer )
        {
            objRef.layer = Layer.FrontMostOrtho;
            pieces.gameObject.layer = Layer.FrontMostOrtho;
            pieces.transform.FindChild( "FX_Pieces" ).gameObject.layer = Layer.FrontMostOrtho;
        }

        objRef.tag = "CleanUp";
        // The delay comes from FX_SpellPoof only: a start lifetime of 0.6 plus a duration of 1
        // gives 1.6 seconds, even if the pieces run longer.
        Object.Destroy( objRef, pieces.startLifetime + pieces.duration );
    }

	/// <summary>
	/// Spawns the spell hit particle.
	/// </summary>
    public static void SpawnBossSpellHitParticle( Vector3 a_position, BossFinalSpell a_boss, bool a_moveToFrontLayer = false )
    {
        // Uses the same child names and layer handling as SpawnSpellHitParticle. The colour comes
        // from a_boss.PrimaryColor, and only the pieces' texture is replaced; their start colour
        // stays as in the prefab.
        GameObject prefab = GetParticleObject( "CombatEffects/SpellHit" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        ParticleSystem spellPoof = objRef.transform.FindChild( "FX_SpellPoof" ).particleSystem;

        if ( a_boss != null )
        {
            Transform pieces = spellPoof.transform.FindChild( "FX_Pieces" );
            spellPoof.startColor = a_boss.PrimaryColor;
            pieces.renderer.material.SetTexture( "_MainTex", a_boss.SpellPieces );
        }

        if ( a_moveToFrontLayer )
        {
            objRef.layer = Layer.FrontMostOrtho;
            spellPoof.gameObject.layer = Layer.FrontMostOrtho;
            spellPoof.transform.FindChild( "FX_Pieces" ).gameObject.layer = Layer.FrontMostOrtho;
        }

        objRef.tag = "CleanUp";
        // As in the player version, FX_SpellPoof alone sets the destruction delay.
        Object.Destroy( objRef, spellPoof.startLifetime + spellPoof.duration );
    }

    /// <summary>
    /// Breath one-shots go through SpawnParticle. The Shamash one below follows a_parent when one
    /// is given.
    /// </summary>
    public static void SpawnZephyrusBreathParticle( Vector3 a_position )
    {
        SpawnParticle( "BreathEffects/Zephyrus", a_position );
    }

    public static void SpawnSkadiBreathParticle( Vector3 a_position )
    {
        SpawnParticle( "BreathEffects/Skadi", a_position );
    }

    public static void SpawnShamashBreathParticle( Vector3 a_position, GameObject a_parent )
    {
        SpawnParticle( "BreathEffects/Shamash", a_position, a_parent );
    }

    /// <summary>
    /// Parented to a_object, which must be non-null, tagged, and returned for the caller to end.
    /// </summary>
    public static GameObject SpawnLyssaBreathBuff( Vector3 a_position, GameObject a_object )
    {
        GameObject prefab = GetParticleObject( "BreathEffects/Lyssa" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                Quaternion.identity ) ) as GameObject;

        objRef.transform.parent = a_object.transform;
        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns the shiva laser for breath.
    /// </summary>
    public static GameObject SpawnShivaLaserBaseParticle( Vector3 a_position )
    {
        // The laser start and end are tagged, unparented and returned so the breath code can move
        // and remove them.
        GameObject prefab = GetParticleObject( "BreathEffects/Shiva/Start" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns the shiva laser for breath.
    /// </summary>
    public static GameObject SpawnShivaLaserEndParticle( Vector3 a_position )
    {
        GameObject prefab = GetParticleObject( "BreathEffects/Shiva/End" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Spawns the tiamat breath looping particle.
    /// </summary>
    public static void SpawnTiamatBreathParticle( Vector3 a_position )
    {
        SpawnParticle( "BreathEffects/Tiamat", a_position );
    }

    /// <summary>
    /// Created at a_object's position, parented to it, tagged and returned; nothing here schedules
    /// its destruction.
    /// </summary>
    public static GameObject SpawnSpitParticle( GameObject a_object )
    {
        GameObject prefab = GetParticleObject( "Enemies/FlyWorm_Spit" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_object.transform.position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.transform.parent = a_object.transform;

        objRef.tag = "CleanUp";
        return objRef;
    }

    /// <summary>
    /// Unparented one-shot impact.
    /// </summary>
    public static void SpawnSpitHitParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/AcidImpact", a_position );
    }

    /// <summary>
    /// Tagged and returned with the prefab rotation, without a timed destruction.
    /// </summary>
    public static GameObject SpawnHeartDissolveParticle( Vector3 a_position )
    {
        GameObject prefab = GetParticleObject( "ItemEffects/HeartDissolve" );
        GameObject objRef = ( Object.Instantiate(
            prefab,
            a_position,
            prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        return objRef;
    }

    public static void SpawnParryParticle( Vector3 a_position )
    {
        SpawnParticle( "CombatEffects/Parry", a_position );
    }

    public static void SpawnEnemyPoofParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/EnemyPoof", a_position );
    }

    public static void SpawnItemPoofParticle( Vector3 a_position )
    {
        SpawnParticle( "ItemEffects/ItemPoof", a_position );
    }

    public static void SpawnAgniExplosionParticle( Vector3 a_position )
    {
        SpawnParticle( "SpellEffects/Spell/Agni", a_position );
    }

    public static void SpawnTameAgniExplosionParticle( Vector3 a_position )
    {
        SpawnParticle( "CombatEffects/NewAgni", a_position );
    }

    public static void SpawnPotBreakParticle( Vector3 a_position )
    {
        SpawnParticle( "ItemEffects/PotBreak", a_position );
    }

    public static void SpawnDemonPotBreakParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/DemonPot_Break", a_position );
    }

    public static void SpawnRockBreakParticle( Vector3 a_position )
    {
        SpawnParticle( "ItemEffects/RockBreak", a_position );
    }

    /// <summary>
    /// "Explosion" sits directly under the particle root, so the lookup folder is
    /// "Particle/Explosion".
    /// </summary>
    public static void SpawnExplosionParticle( Vector3 a_position )
    {
        SpawnParticle( "Explosion", a_position );
    }

    public static void SpawnShieldBreakParticle( Vector3 a_position )
    {
        SpawnParticle( "CombatEffects/ShieldBreak", a_position );
    }

    public static void SpawnPlayerHitParticle( Vector3 a_position )
    {
        SpawnParticle( "Enemies/PlayerHit", a_position );
    }

    /// <summary>
    /// The right and left dashes use separate prefab folders rather than one rotated prefab.
    /// </summary>
    public static void SpawnPlayerDashRightParticle( Vector3 a_position )
    {
        SpawnParticle( "CombatEffects/Dash/DashRight", a_position );
    }

    public static void SpawnPlayerDashLeftParticle( Vector3 a_position )
    {
        SpawnParticle( "CombatEffects/Dash/DashLeft", a_position );
    }

    /// <summary>
    /// Spawns the three bits of the air slash, the slime, smallerier trail, and then the white trail.
    /// </summary>
    public static void SpawnAirSlashParticle( Vector3 a_position, float a_scale )
    {
        // Reads the cache directly with the same "Particle/" prefix that GetParticleObject adds.
        GameObject prefab = m_particleCache[ResourcePaths.RandomResourceFromPath( 
                "Particle/" + "CombatEffects/AirSlash" )];

        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.tag = "CleanUp";
        // Kill the particle after the one that has the longest life + delay

        ParticleSystem[] particles = new ParticleSystem[3];
        // The root and its first two children by index must each carry a ParticleSystem.
        // GetComponent returns null otherwise, and the loop below fails on it.
        particles[0] = objRef.GetComponent<ParticleSystem>();
        particles[1] = objRef.transform.GetChild( 0 ).GetComponent<ParticleSystem>();
        particles[2] = objRef.transform.GetChild( 1 ).GetComponent<ParticleSystem>();

        float killTime = 0;

        for ( int i = 2; i >= 0; --i )
        {
            // The start size is scaled before the effect plays: a startSize of 2 with an a_scale
            // of 1.5 gives 3. The delay is the largest start lifetime plus duration among these
            // three systems only.
            particles[i].startSize *= a_scale;

            if ( ( particles[i].startLifetime + particles[i].duration ) > killTime )
            {
                killTime = ( particles[i].startLifetime + particles[i].duration );
            }
        }

        // Play on the root also starts its child systems, because its withChildren parameter
        // defaults to true.
        objRef.particleSystem.Play();
        // Looping is not turned off here, so the timed Destroy alone ends the slash.
        Object.Destroy( objRef, killTime );
    }

    /// <summary>
    /// Spawns a smoke trail when the player takes a hit. Flipped to left or right depending on parameter.
    /// </summary>
    public static void SpawnHitSmokeParticle( Player a_player, Vector3 a_position, bool a_flip = false )
    {
        // A null a_player spawns nothing at all.
        if ( a_player != null )
        {
            GameObject prefab = m_particleCache[ResourcePaths.RandomResourceFromPath(
                    "Particle/" + "CombatEffects/HitSmoke" )];

            // The default is 270 about Y. It switches to 90 when the player faces right and a_flip
            // is false, or faces left and a_flip is true. A right-facing player with a_flip true
            // stays at 270.
            Quaternion rotation = Quaternion.Euler( new Vector3( 0, 270, 0 ) );

            if ( ( a_player.Forward == Character.ForwardDirection.FORWARD_Right && !a_flip ) 
                        || ( a_player.Forward == Character.ForwardDirection.FORWARD_Left && a_flip ) )
            {
                rotation = Quaternion.Euler( new Vector3( 0, 90, 0 ) );
            }
            
            GameObject objRef = ( Object.Instantiate(
                    prefab,
                    a_position,
                    rotation ) ) as GameObject;

            // Needs a direct child "FX_hitDust" with a Renderer, which takes the player's particle
            // texture on its own material copy.
            objRef.transform.FindChild( "FX_hitDust" ).GetComponent<Renderer>().material.SetTexture( 
                    "_MainTex", a_player.ParticleTexture );

            objRef.particleSystem.Play();
            objRef.tag = "CleanUp";
            // The delay comes from the root system alone: its start lifetime plus its duration.
            Object.Destroy( objRef, objRef.particleSystem.startLifetime + objRef.particleSystem.duration );
        }
    }

    /// <summary>
    /// Spawns a particle effect for spell imoact.
    /// </summary>
    public static void SpawnSpellImpactRingsParticle( Vector3 a_position )
    {
        SpawnParticle( "SpellEffects/Impacts/Rings", a_position );
    }

    /// <summary>
    /// Spawns a particle for enemy collisions with player.
    /// </summary>
    public static void SpawnEnemyCollideParticle( Vector3 a_position )
    {
        SpawnParticle( "CombatEffects/EnemyCollide", a_position );
    }

    /// <summary>
    /// Spawns a particle for enemy conversion.
    /// </summary>
    public static void SpawnFollowerConversionParticle( Vector3 a_position )
    {
        SpawnParticle( "Pickups/Followers", a_position );
    }

    /// <summary>
    /// Spawns a particle for a starting effect of weapon charge up. Will be childed on the player.
    /// </summary>
    public static GameObject SpawnWeaponChargeUpParticle( GameObject a_object )
    {
        // Parented to a_object, tagged and returned for the caller to end.
        GameObject objRef = ( Object.Instantiate(
                GetParticleObject( "CombatEffects/ChargeUp/Charging" ),
                a_object.transform.position,
                Quaternion.identity ) ) as GameObject;

        objRef.transform.parent = a_object.transform;
        // Zeroing localPosition after parenting pins the effect exactly to a_object's pivot.
        objRef.transform.localPosition = Vector3.zero;
        objRef.tag = "CleanUp";

        return objRef;
    }

    /// <summary>
    /// Spawns a particle for a fully charged weapon. Will be childed on the player.
    /// </summary>
    public static GameObject SpawnWeaponChargeFullParticle( GameObject a_object )
    {
        // Same parenting and pinning as SpawnWeaponChargeUpParticle, using the FullCharge folder.
        GameObject objRef = ( Object.Instantiate(
                GetParticleObject( "CombatEffects/ChargeUp/FullCharge" ),
                a_object.transform.position,
                Quaternion.identity ) ) as GameObject;

        objRef.transform.parent = a_object.transform;
        objRef.transform.localPosition = Vector3.zero;
        objRef.tag = "CleanUp";

        return objRef;
    }

    /// <summary>
    /// Spawns the chest open particle over the chest.
    /// </summary>
    public static GameObject SpawnChestOpenParticle( GameObject a_object )
    {
        // Keeps the prefab rotation, is parented to the chest and snapped to its pivot, then
        // tagged and returned.
        GameObject prefab = GetParticleObject( "ItemEffects/ChestOpen" );
        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_object.transform.position,
                prefab.transform.rotation ) ) as GameObject;

        objRef.transform.parent = a_object.transform;
        objRef.transform.localPosition = Vector3.zero;
        objRef.tag = "CleanUp";

        return objRef;
    }

    /// <summary>
    /// Spawns a ground hit particle aligned to the surface normal.
    /// </summary>
    public static void SpawnGroundHitParticle( Vector3 a_position, Vector3 a_normal )
    {
        // Needs direct children "FX_Impact" and "FX_ImpactTall" with ParticleSystems, whose start
        // rotation is matched to the tilt.
        GameObject objRef = ( Object.Instantiate(
                GetParticleObject( "CombatEffects/GroundHit" ),
                a_position,
                Quaternion.identity ) ) as GameObject;
        
        objRef.tag = "CleanUp";

        // Vector3.Angle is unsigned (0 to 180); the branch below takes the sign from normal.x.
        float angle = Vector3.Angle( Vector3.up, a_normal );

        // A normal of (0.707,0.707,0) gives 45 degrees with x > 0, so the object tilts to z -45
        // and both children start at +45 degrees (about 0.785 rad). A normal of (-1,0,0) gives 90
        // and the else branch: z 90 and start rotation -90 degrees. A straight-up normal has x =
        // 0, takes the else branch and gives 0 either way.
        if ( a_normal.x > 0 )
        {
            objRef.transform.eulerAngles = new Vector3( 0, 0, -angle );
            objRef.transform.FindChild( "FX_Impact" ).GetComponent<ParticleSystem>().startRotation =
                    angle * Mathf.Deg2Rad;
            objRef.transform.FindChild( "FX_ImpactTall" ).GetComponent<ParticleSystem>().startRotation =
                    angle * Mathf.Deg2Rad;
        }
        else
        {
            // The object tilt and particle rotation always take opposite signs, in both branches.
            objRef.transform.eulerAngles = new Vector3( 0, 0, angle );
            objRef.transform.FindChild( "FX_Impact" ).GetComponent<ParticleSystem>().startRotation =
                    -angle * Mathf.Deg2Rad;
            objRef.transform.FindChild( "FX_ImpactTall" ).GetComponent<ParticleSystem>().startRotation =
                    -angle * Mathf.Deg2Rad;
        }

        // Get the longest particle system lifetime and kill this gameobject afterwards.
        float killTime = 0;
        // Includes the root and all active descendants, so every active system is played and
        // counted.
        ParticleSystem[] particles = objRef.GetComponentsInChildren<ParticleSystem>();

        foreach ( ParticleSystem particle in particles )
        {
            particle.Play();

            if ( ( particle.duration + particle.startLifetime ) > killTime )
            {
                killTime = ( particle.duration + particle.startLifetime );
            }
        }

        // Looping is left as the prefab sets it, and the timed Destroy removes the object.
        Object.Destroy( objRef, killTime );
    }

    /// <summary>
    /// Turns a folder relative to PARTICLE_ROOT into a cached prefab. RandomResourceFromPath
    /// receives the full folder path, and the path it returns is the cache key. It throws
    /// KeyNotFoundException if that key was never loaded.
    /// </summary>
    private static GameObject GetParticleObject( string a_path )
    {
        return m_particleCache[ResourcePaths.RandomResourceFromPath( PARTICLE_ROOT + a_path )];
    }

    /// <summary>
    /// Shared one-shot spawner: instantiate with the prefab rotation, tag, optionally parent, turn
    /// off looping on every active system, and destroy the object after the slowest one.
    /// </summary>
    private static void SpawnParticle( string a_folder, Vector3 a_position, GameObject a_object = null )
    {
        GameObject prefab = m_particleCache[ResourcePaths.RandomResourceFromPath( PARTICLE_ROOT + a_folder )];

        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;
        
        objRef.tag = "CleanUp";

        // The parent is set after instantiation at a_position and keeps the world placement, so
        // the effect starts at a_position and then moves with a_object.
        if ( a_object != null )
        {
            objRef.transform.parent = a_object.transform;
        }
        
        float killTime = 0;

        ParticleSystem[] list = objRef.GetComponentsInChildren<ParticleSystem>();

        foreach ( ParticleSystem particle in list )
        {
            // With looping off, each system ends after one cycle, which matches a delay based on
            // one duration plus one lifetime.
            particle.loop = false;

            // Systems with duration 1 and start lifetime 0.5, and duration 0.3 and start lifetime
            // 2, give 1.5 and 2.3, so killTime is 2.3 seconds. With no active system at all,
            // killTime stays 0 and the object is removed after the current update loop.
            if ( ( particle.duration + particle.startLifetime ) > killTime )
            {
                killTime = ( particle.duration + particle.startLifetime );
            }
        }

        Object.Destroy( objRef, killTime );
    }

    /// <summary>
    /// Same as the overload above, plus a rotation about the object's local Z in degrees.
    /// </summary>
    private static void SpawnParticle( string a_folder, Vector3 a_position, float a_rotationDegrees, GameObject a_object = null )
    {
        GameObject prefab = m_particleCache[ResourcePaths.RandomResourceFromPath( PARTICLE_ROOT + a_folder )];

        GameObject objRef = ( Object.Instantiate(
                prefab,
                a_position,
                prefab.transform.rotation ) ) as GameObject;

        // The rotation is applied before parenting and in the object's own space: a prefab with
        // identity rotation and a_rotationDegrees of 90 ends at Euler(0,0,90).
        objRef.transform.Rotate( Vector3.forward, a_rotationDegrees );
        objRef.tag = "CleanUp";

        if ( a_object != null )
        {
            objRef.transform.parent = a_object.transform;
        }

        float killTime = 0;

        ParticleSystem[] list = objRef.GetComponentsInChildren<ParticleSystem>();

        foreach ( ParticleSystem particle in list )
        {
            particle.loop = false;

            if ( ( particle.duration + particle.startLifetime ) > killTime )
            {
                killTime = ( particle.duration + particle.startLifetime );
            }
        }

        Object.Destroy( objRef, killTime );
    }

    /// <summary>
    /// Ends an effect gradually and returns the delay chosen, so callers can time related work
    /// against it.
    /// </summary>
    public static float KillParticleTrail( GameObject a_object )
    {
        // Unity's overloaded == also treats an already destroyed object as null, so this returns 0
        // for it.
        if ( a_object == null )
        {
            return 0;
        }
        
        float killTime = 0;
        // Turn off the trail immediately
        if ( a_object.particleSystem != null )
        {
            // Turn off looping first so that the kill time is refreshed faster.
            a_object.particleSystem.loop = false;
            // Stop halts emission on the root, and particles already alive finish their lifetimes.
            // Children are not stopped, only set to not loop, so they finish their current cycle.
            a_object.particleSystem.Stop();

            // Totals of 10 seconds or more are ignored when choosing the delay. A root of 3 + 1 =
            // 4 with children of 2 + 1.5 = 3.5 and 8 + 4 = 12 gives killTime 4, and the 12-second
            // child is cut off when the object goes. If every total is 10 or more, killTime stays
            // 0.
            if ( ( a_object.particleSystem.duration + a_object.particleSystem.startLifetime < 10 )
                        && ( ( a_object.particleSystem.duration + a_object.particleSystem.startLifetime ) > killTime ) )
            {
                killTime = ( a_object.particleSystem.duration + a_object.particleSystem.startLifetime );
            }
        }

        // Only direct children are examined. Grandchildren keep looping and do not affect the
        // delay; they are destroyed with the object.
        for ( int i = 0; i < a_object.transform.childCount; ++i )
        {
            // The implicit bool of a Unity object is false for a missing component, so children
            // without a ParticleSystem are skipped.
            if ( a_object.transform.GetChild( i ).particleSystem )
            {
                a_object.transform.GetChild( i ).particleSystem.loop = false;

                if ( ( a_object.transform.GetChild( i ).particleSystem.duration 
                            + a_object.transform.GetChild( i ).particleSystem.startLifetime < 10 )
                            && ( ( a_object.transform.GetChild( i ).particleSystem.duration 
                            + a_object.transform.GetChild( i ).particleSystem.startLifetime ) > killTime ) )
                {
                    killTime = ( a_object.transform.GetChild( i ).particleSystem.duration 
                            + a_object.transform.GetChild( i ).particleSystem.startLifetime );
                }
            }
        }

        // Destruction is scheduled even when killTime is 0, in which case the object goes after
        // the current update loop.
        Object.Destroy( a_object, killTime );
        // Returns 0 when no considered system had a total under 10 seconds.
        return killTime;
    }

    /// <summary>
    /// Like KillParticleTrail, except the root is not stopped: every system considered only loses
    /// looping and plays out its current cycle, and no delay is returned.
    /// </summary>
    public static void KillParticleNoStop( GameObject a_object )
    {
        if ( a_object == null )
        {
            return;
        }

        float killTime = 0;
        // Without a root system, only the direct children decide the delay.
        if ( a_object.particleSystem != null )
        {
            // Turn off looping first so that the kill time is refreshed faster.
            a_object.particleSystem.loop = false;

            if ( ( a_object.particleSystem.duration + a_object.particleSystem.startLifetime < 10 )
                        && ( a_object.particleSystem.duration + a_object.particleSystem.startLifetime > killTime ) )
            {
                killTime = ( a_object.particleSystem.duration + a_object.particleSystem.startLifetime );
            }
        }

        // Same filter as KillParticleTrail: direct children only, and totals of 10 seconds or more
        // are ignored.
        for ( int i = 0; i < a_object.transform.childCount; ++i )
        {
            if ( a_object.transform.GetChild( i ).particleSystem )
            {
                a_object.transform.GetChild( i ).particleSystem.loop = false;

                if ( ( a_object.transform.GetChild( i ).particleSystem.duration
                            + a_object.transform.GetChild( i ).particleSystem.startLifetime < 10 )
                            && ( a_object.transform.GetChild( i ).particleSystem.duration
                                + a_object.transform.GetChild( i ).particleSystem.startLifetime > killTime ) )
                {
                    killTime = ( a_object.transform.GetChild( i ).particleSystem.duration
                            + a_object.transform.GetChild( i ).particleSystem.startLifetime );
                }
            }
        }

        // Scheduled even when killTime stays 0, so a null-free call always leads to destruction.
        Object.Destroy( a_object, killTime );
    }
}
