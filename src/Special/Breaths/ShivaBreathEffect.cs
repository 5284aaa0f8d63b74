/*
 * Fires a beam from the owner's head for a set time and damages the first enemy it meets.
 * Initialize subscribes to module changes, stores the settings and starts EyeBeam. Each frame,
 * EyeBeam raycasts ahead and down, stops at the nearest blocking tag or enemy, applies
 * rate-limited damage and stretches the beam to that point. ResetTimer extends the beam and a
 * module change ends it. Once the loop ends, the coroutine destroys its effects and this
 * component; OnDestroy then unsubscribes and destroys the looping sound.
 */
using UnityEngine;
using System.Collections;

public class ShivaBreathEffect : MonoBehaviour
{
    private LevelManager    m_level          = null;
    private Character       m_owner          = null;
    private GameObject      m_beamObject     = null;
    private float           m_time           = 0;
    private float           m_timer          = 0;
    /// <summary>
    /// Minimum seconds between hits, shared across all targets; m_damageTimer counts up toward it.
    /// </summary>
    private float           m_damageRate     = 0;
    private float           m_damageTimer    = 0;
    private int             m_damageAmount   = 0;
    private AudioSource     m_lasorSFX       = null;

    public void Initialize(Character a_owner, float a_duration, float a_damageRate, int a_damageAmount)
    {
        m_level = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level;
        m_level.ModuleChanged += Level_ModuleChanged;

        m_owner = a_owner;
        m_time = a_duration;
        m_timer = 0;
        m_damageRate = a_damageRate;
        m_damageTimer = 0;
        m_damageAmount = a_damageAmount;

        StartCoroutine("EyeBeam");
    }

    public void ResetTimer()
    {
        m_timer = 0;
    }

    private void Level_ModuleChanged()
    {
        // Jumping the elapsed time to the full duration ends the loop at its next check, so
        // cleanup runs as usual.
        m_timer = m_time;
    }

    protected void OnDestroy()
    {
        m_level.ModuleChanged -= Level_ModuleChanged;

        Destroy(m_lasorSFX);
    }

    private IEnumerator EyeBeam()
    {
        GameObject _laserBase = ParticleManager.SpawnShivaLaserBaseParticle(new Vector3(m_owner.transform.position.x, m_owner.collider.bounds.max.y, 0));
        GameObject _laserEnd = ParticleManager.SpawnShivaLaserEndParticle(new Vector3(m_owner.transform.position.x, m_owner.collider.bounds.max.y, 0));
        m_beamObject = Instantiate(Resources.Load("Particle/BreathEffects/Shiva/Laser/ShivaLaser") as GameObject, _laserBase.transform.position, Quaternion.identity) as GameObject;
        m_beamObject.transform.parent = m_owner.transform;
        
        m_lasorSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_ShivaLaser);
        if(m_lasorSFX != null)
        {
            m_lasorSFX.loop = true;
        }

        while (m_timer < m_time)
        {
            m_timer += Time.deltaTime;
            m_damageTimer += Time.deltaTime;

            if (_laserBase != null && _laserEnd != null && m_beamObject != null)
            {
                Vector3 _basePosition = m_owner.m_headPoint.position + Vector3.up * 2.0f + Vector3.back * 3.0f;
                _laserBase.transform.position = _basePosition;

                // With Forward as 1 this is (0.8, -0.2, 0), a slant ahead and downward; the int
                // cast lets Forward flip the x part.
                Vector3 _lookDirection = new Vector3(0.8f * (int)m_owner.Forward, -0.2f, 0);
                RaycastHit[] _hitInfos = Physics.RaycastAll(new Vector3(_basePosition.x, _basePosition.y, 0), _lookDirection, Mathf.Infinity);
                // RaycastAll returns hits in no set order, so they are sorted nearest first.
                System.Array.Sort(_hitInfos, delegate(RaycastHit _hit1, RaycastHit _hit2) { return _hit1.distance.CompareTo(_hit2.distance); });

                // If no hit stops the beam, these stay zero, which gives a zero-length beam and
                // puts the end effect at the world origin.
                Vector3 _endPoint = Vector3.zero;
                float _distance = 0;
                for (int i = 0; i < _hitInfos.Length; ++i)
                {        
                    Character _char = _hitInfos[i].collider.gameObject.GetComponent<Character>();

                    // Seasonal, OneWay or any tag containing Boundary stops the beam without
                    // damage; other non-enemy colliders are passed through.
                    if (_hitInfos[i].collider.gameObject.CompareTag("Seasonal") ||
                        _hitInfos[i].collider.gameObject.CompareTag("OneWay") ||
                        _hitInfos[i].collider.gameObject.tag.Contains("Boundary"))
                    {
                        _endPoint = _hitInfos[i].point;
                        _distance = _hitInfos[i].distance;
                        break;
                    }

                    if (_char != null && FactionManager.IsEnemy(m_owner, _char))
                    {
                        // Damage lands at most once per m_damageRate seconds: with a rate of 0.5,
                        // the enemy in the beam takes damage about every half second.
                        if (m_damageTimer >= m_damageRate)
                        {
                            m_damageTimer = 0.0f;
                            _char.TakeDamage(m_owner, DamageType.DAMAGE_GenericBreath, m_damageAmount, 0, Vector3.zero, 0.0f, true, true);
                        }
                        _endPoint = _hitInfos[i].point;
                        _distance = _hitInfos[i].distance;
                        break;
                    }
                }
                m_beamObject.transform.rotation = Quaternion.LookRotation(_lookDirection, Vector3.up);
                // LookRotation points local z along the beam; the extra 90 degree turn about x
                // swings local y onto it.
                m_beamObject.transform.Rotate(90, 0, 0);

                // The length scale is half the hit distance divided by this component's own x
                // scale: a distance of 10 with scale 1 gives 5.
                m_beamObject.transform.localScale = new Vector3(m_beamObject.transform.localScale.x, (_distance / 2) * (1 / transform.localScale.x), m_beamObject.transform.localScale.z);
                // The beam is centred on the midpoint between the base (flattened to z 0) and the
                // end point, lowered by 0.8.
                m_beamObject.transform.position = (new Vector3(_laserBase.transform.position.x, _laserBase.transform.position.y, 0) + _endPoint) / 2 + Vector3.down * 0.8f;

                _laserBase.transform.position = _basePosition;
                _laserEnd.transform.position = _endPoint;
            }
            yield return null;
        }

        Destroy(_laserEnd);
        Destroy(_laserBase);
        Destroy(m_beamObject);

        Destroy(this);
    }
}
