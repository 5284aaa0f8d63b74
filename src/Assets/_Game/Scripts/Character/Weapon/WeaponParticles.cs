/*
 * Drives a weapon's charge visuals: particle effects at a tagged child point, and the emission
 * amount on the weapon's material, both following the owning character's power charge.
 * StartChargeEffect spawns the charge-up particle and enters the charge-up state. Update then runs
 * one state handler per frame, which moves on to full charge, a semi-charged swing or charge-down
 * according to the character's state machine and charge amount. Charge-down stops the active
 * particle from looping, destroys it after its longest remaining lifetime, and fades emission back
 * to the value read at Start over that same time before going idle. Initialize must supply the
 * character, because with none the charge-up state goes straight to charge-down.
 */
using UnityEngine;

public class WeaponParticles : MonoBehaviour 
{
	private enum ChargeState
	{
		CHARGE_None = 0,
		CHARGE_ChargeUp,
		CHARGE_SemiChargeSwing,
		CHARGE_FullCharge,
		CHARGE_ChargeDown,

		CHARGE_Max,
	}

	private ChargeState		m_chargeState;

	// Charge Particles
	private GameObject m_chargeUpParticle;
	private GameObject m_fullChargeParticle;
	/// <summary>
	/// Seconds before the stopped charge particle is destroyed; ChargeDown also uses it as the
	/// length of the emission fade.
	/// </summary>
	private float m_chargeParticleKillTime;
	private float m_chargeDownTimer;
	private float m_chargeDownStartEmissive;

	private Character		m_character;

	// Particle spawns
	private GameObject m_particleSpawnPoint;

	// Material used for weapon emission color
	private Material m_weaponMaterial;

	// Emissive colors
	private float m_baseEmisAmount;
	private float m_chargeEmisMultiplier;
	private float m_chargeEmisTarget;
	private float m_fullChargeEmisAmount;

	// Use this for initialization
	void Start () 
	{
		m_chargeState = ChargeState.CHARGE_None;
		m_chargeUpParticle = null;
		m_fullChargeParticle = null;
		m_chargeParticleKillTime = 0f;
		m_chargeDownTimer = 0f;
		m_chargeDownStartEmissive = 0f;

		// Renderer.material gives this renderer its own material copy, so the emission changes
		// made here do not alter other objects sharing the asset.
		m_weaponMaterial = GetComponentInChildren<Renderer>().material;

		// Find A particle point
		foreach (Transform child in GetComponentsInChildren<Transform>())
		{
			if(child.CompareTag("WeaponParticlePoint"))
			{
				m_particleSpawnPoint = child.gameObject;
				break;
			}
		}

		// HardCoded for now
		m_baseEmisAmount = m_weaponMaterial.GetFloat("_EmisAmt");
		m_chargeEmisMultiplier = 2f;
		m_chargeEmisTarget = 0.5f;
		m_fullChargeEmisAmount = 1f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// CHARGE_None matches no case and does nothing, so the component stays idle until
		// StartChargeEffect is called.
		switch (m_chargeState)
		{
		case ChargeState.CHARGE_ChargeUp:
			ChargeUp();
			break;
		case ChargeState.CHARGE_SemiChargeSwing:
			SemiChargeSwing();
			break;
		case ChargeState.CHARGE_FullCharge:
			ChargeFull();
			break;
		case ChargeState.CHARGE_ChargeDown:
			ChargeDown();
			break;
		}
	}

	public void Initialize(Character a_character)
	{
		m_character = a_character;
	}

	public void UnInitialize()
	{
		m_character = null;
	}

	//
	// Charge Effect
	//
	public void StartChargeEffect()
	{
		// Spawn the up particles
		m_chargeUpParticle = ParticleManager.SpawnWeaponChargeUpParticle(m_particleSpawnPoint);

		// Start the Charge up state
		m_chargeState = ChargeState.CHARGE_ChargeUp; 
	}

