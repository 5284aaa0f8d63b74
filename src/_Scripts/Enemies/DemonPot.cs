/*
 * Stationary pot enemy that gets a random texture and tint on spawn. While its trigger child
 * reports a player nearby, it repeatedly lobs its equipped spell up and to one side. Update starts
 * the Attack coroutine whenever m_canAttack is set and no attack is running, and Attack holds
 * m_attacking true for one full cycle. Damage subtracts health directly; at zero or below, Killed
 * stops attacks, plays break effects and destroys the pot with its looping wobble sound.
 */
using UnityEngine;
using System.Collections;

public class DemonPot : Enemy 
{
	#region Public Variables
	public Transform m_castPoint;
	/// <summary>
	/// Set by DemonPotCollider while a player is inside its trigger; Start resets it to false.
	/// </summary>
	public bool m_canAttack;
	public Texture[] m_potTextures;
	#endregion
	#region Private Variables
	
	/// <summary>
	/// True from the start of an Attack cycle until its final wait ends, which keeps Update from
	/// starting overlapping attacks.
	/// </summary>
	private bool m_attacking;
	private Color[] m_potColors;
	/// <summary>
	/// Looping wobble sound for the pot's life. Update retries each frame until SoundManager
	/// returns a source.
	/// </summary>
	private AudioSource m_lifetimeWobbleSFX;
	#endregion
	#region Public Functions
	
	protected override void Start()
	{
		base.Start();
		
		m_potColors = new Color[]
		{
			new Color(126.0f / 255.0f, 115.0f / 255.0f, 115.0f / 255.0f),
			new Color(66.0f  / 255.0f, 54.0f  / 255.0f, 16.0f  / 255.0f),
			new Color(44.0f  / 255.0f, 47.0f  / 255.0f, 79.0f  / 255.0f),
			new Color(1.0f, 1.0f, 1.0f),
			new Color(35.0f  / 255.0f, 56.0f  / 255.0f, 34.0f  / 255.0f),
			new Color(35.0f  / 255.0f, 20.0f  / 255.0f, 20.0f  / 255.0f),
		};
		
		// Random.Range with int bounds excludes the upper bound, so both indices stay inside their
		// arrays. m_potTextures needs at least one entry, and texture and tint are picked
		// independently.
		int randomPotTexture = Random.Range(0, m_potTextures.Length);
		int randomPotColor = Random.Range(0, m_potColors.Length);
		transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", m_potTextures[randomPotTexture]);
		transform.FindChild("Renderer").renderer.material.SetColor("_Color", m_potColors[randomPotColor]);
		
		m_characterArchetype = Character.CharacterArchetype.TYPE_Grunt;
		
		m_currentHealth          = m_maxHealth;
		m_currentMana            = m_maxMana;
		m_canAttack              = false;
		
		m_attacking              = false;
		
		EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);
		// Gravity is set on the prefab's Spell before cloning, so the equipped copy has gravity as
		// well.
		m_startSpell.GetComponent<Spell>().m_hasGravity = true;
		EquipSpell(Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject, true);
	}
	
	protected override void Update()
	{		
		// StartCoroutine runs Attack up to its first yield at once, so m_attacking is already true
		// next frame and no second coroutine starts.
		if(m_canAttack && !m_attacking)
		{
			StartCoroutine("Attack");
		}
		
		base.Update();
		
		if(m_lifetimeWobbleSFX == null)
		{
			m_lifetimeWobbleSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_DemonPotWobble);
			if(m_lifetimeWobbleSFX != null)
			{
				m_lifetimeWobbleSFX.loop = true;
			}
		}
	}
	
	public override void StopAttacks()
	{
		StopCoroutine("Attack");
	}
	
	private IEnumerator Attack()
	{
		m_attacking = true;
		
		transform.FindChild("Renderer").animation.CrossFade("demonPotAttack");
		// Fires 0.3 s before the attack clip ends. With the waits below, a cycle lasts the clip
		// length plus 1.7 s; a 1.0 s clip fires at 0.7 s and allows the next attack at 2.7 s.
		yield return new WaitForSeconds(transform.FindChild("Renderer").animation["demonPotAttack"].length - 0.3f);
		
		//-------------------------------------------
		// calculate shooting direction and shoot this bitch
		//-------------------------------------------
		Vector3 _direction = Vector3.zero;
		
		// The projectile spawns at the cast point with z forced to 0.
		GameObject _projectile = Instantiate(	m_equippedSpell.Projectile, 
												new Vector3(m_castPoint.position.x, m_castPoint.position.y, 0.0f), 
												Quaternion.identity * m_equippedSpell.Projectile.transform.rotation) as GameObject;
		// Launches up-left or up-right, with the same upward component either way.
		if (DravalixMath.FiftyFifty())
        {
            _direction = new Vector3(0.4f, 0.6f, 0.0f);
        }
        else
        {
            _direction = new Vector3(-0.4f, 0.6f, 0.0f);
        }
		_projectile.GetComponent<SpellMovement>().InitializeProjectile(
		                                                               this,
        		                                                       m_equippedSpell.Type,
		                                                               _direction,
            		                                                   m_equippedSpell.Projectile
		                                                               );
		yield return new WaitForSeconds(0.3f);
		
		transform.FindChild("Renderer").animation.Play("idle");
		
		yield return new WaitForSeconds(1.7f);
		
		m_attacking = false;
	}
	
	public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
	{
        // update health
        m_currentHealth -= a_damageAmount;

        // update character stats based on new health
        if (m_currentHealth > 0)
        {
        }
        else if (m_currentHealth <= 0)
        {
            // Damage that brings health to zero or below destroys the pot outright; the stagger,
            // momentum and flinch arguments are not used.
            Killed(Vector3.zero);
        }
	}
	
	public override bool Killed(Vector3 a_momentum)
	{
		StopAttacks();
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BreakPot);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_DemonPotDeath);
		ParticleManager.SpawnDemonPotBreakParticle(transform.position);
		// Destroying the AudioSource component stops the looping wobble before the game object
		// itself is destroyed.
		Destroy(m_lifetimeWobbleSFX);
		Destroy(gameObject);
		return true;
	}
	#endregion
}
