/*
 * Puts a local store and an optional cloud store behind one lazily built singleton, so game code
 * reads and writes ints, floats, strings and string-keyed flag sets by name. The private
 * constructor picks the local store by platform and clears the saved screen resolution after an
 * upgrade from 1.0. It then stamps the build version and migrates the FoundWords entry when the
 * stored format number differs from the current one. Setters write to both stores. Getters prefer
 * the cloud copy and mirror it into the local store. Flag sets are packed into one
 * character-shifted string.
 */
using UnityEngine;
using System; 
using System.Collections.Generic; 
using System.Linq; 

public class SaveGameWrapper
{

	// ---------------- Singleton things

	//volatile -> https://msdn.microsoft.com/en-us/library/x13ttww7.aspx 
	private static volatile SaveGameWrapper mInstance = null;
	/// <summary>
	/// Lock object for the double-checked creation in getInstance. The volatile instance field
	/// keeps the unlocked null check from seeing a half-built object.
	/// </summary>
	private static System.Object syncRoot = new System.Object();

	// ---------------- Member variables 

	private I_SaveGameStorage mLocalStorage;
	/// <summary>
	/// Null unless assigned within this class. While it is null, every getter and setter goes
	/// straight to the local store.
	/// </summary>
	private I_SaveGameStorage mCloudStorage;

	private SaveGameWrapper()
	{
		// On Xbox One both stores stay null, so SetLocalStorage must supply a store before any
		// method that dereferences mLocalStorage.
		if( DeveloperCfg.IsXBoxOne() )
		{
			mLocalStorage = null;
			mCloudStorage = null;
		}
		else if( DeveloperCfg.IsPS4() )
		{
			mLocalStorage = new UnityStorage();
		}
		else
		{
			mLocalStorage = new UnityStorage();
		}

		//Backward compatibility check 
		if( mLocalStorage != null && mLocalStorage.hasKey( "VersionMajor" ) )
		{
			// Only true when a version was saved before and this build differs in its major or
			// minor number, that is, on the first launch after an update.
			if( mLocalStorage.getInt( "VersionMajor" ) != DeveloperCfg.GetBuildVersionMajor() || mLocalStorage.getInt( "VersionMinor" ) != DeveloperCfg.GetBuildVersionMinor() )
			{
				//version 1.0 hiccups when attempting to load the old resolutions 
				if( mLocalStorage.getInt( "VersionMajor" ) == 1 && mLocalStorage.getInt( "VersionMinor" ) == 0 )
					{
						PlayerPrefs.DeleteKey("Screenmanager Resolution Height");
						PlayerPrefs.DeleteKey("Screenmanager Resolution Width");
						PlayerPrefs.DeleteKey("Screenmanager Is Fullscreen mode");
					}
				}
			}

		//LocalStorage Setup 
		if( mLocalStorage != null )
		{
			// Must come after the comparison above. Stamping first would make the stored and build
			// versions always match there.
			mLocalStorage.setInt( "VersionMinor", DeveloperCfg.GetBuildVersionMinor() );
			mLocalStorage.setInt( "VersionMajor", DeveloperCfg.GetBuildVersionMajor() );

			// A missing StorageVersion means a fresh store. It is stamped with the current format
			// and needs no migration.
			if( mLocalStorage.hasKey( "StorageVersion" ) )
			{
				int savedStorageVersion = mLocalStorage.getInt( "StorageVersion" );
				if( savedStorageVersion != DeveloperCfg.GetStorageVersion() )
				{
					MigrateStorage( savedStorageVersion, DeveloperCfg.GetStorageVersion(), mLocalStorage );
				}
			}
			else
			{
				mLocalStorage.setInt( "StorageVersion", DeveloperCfg.GetStorageVersion() );
			}
		}
	}

	// ---------------- Interface 
	public static SaveGameWrapper getInstance()
	{
		// The outer check skips the lock once the instance exists. The inner check stops two
		// threads that both saw null from each building an instance.
		if(mInstance == null)
		{
			lock(syncRoot) 
			{
				if (mInstance == null)
					mInstance = new SaveGameWrapper();
			}
		}
		
		return mInstance;
	}

