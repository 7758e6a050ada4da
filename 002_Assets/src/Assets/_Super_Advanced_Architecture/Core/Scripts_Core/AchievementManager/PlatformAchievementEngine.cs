/// <summary>
/// Achievement engine of the platform's achievements service (PlatformAchievements).
/// </summary>
public class PlatformAchievementEngine : AchievementEngine
{
	public void registerAchievement (string _name)
	{
		// Unlocks by name directly, without touching any stat.
		PlatformAchievements.Unlock (_name);
	}

	public string[] getAllAchievementNames ()
	{
		// The array is sized to the unlocked count at this moment, then filled from index 0.
		string[] names = new string[PlatformAchievements.Unlocked.Count];
		PlatformAchievements.Unlocked.CopyTo (names, 0);
		return names;
	}

	public bool isAchievementAlreadyDone (string _name)
	{
		return PlatformAchievements.IsUnlocked (_name);
	}

	public void resetAllAchievements ()
	{
		PlatformAchievements.ResetAll ();
	}

	public void resetOnlyStats ()
	{
		PlatformAchievements.ResetStats ();
	}

	// the platform has no achievement images
	public UnityEngine.Texture2D getAchievementImage (string _name)
	{
		return null;
	}

	public void incrementStat (string _name)
	{
		// Reads the stat and writes it back one higher, e.g. 4 becomes 5.
		PlatformAchievements.SetStat (_name, PlatformAchievements.GetStat (_name) + 1);
	}

	public void indicateProcess (string _AchName, string _statName, int _max)
	{
		int value = PlatformAchievements.GetStat (_statName);
		// Logs only strictly inside the range: with _max 10, a value of 3 logs 3/10, while 0 or 10
		// stays silent.
		if (value > 0 && value < _max)
		{
			UnityEngine.Debug.Log ("Achievement " + _AchName + ": " + value + "/" + _max);
		}
	}

	public void setStat (string _name, int _value, int _max)
	{
		PlatformAchievements.SetStat (_name, _value);
		// The stat is stored first; at or past _max the achievement named like the stat is
		// unlocked too, e.g. setStat("wins", 10, 10) unlocks "wins".
		if (_value >= _max)
		{
			PlatformAchievements.Unlock (_name);
		}
	}

	public int getStat (string _name)
	{
		return PlatformAchievements.GetStat (_name);
	}

	// only this player is on the platform
	public long getGlobalStat (string _name)
	{
		// The player's own stat, widened to long.
		return PlatformAchievements.GetStat (_name);
	}

	public void UpdateLeaderboard (string _name, int _value)
	{
		PlatformAchievements.UploadScore (_name, _value);
	}

	public void ResetLeaderboard (string _name)
	{
		PlatformAchievements.ClearScore (_name);
	}

	// the platform's leaderboards are always up to date
	public void RefreshLeaderboard (string _name)
	{
	}

	public int GetMyRankForLeaderboard (string _name)
	{
		return PlatformAchievements.GetRank (_name);
	}

	public int GetNumberOfEntriesForLeaderboard (string _name)
	{
		return PlatformAchievements.GetEntryCount (_name);
	}

	public int GetMaxForLeaderboard (string _name)
	{
		// The best score on that leaderboard, next to the player's own in
		// GetPlayerValueForLeaderboard.
		return PlatformAchievements.GetBestScore (_name);
	}

	public int GetPlayerValueForLeaderboard (string _name)
	{
		return PlatformAchievements.GetScore (_name);
	}

	// the platform has no UI of its own
	public void LaunchUI ()
	{
	}

	public bool IsAchievementUnlocked (string _name)
	{
		// Same check as isAchievementAlreadyDone.
		return PlatformAchievements.IsUnlocked (_name);
	}

	/// <summary>
	/// Nothing to set up again; the other calls go straight to PlatformAchievements and keep no
	/// state here.
	/// </summary>
	public void ReInitialize ()
	{
	}
}
