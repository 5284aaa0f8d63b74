/// <summary>
/// Tags the spell as FlySpitSine after base setup and holds a sine period and amplitude.
/// </summary>
public class Spell_FlySpitSine : Spell
{
	public float m_sinePeriod;

	public float m_sineAmplitude;

	protected override void Awake()
	{
		base.Awake();
		this.m_spellType = Spell.SpellType.SPELL_FlySpitSine;
	}
}
