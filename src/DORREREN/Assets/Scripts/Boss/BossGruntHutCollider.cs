/*
 * Tilts, sways and finally collapses the hut using per-frame updates and coroutines. Edge hits
 * reported to StruckByLaunch start a Tilt coroutine that adds 11 degrees to the signed
 * m_totalRotation. Update sways the hut sinusoidally without touching that total, and calls
 * StartExplosion once the total reaches 30 degrees. StartExplosion cancels running tilts, disables
 * the collider and runs DoExplode. DoExplode keeps leaning the hut to 70 degrees, then detaches it
 * and flings every descendant with a new Rigidbody. GetDifficulty reads the same accumulated
 * rotation.
 */
using UnityEngine;
using System.Collections;

/*
 * BossGruntHutCollider - Collider for a section of the boss's hut.
 * Each hit near either edge tilts the hut towards that side. Once the hut
 * leans far enough it topples and explodes into pieces.
 */

public class BossGruntHutCollider : MonoBehaviour
{
    private const float TILT_DISTANCE_ON_HIT = 11.0f;
    private const float TILT_SPEED_ON_HIT = 20.0f;
    /// <summary>
    /// Units of movement per degree of tilt. An 11-degree hit also shifts the root about 3.67
    /// units: left for positive tilt, right for negative.
    /// </summary>
    private const float TILT_ROTATION_TO_TRANSLATION_RATIO = 0.33333334f;
    private const float TILT_PASSIVE_SCALER = 2.5f;

    private BossGrunt m_bossGrunt;

    private BoxCollider m_boxCollider;
    private float m_totalRotation;
    private bool m_startedTilt;
    private bool m_isPlayingTeeterSFX;
    private const int TEETER_SFX_LEFT = 2;
    private const int TEETER_SFX_RIGHT = 1;
    private int m_teeterSFXNumber = TEETER_SFX_RIGHT;
    private int m_timesHit;

    public void Awake()
    {
        m_bossGrunt = transform.root.GetComponent< BossGrunt >();
        m_boxCollider = collider as BoxCollider;
    }

    public void Start()
    {
        
    }

