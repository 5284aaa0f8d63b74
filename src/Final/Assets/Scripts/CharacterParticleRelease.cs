/*
 * Attaches status-ailment and movement particle effects to a Character and releases them when the
 * matching state ends, while fading the character's material colour, emissive amount and outline
 * to and from ailment values. Most public Release coroutines, and FreezeCharacter, start a fade-in
 * by name. Each then polls a Character flag once per frame until the flag clears or the character
 * is gone, stops looping on the particle systems, starts a fade-out and schedules the particle
 * object's destruction. All fades write to one shared material, so the fade-outs stop in-progress
 * fade-ins by name before writing. Initialize must supply the Character first.
 */
using UnityEngine;
using System.Collections;

public class CharacterParticleRelease : MonoBehaviour
{
    /// <summary>
    /// Length in seconds of every colour and outline fade; each fade divides _timer by it, so it
    /// must stay above zero.
    /// </summary>
    private const float LERP_TIME = 1.0f;

    /// <summary>
    /// The character whose state flags are polled and whose CharacterMaterial is faded; the fade
    /// coroutines use it without a null check, so Initialize must set it before any of them runs.
    /// </summary>
    private Character m_character;

    void Awake()
    {
        // Keeps this object across scene loads, so running coroutines and scheduled destroys are
        // not cut off by a scene change.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Stores the character; passing null makes every release wait end on its first check.
    /// </summary>
    public void Initialize( Character a_character )
    {
        m_character = a_character;
    }

    void Update()
    {
         // Only objects tagged EffectSpawnPoint are reset each frame to a world rotation facing
         // positive Z, undoing any rotation inherited from a parent.
         if( CompareTag( "EffectSpawnPoint" ) )
         {
             transform.rotation = Quaternion.LookRotation( Vector3.forward );    
         }
    }

    IEnumerator StatusAilmentPulse()
    {
        yield return null;
    }

    public IEnumerator ReleaseSlowDescentParticle( GameObject a_particle )
    {
        // Polls once per frame; a destroyed character also ends the wait, so the particle is still
        // released.
        while( m_character != null && m_character.InSlowDescent )
        {
            yield return null;
        }

        // The sound plays once, as soon as the slow descent ends and before the particles wind
        // down.
        SoundManager.PlayOneShotAudioClip( SoundType.SOUND_SkadiBodyOff );

        float _destroyTime = 0.0f;
        // Takes the longest startLifetime plus duration across the object's systems; with systems
        // of 0.5 + 1.0 and 2.0 + 1.0 seconds, _destroyTime is 3.0 and the object is destroyed 6.0
        // seconds later, giving emitted particles time to die out after looping stops.
        foreach( ParticleSystem _system in a_particle.GetComponentsInChildren<ParticleSystem>() )
        {
            // Turning off looping lets each system finish its current cycle instead of being cut
            // off mid-emission.
            _system.loop = false;

            if( _system.startLifetime + _system.duration > _destroyTime )
            {
                _destroyTime = _system.startLifetime + _system.duration;    
            }
        }


        Destroy( a_particle, _destroyTime * 2.0f );
    }

    public IEnumerator ReleaseConfusionParticle( GameObject a_particle )
    {
        // Confusion starts no colour fade, so the material is left untouched on this path.
        while( m_character != null && m_character.IsConfused )
        {
            yield return null;    
        }

        // Only the root ParticleSystem is read here; child systems keep looping and do not affect
        // the delay.
        ParticleSystem _particle = a_particle.GetComponent<ParticleSystem>();
        _particle.loop = false;
        // Unlike the other releases, this delay is not doubled.
        Destroy( a_particle, _particle.startLifetime + _particle.duration );
    }

    public IEnumerator ReleaseSlowParticle( GameObject a_particle )
    {
        ParticleSystem _particle = a_particle.GetComponent<ParticleSystem>();
        // Started by string name so that LerpAilmentColorOut can stop it with StopCoroutine using
        // the same name.
        StartCoroutine( "LerpSlowColorIn" );
        while( m_character != null && m_character.IsSlow )
        {
            yield return null;
        }

        foreach( ParticleSystem _system in a_particle.GetComponentsInChildren<ParticleSystem>() )
        {
            _system.loop = false;    
        }

        StartCoroutine( "LerpAilmentColorOut" );
        // The delay uses only the root system's startLifetime plus duration, doubled, even though
        // every child has had its looping turned off.
        Destroy( a_particle, ( _particle.startLifetime + _particle.duration ) * 2.0f );
    }

    IEnumerator LerpSlowColorIn()
    {
        // Start values are read when the fade begins, so a fade that starts partway through
        // another continues from the current material state rather than jumping.
        Color _startColor = m_character.CharacterMaterial.GetColor( "_Color" );
        float _startEmissive = m_character.CharacterMaterial.GetFloat( "_EmisAmt" );
        float _timer = 0.0f;
        // With LERP_TIME 1.0, at _timer 0.25 the colour is a quarter of the way from start to
        // target; the loop exits before the fraction reaches 1, so the target is written
        // explicitly afterwards.
        while( _timer < LERP_TIME )
        {
            Color _lerpColor = Color.Lerp( _startColor, m_character.SlowTextureColor, _timer / LERP_TIME );
            float _emissiveLerp = Mathf.Lerp( _startEmissive, m_character.FrozenEmissiveAmount, _timer / LERP_TIME );

            m_character.CharacterMaterial.SetColor( "_Color", _lerpColor );
            m_character.CharacterMaterial.SetFloat( "_EmisAmt", _emissiveLerp );
            _timer += Time.deltaTime;
            yield return null;
        }

        m_character.CharacterMaterial.SetColor( "_Color", m_character.SlowTextureColor );
        m_character.CharacterMaterial.SetFloat( "_EmisAmt", m_character.FrozenEmissiveAmount );
    }

    IEnumerator LerpSlowColorOut()
    {
        StopCoroutine( "LerpSlowColorIn" );
        StopCoroutine( "LerpFireDotColorIn" );

        Color _startColor = m_character.CharacterMaterial.GetColor( "_Color" );
        float _startEmissive = m_character.CharacterMaterial.GetFloat( "_EmisAmt" );
        float _timer = 0.0f;
        while( _timer < LERP_TIME )
        {
            Color _lerpColor = Color.Lerp( _startColor, m_character.BaseTextureColor, _timer / LERP_TIME );
            float _emissiveLerp = Mathf.Lerp( _startEmissive, m_character.BaseTextureEmissiveAmount, _timer / LERP_TIME );

            m_character.CharacterMaterial.SetColor( "_Color", _lerpColor );
            m_character.CharacterMaterial.SetFloat( "_EmisAmt", _emissiveLerp );
            _timer += Time.deltaTime;
            yield return null;
        }

        m_character.CharacterMaterial.SetColor( "_Color", m_character.BaseTextureColor );
        m_character.CharacterMaterial.SetFloat( "_EmisAmt", m_character.BaseTextureEmissiveAmount );

    }

    public IEnumerator ReleaseFireDOTParticle( GameObject a_particle )
    {
        // The fire fade-in plays while EffectedByDOT stays true.
        StartCoroutine( "LerpFireDotColorIn" );
        while( m_character != null && m_character.EffectedByDOT )
        {
            yield return null;
        }

        // The fade-out starts before the particle systems are stopped; the two proceed
        // independently.
        StartCoroutine( "LerpAilmentColorOut" );

        float _duration = 0.0f;
        foreach( ParticleSystem _system in a_particle.GetComponentsInChildren<ParticleSystem>() )
        {
            _system.loop = false;
            // Stop halts new emission at once, whereas the slow, stun and mad paths only turn off
            // looping.
            _system.Stop();

            if( _system.startLifetime + _system.duration > _duration )
            {
                _duration = _system.startLifetime + _system.duration;    
            }
        }



        Destroy( a_particle, _duration * 2.0f );
    }

    IEnumerator LerpFireDotColorIn()
    {
        Color _startColor = m_character.CharacterMaterial.GetColor( "_Color" );
        float _startEmissive = m_character.CharacterMaterial.GetFloat( "_EmisAmt" );
        float _timer = 0.0f;
        while( _timer < LERP_TIME )
        {
            Color _lerpColor = Color.Lerp( _startColor, m_character.FireDOTTextureColor, _timer / LERP_TIME );
            float _emissiveLerp = Mathf.Lerp( _startEmissive, m_character.StatusAilmentEmissiveAmount, _timer / LERP_TIME );
            m_character.CharacterMaterial.SetColor( "_Color", _lerpColor );
            m_character.CharacterMaterial.SetFloat( "_EmisAmt", _emissiveLerp );
            _timer += Time.deltaTime;
            yield return null;
        }

        m_character.CharacterMaterial.SetColor( "_Color", m_character.FireDOTTextureColor );
        m_character.CharacterMaterial.SetFloat( "_EmisAmt", m_character.StatusAilmentEmissiveAmount );
    }

    IEnumerator LerpFireDotColorOut()
    {
        StopCoroutine( "LerpFireDotColorIn" );
        StopCoroutine( "LerpSlowColorIn" );

        Color _startColor = m_character.CharacterMaterial.GetColor( "_Color" );
        float _startEmissive = m_character.CharacterMaterial.GetFloat( "_EmisAmt" );
        float _timer = 0.0f;
        while( _timer < LERP_TIME )
        {
            Color _lerpColor = Color.Lerp( _startColor, m_character.BaseTextureColor, _timer / LERP_TIME );
            float _emissiveLerp = Mathf.Lerp( _startEmissive, m_character.BaseTextureEmissiveAmount, _timer / LERP_TIME );
            m_character.CharacterMaterial.SetColor( "_Color", _lerpColor );
            m_character.CharacterMaterial.SetFloat( "_EmisAmt", _emissiveLerp );
            _timer += Time.deltaTime;
            yield return null;
        }

        m_character.CharacterMaterial.SetColor( "_Color", m_character.BaseTextureColor );
        m_character.CharacterMaterial.SetFloat( "_EmisAmt", m_character.BaseTextureEmissiveAmount );
    }

    public IEnumerator ReleasePoisonDOTParticle( GameObject a_particle )
    {
        // The target colour is passed as an argument, so this one coroutine serves both poison and
        // mad; StopCoroutine by name stops it whatever argument it was given.
        StartCoroutine( "LerpTextureColorIn", m_character.PoisonDOTTextureColor );
        while( m_character != null && m_character.EffectedByPoisonDOT )
        {
            yield return null;
        }

        float _duration = 0.0f;
        foreach( ParticleSystem _system in a_particle.GetComponentsInChildren<ParticleSystem>() )
        {
            _system.loop = false;
            _system.Stop();
            if( _system.startLifetime + _system.duration > _duration )
            {
                _duration = _system.startLifetime + _system.duration;    
            }
        }

        StartCoroutine( "LerpAilmentColorOut" );
        Destroy( a_particle, _duration * 2.0f );
    }

    IEnumerator LerpTextureColorIn( Color a_color )
    {
        Color _startColor = m_character.CharacterMaterial.GetColor( "_Color" );
        float _startEmissive = m_character.CharacterMaterial.GetFloat( "_EmisAmt" );
        float _timer = 0.0f;
        while( _timer < LERP_TIME )
        {
            Color _lerpColor = Color.Lerp( _startColor, a_color, _timer / LERP_TIME );
            float _emissiveLerp = Mathf.Lerp( _startEmissive, m_character.StatusAilmentEmissiveAmount, _timer / LERP_TIME );
            m_character.CharacterMaterial.SetColor( "_Color", _lerpColor );
            m_character.CharacterMaterial.SetFloat( "_EmisAmt", _emissiveLerp);
            _timer += Time.deltaTime;
            yield return null;
        }

        m_character.CharacterMaterial.SetColor( "_Color", a_color );
        m_character.CharacterMaterial.SetFloat( "_EmisAmt", m_character.StatusAilmentEmissiveAmount );
    }

    public IEnumerator ReleaseDashTrailParticle( GameObject a_particle )
    {
        // Skips the frame it was started in before polling IsDashing.
        yield return null;

        while( m_character != null && m_character.StateMachine.IsDashing )
        {
            yield return null;
        }

        // Detaching from the parent leaves the fading trail at its world position instead of
        // following the character.
        a_particle.transform.parent = null;
        float _duration = 0.0f;
        foreach( ParticleSystem _system in a_particle.GetComponentsInChildren<ParticleSystem>() )
        {
            _system.loop = false;
            _system.Stop();

            if( _system.startLifetime + _system.duration > _duration )
            {
                _duration = _system.startLifetime + _system.duration;    
            }
        }

        Destroy( a_particle, _duration * 2.0f );
    }

    public IEnumerator ReleaseStunParticle( GameObject a_particle )
    {
        StartCoroutine( "LerpStunColorIn" );
        // Stun is read from the character's StateMachine rather than from a flag on Character.
        while( m_character != null && m_character.StateMachine.IsStunned )
        {
            yield return null;
        }

        float _destroyTime = 0.0f;
        foreach( ParticleSystem _system in a_particle.GetComponentsInChildren<ParticleSystem>() )
        {
            _system.loop = false;
            if( _system.startLifetime + _system.duration > _destroyTime )
            {
                _destroyTime = _system.startLifetime + _system.duration;    
            }
        }

        StartCoroutine( "LerpAilmentColorOut" );

        // The finish particle is spawned at the stun particle's position before the stun particle
        // is destroyed.
        ParticleManager.SpawnStunParticleFinish( a_particle.transform.position, a_particle);

        Destroy( a_particle, _destroyTime * 2.0f );
    }

    IEnumerator LerpStunColorIn()
    {
        Color _startColor = m_character.CharacterMaterial.GetColor( "_Color" );
        float _startEmissive = m_character.CharacterMaterial.GetFloat( "_EmisAmt" );
        float _timer = 0.0f;
        while( _timer < LERP_TIME )
        {
            Color _lerpColor = Color.Lerp( _startColor, m_character.StunTextureColor, _timer / LERP_TIME );
            float _emissiveLerp = Mathf.Lerp( _startEmissive, m_character.StatusAilmentEmissiveAmount, _timer / LERP_TIME );
            m_character.CharacterMaterial.SetColor( "_Color", _lerpColor );
            m_character.CharacterMaterial.SetFloat( "_EmisAmt", _emissiveLerp);

            _timer += Time.deltaTime;
            yield return null;
        }

        m_character.CharacterMaterial.SetColor( "_Color", m_character.StunTextureColor );
        m_character.CharacterMaterial.SetFloat( "_EmisAmt", m_character.StatusAilmentEmissiveAmount );
    }

    IEnumerator LerpAilmentColorOut()
    {
        StopCoroutine( "LerpFireDotColorIn" );
        StopCoroutine( "LerpSlowColorIn" );
        // Stopping each named fade-in first keeps it from writing _Color and _EmisAmt on the same
        // frames as this fade-out, which could leave the material at the ailment colour.
        StopCoroutine( "LerpStunColorIn" );
        StopCoroutine( "LerpTextureColorIn" );

        Color _startColor = m_character.CharacterMaterial.GetColor( "_Color" );
        float _startEmissive = m_character.CharacterMaterial.GetFloat( "_EmisAmt" );
        float _timer = 0.0f;
        while( _timer < LERP_TIME )
        {
            Color _lerpColor = Color.Lerp( _startColor, m_character.BaseTextureColor, _timer / LERP_TIME );
            float _emissiveLerp = Mathf.Lerp( _startEmissive, m_character.BaseTextureEmissiveAmount, _timer / LERP_TIME );

            m_character.CharacterMaterial.SetColor( "_Color", _lerpColor );
            m_character.CharacterMaterial.SetFloat( "_EmisAmt", _emissiveLerp );
            _timer += Time.deltaTime;
            yield return null;
        }

        m_character.CharacterMaterial.SetColor( "_Color", m_character.BaseTextureColor );
        m_character.CharacterMaterial.SetFloat( "_EmisAmt", m_character.BaseTextureEmissiveAmount );

    }

    public IEnumerator FreezeCharacter( GameObject a_particle )
    {
        ParticleSystem _particle = a_particle.GetComponent<ParticleSystem>();
        StartCoroutine( "LerpSlowColorIn" );
        // The colour and outline fades run side by side and write different material properties.
        StartCoroutine( "LerpFrozenOutlineIn" );
        while( m_character != null && m_character.IsFrozen )
        {
            yield return null;
        }

        foreach( ParticleSystem _system in a_particle.GetComponentsInChildren<ParticleSystem>() )
        {
            _system.loop = false;    
        }

        StartCoroutine( "LerpAilmentColorOut" );
        StartCoroutine( "LerpFrozenOutlineOut" );
        // The unfreeze particle and ice sound play once, when IsFrozen clears or the character is
        // gone.
        ParticleManager.SpawnSkadiUnfreezeParticle(a_particle.transform.position, a_particle);
        SoundManager.PlayOneShotAudioClip( SoundType.Sound_IceHit );
        // As in the slow release, only the root system's startLifetime plus duration sets the
        // delay.
        Destroy( a_particle, ( _particle.startLifetime + _particle.duration ) * 2.0f );
    }

    IEnumerator LerpFrozenOutlineIn()
    {
        // _FlipNormals switches to -1 immediately rather than fading, and is restored to 1 only at
        // the end of LerpFrozenOutlineOut.
        m_character.CharacterMaterial.SetFloat( "_FlipNormals", -1.0f );

        Color _startColor = m_character.CharacterMaterial.GetColor( "_OutlineColor" );
        float _startSize = m_character.CharacterMaterial.GetFloat( "_OutlineSize" );
        float _startAlpha = m_character.CharacterMaterial.GetFloat( "_OutlineAlpha" );
        float _timer = 0.0f;
        while( _timer < LERP_TIME )
        {
            Color _lerpColor = Color.Lerp( _startColor, m_character.FrozenOutlineColor, _timer / LERP_TIME );
            float _lerpSize = Mathf.Lerp( _startSize, m_character.FrozenOutlineSize, _timer / LERP_TIME );
            float _lerpAlpha = Mathf.Lerp( _startAlpha, m_character.FrozenOutlineAlpha, _timer / LERP_TIME );
            m_character.CharacterMaterial.SetColor( "_OutlineColor", _lerpColor );
            m_character.CharacterMaterial.SetFloat( "_OutlineSize", _lerpSize );
            m_character.CharacterMaterial.SetFloat( "_OutlineAlpha", _lerpAlpha );

            _timer += Time.deltaTime;
            yield return null;
        }

        m_character.CharacterMaterial.SetColor( "_OutlineColor", m_character.FrozenOutlineColor );
        m_character.CharacterMaterial.SetFloat( "_OutlineSize", m_character.FrozenOutlineSize );
        m_character.CharacterMaterial.SetFloat( "_OutlineAlpha", m_character.FrozenOutlineAlpha );
    }

    IEnumerator LerpFrozenOutlineOut()
    {
        // Stops a still-running outline fade-in so that both do not write the outline on the same
        // frames.
        StopCoroutine( "LerpFrozenOutlineIn" );
        Color _startColor = m_character.CharacterMaterial.GetColor( "_OutlineColor" );
        float _startSize = m_character.CharacterMaterial.GetFloat( "_OutlineSize" );
        float _startAlpha = m_character.CharacterMaterial.GetFloat( "_OutlineAlpha" );
        float _timer = 0.0f;
        while( _timer < LERP_TIME )
        {
            Color _lerpColor = Color.Lerp( _startColor, m_character.BaseOutlineColor, _timer / LERP_TIME );
            float _lerpSize = Mathf.Lerp( _startSize, m_character.BaseOutlineSize, _timer / LERP_TIME );
            float _lerpAlpha = Mathf.Lerp( _startAlpha, m_character.BaseOutlineAlpha, _timer / LERP_TIME );
            m_character.CharacterMaterial.SetColor( "_OutlineColor", _lerpColor );
            m_character.CharacterMaterial.SetFloat( "_OutlineSize", _lerpSize );
            m_character.CharacterMaterial.SetFloat( "_OutlineAlpha", _lerpAlpha );
            _timer += Time.deltaTime;
            yield return null;
        }

        m_character.CharacterMaterial.SetColor( "_OutlineColor", m_character.BaseOutlineColor );
        m_character.CharacterMaterial.SetFloat( "_OutlineSize", m_character.BaseOutlineSize );
        m_character.CharacterMaterial.SetFloat( "_OutlineAlpha", m_character.BaseOutlineAlpha );
        // Restored last, after the outline has reached its base values.
        m_character.CharacterMaterial.SetFloat( "_FlipNormals", 1.0f );
    }

    /// <summary>
    /// Fades the outline in, skips the starting frame, waits while IsPowerAttacking holds, then
    /// fades the outline back to base values; no particle is involved.
    /// </summary>
    IEnumerator ImmuneEffect()
    {
        StartCoroutine( "LerpImmunityOutlineIn" );
        yield return null;

        while( m_character != null && m_character.StateMachine.IsPowerAttacking )
        {
            yield return null;
        }

        StartCoroutine( "LerpImmunityOutlineOut" );
    }

    IEnumerator LerpImmunityOutlineIn()
    {
        // Only outline colour and size are faded here; alpha and _FlipNormals are left as they
        // are.
        Color _startColor = m_character.CharacterMaterial.GetColor( "_OutlineColor" );
        float _startSize = m_character.CharacterMaterial.GetFloat( "_OutlineSize" );
        float _timer = 0.0f;
        while( _timer < LERP_TIME )
        {
            Color _lerpColor = Color.Lerp( _startColor, m_character.ImmuneOutlineColor, _timer / LERP_TIME );
            float _lerpSize = Mathf.Lerp( _startSize, m_character.ImmuneOutlineSize, _timer / LERP_TIME );
            m_character.CharacterMaterial.SetColor( "_OutlineColor", _lerpColor );
            m_character.CharacterMaterial.SetFloat( "_OutlineSize", _lerpSize );

            _timer += Time.deltaTime;
            yield return null;
        }

        m_character.CharacterMaterial.SetColor( "_OutlineColor", m_character.ImmuneOutlineColor );
        m_character.CharacterMaterial.SetFloat( "_OutlineSize", m_character.ImmuneOutlineSize );
    }

    IEnumerator LerpImmunityOutlineOut()
    {
        // Stops the immunity fade-in so that it cannot overwrite this fade-out's outline values.
        StopCoroutine( "LerpImmunityOutlineIn" );
        Color _startColor = m_character.CharacterMaterial.GetColor( "_OutlineColor" );
        float _startSize = m_character.CharacterMaterial.GetFloat( "_OutlineSize" );
        float _timer = 0.0f;
        while( _timer < LERP_TIME )
        {
            Color _lerpColor = Color.Lerp( _startColor, m_character.BaseOutlineColor, _timer / LERP_TIME );
            float _lerpSize = Mathf.Lerp( _startSize, m_character.BaseOutlineSize, _timer / LERP_TIME );
            m_character.CharacterMaterial.SetColor( "_OutlineColor", _lerpColor );
            m_character.CharacterMaterial.SetFloat( "_OutlineSize", _lerpSize );
            _timer += Time.deltaTime;
            yield return null;
        }

        m_character.CharacterMaterial.SetColor( "_OutlineColor", m_character.BaseOutlineColor );
        m_character.CharacterMaterial.SetFloat( "_OutlineSize", m_character.BaseOutlineSize );
    }

    public IEnumerator ReleaseMadParticle( GameObject a_particle )
    {
        // Mad shares LerpTextureColorIn with poison, passing its own colour.
        StartCoroutine( "LerpTextureColorIn", m_character.MadTextureColor );
        while( m_character != null && m_character.IsMad)
        {
            yield return null;
        }

        // The same rule applies: the longest startLifetime plus duration, doubled at destroy.
        float m_destroyTime = 0.0f;
        foreach( ParticleSystem _system in a_particle.GetComponentsInChildren<ParticleSystem>() )
        {
            _system.loop = false;
            if( _system.startLifetime + _system.duration > m_destroyTime )
            {
                m_destroyTime = _system.startLifetime + _system.duration;    
            }
        }

        StartCoroutine( "LerpAilmentColorOut");

        Destroy( a_particle, m_destroyTime * 2.0f );
    }
}
