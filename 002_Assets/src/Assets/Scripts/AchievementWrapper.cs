/*
 * A lazily created singleton that passes each call on to one PlatformAchievementEngine.
 * UnlockAchievement logs and registers only achievements the engine does not report as done, and
 * SetStat also reports progress. There is no locking, so getInstance is meant for a single thread.
 */
using UnityEngine;

// The game's access to the achievements service, through the AchievementEngine of the platform.
public class AchievementWrapper
{
	/// <summary>
	/// Created by the first getInstance call and kept for the rest of the run.
	/// </summary>
	private static AchievementWrapper mInstance = null;

	private AchievementEngine mEngine;

	/// <summary>
	/// The constructor is private, so getInstance is the only way to get a wrapper.
	/// </summary>
	private AchievementWrapper()
	{
		mEngine = new PlatformAchievementEngine();
	}

	public static AchievementWrapper getInstance()
	{
		if( mInstance == null )
		{
			mInstance = new AchievementWrapper();
		}

		return mInstance;
	}

	public void UnlockAchievement( string _name )
	{
		// Already done achievements are skipped, so each one is logged and registered only once.
		if( !mEngine.isAchievementAlreadyDone( _name ) )
		{
			Debug.Log( "Achievement unlocked: " + _name );
			mEngine.registerAchievement( _name );
		}
	}

	public bool IsAchievementUnlocked( string _name )
	{
		return mEngine.IsAchievementUnlocked( _name );
	}

	public void IncrementStat( string _name )
	{
		mEngine.incrementStat( _name );
	}

	public void SetStat( string _name, int _value, int _max )
	{
		mEngine.setStat( _name, _value, _max );
		// After setting the value, passes the name twice along with the max to indicateProcess.
		mEngine.indicateProcess( _name, _name, _max );
	}

	public void UpdateLeaderboard( string _name, int _value )
	{
		mEngine.UpdateLeaderboard( _name, _value );
	}

	public void ResetLeaderboard( string _name )
	{
		mEngine.ResetLeaderboard( _name );
	}

	public void RefreshLeaderboard( string _name )
	{
		mEngine.RefreshLeaderboard( _name );
	}

	public int GetMyRankForLeaderboard( string _name )
	{
		return mEngine.GetMyRankForLeaderboard( _name );
	}

	public int GetNumberOfEntriesForLeaderboard( string _name )
	{
		return mEngine.GetNumberOfEntriesForLeaderboard( _name );
	}

	public int GetMaxForLeaderboard( string _name )
	{
		return mEngine.GetMaxForLeaderboard( _name );
	}

	public int GetPlayerValueForLeaderboard( string _name )
	{
		return mEngine.GetPlayerValueForLeaderboard( _name );
	}

	public void ResetAllAchievements()
	{
		mEngine.resetAllAchievements();
	}

	public void ResetOnlyStats()
	{
		mEngine.resetOnlyStats();
	}
}
