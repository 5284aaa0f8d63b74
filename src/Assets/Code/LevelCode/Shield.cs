/*
 * Runs a shield attached under a character. Start finds the owning Character in the root hierarchy
 * and flags it as owning a shield. ShieldHit decides from facing direction whether a player or
 * spell hit is blocked. Blocked player hits lower the strength, change the shield colour and start
 * a fade. Update plays that fade and breaks the shield if its owner disappears.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
	/// <summary>
	/// Only blocked player hits lower this, and the shield breaks when it reaches exactly 0.
	/// </summary>
	public int m_shieldStrength = -1;
	
	private Character m_character = null;
	private bool m_shieldHit = false;
	/// <summary>
	/// Both alphas use a 0 to 255 scale, and Update divides by 255 when it applies the colour.
	/// </summary>
	private float m_hitAlpha = 255f;
	private float m_standardAlpha = 50f;
	private float m_effectTimer = 0f;
	private float m_effectTime = 0.5f;
	private Color m_currentColor = new Color (Color.red.r, Color.red.g, Color.red.b, 50f);
	private bool m_effectPlaying = false;
	
	public bool m_fullShield = false;
		
	private float m_lerpAlpha = 0;
	
		
		public void Start()
	{
		// Later code uses m_character without a null check, so a Character must exist somewhere
		// under the root.
		m_character = transform.root.GetComponentInChildren<Character>();
		m_character.OwnsAShield = true;
		m_shieldHit = false;
		

		if (animation != null && animation["ShieldWiggle"] != null)
		{
			animation.Play("ShieldWiggle");
		}
	}
	
	void Update ()
	{

		
		// Lerp the alpha channel for the shield color
		if (m_effectPlaying)
		{
			m_effectTimer += Time.deltaTime;
			
			// At a timer of 0.25 with a 0.5 effect time, the lerp gives 255 + (50 - 255) * 0.5 =
			// 152.5, which is applied as alpha 0.6.
			m_lerpAlpha = Mathf.Lerp(m_hitAlpha, m_standardAlpha, m_effectTimer / m_effectTime);
			
			transform.renderer.material.SetColor("_Color", new Color(m_currentColor.r, m_currentColor.g, m_currentColor.b, m_lerpAlpha / 255f));
			
			if (m_effectTimer >= m_effectTime)
			{
				m_effectPlaying = false;
			}
		}
			
		// Destroy the shield if the character is gone
		if (m_character == null)
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShieldBreak);
			ParticleManager.SpawnShieldBreakParticle(transform.position);
			
			Destroy(gameObject);
		}
	}
		
		/// <summary>
		/// Returns whether this hit was blocked. The player branch takes priority, so a_spell is
		/// only looked at when a_player is null.
		/// </summary>
		public bool ShieldHit(Player a_player, SpellMovement a_spell = null)
	{
			
		// Hit from a player
		if (a_player != null)
		{
			// If the player is in front, take damage
			if (m_character.Forward != a_player.Forward || m_fullShield)
			{
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShieldHit);
				
				// Weaken the shield
				m_shieldStrength --;
								
				// Push the player back a bit
				a_player.TakeDamage(this, DamageType.DAMAGE_Shield, 0, 0, Vector3.zero, 0.1f, true, true);
				m_shieldHit = true;
					
				// Smoke effect
				ParticleManager.SpawnHitSmokeParticle(a_player, transform.position, true);
							
					// Set the color
					if (m_shieldStrength == 2)
				{
					m_currentColor = new Color(230f / 255f, 60f / 255f, 8f / 255f, m_standardAlpha);
					transform.renderer.material.SetColor("_Color", m_currentColor);
				}
				if (m_shieldStrength == 1)
				{
					m_currentColor = new Color(41f / 255f, 86f / 255f, 55f / 255f, m_standardAlpha);
					transform.renderer.material.SetColor("_Color", m_currentColor);
				}
				
				// Shield hit effect
				m_effectPlaying = true;
				
				if (animation != null && animation["ShieldHit"] != null)
				{
					animation.Play("ShieldHit");
				}
				
				if (animation != null && animation["ShieldWiggle"] != null)
				{
					animation.PlayQueued("ShieldWiggle", QueueMode.CompleteOthers);
				}
				
				// Restarts the fade so that repeated hits replay it from full alpha.
				m_effectTimer = 0;
			}
			else
			{
				m_shieldHit = false;
			}
		}
		// Hit from a spell
		else if (a_spell != null)
		{
				// A right-facing owner blocks spells moving left or with zero x, and a left-facing
				// owner blocks the mirror case. Spell blocks never lower the strength.
				if (m_character.Forward == Character.ForwardDirection.FORWARD_Right && a_spell.Direction.x <= 0 || 
					(m_character.Forward == Character.ForwardDirection.FORWARD_Left && a_spell.Direction.x >= 0) || m_fullShield)
			{
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShieldHit);
					m_shieldHit = true;
			}
				else
				m_shieldHit = false;
		}
		
		// Break the shield
		if (m_shieldStrength == 0)
		{
			m_character.OwnsAShield = false;
			
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShieldBreak);
			ParticleManager.SpawnShieldBreakParticle(transform.position);
			
			Destroy(gameObject);
		}
		
		return m_shieldHit;
	}
	
	public Character Owner
	{
		get { return m_character; }
	}
}
