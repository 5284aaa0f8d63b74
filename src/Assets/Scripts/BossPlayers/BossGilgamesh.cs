/*
 * Boss whose special move is a ground slam followed by a volley of rock spells fired horizontally
 * from wall points. Start creates the rock spell. DoSpecialMove chains animations, waiting for
 * idle between each, and then shakes the camera. It then swaps in the rock spell, fires once from
 * each point on the wall opposite its facing in shuffled order 0.3 seconds apart, and restores the
 * previous spell and aspects before the callback. LeftWallSpawns and RightWallSpawns must be
 * assigned externally before the special move runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossGilgamesh : BossPlayer
{
    private const float SPECIALMOVE_WINDUP_TIME = 1.0f;
    private const float SPECIALMOVE_WINDDOWN_TIME = 0.6f;
    private const float SPECIALMOVE_DELAY = 1.0f;
    private const float SPECIALMOVE_POST_DELAY = 3.0f;
    private const float ROCK_SHOT_DELAY = 0.3f;

    public GameObject RockSpellPrefab;
    private Spell m_rockSpell;

    public Vector3[] LeftWallSpawns { get; set; }

    public Vector3[] RightWallSpawns { get; set; }

    protected override void Start()
    {
        base.Start();

        // Set Colors
        m_primaryColor = new Color(0.195f, 0.266f, 0.625f);
        m_secondaryColor = new Color(0.281f, 0.734f, 0.324f);

        // m_equippedSpell is restored after EquipSpell, so the rock spell is cast only while
        // DoSpecialMove swaps it in.
        Spell prevSpell = m_equippedSpell;
        GameObject spellObject = Instantiate(RockSpellPrefab, this.transform.position, Quaternion.identity) as GameObject;
        m_rockSpell = spellObject.GetComponent<Spell>();
        m_rockSpell.EquipSpell(this, false);
        m_equippedSpell = prevSpell;
    }

    public override void SpecialMove(System.Action a_callbackFunction)
    {
        StartCoroutine("DoSpecialMove", a_callbackFunction);
    }

    IEnumerator DoSpecialMove(System.Action a_callbackFunction)
    {
        PlayCustomAnimation("attack_light2swing", 0.58f, true);

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        PlayCustomAnimation("attack_light2recover", 0.42f, true);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerTheseusWindup);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing, 0.2f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyWeaponHit, 0.35f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BrutePound, 0.2f);

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        // Drill the ground forward and send out a wave of rocks from that position
        PlayCustomAnimation("swingDown", 0.0f, true);

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        // When mad, the boss passes three times its equipped melee damage, negated, to
        // DealConfusionDamage.
        if (m_isMad)
        {
            DealConfusionDamage(m_equippedMelee.Damage * -3);
        }

        // Send out rock shockwave
        ParticleManager.SpawnGroundHitParticle(this.transform.position, Vector3.up);
        // The shake length grows with the right-wall count: 1.6 + 0.3 × count, so 5 points give
        // 3.1.
        Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(1.6f + (0.3f * RightWallSpawns.Length), 1.8f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerGilgameshEarthquake);

        PlayCustomAnimation("swingDownRecover", 0.6f, true);

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        yield return new WaitForSeconds(SPECIALMOVE_DELAY);

        // Send out succession of rock projectiles
        Spell prevSpell = m_equippedSpell;
        Aspect[] prevAspects = m_spellAspects;
        m_equippedSpell = m_rockSpell;
        m_spellAspects = new Aspect[m_spellAspectSlots];
        List<Vector3> spawns = null;
        
        // Facing left selects the right wall, so rocks start behind the boss's facing side. Their
        // direction's x is the integer value of Forward.
        if (Forward == ForwardDirection.FORWARD_Left)
        {
            spawns = new List<Vector3>(RightWallSpawns);
        }
        else
        {
            spawns = new List<Vector3>(LeftWallSpawns);
        }

        // Shuffle the positions around to make the rocks fire in random orders
        spawns.Shuffle();

        // Each position is used exactly once; with 5 points, the volley lasts about 1.5 seconds.
        for (int i = spawns.Count - 1; i >= 0; --i)
        {
            SpawnSpell(spawns[i], new Vector3((int)Forward, 0.0f));
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BruteRockExplode);
            yield return new WaitForSeconds(ROCK_SHOT_DELAY);
        }

        PlayCustomAnimation("idle_weak", 3.0f, false);

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        m_equippedSpell = prevSpell;
        m_spellAspects = prevAspects;
        Callback(a_callbackFunction);
    }

    /// <summary>
    /// Adds nothing to the base result and simply forwards it.
    /// </summary>
    public override bool Killed(Vector3 a_momentum)
    {
        if (base.Killed(a_momentum))
        {
            return true;
        }
        return false;
    }
}