    public void Update()
    {
        if(!m_startedTilt)
        {
            // Two hits on one side give 22 degrees and do not topple the hut; a third gives 33 and
            // starts the explosion. Hits on opposite sides cancel in the signed total.
            if(Mathf.Abs(m_totalRotation) >= 30.0f)
            {
                StartExplosion();
            }
            else
            {
                transform.root.Rotate(Vector3.back, TILT_PASSIVE_SCALER * Time.deltaTime * Mathf.Sin(Time.timeSinceLevelLoad));
                transform.root.position += Vector3.left * TILT_ROTATION_TO_TRANSLATION_RATIO * TILT_PASSIVE_SCALER * Time.deltaTime * Mathf.Sin(Time.timeSinceLevelLoad);
                // The sound fires only near a sway peak. m_isPlayingTeeterSFX latches it so it
                // plays once per peak, and clears once the sine drops back below 0.99.
                if (Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad)) > 0.99f)
                {
                    if (m_isPlayingTeeterSFX == false && m_teeterSFXNumber == TEETER_SFX_RIGHT)
                    {
                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyTeeterRight);
                        m_isPlayingTeeterSFX = true;
                        m_teeterSFXNumber++;
                    }
                    else if (m_isPlayingTeeterSFX == false && m_teeterSFXNumber == TEETER_SFX_LEFT)
                    {
                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyTeeterLeft);
                        m_isPlayingTeeterSFX = true;
                        m_teeterSFXNumber--;
                    }
                }
                else
                {
                    m_isPlayingTeeterSFX = false;
                }
            }
        }   
    }

    public void StruckByLaunch(Character a_character, ControllerColliderHit a_hit)
    {
        m_bossGrunt.animation.Play("flinch");
        m_bossGrunt.animation.PlayQueued("dance");

        // Hits within a third of the collider's size.x of the left edge tilt negative, and of the
        // right edge tilt positive. Hits in the middle only play the flinch.
        if(Mathf.Abs(m_boxCollider.bounds.min.x - a_hit.point.x) < m_boxCollider.size.x / 3.0f)
        {
            StartCoroutine("Tilt", -TILT_DISTANCE_ON_HIT);
        }
        else if(Mathf.Abs(m_boxCollider.bounds.max.x - a_hit.point.x) < m_boxCollider.size.x / 3.0f)
        {
            StartCoroutine("Tilt", TILT_DISTANCE_ON_HIT);      
        }
    }

    /// <summary>
    /// Applies the tilt at 20 degrees per second, with the last frame clamped by Mathf.Min so the
    /// total equals the requested amount; 11 degrees take about 0.55 seconds. Overlapping
    /// coroutines each add their own share.
    /// </summary>
    private IEnumerator Tilt(float a_tilt)
    {
        float _sign = Mathf.Sign(a_tilt);
        a_tilt = Mathf.Abs(a_tilt);

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyTowerTilting);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyTowerHit);


        // Counts only edge hits, since middle hits never start Tilt; DoExplode picks its falling
        // sound from this count.
        m_timesHit = m_timesHit + 1;
       


        while(a_tilt > 0.0f)
        {
            float _frameTilt = Mathf.Min(Time.deltaTime * TILT_SPEED_ON_HIT, a_tilt);
            
            transform.root.Rotate(Vector3.back, _frameTilt * _sign);
            m_totalRotation += _frameTilt * _sign;
            transform.root.position += Vector3.left * _frameTilt * TILT_ROTATION_TO_TRANSLATION_RATIO * _sign;

            a_tilt -= _frameTilt;
            yield return null;
        }
    }

    private IEnumerator DoExplode()
    {
        if (m_timesHit == 0)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyTeeterFallingNoHits); // if 0 times hit, play 0 hits SFX
        }
        else if (m_timesHit == 1)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyTeeterFallingOneHit);
        }
        else
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyTeeterFallingTwoHits);
        }
        

        float _rotSpeed = 7.0f;

        // The fall starts at 7 degrees per second, gains 5 each second and keeps the lean's sign.
        // Unity's Mathf.Sign returns 1 for zero, so a hut toppled before any hit falls in the
        // positive direction.
        while(Mathf.Abs(m_totalRotation) < 70.0f)
        {
            transform.root.Rotate(Vector3.back, Time.deltaTime * _rotSpeed * Mathf.Sign(m_totalRotation));
            transform.root.position += Vector3.left * _rotSpeed * TILT_ROTATION_TO_TRANSLATION_RATIO * Mathf.Sign(m_totalRotation) * Time.deltaTime;

            m_totalRotation += Time.deltaTime * _rotSpeed * Mathf.Sign(m_totalRotation);
            _rotSpeed += Time.deltaTime * 5.0f;
            yield return null;
        }

        transform.parent = null;
        transform.tag = "CleanUp";

        // Children are visited last to first, and Explode recurses, so every descendant gets its
        // own Rigidbody.
        for(int i = transform.childCount - 1; i >= 0; --i)
        {
            Explode(transform.GetChild(i));
        }
        m_bossGrunt.SetRegular();
    }

    private void Explode(Transform a_transform)
    {
        a_transform.tag = "CleanUp";
        Rigidbody _rigid = a_transform.gameObject.AddComponent< Rigidbody >();
        _rigid.AddForce(Random.insideUnitSphere * Random.Range(15.0f, 35.0f), ForceMode.Impulse);
        _rigid.AddTorque(Random.insideUnitSphere * Random.Range(5.0f, 15.0f), ForceMode.Impulse);
        for(int i = a_transform.childCount - 1; i >= 0; --i)
        {
            Explode(a_transform.GetChild(i));
        }
    }
    public void StruckByLokiBreath()
    {
        StartExplosion();
        
        Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_KILL_GRUNTY_WITH_LOKI);
    }

    private void StartExplosion()
    {
        // Stopping coroutines keeps a running Tilt from adding rotation during the fall, and
        // disabling the collider ends further launch hits.
        StopAllCoroutines();
        StartCoroutine("DoExplode");
        m_boxCollider.enabled = false;
        m_startedTilt = true;
    }

    public int GetDifficulty()
    {
        // Maps tilt to a level from 1 to 9. For example, 0 degrees gives 1, 22 degrees gives
        // floor(7.33) = 7, and 33 degrees gives 11, clamped to 9.
        return Mathf.Clamp(Mathf.FloorToInt(Mathf.Abs(m_totalRotation) / 3.0f), 1, 9);
    }
}
