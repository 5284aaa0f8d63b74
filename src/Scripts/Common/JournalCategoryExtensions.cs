/// <summary>
/// Gives each JournalCategory its localized name, its neighbours in a fixed five-item cycle, its
/// first journal page, a found/total count string and a flag for unseen discoveries. NextCategory
/// and PreviousCategory walk the same ring in opposite directions, so stepping one way and then
/// back returns to the starting category. GetFirstPageInCategory and the loops in
/// GetCategoryHasNewDiscovery treat JournalPage as contiguous blocks, one per category, each closed
/// by an end marker. Every method throws for a value it has no case for.
/// </summary>
public static class JournalCategoryExtensions
{
	public static string GetCategoryName( this JournalCategory a_type )
	{
		switch( a_type )
		{
		case JournalCategory.CATEGORY_Aspect: return Localize.String( "赐福" );
		case JournalCategory.CATEGORY_Breath: return Localize.String( "吐息" );
		case JournalCategory.CATEGORY_Spirit: return Localize.String( "灵魂" );
		case JournalCategory.CATEGORY_Weapon: return Localize.String( "武器" );
		case JournalCategory.CATEGORY_Spell: return Localize.String( "法术" );
		default: throw new System.Exception( "No Category Name Defined For: " + a_type );
		}
	}

	/// <summary>
	/// Cycle order is Aspect, Breath, Spirit, Weapon, Spell, then back to Aspect; for example Spell
	/// advances to Aspect. PreviousCategory must stay the exact inverse of this mapping.
	/// </summary>
	public static JournalCategory NextCategory( this JournalCategory a_type )
	{
		switch( a_type )
		{
		case JournalCategory.CATEGORY_Aspect: return JournalCategory.CATEGORY_Breath;
		case JournalCategory.CATEGORY_Breath: return JournalCategory.CATEGORY_Spirit;
		case JournalCategory.CATEGORY_Spirit: return JournalCategory.CATEGORY_Weapon;
		case JournalCategory.CATEGORY_Weapon: return JournalCategory.CATEGORY_Spell;
		case JournalCategory.CATEGORY_Spell: return JournalCategory.CATEGORY_Aspect;
		default: throw new System.Exception( "No Next Category Defined For: " + a_type );
		}
	}

	public static JournalCategory PreviousCategory( this JournalCategory a_type )
	{
		switch( a_type )
		{
		// Aspect wraps around to Spell, the last entry of the ring used by NextCategory.
		case JournalCategory.CATEGORY_Aspect: return JournalCategory.CATEGORY_Spell;
		case JournalCategory.CATEGORY_Breath: return JournalCategory.CATEGORY_Aspect;
		case JournalCategory.CATEGORY_Spirit: return JournalCategory.CATEGORY_Breath;
		case JournalCategory.CATEGORY_Weapon: return JournalCategory.CATEGORY_Spirit;
		case JournalCategory.CATEGORY_Spell: return JournalCategory.CATEGORY_Weapon;
		default: throw new System.Exception( "No Previous Category Defined For: " + a_type );
		}
	}

	/// <summary>
	/// Each page returned here is also the inclusive lower bound that GetCategoryHasNewDiscovery
	/// scans from for that category.
	/// </summary>
	public static JournalPage GetFirstPageInCategory( this JournalCategory a_type )
	{
		switch( a_type )
		{
		case JournalCategory.CATEGORY_Aspect: return JournalPage.PAGE_AspectOfAgni;
		case JournalCategory.CATEGORY_Breath: return JournalPage.PAGE_BreathOfAgni;
		case JournalCategory.CATEGORY_Spirit: return JournalPage.PAGE_SpiritOfTheSwift;
		case JournalCategory.CATEGORY_Weapon: return JournalPage.PAGE_Razor;
		case JournalCategory.CATEGORY_Spell: return JournalPage.PAGE_SoulShard;
		default: throw new System.Exception( "No Category Pages Defined For: " + a_type );
		}
	}

	/// <summary>
	/// Combines the PersistentManager counter for the category with a total fixed in this method;
	/// for example, 5 Spirit discoveries gives "5/57". The totals are not read from the JournalPage
	/// ranges, so they have to be kept in step by hand.
	/// </summary>
	public static string GetTotalDiscovered( this JournalCategory a_type )
	{
		switch( a_type )
		{
		case JournalCategory.CATEGORY_Aspect: return string.Format( "{0}/{1}", PersistentManager.GetTotalJournalAspectDiscoveries(), 21 );
		case JournalCategory.CATEGORY_Breath: return string.Format( "{0}/{1}", PersistentManager.GetTotalJournalBreathDiscoveries(), 21 );
		case JournalCategory.CATEGORY_Spirit: return string.Format( "{0}/{1}", PersistentManager.GetTotalJournalSpiritDiscoveries(), 57 );
		case JournalCategory.CATEGORY_Weapon: return string.Format( "{0}/{1}", PersistentManager.GetTotalJournalWeaponDiscoveries(), 16 );
		case JournalCategory.CATEGORY_Spell: return string.Format( "{0}/{1}", PersistentManager.GetTotalJournalSpellDiscoveries(), 14 );
		default: throw new System.Exception( "No Discovery Count For: " + a_type );
		}
	}

	/// <summary>
	/// Returns true as soon as one page in the category is discovered and not yet viewed. If every
	/// page is viewed or undiscovered, it returns false.
	/// </summary>
	public static bool GetCategoryHasNewDiscovery( this JournalCategory a_type )
	{
		switch( a_type )
		{
		case JournalCategory.CATEGORY_Aspect:
			// The enum bounds are cast to int so the pages can be walked in order. The end marker
			// is exclusive, so the last page checked is the one just before PAGE_AspectEnd.
			for( int i = (int)JournalPage.PAGE_AspectOfAgni; i < (int)JournalPage.PAGE_AspectEnd; i++ )
			{
				if( ( (JournalPage)i ).Discovered() && ( ( (JournalPage)i ).GetViewed() == false ) )
				{
					return true;
				}
			}
			return false;
			
		case JournalCategory.CATEGORY_Breath:
			for( int i = (int)JournalPage.PAGE_BreathOfAgni; i < (int)JournalPage.PAGE_BreathEnd; i++ )
			{
				if( ( (JournalPage)i ).Discovered() && ( ( (JournalPage)i ).GetViewed() == false ) )
				{
					return true;
				}
			}
			return false;
			
		case JournalCategory.CATEGORY_Spirit:
			for( int i = (int)JournalPage.PAGE_SpiritOfTheSwift; i < (int)JournalPage.PAGE_SpiritEnd; i++ )
			{
				if( ( (JournalPage)i ).Discovered() && ( ( (JournalPage)i ).GetViewed() == false ) )
				{
					return true;
				}
			}
			return false;
			
		case JournalCategory.CATEGORY_Weapon:
			for( int i = (int)JournalPage.PAGE_Razor; i < (int)JournalPage.PAGE_WeaponEnd; i++ )
			{
				if( ( (JournalPage)i ).Discovered() && ( ( (JournalPage)i ).GetViewed() == false ) )
				{
					return true;
				}
			}
			return false;
			
		case JournalCategory.CATEGORY_Spell:
			for( int i = (int)JournalPage.PAGE_SoulShard; i < (int)JournalPage.PAGE_SpellEnd; i++ )
			{
				if( ( (JournalPage)i ).Discovered() && ( ( (JournalPage)i ).GetViewed() == false ) )
				{
					return true;
				}
			}
			return false;
			
		default: throw new System.Exception( "No Category Discovery For: " + a_type );
		}
	}
}
