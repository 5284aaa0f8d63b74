/*
 * An enemy driven by DummyAI. Start copies inspector stats into the character fields, with health
 * passed through ScaleHealth and current health and mana set to their maximums. Ragdoll removes
 * DummyAI so the body no longer follows the player.
 */
using UnityEngine;


public class TestDummy : Enemy
{	
	public int m_eMaxHealth;
	public int m_eMaxEnergy;
	public int m_eMeleePower;
	public int m_eRangedPower;
	public int m_eMeleeSpeed;
	public int m_eRangedSpeed;
	public float m_eKnockbackTime;
	
	
	protected override void Start()
	{
		base.Start();
		m_maxHealth = ScaleHealth(m_eMaxHealth);
		m_currentHealth = m_maxHealth;
		m_maxMana = m_eMaxEnergy;
		m_currentMana = m_maxMana;
		m_meleePower = m_eMeleePower;
		m_rangedPower = m_eRangedPower;
		m_meleeSpeed = m_eMeleeSpeed;
		m_rangedSpeed = m_eRangedSpeed;
		m_knockbackTime = m_eKnockbackTime;
	}

    protected override void Update()
    {
        base.Update();
    }

	public override bool Killed(Vector3 a_momentum)
	{
		if (base.Killed(a_momentum))
		{
            return true;
		}
		return false;
	}

	protected override void Ragdoll( Vector3 a_momentum )
	{
		base.Ragdoll(a_momentum);
        Destroy(GetComponent<DummyAI>());
	}
}
