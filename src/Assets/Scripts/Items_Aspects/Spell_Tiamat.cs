/*
 * Spell subclass that runs the base Awake and then tags itself as SpellType.Spell_Tiamat.
 */
using UnityEngine;

public class Spell_Tiamat : Spell 
{
	protected override void Awake()
	{
		base.Awake();
		m_spellType = SpellType.Spell_Tiamat;
	}
}
