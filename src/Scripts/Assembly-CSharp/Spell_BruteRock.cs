/// <summary>
/// Tags the spell as BruteRock after the base spell's own Awake setup.
/// </summary>
public class Spell_BruteRock : Spell
{
	protected override void Awake()
	{
		base.Awake();
		this.m_spellType = Spell.SpellType.SPELL_BruteRock;
	}
}
