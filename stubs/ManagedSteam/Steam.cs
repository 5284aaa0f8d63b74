// A stand-in for ManagedSteam, the wrapper of the Steam client: a sign-in and stats service that is
// not rebuilt. It reaches no Steam: Initialize fails as it does when no Steam client runs, and the
// stats calls answer that nothing was stored.
using System;

namespace ManagedSteam
{
    public sealed class Steam
    {
        public event Action<Exception> ExceptionThrown;
        public Friends Friends { get; private set; }
        public Stats Stats { get; private set; }

        /// <summary>
        /// Always false in this stub. The Steamworks call of this name returns true when it has
        /// relaunched the game through Steam and the running process should quit.
        /// </summary>
        public static bool RestartAppIfNecessary(uint a_appId) { return false; }
        public static Steam Initialize() { throw new Exceptions.SteamInitializeFailedException("No Steam client runs here."); }
        public void Update() { }
        public void Shutdown() { }
        public void ReleaseManagedResources() { }
    }

    public sealed class Friends
    {
        public event Action<CallbackStructures.GameOverlayActivated> GameOverlayActivated;
    }

    public sealed class Stats
    {
        public event Action<CallbackStructures.LeaderboardFindResult, bool> LeaderboardFindResult;

        public bool RequestCurrentStats() { return false; }
        public bool GetStat(string a_name, out int a_value) { a_value = 0; return false; }
        public bool GetStat(string a_name, out float a_value) { a_value = 0.0f; return false; }
        public bool SetStat(string a_name, int a_value) { return false; }
        public bool SetStat(string a_name, float a_value) { return false; }
        public bool StoreStats() { return false; }
        public bool SetAchievement(string a_name) { return false; }
        /// <summary>
        /// Starts no search, so LeaderboardFindResult is never raised here, whereas Steam answers
        /// the search through that event.
        /// </summary>
        public void FindLeaderboard(string a_name) { }
        public void UploadLeaderboardScore(SteamTypes.SteamLeaderboard a_leaderboard, SteamTypes.LeaderboardUploadScoreMethod a_method, int a_score, int[] a_details) { }
    }

    public static class CallbackStructures
    {
        public struct GameOverlayActivated { public bool Active; }
        public struct LeaderboardFindResult { public SteamTypes.SteamLeaderboard Leaderboard; }
    }

    public static class SteamTypes
    {
        public struct SteamLeaderboard { public ulong Handle; }
        public enum LeaderboardUploadScoreMethod { KeepBest, ForceUpdate }
    }

    public static class Exceptions
    {
        public class AlreadyLoadedException : Exception { public AlreadyLoadedException(string a_message) : base(a_message) { } }
        public class SteamInitializeFailedException : Exception { public SteamInitializeFailedException(string a_message) : base(a_message) { } }
        public class SteamInterfaceInitializeFailedException : Exception { public SteamInterfaceInitializeFailedException(string a_message) : base(a_message) { } }
    }
}
