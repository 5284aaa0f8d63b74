using UnityEngine;

/********************
* LINKBLADE
********************/
public class Spell_Linkblade : Spell 
{
	/// <summary>
	/// Constructor
	/// </summary>
	public Spell_Linkblade() : base() {}
	
	/// <summary>
	/// The spell type is set after base.Awake, so this value is the one kept.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		//Default Vals
		m_spellType = SpellType.Spell_Linkblade;
	}
}