	void ChargeUp()
	{
		if(m_character != null && 
		   m_character.StateMachine.IsPowerCharging && 
		   m_character.PowerChargeAmount < 1f)
		{
			// Charge up weapon emission
			m_weaponMaterial.SetFloat("_EmisAmt", (m_character.PowerChargeAmount-0.5f) * m_chargeEmisMultiplier * m_chargeEmisTarget);
		}
		else if(m_character != null &&
		        m_character.StateMachine.IsPowerAttacking &&
		        m_character.PowerChargeAmount >= 1f)
		{
			// Full charge is entered only when the attack starts with the charge at 1 or more; the
			// up particle is swapped for the full-charge particle and emission jumps to 1.
			Destroy(m_chargeUpParticle);
			
			m_fullChargeParticle = ParticleManager.SpawnWeaponChargeFullParticle(m_particleSpawnPoint);
			m_weaponMaterial.SetFloat("_EmisAmt", m_fullChargeEmisAmount);
		
			m_chargeState = ChargeState.CHARGE_FullCharge;
		}
		else if(m_character != null &&
		        m_character.StateMachine.IsPowerAttacking &&
		        m_character.PowerChargeAmount < 1f)
		{
			// An attack released before full charge keeps the up particle and the current emission
			// until the attack ends.
			m_chargeState = ChargeState.CHARGE_SemiChargeSwing;
		}
		else
		{
			SetupChargeDownParamters();
			m_chargeState = ChargeState.CHARGE_ChargeDown;
		}
	}

	void SemiChargeSwing()
	{
		if(m_character == null ||
		   !m_character.StateMachine.IsPowerAttacking)
		{
			SetupChargeDownParamters();
			m_chargeState = ChargeState.CHARGE_ChargeDown;
		}
	}

	void ChargeFull()
	{
		if(m_character == null ||
		   !m_character.StateMachine.IsPowerAttacking)
		{
			SetupChargeDownParamters();
			m_chargeState = ChargeState.CHARGE_ChargeDown;
		}
	}

	void ChargeDown()
	{
		// Lerp Out emissive amount
		if(m_chargeDownTimer < m_chargeParticleKillTime)
		{
			// Fades from the emission captured when charge-down began to the base value, as timer
			// divided by kill time runs from 0 toward 1.
			m_weaponMaterial.SetFloat("_EmisAmt", Mathf.Lerp(m_chargeDownStartEmissive, m_baseEmisAmount, m_chargeDownTimer/m_chargeParticleKillTime)); 
			m_chargeDownTimer += Time.deltaTime;
		}
		else
		{
			// Also reached on the first frame when kill time is 0, for example when no particle
			// was found, so emission snaps straight to base.
			m_weaponMaterial.SetFloat("_EmisAmt", m_baseEmisAmount);
			m_chargeState = ChargeState.CHARGE_None;
		}
	}

	void SetupChargeDownParamters()
	{
		m_chargeParticleKillTime = 0f;
		m_chargeDownTimer = 0f;
		// Captured before anything changes, so the fade starts from whatever emission the charge
		// reached.
		m_chargeDownStartEmissive = m_weaponMaterial.GetFloat("_EmisAmt");

		// Get the current charge particle active
		GameObject objToKill = null;
		if(m_chargeUpParticle != null) 
		{
			objToKill = m_chargeUpParticle;
			m_chargeUpParticle = null;
		}
		else if(m_fullChargeParticle != null) 
		{
			objToKill = m_fullChargeParticle;
			m_fullChargeParticle = null;
		}	
		else
		{
			Debug.LogWarning("所有武器电荷粒子为空！");
		}

		if(objToKill != null) 
		{
			// Set all the particles to not loop
			foreach (ParticleSystem child in objToKill.GetComponentsInChildren<ParticleSystem>())
			{
				// With looping off, each system finishes its current cycle instead of repeating,
				// so the object can be destroyed once the longest cycle ends.
				child.loop = false;
				// Kill time is the largest startLifetime plus duration across the child systems;
				// for example, duration 1 and lifetime 0.5 give 1.5 seconds.
				if(child.startLifetime + child.duration > m_chargeParticleKillTime)
				{
					m_chargeParticleKillTime = child.startLifetime + child.duration;
				}
			}

			// Kill charge parent
			Destroy(objToKill, m_chargeParticleKillTime);
		}
	}
}
