/*
 * Sends scores to Steam leaderboards one request at a time. UpdateLeaderboard starts a leaderboard
 * lookup only when none is in progress. Otherwise it adds the type and score to two parallel
 * queues that share the same order. Init subscribes LeaderboardFound to the find-result event
 * once. That callback uploads the held score, keeping the best one, and then starts the next
 * queued entry.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Leaderboards 
{
	static bool s_initialized;
	static bool s_busy;
	static int s_score;
	static string s_leaderboard;

	static List<int> s_scoreQueue;
	static List<LeaderboardType> s_leaderboardQueue;

	public static void UpdateLeaderboard( LeaderboardType a_type, int a_score )
	{
		if ( Config.s_steamBuild && Steamworks.SteamInterface != null && Init() )
		{
			if ( !s_busy )
			{
				s_busy = true;
				s_leaderboard = a_type.SteamID();
				s_score = a_score;
				Steamworks.SteamInterface.Stats.FindLeaderboard( s_leaderboard );
			}
			else
			{
				if ( s_scoreQueue == null )
					s_scoreQueue = new List<int>();
				if ( s_leaderboardQueue == null )
					s_leaderboardQueue = new List<LeaderboardType>();

				s_scoreQueue.Add( a_score );
				s_leaderboardQueue.Add( a_type );
			}
		}
	}

	static void LeaderboardFound(ManagedSteam.CallbackStructures.LeaderboardFindResult a_result, bool a_failure)
	{
		if ( a_failure )
		{
			Debug.LogError( "排行榜" + s_leaderboard + "未显示" );
			s_busy = false;
			return;
		}

		// The leaderboard ID is turned into its character codes as extra per-entry data. For
		// example, "ab" becomes {97, 98}.
		Steamworks.SteamInterface.Stats.UploadLeaderboardScore( a_result.Leaderboard, ManagedSteam.SteamTypes.LeaderboardUploadScoreMethod.KeepBest, s_score, StringToIntArray( s_leaderboard ) );

		s_busy = false;
		if ( s_scoreQueue != null && s_scoreQueue.Count > 0 )
		{
			// s_busy is already false here, so this call starts a new lookup at once instead of
			// queueing the entry again.
			UpdateLeaderboard( s_leaderboardQueue[ 0 ], s_scoreQueue[ 0 ] );
			s_scoreQueue.RemoveAt( 0 );
			s_leaderboardQueue.RemoveAt( 0 );
		}
	}

	static bool Init()
	{
		if ( Steamworks.SteamInterface == null )
			return false;

		if ( !s_initialized )
		{			
			Steamworks.SteamInterface.Stats.LeaderboardFindResult += LeaderboardFound;
			s_initialized = true;
		}

		return true;
	}

	static int[] StringToIntArray( string val )
	{
		int[] result = new int[val.Length];
		for ( int i = 0; i < val.Length; i++ )
		{
			result[ i ] = System.Convert.ToInt32( val[ i ] );
		}

		return result;
	}
}
