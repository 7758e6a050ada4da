// Stand-in for the platform's achievements service: records what was unlocked and the leaderboard values.
// The game reaches it through its own AchievementEngine implementation (PlatformAchievementEngine); the host reads
// Unlocked, Stats and Leaderboards, and Reset forgets everything. Only this player is on the leaderboards.
using System.Collections.Generic;

public static class PlatformAchievements
{
    static readonly List<string> s_Unlocked = new List<string>();
    static readonly Dictionary<string, int> s_Stats = new Dictionary<string, int>();
    static readonly Dictionary<string, int> s_Leaderboards = new Dictionary<string, int>();

    /// <summary>Ids of the unlocked achievements, in the order they were unlocked.</summary>
    public static IList<string> Unlocked { get { return s_Unlocked.AsReadOnly(); } }
    /// <summary>Stat values by name.</summary>
    public static IDictionary<string, int> Stats { get { return new Dictionary<string, int>(s_Stats); } }
    /// <summary>This player's score on each leaderboard by name.</summary>
    public static IDictionary<string, int> Leaderboards { get { return new Dictionary<string, int>(s_Leaderboards); } }

    public static void Reset()
    {
        s_Unlocked.Clear();
        s_Stats.Clear();
        s_Leaderboards.Clear();
    }

    public static void Unlock(string id)
    {
        if (!s_Unlocked.Contains(id)) s_Unlocked.Add(id);
    }

    public static bool IsUnlocked(string id) { return s_Unlocked.Contains(id); }

    public static void SetStat(string name, int value) { s_Stats[name] = value; }

    /// <summary>0 for a stat never set.</summary>
    public static int GetStat(string name)
    {
        int value;
        return s_Stats.TryGetValue(name, out value) ? value : 0;
    }

    public static void ResetStats() { s_Stats.Clear(); }

    /// <summary>Locks every achievement again and clears the stats.</summary>
    public static void ResetAll()
    {
        s_Unlocked.Clear();
        s_Stats.Clear();
    }

    /// <summary>Keeps the best score, as the platform's leaderboards do.</summary>
    public static void UploadScore(string leaderboard, int score)
    {
        int best;
        if (!s_Leaderboards.TryGetValue(leaderboard, out best) || score > best) s_Leaderboards[leaderboard] = score;
    }

    public static void ClearScore(string leaderboard) { s_Leaderboards.Remove(leaderboard); }

    /// <summary>This player's score, -1 when the player has none.</summary>
    public static int GetScore(string leaderboard)
    {
        int score;
        return s_Leaderboards.TryGetValue(leaderboard, out score) ? score : -1;
    }

    /// <summary>1 when the player has a score (the only entry), else -1.</summary>
    public static int GetRank(string leaderboard) { return s_Leaderboards.ContainsKey(leaderboard) ? 1 : -1; }

    public static int GetEntryCount(string leaderboard) { return s_Leaderboards.ContainsKey(leaderboard) ? 1 : 0; }

    /// <summary>The best score on the leaderboard, -1 when it is empty.</summary>
    public static int GetBestScore(string leaderboard) { return GetScore(leaderboard); }
}
