/*
 * Drives the flying eye of the Balor event. While m_canMove is set it orbits its starting point in
 * a figure-eight, and while m_canFire is set it fires the Balor spell's projectile straight down
 * every m_castFrequency seconds. Both flags start false and are switched by BalorRoom.
 */
using UnityEngine;

public class BalorEventEye : MonoBehaviour {

    private const float ORBIT_SPEED = 1f;
    private const float ORBIT_WIDTH = 40f;
    private const float ORBIT_HEIGHT = 3f;
    private const int EYE_COLLISION_DAMAGE = 100;

    public GameObject m_balorSpell;
    public DamageZone m_eyeCollisionDamageZone;

    private float m_orbitTime = 0f;
    private float m_timer = 0f;
    private Vector3 m_startPoint = Vector3.zero;
    private float m_castFrequency = 1.7f;
    public bool m_canFire = false;
    public bool m_canMove = false;

    void Awake () {
        // The orbit is centred on the position the eye has when it wakes.
        this.m_startPoint = this.transform.position;
        m_eyeCollisionDamageZone.Damage = EYE_COLLISION_DAMAGE;
        m_eyeCollisionDamageZone.HitSound = SoundType.Sound_Smack;
	}

    private void Start()
    {
        GameObject burst = ParticleManager.SpawnBalorCastBurstParticle();
        burst.transform.parent = this.transform;
        burst.transform.localPosition = new Vector3(0f, -2f, -5f);
    }
	
	// Update is called once per frame
	void Update () {
        // The timer keeps running while firing is off, so a shot can go out on the first frame
        // that firing is enabled.
        this.m_timer += Time.deltaTime;
        if( m_canFire && this.m_timer >= m_castFrequency )
        {
            this.CastSpell();
			this.animation.Play("EyeShoot");
            this.m_timer = 0f;
        }
        if( m_canMove )
        {
            this.m_orbitTime += Time.deltaTime;
            // x swings ±40 around the start with sin(t), and y swings ±3 with sin(2t), tracing a
            // figure-eight that repeats every 2π ≈ 6.3 s. At t ≈ 1.57 s the eye is 40 units right
            // of the start, at start height. z is pinned to 0.
            this.transform.position = new Vector3( this.m_startPoint.x + (Mathf.Sin(this.m_orbitTime * ORBIT_SPEED) * ORBIT_WIDTH), 
                                        this.m_startPoint.y + (Mathf.Sin(this.m_orbitTime * ORBIT_SPEED * 2f)) 
                                        * ORBIT_HEIGHT, 
                                        0f);
        }
	}

    //-------------------------------------------------------------------------------// 
    private void CastSpell()
    {
        Vector3 direction = Vector3.down;
        ParticleSystem[] particles = this.transform.GetComponentsInChildren<ParticleSystem>();
        
        for( int i = 0; i < particles.Length; i++ )
        {
            // Vector3.Angle(left, down) is 90°, so every child particle system gets the same start
            // rotation of about 1.571 radians.
            particles[i].startRotation = ( Mathf.Deg2Rad ) * Vector3.Angle( Vector3.left, Vector3.down );
            particles[i].Play();
        }
        
        Spell tempSpell = this.m_balorSpell.GetComponent<Spell>();
        GameObject go = Instantiate(tempSpell.Projectile, this.transform.position, 
                                    Quaternion.LookRotation(direction) * tempSpell.Projectile.transform.rotation ) as GameObject;

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AstralTearShooting);

        // A projectile without SpellMovement cannot be launched, so it is destroyed at once.
        if (go.GetComponent<SpellMovement>() != null)
        {
            go.GetComponent<SpellMovement>().InitializeProjectile(null, tempSpell.Type, direction, tempSpell.Projectile, tempSpell, null);    
        }
        else
        {
            Destroy(go);
        }
    }

}
