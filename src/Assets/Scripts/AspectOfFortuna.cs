/*
 * Picks another aspect type at random and builds an instance of the class named after it. The icon
 * texture is loaded once into a static cache, which the constructor and the static getter both
 * use.
 */
using UnityEngine;

public class AspectOfFortuna : Aspect
{
	private static Texture2D	s_aspectIcon	= null;

	public AspectOfFortuna()
	{
		m_type = Aspect.AspectType.ASPECT_Fortuna;
		
		if( s_aspectIcon != null )
		{
			m_icon = s_aspectIcon;
		}
		else
		{
			m_icon = Resources.Load( "AspectIcons/aspect_fortuna" ) as Texture2D;
			s_aspectIcon = m_icon;
		}
	}

	public Aspect GetRandomAspect()
	{
		Aspect.AspectType	type = Aspect.AspectType.ASPECT_Invalid;

		// now get a random aspect from the enum list that isn't this one or invalid or max
		Aspect.AspectType[]	aspects;

		aspects = System.Enum.GetValues(typeof(Aspect.AspectType)) as Aspect.AspectType[];

		do
		{
			// Draws again until the result is none of this aspect, the Invalid marker or the Max
			// marker.
			type = aspects[Random.Range(0, aspects.Length)];
		} while( type == Aspect.AspectType.ASPECT_Fortuna || type == Aspect.AspectType.ASPECT_Invalid || type == Aspect.AspectType.ASPECT_Max );

		Aspect	foundAspect = null;

		try
		{
			// The class name is the enum name without its prefix, so ASPECT_Loki becomes
			// AspectOfLoki. If no such class exists, the error is logged and null is returned.
			System.Type	classType = System.Type.GetType("AspectOf" + type.ToString().Substring( "ASPECT_".Length ) );
			foundAspect = System.Activator.CreateInstance(classType) as Aspect;
		}
		catch
		{
			Debug.LogError("试图在福尔图那创造一个星位That Does Not Exist " + type);
		}
		
		return foundAspect;
	}
	
	public override string GetAspectNameInfo()
	{
		return Localize.String( "福尔图那的赐福" );
	}

	public override string GetAspectWeaponInfo()
	{
		return Localize.String( "???" );
	}

	public override string GetAspectSpellInfo()
	{
		return Localize.String( "???" );
	}

	public override string GetAspectPlayerInfo()
	{
		return Localize.String( "???" );
	}

	public override string GetAspectFlavorInfo()
	{
		return Localize.String( "\"福尔图娜喜欢勇士…\"" );
	}
	
	public static Texture2D GetAspectIcon()
	{
		if( s_aspectIcon == null )
		{
			s_aspectIcon = Resources.Load( "AspectIcons/aspect_fortuna" ) as Texture2D;
		}
		
		return s_aspectIcon;
	}
}