	public void SetLocalStorage( I_SaveGameStorage _storage )
	{
		// Disposes the previous store before replacing it. Passing null leaves the wrapper with no
		// local store.
		if( mLocalStorage != null )
		{
			mLocalStorage.Dispose();
			mLocalStorage = null;
		}

		mLocalStorage = _storage;

		// Only an initialized store gets the build version stamped. No storage-version migration
		// runs on this path.
		if( mLocalStorage != null && mLocalStorage.IsInitialized() )
		{
			mLocalStorage.setInt( "VersionMinor", DeveloperCfg.GetBuildVersionMinor() );
			mLocalStorage.setInt( "VersionMajor", DeveloperCfg.GetBuildVersionMajor() );
		}
	}

	private void MigrateStorage( int _from, int _to, I_SaveGameStorage _storage )
	{
		// Only the exact steps 1 to 2 and 2 to 1 transform FoundWords. Any other pair just gets
		// the new version stamped. The value is read through GetString, which uses the wrapper's
		// stores rather than _storage.
		if( _from == 1 && _to == 2 )
		{
			_storage.setString( "FoundWords", encryptString( GetString("FoundWords") ) );
		}
		if( _from == 2 && _to == 1 )
		{
			_storage.setString( "FoundWords", decryptString( GetString("FoundWords") ) );
		}
		_storage.setInt( "StorageVersion", DeveloperCfg.GetStorageVersion() );
	}

	private void SynchroniseStorages( I_SaveGameStorage _syncFrom, I_SaveGameStorage _syncTo )
	{
		// Reads the '-'-joined lists of names the source has set, then copies each value by type
		// into the target. A missing list splits into one empty name.
		string[] keysInt = _syncFrom.getString( "keysInt" ).Split( '-' );
		string[] keysFloat = _syncFrom.getString( "keysFloat" ).Split( '-' );
		string[] keysString = _syncFrom.getString( "keysString" ).Split( '-' );

		for( int ctr = 0; ctr < keysInt.Length; ++ctr )
		{
			_syncTo.setInt( keysInt[ctr], _syncFrom.getInt( keysInt[ctr] ) ); 
		}
		
		for( int ctr = 0; ctr < keysFloat.Length; ++ctr )
		{
			_syncTo.setFloat( keysFloat[ctr], _syncFrom.getFloat( keysFloat[ctr] ) ); 
		}

		for( int ctr = 0; ctr < keysString.Length; ++ctr )
		{
			_syncTo.setString( keysString[ctr], _syncFrom.getString( keysString[ctr] ) ); 
		}
	}

	public void SaveGameStorage()
	{
		float beginTime = Time.realtimeSinceStartup;

		mLocalStorage.saveStorage(); 

		if( mCloudStorage != null )
		{
			mCloudStorage.saveStorage();
		}

		float endTime = Time.realtimeSinceStartup;
	}

	public bool HasKey( string _name )
	{
		// A key counts as present if either store has it, with the cloud checked first.
		if( mCloudStorage != null && mCloudStorage.hasKey(_name) )
		{
			return true; 
		}
		return mLocalStorage.hasKey(_name); 
	}

	public string GetString( string _name )
	{
		if( mCloudStorage != null )
		{
			// A key missing in the cloud is created there as an empty string. The local copy is
			// overwritten with the cloud value either way.
			string res = string.Empty;

			if( mCloudStorage.hasKey( _name ) )
			{
				res = mCloudStorage.getString( _name );
			}
			else
			{
				mCloudStorage.setString( _name, res );
			}

			mLocalStorage.setString( _name, res );

			return res;
		}
		return mLocalStorage.getString( _name );
	}
	public void SetString( string _name, string _value )
	{
		if( mCloudStorage != null )
		{
			// Writes go to both stores so either one can serve later reads.
			mCloudStorage.setString( _name, _value );	
		}
		mLocalStorage.setString( _name, _value ); 
	}

