/*
 * Implements an ice damage zone that moves each frame: a vertical pillar rises at Speed, and a
 * sideways one moves left. Start offsets it by half its collider size and schedules its
 * destruction after 2 s (vertical) or 10 s (sideways).
 */
using UnityEngine;

public class IcePillar : DamageZone
{
	private const int DAMAGE = 50;
	
	public bool m_sideways = false;
	private float m_speed = 200;
	public float Speed
	{
		get
		{
			return m_speed;
		}
		set
		{
			m_speed = value;
		}
	}

	public override void Awake()
	{
		base.Awake();
		Damage = DAMAGE;
		DamageType = DamageType.DAMAGE_Ice;
	}
	
	public override void Start()
	{
		base.Start();
		
		HitSound = SoundType.Sound_Smack;

		if(m_sideways)
		{
			Destroy(gameObject, 10f);
		}
		else
		{
			Destroy(gameObject, 2f);
		}
		gameObject.tag = "CleanUp";
		
		if(!m_sideways)
		{
			// Shifts down half the height, or right half the width, so the pillar starts offset
			// from its spawn point.
			transform.position -= new Vector3(0, collider.bounds.size.y/2, 0);
		}
		else
		{
			transform.position += new Vector3(collider.bounds.size.x/2, 0, 0);
		}
	}

	public override void Update()
	{
		base.Update();

		if(m_sideways)
		{
			// At the default 200 units per second and 60 fps, each frame moves about 3.3 units.
			transform.position += new Vector3(-m_speed * Time.deltaTime, 0);
		}
		else
		{
			transform.position += new Vector3(0, m_speed * Time.deltaTime);
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(collider.bounds.center, collider.bounds.size);
	}
}
