/*
 * Raises and lowers a group of ice spike sprites with a fog effect, and switches their hurtboxes
 * on only once the spikes are up. SetSpikesActive is the entry point. It swaps between the
 * RaiseSpikes and LowerSpikes coroutines, which stretch or flatten every art object's y scale over
 * 50 frames. The fog handle in m_iceParticle is shared by both coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceSpikes : MonoBehaviour 
{
	public GameObject[] spikeArt;
	public GameObject[] hurtboxes;

	public bool m_useHumbabaParticles;
	
	private bool m_spikesActive;
	private GameObject m_iceParticle;
	
	// Use this for initialization
	void Start ()
	{
		m_spikesActive = false;
		
		for(int i = spikeArt.Length - 1; i >= 0; i--)
		{
			// Spikes start flat, so the first raise grows them from nothing.
			spikeArt[i].transform.localScale = new Vector3( 1, 0, 1);
		}
		
		SetEnableSpikeArt( false );
		SetEnableHurtboxes( false );
	}
	
	public void SetSpikesActive(bool a_active)
	{
		// A repeated request for the current state does nothing, so the sound does not replay and
		// no animation restarts.
		if(a_active != m_spikesActive)
		{
			m_spikesActive = a_active;
			
			if( m_spikesActive )
			{
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BossAlchIceSpikesRising );
				// The coroutines are started and stopped by name so the opposite animation can be
				// cut off partway; the new one continues from the current height.
				StopCoroutine( "LowerSpikes" );
				StartCoroutine( "RaiseSpikes" );
			}
			else
			{
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BossAlchIceSpikesLowering );
				StopCoroutine( "RaiseSpikes" );
				StartCoroutine( "LowerSpikes" );
			}
		}
	}
	
	public void SetSource(Character a_source)
	{
        foreach(GameObject hutbox in hurtboxes)
        {
            hutbox.GetComponent<Spikes>().Source = a_source;
        }
	}
	
	IEnumerator RaiseSpikes()
	{	
		// Any fog left by an unfinished lowering is removed first, so two fog effects never
		// overlap.
		if( m_iceParticle != null )
		{
			ParticleManager.KillParticleTrail( m_iceParticle );
		}

		if( !m_useHumbabaParticles )
		{
			m_iceParticle = ParticleManager.SpawnAlchemistIceFog( this.transform.position + new Vector3( 9.0f, -4.5f, 0.0f ) );
		}
		else
		{
			m_iceParticle = ParticleManager.SpawnHumbabaIceFog( this.transform.position + new Vector3( 9.0f, -4.0f, 0.0f ) );
		}

		SetEnableSpikeArt( true );
		
		for(int count = 0; count < 50; count++)
		{
			for( int i = spikeArt.Length - 1; i >= 0; i-- ) 
			{
				// Lerp closes a fixed share of the gap each frame, so the height only approaches
				// 1. At 60 frames per second each step closes about 3.3%, which leaves the spikes
				// near 0.82 after 50 frames.
				spikeArt[i].transform.localScale = new Vector3( 1, Mathf.Lerp( spikeArt[i].transform.localScale.y, 1, Time.deltaTime * 2 ), 1);
			}
			
			yield return null;
		}
		
		SetEnableHurtboxes( true );
	}
	
	IEnumerator LowerSpikes()
	{
		// Hurtboxes go off before the art shrinks, so retracting spikes deal no damage.
		SetEnableHurtboxes( false );
		
		for(int count = 0; count < 50; count++)
		{	
			for(int i = spikeArt.Length - 1; i >= 0; i-- ) 
			{
				spikeArt[i].transform.localScale = new Vector3( 1, Mathf.Lerp( spikeArt[i].transform.localScale.y, 0, Time.deltaTime * 2 ), 1);
			}
			
			yield return null;	
		}
		
		SetEnableSpikeArt( false );

		yield return new WaitForSeconds( 0.5f );
		ParticleManager.KillParticleTrail( m_iceParticle );
		m_iceParticle = null;
	}
	
	public void KillSpikes()
	{
		foreach(GameObject hurtbox in hurtboxes)
		{
			Spikes spike = hurtbox.GetComponent<Spikes>();
            Destroy(spike);
			Destroy(hurtbox.collider);
		}
	}
	
	void SetEnableSpikeArt(bool a_enabled)
	{
		for(int i = spikeArt.Length - 1; i >= 0; i--)
		{
			spikeArt[i].SetActive( a_enabled );
		}
	}
	
	void SetEnableHurtboxes(bool a_enabled)
	{
        foreach(GameObject hutbox in hurtboxes)
        {
            hutbox.GetComponent<Spikes>().enabled = a_enabled;
            hutbox.collider.enabled = a_enabled;
         }        
    }
}