	public float GetFloat( string _name )
	{
		if( mCloudStorage != null )
		{
			// Same cloud-first rule as GetString, with 0 as the default.
			float res = 0; 

			if( mCloudStorage.hasKey( _name ) )
			{
				res = mCloudStorage.getFloat( _name );
			}
			else
			{
				mCloudStorage.setFloat( _name, res );
			}

			mLocalStorage.setFloat( _name, res );

			return res;
		}
		return mLocalStorage.getFloat( _name ); 
	}
	public void SetFloat( string _name, float _value )
	{
		if( mCloudStorage != null )
		{
			mCloudStorage.setFloat( _name, _value ); 
		}
		mLocalStorage.setFloat( _name, _value ); 
	}

	public int GetInt( string _name )
	{
		// Unlike GetString and GetFloat, a key absent from the cloud is not created there, and the
		// local value is returned instead.
		if( mCloudStorage != null && mCloudStorage.hasKey( _name ) )
		{
			int res = 0; 

			if( mCloudStorage.hasKey( _name ) )
			{
				res = mCloudStorage.getInt( _name );
			}
			else
			{
				mCloudStorage.setInt( _name, res );
			}

			mLocalStorage.setInt( _name, res );
			 
			return res;
		}
		return mLocalStorage.getInt( _name ); 
	}
	public void SetInt( string _name, int _value )
	{
		if( mCloudStorage != null )
		{
			mCloudStorage.setInt( _name, _value ); 
		}
		mLocalStorage.setInt( _name, _value ); 
	}

	public void SetDictionary( string _name, Dictionary <string, bool> _dict )
	{
		string res = string.Empty;
		// Only keys are written, each as "key:1!", and the bool values are not stored. For
		// example, keys a and b become "a:1!b:1!" before shifting.
		for (int ctr = 0; ctr < _dict.Count; ++ctr)
		{
			res += _dict.Keys.ElementAt(ctr) + ":1" + "!";
		}

		SetString ( _name, encryptString( res ) );
	}

	public Dictionary<string, bool> GetDictionary ( string _key )
	{
		Dictionary<string, bool> res = new Dictionary<string, bool> ();
		if (!HasKey (_key)) {
			return res;
		}

		string unpackedString = decryptString( GetString( _key ) );

		// Splitting "a:1!b:1!" on '!' gives "a:1", "b:1" and a trailing empty entry, which the
		// empty check drops. Duplicate keys are ignored, and every key maps to true.
		string[] entities = unpackedString.Split('!');
		for (int i = 0; i < entities.Length; ++i)
		{
			string[] valuePair = entities[i].Split(':');
			if (!res.ContainsKey (valuePair [0]) && valuePair [0] != string.Empty ) {

				res.Add (valuePair [0], true);
			}
		}
		return res; 
	}

	private string encryptString ( string _src )
	{
		char[] chars = new char[_src.Length];
		for (int i = 0; i < _src.Length; ++i) {
			// Adds 55 to each UTF-16 code unit, so 'A' (65) becomes 'x' (120). decryptString
			// subtracts the same amount to undo it.
			chars[i] = (char)(_src[i] + 55);
		}

		return new string(chars);
	}

	private string decryptString ( string _src )
	{
		char[] chars = new char[_src.Length];
		for (int i = 0; i < _src.Length; ++i) {
			chars[i] = (char)(_src[i] - 55);
		}
		
		return new string(chars);
	}

	public void ResetEverything()
	{
		if( mCloudStorage != null )
		{
			mCloudStorage.resetStorage();
		}
		
		mLocalStorage.resetStorage();
	}

	public bool IsCloudStorageAvailable()
	{
		if( mCloudStorage == null )
		{
			return false; 
		}
		return true; 
	}
		
	public bool IsInitialized()
	{
		// With a cloud store, both stores must be initialized. Otherwise only the local store is
		// checked, and a null local store reports false.
		if( mCloudStorage != null )
		{
			if( mCloudStorage.IsInitialized() && mLocalStorage.IsInitialized() )
			{
				return true; 
			}
			return false; 
		}
		else if( mLocalStorage != null && mLocalStorage.IsInitialized() )
		{
			return true; 
		}
		return false; 
	}
	
}
