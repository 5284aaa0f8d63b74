/*
 * Spell subclass that runs the base Awake and then tags itself as SpellType.SPELL_Shiva.
 */
using UnityEngine;

public class Spell_Shiva : Spell 
{
	protected override void Awake()
	{
		base.Awake();
		m_spellType = SpellType.SPELL_Shiva;
	}
}
