/*
 * Boss whose special move is a ground slam followed by a rain of golden rocks. DoSpecialMove
 * chains animations, waiting for idle between each, then shakes the camera. It drops ten rocks 0.2
 * seconds apart from shuffled RainSpawns positions, and finishes with a rest animation before the
 * callback. RainSpawns must be assigned externally with at least ten entries, since the loop
 * indexes the first ten.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossMidas : BossPlayer
{
    private const float SPECIALMOVE_WINDUP_TIME = 1.0f;
    private const float SPECIALMOVE_WINDDOWN_TIME = 0.6f;
    private const float SPECIALMOVE_DELAY = 1.0f;
    private const float SPECIALMOVE_POST_DELAY = 6.0f;
    private const float SPECIALMOVE_FALLING_ROCK_DELAY = 0.2f;
    private const int SPECIALMOVE_NUM_GOLDEN_ROCKS = 10;

    public GameObject FallingObjectPrefab;
    
    public Vector3[] RainSpawns { get; set; }

    protected override void Start()
    {
        base.Start();

        // Set Colors
        m_primaryColor = new Color(0.7f, 0.54f, 0.0f);
        m_secondaryColor = new Color(0.5f, 0.34f, 0.0f);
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
        if (m_isMad)
        {
            DealConfusionDamage(m_equippedMelee.Damage * -3);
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

        // Send out rock shockwave
        ParticleManager.SpawnGroundHitParticle(this.transform.position, Vector3.up);
        // Unlike the Gilgamesh slam, the shake length here is fixed.
        Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(3.6f, 1.8f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerGilgameshEarthquake);

        PlayCustomAnimation("swingDownRecover", 0.6f, true);

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        yield return new WaitForSeconds(SPECIALMOVE_DELAY);

        // Copied before shuffling so RainSpawns keeps its order. Each of the first ten shuffled
        // points is used once, so rocks share a point only if RainSpawns holds duplicates.
        List<Vector3> spawns = new List<Vector3>(RainSpawns);
        spawns.Shuffle();

        // Ten rocks 0.2 seconds apart means the rain lasts about 2 seconds before the rest
        // animation.
        for (int i = 0; i < SPECIALMOVE_NUM_GOLDEN_ROCKS; ++i)
        {
            // Spawn a golden rock above the spawn
            GameObject rockObj = Instantiate(FallingObjectPrefab, spawns[i], Quaternion.identity) as GameObject;
            // The rock component may sit on a child of the prefab. Its DamageSource feeds the
            // rock's FactionManager.IsEnemy check, so the rock hits only the boss's enemies.
            BossMidasRock rock = rockObj.GetComponentInChildren<BossMidasRock>();
            rock.DamageSource = this;

            yield return new WaitForSeconds(SPECIALMOVE_FALLING_ROCK_DELAY);
        }
        PlayCustomAnimation("idle_weak", 1.0f, false);

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        Callback(a_callbackFunction);
    }

    public override bool Killed(Vector3 a_momentum)
    {
        if (base.Killed(a_momentum))
        {
            StoryManager.SetDefeatedMidasPlayer();
            return true;
        }
        return false;
    }
}
