/*
 * Boss whose special move is a dash, two jumps, then a spell stance that fires rings of burst
 * spells until it lands, followed by a second dash and a rest. Start creates the burst spell once.
 * DoSpecialMove swaps that spell into m_equippedSpell with an empty aspect array, and restores the
 * previous spell and aspects only just before calling the callback. Most phases wait for
 * StateMachine.IsIdle before the next one begins, so a state that never returns to idle holds the
 * coroutine there.
 */
using System.Collections;
using UnityEngine;

// For some reason, script won't load unless "BossGhat" is used as the BossGhatPlayer class name
public class BossGhat : BossPlayer
{
    private const float SPECIALMOVE_WINDUP_TIME = 1.0f;
    private const float SPECIAL_DELAY = 3.0f;
    private const int SPECIAL_SPELL_DAMAGE = 50;
    private const float SPECIAL_SPELL_DELAY = 0.7f;
    private const float SPECIAL_DASH_DASH_MODIFIER = 0.45f;

    public GameObject BurstSpellPrefab;
    private float m_spellTimer;
    private float m_initJumpHeight;
    private float m_initJumpBoostHeight;
    private Spell m_burstSpell;

    protected override void Start()
    {
        base.Start();

        // Set Colors
        m_primaryColor = new Color(0.281f, 0.734f, 0.324f);
        m_secondaryColor = new Color(0.281f, 0.734f, 0.324f);

        // Initialize burst spell
        m_initJumpHeight = m_movement.m_jumpHeight;
        m_initJumpBoostHeight = m_movement.m_jumpBoostModifier;
        // m_equippedSpell is saved and restored around EquipSpell; the damage assignment below
        // applies to whichever spell m_equippedSpell holds after EquipSpell.
        Spell prevSpell = m_equippedSpell;
        GameObject spellObject = Instantiate(BurstSpellPrefab, this.transform.position, Quaternion.identity) as GameObject;
        m_burstSpell = spellObject.GetComponent<Spell>();
        m_burstSpell.EquipSpell(this, false);
        m_equippedSpell.m_spellDamage = SPECIAL_SPELL_DAMAGE;
        m_equippedSpell = prevSpell;
    }

    public override void SpecialMove(System.Action a_callbackFunction)
    {
        StartCoroutine("DoSpecialMove", a_callbackFunction);
    }

    IEnumerator DoSpecialMove(System.Action a_callbackFunction)
    {
        PlayCustomAnimation("attack_light2swing", 0.35f, true);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing, MANA_REGEN_RATE);

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }
        
        PlayCustomAnimation("attack_light2recover", 0.65f, true);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerTheseusWindup, MANA_REGEN_RATE);
        

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        // The previous spell and aspects are kept so the burst spell casts with a fresh, empty
        // aspect array of m_spellAspectSlots entries.
        Spell prevSpell = m_equippedSpell;
        Aspect[] prevAspects = m_spellAspects;
        m_equippedSpell = m_burstSpell;
        m_spellAspects = new Aspect[m_spellAspectSlots];
        // m_dashTime is set before each DashForward: 0.252 here, 0.308 for the second dash, then
        // BLINKATTACK_DASHTIME at the end.
        m_dashTime = 0.252f;
        DashForward();

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        // The two jumps use the jump-boost value captured in Start as the jump height; the
        // original height is restored after 0.8 seconds of spell stance.
        m_movement.m_jumpHeight = m_initJumpBoostHeight;
        this.gameObject.layer = Layer.Enemies;
        StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
        m_movement.UpForce = 65.0f;
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerJump);
        yield return new WaitForSeconds(0.5f);

        StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
        m_movement.UpForce = 65.0f;
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerJump);
        yield return new WaitForSeconds(0.5f);

        StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
        StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_SpellStance);
        yield return new WaitForSeconds(0.8f);
        m_movement.m_jumpHeight = m_initJumpHeight;

        // Update variables
        m_spellTimer = 0.0f;

        // m_spellTimer starts at zero, so the first ring of 16 spells fires on the first frame and
        // later rings follow every 0.7 seconds until grounded. About 2 seconds of falling gives
        // rings near 0, 0.7 and 1.4 seconds, which is 48 spells.
        while (!m_movement.Controller.isGrounded)
        {
            // Update variables
            m_spellTimer -= Time.deltaTime;

            // Spawn the failing spells
            if (m_spellTimer <= 0.0f)
            {
                // Generate directions
                Vector3[] shotDirections = DravalixMath.GetRadialVectors(16);

                // Spawn spells
                for (int i = shotDirections.Length - 1; i >= 0; --i)
                {
                    SpawnSpell(m_spellCastPoint.position, shotDirections[i]);
                }

                // Update variables
                m_spellTimer = SPECIAL_SPELL_DELAY;
            }
            yield return null;
        }

        // Forces idle on landing so the second dash can start from a clean state.
        StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
        m_dashTime = 0.308f;
        DashForward();
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerDash);
        this.gameObject.layer = Layer.Enemies;

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        TurnAround();
        PlayCustomAnimation("idle_weak", 3.0f, false);

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        // Restoring here means the burst spell and empty aspects stay in place until the final
        // rest animation ends.
        m_equippedSpell = prevSpell;
        m_spellAspects = prevAspects;
        m_dashTime = BLINKATTACK_DASHTIME;
        Callback(a_callbackFunction);
    }

    /// <summary>
    /// Always returns true, so this boss always requests the slowed descent while in spell stance.
    /// </summary>
    public override bool GetSlowedSpellStanceDescent()
    {
        return true;
    }

    /// <summary>
    /// Sets the story flag only when the base kill succeeds.
    /// </summary>
    public override bool Killed(Vector3 a_momentum)
    {
        if (base.Killed(a_momentum))
        {
            StoryManager.SetDefeatedGhatPlayer();
            return true;
        }
        return false;
    }
}
