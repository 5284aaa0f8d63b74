/*
 * Shows a damage zone as a burst of rain that extends, lingers and then drains away, and runs
 * DamageZone's per-frame logic only while the rain is active. Start records the zone's resting y
 * position, y scale and collider bounds, then collapses the zone to zero height at its top edge.
 * StartRain restarts MakeItRain, which grows the zone back to its recorded scale, waits
 * RainPersistance seconds, shrinks it to zero and collapses it again.
 */
using UnityEngine;
using System.Collections;

public class PoisonRain : DamageZone
{	
	public float RainSpeed;
	public float RainPersistance;
	
	private float m_initialPositionY;
	private float m_initialScaleY;
	private bool m_isActive;
	
	private float m_initialTopY;
	private float m_initialBottomY;
	
	public override void Start()
	{
		base.Start();
		
		m_initialPositionY = this.transform.position.y;
		m_initialScaleY = this.transform.localScale.y;
		m_initialBottomY = this.collider.bounds.min.y;
		m_initialTopY = this.collider.bounds.max.y;
		
		InitializeRainZone();
	}
	
	public override void Update()
	{
		if(m_isActive)
		{
			base.Update();
		}
	}
	
	public void StartRain()
	{				
		SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BreakPot );
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAcidRain);
		
		// Restarting from the current scale means a second call during the rain does not stack two
		// animations on the transform.
		StopCoroutine( "MakeItRain" );
		
		StartCoroutine( "MakeItRain" );
	}
	
	public IEnumerator MakeItRain()
	{
		
		m_isActive = true;
		while(this.transform.localScale.y < m_initialScaleY)
		{
			// Moving the centre at half the scale rate keeps the top edge fixed for a mesh centred
			// on its pivot: when the scale grows by 1, the centre drops by 0.5.
			this.transform.localScale = new Vector3( this.transform.localScale.x, Mathf.MoveTowards( this.transform.localScale.y, m_initialScaleY, RainSpeed * Time.deltaTime ), this.transform.localScale.z );
			this.transform.position = new Vector3( this.transform.position.x, Mathf.MoveTowards( this.transform.position.y, m_initialPositionY, (RainSpeed / 2) * Time.deltaTime ),this.transform.position.z );
			
			yield return null;
		}
		
		yield return new WaitForSeconds( RainPersistance );
		
		while(this.transform.localScale.y > 0)
		{
			// While shrinking, the centre moves down at half the rate, so the bottom edge holds
			// still and the rain seems to drain out of the zone's bottom.
			this.transform.localScale = new Vector3( this.transform.localScale.x, Mathf.MoveTowards( this.transform.localScale.y, 0, RainSpeed * Time.deltaTime ), this.transform.localScale.z );
			this.transform.position = new Vector3( this.transform.position.x, Mathf.MoveTowards( this.transform.position.y, m_initialBottomY, (RainSpeed / 2) * Time.deltaTime ),this.transform.position.z );
			
			yield return null;
		}
		
		m_isActive = false;
		InitializeRainZone();
	}
	
	private void InitializeRainZone()
	{
		// The zone is parked at zero height at the original top of its collider, ready for the
		// next StartRain.
		this.transform.position = new Vector3( this.transform.position.x, m_initialTopY, this.transform.position.z );
		this.transform.localScale = new Vector3( this.transform.localScale.x, 0, this.transform.localScale.z );		
	}
}
