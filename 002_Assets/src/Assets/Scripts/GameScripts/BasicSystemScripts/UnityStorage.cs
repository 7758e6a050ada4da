/*
 * Implements I_SaveGameStorage on Unity's PlayerPrefs and prepends an optional prefix to every
 * key. Each setter also appends the prefixed key to a '-'-joined index string for its type, stored
 * under the prefixed name keysInt, keysFloat or keysString. SaveGameWrapper.SynchroniseStorages
 * reads these index strings back.
 */
using UnityEngine;

public class UnityStorage : I_SaveGameStorage
{
	private string mPrefix = string.Empty; 
	public UnityStorage( string prefix = "" ) 
	{
		mPrefix = prefix; 
	}

	public bool IsInitialized() { return true; }
	public void Dispose() {}

	private string getRealKey( string _key )
	{
		return mPrefix + _key; 
	}

	public void resetStorage()
	{
		// Deletes every PlayerPrefs entry, including those without this prefix.
		PlayerPrefs.DeleteAll(); 
	}

	public void saveStorage()
	{
		PlayerPrefs.Save(); 
	}

	//Gets
	public bool hasKey( string _name )
	{
		_name = getRealKey( _name ); 
		return PlayerPrefs.HasKey ( _name ); 
	}
	
	public string getString( string _name )
	{
		_name = getRealKey( _name ); 
		return PlayerPrefs.GetString ( _name );
	}
	
	public float getFloat( string _name )
	{
		_name = getRealKey( _name ); 
		return PlayerPrefs.GetFloat ( _name );
	}
	
	public int getInt( string _name )
	{
		_name = getRealKey( _name ); 
		// A missing key gives 0 here. The string and float getters fall back to PlayerPrefs
		// defaults, an empty string and 0.
		return PlayerPrefs.GetInt ( _name, 0 );
	}

	//Sets 
	public void setString( string _name, string _value )
	{
		_name = getRealKey( _name ); 
		PlayerPrefs.SetString( _name, _value);
		addKey( getRealKey("keysString"), _name ); 
	}
	
	public void setFloat( string _name, float _value )
	{
		_name = getRealKey( _name ); 
		PlayerPrefs.SetFloat ( _name, _value);
		addKey( getRealKey("keysFloat"), _name ); 
	}
	
	public void setInt( string _name, int _value )
	{
		_name = getRealKey( _name ); 
		PlayerPrefs.SetInt ( _name, _value);
		addKey( getRealKey("keysInt"), _name ); 
	}
	
	
	private void addKey( string _list, string _key )
	{
		// Skips a key that exactly matches one already listed. For example, adding "b" leaves
		// "a-b" unchanged, while adding "c" turns it into "a-b-c".
		if ( PlayerPrefs.HasKey( _list ) )
		{
			string keys = PlayerPrefs.GetString ( _list );
			string[] splitKeys = keys.Split('-');
			for (int i = 0; i < splitKeys.Length; ++i)
			{
				if (splitKeys[i] == _key )
				{
					return;
				}
			}
			
			keys = keys + "-" + _key;
			PlayerPrefs.SetString( _list, keys );
		}
		else
		{
			PlayerPrefs.SetString( _list, _key );
		}
	}
}
