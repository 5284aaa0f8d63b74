/*
 * Defines the base type for breath items. Each breath is identified by a BreathType value, and
 * that value drives its display name. The UseItem, description and icon hooks are virtual, so
 * derived types override the ones they need.
 */
using UnityEngine;

public abstract class Breath
{
	public enum BreathType
	{
		BREATH_None,
		BREATH_Agni,
		BREATH_Fortuna,
		BREATH_GranBwa,
		BREATH_Hachiman,
		BREATH_Hermes,
		BREATH_Itzli,
		BREATH_Kali,
		BREATH_Kamoho,
		BREATH_Loki,
		BREATH_Lyssa,
		BREATH_Raijin,
		BREATH_Serket,
		BREATH_Shamash,
		BREATH_Shiva,
		BREATH_Skadi,
		BREATH_Tiamat,
		BREATH_Zephyrus,
		BREATH_Osiris,
		BREATH_Lugh,
		BREATH_Balor,
		BREATH_Tlaloc,
		BREATH_Max
	}
	
	/// <summary>
	/// Stays BREATH_None unless a derived class assigns it, and every text method below builds on
	/// this value.
	/// </summary>
	protected BreathType m_type = BreathType.BREATH_None;
	
	protected const string ICON_PATH = "BreathIcons/Breath";
	
	public Breath()
	{
	}
	
	public virtual void UseItem( Character a_character )
	{
	}
	
	public string GetName()
	{
		//Localized names
		if(m_type == BreathType.BREATH_GranBwa)
			return Localize.String("格兰布瓦之吐息");
		// Takes the part after the underscore in the enum name and appends it to a localized
		// prefix, so BREATH_Agni gives the prefix plus "Agni". GranBwa is the only case handled
		// separately, with a fixed localized string.
		return Localize.String("吐息")+m_type.ToString().Split('_')[1];
	}
	
	public virtual string GetDescription()
	{
		return m_type.ToString() + "需要描述";
	}
	
	public virtual string GetShortDescription()
	{
		return m_type.ToString() + "需要简短描述";
	}
	
	public virtual Texture2D GetIcon()
	{
		return null;
	}
	
	public BreathType Type
	{
		get { return m_type;}	
	}
}
