/// <summary>
/// Achievement engine. Inheritable
/// </summary>
public interface AchievementEngine
{

	/// <summary>
	/// Registers the achievement.
	/// </summary>
	/// <param name="_name">Name of the achievement.</param>
	void registerAchievement (string _name);

	/// <summary>
	/// Gets all the names of all registered achievements.
	/// </summary>
	/// <returns>All achievment names.</returns>
	string[] getAllAchievementNames ();

	/// <summary>
	/// Determines whether an achievement is already done and returns a bool.
	/// </summary>
	/// <returns><c>true</c> if this instance is achievement is already done; otherwise, <c>false</c>.</returns>
	/// <param name="_name">Name of Achievement.</param>
	bool isAchievementAlreadyDone (string _name);

	/// <summary>
	/// Resets all achievements and stat entries.
	/// </summary>
	void resetAllAchievements ();

	/// <summary>
	/// Resets only stats.
	/// </summary>
	void resetOnlyStats ();

	/// <summary>
	/// Gets the achievement image texture.
	/// </summary>
	/// <returns>The achievement image.</returns>
	/// <param name="_name">Name of achievement.</param>
	UnityEngine.Texture2D getAchievementImage (string _name);

	/// <summary>
	/// Increments the stat of of name
	/// </summary>
	/// <param name="_name">Name.</param>
	void incrementStat (string _name);

	/// <summary>
	/// Indicates Achievement progress if statName is bigger than 0 and smaller than max
	/// </summary>
	/// <param name="_AchName">Name of achievement.</param>
	/// <param name="_statName">Name of indicating stat.</param>
	/// <param name="_max">Value that has to be reached in order to get the achievement!</param>
	void indicateProcess (string _AchName, string _statName, int _max);

	/// <summary>
	/// Sets a stat value to a certain int and a max
	/// </summary>
	/// <param name="_name">Name of Stat.</param>
	/// <param name="_value">Current Value.</param>
	/// <param name="_max">Value that has to be reached in order to get the achievement.</param>
	void setStat (string _name, int _value, int _max);

	/// <summary>
	/// Gets an int value of an Stat
	/// </summary>
	/// <returns>The stat value.</returns>
	/// <param name="_name">Name for stat.</param>
	int getStat (string _name);

	/// <summary>
	/// Gets the global stat. Either from Leaderboard or Server.
	/// </summary>
	/// <returns>The global stat.</returns>
	/// <param name="_name">Stat name.</param>
	long getGlobalStat (string _name);

	/// <summary>
	/// Updates the leaderboard score of a certain leaderboard
	/// </summary>
	/// <param name="_name">Name of Leaderboard on where to change the Value.</param>
	/// <param name="_value">Value to be changed to</param>
	void UpdateLeaderboard (string _name, int _value);

	/// <summary>
	/// Resets a certain leaderboard only
	/// </summary>
	/// <param name="_name">Leaderboard Name</param>
	void ResetLeaderboard (string _name);

	/// <summary>
	/// Updates a leaderboard state
	/// </summary>
	/// <param name="_name">Name.</param>
	void RefreshLeaderboard (string _name);

	/// <summary>
	/// Gets your player Rank for leaderboard of name.
	/// </summary>
	/// <returns>The my rank for leaderboard.</returns>
	/// <param name="_name">Leaderboard Name</param>
	int GetMyRankForLeaderboard (string _name);

	/// <summary>
	/// Gets the max number of Entries for leaderboard, for example 25
	/// </summary>
	/// <returns>The number of entries for leaderboard.</returns>
	/// <param name="_name">Leaderboard Name</param>
	int GetNumberOfEntriesForLeaderboard (string _name);

	/// <summary>
	/// Gets the max value of a Leaderboard of name
	/// </summary>
	/// <returns>The max for leaderboard.</returns>
	/// <param name="_name">Leaderboard Name</param>
	int GetMaxForLeaderboard (string _name);

	/// <summary>
	/// Gets the Player Leaderboard value if initialized
	/// </summary>
	/// <returns>The player value for leaderboard.</returns>
	/// <param name="_name">Leaderboard Name</param>
	int GetPlayerValueForLeaderboard (string _name);

	/// <summary>
	/// Launchs the SDK specified UI (if there one)
	/// </summary>
	void LaunchUI ();


	/// <summary>
	/// Determines whether this instance is achievement unlocked the specified _name.
	/// </summary>
	/// <returns><c>true</c> if this instance is achievement unlocked the specified _name; otherwise, <c>false</c>.</returns>
	/// <param name="_name">Name of Achievement</param>
	bool IsAchievementUnlocked (string _name);


	/// <summary>
	/// Reinitialize this instance.
	/// </summary>
	void ReInitialize ();

}
