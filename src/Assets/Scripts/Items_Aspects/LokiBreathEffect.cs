/*
 * Shakes the camera and repeatedly staggers nearby enemies for a fixed lifetime. Initialize must
 * be called once after the component is added: it subscribes to the level's ModuleChanged event,
 * starts a looping earthquake sound, staggers everything in range at once and schedules its own
 * removal. Update then repeats the stagger every m_rate seconds around the owner. A module change
 * stops the shake early, and OnDestroy unsubscribes and removes the sound.
 */
using UnityEngine;

public class LokiBreathEffect : MonoBehaviour
{
    private LevelManager m_level;
    private Character m_owner;
    private float m_rate;
    private float m_timer;
    private float m_radius;
	private AudioSource m_earthquakeSFX;
	
	public void Initialize(Character a_character, float a_lifetime, float a_rate, float a_intensity, float a_radius = float.PositiveInfinity)
	{
        m_level = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level;
        m_level.ModuleChanged += Level_ModuleChanged;
		m_owner = a_character;
        m_rate = a_rate;
        m_timer = 0f;
        m_radius = a_radius;
        Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(a_lifetime, a_intensity, true);
        // The sphere is centred on the owner's collider bounds, and its radius defaults to
        // float.PositiveInfinity when the caller gives none.
        Collider[] _colliders = Physics.OverlapSphere(a_character.collider.bounds.center, m_radius);

		m_earthquakeSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_LokiBreath);
        if (m_earthquakeSFX != null)
        {
            m_earthquakeSFX.loop = true;
        }
		
        for (int i = 0; i < _colliders.Length; ++i) 
        {
            Character _character = _colliders[i].GetComponent<Character>();
            if (_character != null &&
                FactionManager.IsEnemy(m_owner, _character) &&
                !_character.IsBoss)
            {
                // Damage is 0 and stagger equals the target's MaxStagger, so the hit only
                // staggers, pushing downward.
                _character.TakeDamage(m_owner, DamageType.DAMAGE_LokiBreath, 0, _character.MaxStagger, Vector3.down, 0.25f);
            }
            else if (_colliders[i].GetComponent<BossGruntHutCollider>())
            {
                _character = _colliders[i].transform.root.GetComponent<Character>();
                _character.TakeDamage(m_owner, DamageType.DAMAGE_LokiBreath, 0, _character.MaxStagger, Vector3.down, 0.25f);
            }
        }
        
        Destroy(this, a_lifetime);
	}

    private void Level_ModuleChanged()
    {
        Camera.main.GetComponent<CameraFollow>().CameraShake = false;
        Destroy(this);
        Destroy(m_earthquakeSFX);
    }

    private void OnDestroy()
    {
        m_level.ModuleChanged -= Level_ModuleChanged;
        Destroy(m_earthquakeSFX);
    }
	
    private void Update()
    {
        m_timer += Time.deltaTime;
        if(m_timer >= m_rate)
        {
            // Resetting to zero rather than subtracting m_rate means at most one pulse per frame,
            // and any overshoot is dropped.
            m_timer = 0f;
            Collider[] _colliders = Physics.OverlapSphere(m_owner.collider.bounds.center, m_radius);
            for(int i = 0; i < _colliders.Length; ++i)
            {
                Character _character = _colliders[i].GetComponent<Character>();
                if(_character != null && 
                   !_character.IsBoss &&
                   FactionManager.IsEnemy(m_owner, _character))
                {
                    _character.TakeDamage(m_owner, DamageType.DAMAGE_GenericBreath, 0, _character.MaxStagger, Vector3.down, 0.25f);
                }
            }
        }
    }
}
