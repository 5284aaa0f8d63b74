/*
 * Drives a boss-held sword through four attacks: swing, chop, whirlwind and launch. Each public
 * method starts a coroutine by name that waits 2.5 s (turning the trail on halfway), clears
 * m_magnetic, enables the DamageZone only while striking, then restores state and ends through
 * Callback or MoveToAttackPosition back to its start point. At Start, the renderer for the boss's
 * current god is activated and parented to the item before base.Start, then moved under the
 * "Animator" child. TakeDamage adds a sound for effect-type damage, limited by a flag that Invoke
 * clears one second later. OnDestroy removes the whirlwind AudioSource and plays an explosion
 * sound.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Boss final sword.
/// </summary>
public class BossFinalWeapon : BossFinalItem
{
    /// <summary>
    /// Bundles the waypoint array and finish callback so both fit the single object argument that
    /// StartCoroutine by name accepts.
    /// </summary>
    private struct PathedCoroutineArgs
    {
        public Vector3[] Points;
        public System.Action FinishCallback;

        public PathedCoroutineArgs(Vector3[] a_points, System.Action a_finishCallback)
        {
            Points = a_points;
            FinishCallback = a_finishCallback;
        }
    }

    private const float PRE_MOVE_DELAY = 2.50f;

    /// <summary>
    /// Hitbox enabled only during the striking phase of each attack; Start gives it 150 melee
    /// damage with this item as source.
    /// </summary>
    public DamageZone m_damageZone;
    public GameObject m_memnonRenderer;
    public GameObject m_gilgameshRenderer;
    public GameObject m_ghatRenderer;
    public GameObject m_theseusRenderer;
    public GameObject m_chulainnRenderer;
    public GameObject m_midasRenderer;
    public GameObject m_hanumanRenderer;

    /// <summary>
    /// Set by SetAndDetachRenderer to the renderer for the boss's current god; stays null if the
    /// god matches none of the seven cases, which turns ActivateTrail into a no-op.
    /// </summary>
    private GameObject m_weaponRenderer;
    /// <summary>
    /// Kept in a field so OnDestroy can remove the looping whirlwind sound if the item is destroyed
    /// mid-attack.
    /// </summary>
    private AudioSource _whirlwindSFX;
    /// <summary>
    /// Set when an effect-type hit plays its sound; further such sounds are blocked until
    /// WaitForSFX clears it one second later.
    /// </summary>
    private bool m_damagedByEffect = false;

    protected override void Start()
    {
        // The chosen renderer is parented to the item itself while base.Start runs, and only
        // afterwards moved under the "Animator" child by ReAttachRenderer.
        SetAndDetachRenderer();

        base.Start();

        ReAttachRenderer();

        // Trail starts off; each attack turns it on after the first 1.25 s of its wait.
        ActivateTrail(false);

        m_damageZone.Damage = 150;
        m_damageZone.Source = this;
        m_damageZone.DamageType = DamageType.DAMAGE_Melee;

        m_damageZone.HitSound = SoundType.SOUND_EnemyWeaponHit;
    }

    public void Swing(System.Action a_finishCallback)
    {
        // Started by name, so the same string can be passed to StopCoroutine; the callback is the
        // one coroutine argument.
        StartCoroutine("DoSwing", a_finishCallback);
    }

    public void Chop(System.Action a_finishCallback)
    {
        StartCoroutine("DoChop", a_finishCallback);
    }

    public void Whirlwind(Vector3[] a_whirlwindPoints, System.Action a_finishCallback)
    {
        PathedCoroutineArgs _args;
        _args.Points = a_whirlwindPoints;
        _args.FinishCallback = a_finishCallback;

        StartCoroutine("DoWhirlwind", _args);
    }

    public void Launch(System.Action a_finishCallback)
    {
        StartCoroutine("DoLaunch", a_finishCallback);
    }

    /// <summary>
    /// Timeline: 1.25 s, trail on, another 1.25 s, then one SwingHelper pass with m_magnetic
    /// cleared, then restore and report through Callback.
    /// </summary>
    private IEnumerator DoSwing(System.Action a_callbackFunction)
    {
        yield return new WaitForSeconds(1.25f);
        ActivateTrail(true);
        yield return new WaitForSeconds(1.25f);
        m_magnetic = false;

        yield return StartCoroutine("SwingHelper");

        m_magnetic = true;
        ActivateTrail(false);
        Callback(a_callbackFunction);
    }

    /// <summary>
    /// One strike: plays "windup" and waits for the state machine to report idle, then keeps the
    /// damage zone enabled for the whole "swing" animation and disables it once idle again. DoSwing
    /// runs it once, DoChop four times.
    /// </summary>
    private IEnumerator SwingHelper()
    {
        PlayCustomAnimation("windup", 0f, false);
        while (!StateMachine.IsIdle)
            yield return null;

        // DealConfusionDamage receives three times the equipped melee damage, negated; for example
        // melee damage 20 passes -60.
        if (m_isMad)
            DealConfusionDamage(m_equippedMelee.Damage * -3);

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossFinalSwordSwing);
        m_damageZone.enabled = true;
        PlayCustomAnimation("swing", 0f, false);

        while (!StateMachine.IsIdle)
            yield return null;

        m_damageZone.enabled = false;
    }

    private IEnumerator DoChop(System.Action a_finishCallback)
    {
        yield return new WaitForSeconds(1.25f);
        ActivateTrail(true);
        yield return new WaitForSeconds(1.25f);
        m_magnetic = false;

        // Remembered so MoveToAttackPosition can bring the item back after the last strike.
        Vector3 _startPos = transform.position;

        // Four strikes, with a 13-unit slide toward negative x after each of the first three; the
        // item ends 39 units left of _startPos.
        for (int i = 0; i < 4; ++i )
        {
            yield return StartCoroutine("SwingHelper");

            Vector3 _curPos = transform.position;

            Vector3 _nextPos = _curPos + new Vector3(-13.0f, 0f, 0f);

            float _accumulator = 0.0f;

            // _accumulator grows by deltaTime / 0.66, so the Slerp reaches the target after about
            // 0.66 s; the loop stops once within MANA_REGEN_RATE of it, and is skipped entirely
            // when i is 3.
            while (i != 3 && Vector3.Distance(transform.position, _nextPos) > MANA_REGEN_RATE)
            {
                transform.position = Vector3.Slerp(_curPos, _nextPos, _accumulator);

                _accumulator += Time.deltaTime / 0.66f;
                yield return null;
            }
        }

        m_magnetic = true;
        ActivateTrail(false);
        MoveToAttackPosition(_startPos, a_finishCallback);
    }

    private IEnumerator DoWhirlwind(PathedCoroutineArgs a_args)
    {
        yield return new WaitForSeconds(1.25f);
        ActivateTrail(true);
        yield return new WaitForSeconds(1.25f);
        m_magnetic = false;

        PlayCustomAnimation("windup", 0.7f, false);

        while (!StateMachine.IsIdle)
            yield return null;


        // Looped so the sound lasts for the whole path; the null check skips looping when no
        // source is returned.
        _whirlwindSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_BossFinalSwordWhirlwind, MANA_REGEN_RATE);
        if ( _whirlwindSFX != null )
            _whirlwindSFX.loop = true;



        // Played straight on the Animation component rather than through PlayCustomAnimation,
        // unlike the wind-up above.
        animation.Play("whirlwind");

        if (m_isMad)
            DealConfusionDamage(m_equippedMelee.Damage * -3);

        m_damageZone.enabled = true;

        // Half-second pause with the damage zone already live before the item starts moving.
        yield return new WaitForSeconds(.5f);
        for (int i = 0; i < a_args.Points.Length; ++i)
        {
            
            Vector3 _curPos = transform.position;

            Vector3 _nextPos = a_args.Points[i];

            float _accumulator = 0.0f;

            // Makes each leg take about distance / 44 seconds, a steady speed of roughly 44 units
            // per second; for example a 22-unit leg gives _timescale 2 and finishes in about 0.5
            // s. A point already within MANA_REGEN_RATE skips the loop.
            float _timescale = 44.0f / Vector3.Distance(transform.position, _nextPos);
            while (Vector3.Distance(transform.position, _nextPos) > MANA_REGEN_RATE)
            {
                transform.position = Vector3.Slerp(_curPos, _nextPos, _accumulator);

                _accumulator += Time.deltaTime * _timescale;
                yield return null;
            }
        }

        StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);

        m_damageZone.enabled = false;
        m_magnetic = true;
        ActivateTrail(false);
        // Destroying the AudioSource ends the looping clip before the callback runs.
        Destroy(_whirlwindSFX);
        Callback(a_args.FinishCallback);
    }

    private IEnumerator DoLaunch(System.Action a_finishCallback)
    {
        yield return new WaitForSeconds(1.25f);
        ActivateTrail(true);
        yield return new WaitForSeconds(1.25f);
        m_magnetic = false;

        Vector3 _startPos = transform.position;

        // Resets the clip to play forward from its start, since the end of this routine leaves it
        // at speed -1 for the reverse play.
        animation["launchWindup"].speed = 1;
        animation["launchWindup"].normalizedTime = 0;
        animation.Play("launchWindup");
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossFinalSwordSwing);
        // Waits the clip length plus MANA_REGEN_RATE instead of polling the state machine as
        // SwingHelper does.
        yield return new WaitForSeconds(animation["launchWindup"].length + MANA_REGEN_RATE);

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossFinalSwordLaunchSwing, PARRY_TIME);

        m_damageZone.enabled = true;
        // Hits during the launch carry this momentum; it is cleared after the 1 s wait so later
        // hits carry none.
        m_damageZone.Momentum = new Vector3(-100f, 100f, 0);

        if (m_isMad)
            DealConfusionDamage(m_equippedMelee.Damage * -3);

        // Follows the path named "LaunchPath" with linear easing; the routine then waits a fixed 1
        // s rather than waiting for the tween to report completion.
        iTween.MoveTo ( gameObject, iTween.Hash("path", iTweenPath.GetPath("LaunchPath"), "时间", 1f, "easetype", iTween.EaseType.linear ) );

        yield return new WaitForSeconds(1f);
        m_damageZone.Momentum = Vector3.zero;
        m_damageZone.enabled = false;

        // Plays the wind-up backwards from its end; this is why the launch resets speed and
        // normalizedTime before playing it forward again.
        animation["launchWindup"].speed = -1;
        animation["launchWindup"].normalizedTime = 1;
        PlayCustomAnimation("launchWindup", 0f, false);

        m_magnetic = true;
        ActivateTrail(false);
        MoveToAttackPosition(_startPos, a_finishCallback);
    }

    /// <summary>
    /// Activates, selects and parents only the renderer matching m_boss.CurrentGod; the other six
    /// are left as they are.
    /// </summary>
    private void SetAndDetachRenderer()
    {
        switch (m_boss.CurrentGod)
        {
            case BossType.BOSS_Memnon:
                m_weaponRenderer = m_memnonRenderer;
                m_memnonRenderer.SetActive(true);
                m_memnonRenderer.transform.parent = transform;
                break;
            case BossType.BOSS_Gilgamesh:
                m_weaponRenderer = m_gilgameshRenderer;
                m_gilgameshRenderer.SetActive(true);
                m_gilgameshRenderer.transform.parent = transform;
                break;
            case BossType.BOSS_Ghat:
                m_weaponRenderer = m_ghatRenderer;
                m_ghatRenderer.SetActive(true);
                m_ghatRenderer.transform.parent = transform;
                break;
            case BossType.BOSS_Theseus:
                m_weaponRenderer = m_theseusRenderer;
                m_theseusRenderer.SetActive(true);
                m_theseusRenderer.transform.parent = transform;
                break;
            case BossType.BOSS_Chulainn:
                m_weaponRenderer = m_chulainnRenderer;
                m_chulainnRenderer.SetActive(true);
                m_chulainnRenderer.transform.parent = transform;
                break;
            case BossType.BOSS_Midas:
                m_weaponRenderer = m_midasRenderer;
                m_midasRenderer.SetActive(true);
                m_midasRenderer.transform.parent = transform;
                break;
            case BossType.BOSS_Hanuman:
                m_weaponRenderer = m_hanumanRenderer;
                m_hanumanRenderer.SetActive(true);
                m_hanumanRenderer.transform.parent = transform;
                break;
        }
    }

    /// <summary>
    /// Moves the same renderer under the "Animator" child; it relies on SetAndDetachRenderer having
    /// handled the same god first.
    /// </summary>
    private void ReAttachRenderer()
    {
        switch (m_boss.CurrentGod)
        {
            case BossType.BOSS_Memnon:
                m_memnonRenderer.transform.parent = transform.FindChild("Animator");
                break;
            case BossType.BOSS_Gilgamesh:
                m_gilgameshRenderer.transform.parent = transform.FindChild("Animator");
                break;
            case BossType.BOSS_Ghat:
                m_ghatRenderer.transform.parent = transform.FindChild("Animator");
                break;
            case BossType.BOSS_Theseus:
                m_theseusRenderer.transform.parent = transform.FindChild("Animator");
                break;
            case BossType.BOSS_Chulainn:
                m_chulainnRenderer.transform.parent = transform.FindChild("Animator");
                break;
            case BossType.BOSS_Midas:
                m_midasRenderer.transform.parent = transform.FindChild("Animator");
                break;
            case BossType.BOSS_Hanuman:
                m_hanumanRenderer.transform.parent = transform.FindChild("Animator");
                break;
        }
    }

    private void ActivateTrail(bool a_active)
    {
        // Checks each step of the lookup (renderer, Trail_Socket, FX_WeaponTrail); if any is
        // missing the call does nothing, including the sound.
        if ( m_weaponRenderer != null && m_weaponRenderer.transform.FindChild("Trail_Socket") != null && m_weaponRenderer.transform.FindChild("Trail_Socket").FindChild("FX_WeaponTrail") != null )
        {
            if ( a_active )
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniLightOnFire);

            // The trail texture is reapplied from the boss's PiecesTexture on every toggle, both
            // on and off.
            m_weaponRenderer.transform.FindChild("Trail_Socket").FindChild("FX_WeaponTrail").particleSystem.renderer.material.SetTexture("_MainTex", m_boss.PiecesTexture);
            m_weaponRenderer.transform.FindChild("Trail_Socket").FindChild("FX_WeaponTrail").particleSystem.enableEmission = a_active;
        }
    }

    /// <summary>
    /// The base call runs first so m_currentHealth reflects this hit. For fire DOT, poison DOT,
    /// aspect or breath damage a smack sound plays, at most once per second while health is above
    /// 0, and on every such hit once it is 0 or lower.
    /// </summary>
    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch, bool a_causeAirFlinch)
    {
        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);

        if (m_currentHealth > 0)
        {
            if (!m_damagedByEffect)
            {
                if (a_type == DamageType.DAMAGE_FireDOT || a_type == DamageType.DAMAGE_PoisonDOT ||
                   a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath)
                {
                    SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);

                    m_damagedByEffect = true;
                    // WaitForSFX clears the flag after one second, allowing the next effect sound.
                    Invoke("WaitForSFX", 1f);
                }
            }
        }
        else if (m_currentHealth <= 0)
        {
            if (a_type == DamageType.DAMAGE_FireDOT || a_type == DamageType.DAMAGE_PoisonDOT ||
               a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath)
            {
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
        }
    }


    private void WaitForSFX()
    {
        m_damagedByEffect = false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Covers destruction during DoWhirlwind, when the looping source would otherwise remain.
        Destroy ( _whirlwindSFX );
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniExplosion);
    }
}
