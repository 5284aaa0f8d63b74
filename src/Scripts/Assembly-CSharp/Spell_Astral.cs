/*
 * Tags the spell as Astral after base setup and carries two sine-wave settings.
 */
using UnityEngine;

public class Spell_Astral : Spell
{
	public float m_sinePeriod;
	public float m_sineAmplitude;

	protected override void Awake()
	{
		base.Awake();
		m_spellType = Spell.SpellType.SPELL_Astral;
	}
}
