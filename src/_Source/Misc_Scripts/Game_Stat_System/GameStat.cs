using System.Collections.Generic;

/// <summary>
/// This game stat class is a container for recording a variety of stats over various clases.
/// This allows us to record run-specific stats. This is all saved to a file and can be loaded
/// in any session.
/// </summary>
public class GameStat 
{
	public GameStat()
	{
		// Initialize everything to 0, but fill in the dictionaries with all the standard names.
		StatsFor = System.String.Empty;
		TimePaused = 0;
		GameTimeStart = 0.0f;
		GameTimeEnd = 0.0f;
		TotalDamageDealt = 0;
		TotalDamageTaken = 0;
		TotalKills = 0;
		TotalInfluence = 0;
		TotalInfluenceSpent = 0;
		TotalRoomsVisited = 0;
		HighestDamage = 0;
		BreathsUsed = 0;
		EventsVisited = 0;
		SuccessfulParries = 0;
		EnemiesSpiked = 0;
		PotsDestroyed = 0;

		NemesisTracker = new Dictionary<string, int>();
		// Seeds a zero count for each EnemyType value from 1 to 47, keyed by display name. Types
		// sharing a name share one entry, and values whose name lookup throws are skipped.
		for ( int i = 1; i < 48; i++ )
		{
			try
			{
				if( !NemesisTracker.ContainsKey( EnemyTypeExtensions.EnemyName( ( EnemyType ) i ) ) )
					NemesisTracker.Add( EnemyTypeExtensions.EnemyName( ( EnemyType ) i ), 0 );
			}
			catch
			{
			}
		}
	}

	public string StatsFor { get; set; }

	public float TimePaused { get; set; }

	public float GameTimeStart { get; set; }
	public float GameTimeEnd { get; set; }

	public int TotalDamageDealt { get; set; }
	public int TotalDamageTaken { get; set; }
	public int TotalKills { get; set; }

	public int TotalInfluence { get; set; }
	public int TotalInfluenceSpent { get; set; }

	public int TotalRoomsVisited { get; set; }
	
	public int HighestDamage { get; set; }
	
	public int BreathsUsed { get; set; }
	
	public int EventsVisited { get; set; }
	
	public int SuccessfulParries { get; set; }
	
	public int EnemiesSpiked { get; set; }
	
	public int PotsDestroyed { get; set; }

	/// <summary>
	/// Keyed by enemy display name, not by EnemyType.
	/// </summary>
	public Dictionary<string, int> NemesisTracker { get; set; }
}
