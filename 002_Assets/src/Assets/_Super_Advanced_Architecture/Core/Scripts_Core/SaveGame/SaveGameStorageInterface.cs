using UnityEngine;

/// <summary>
/// General interface for needed functions for SaveGameStorage
/// </summary>
public interface I_SaveGameStorage
{
	/// <summary>
	/// Saves the storage.
	/// </summary>
	void saveStorage();

	//saving primary data types - note:(DOES NOT SAVE AUTOMATICALLY after using settings! must be saved using saveStorage!)

	/// <summary>
	/// Check if key is set in storage. Returns bool
	/// </summary>
	bool hasKey(string _name);

	/// <summary>
	/// Read the string from storage with the given name
	/// </summary>
	string getString(string _name);

	/// <summary>
	/// Set the string in storage with the given name
	/// </summary>
	/// <param name="_name">Name.</param>
	/// <param name="_value">Value.</param>
	void setString(string _name, string _value);
		
	/// <summary>
	/// Read the float from storage with the given name.
	/// </summary>
	/// <returns>Returns the requested value of float type</returns>
	/// <param name="_name">Name.</param>
	float getFloat(string _name);


	/// <summary>
	/// Set the float in storage with the given name.
	/// </summary>
	/// <param name="_name">Name.</param>
	/// <param name="_value">Value.</param>
	void setFloat(string _name, float _value);
		
	/// <summary>
	/// Read the int from storage with the given name. Returns int
	/// </summary>
	int getInt(string _name);
		
	/// <summary>
	/// Set the int in storage with the given name
	/// </summary>
	/// <param name="_name">Name.</param>
	/// <param name="_value">Value.</param>
	void setInt(string _name, int _value);
		
	/// <summary>
	/// Reset the whole storage
	/// </summary>
	void resetStorage();

	/// <summary>
	/// If SaveGameStorage is initialized then it returns true, else false. Returns bool indicating whether Save Game Storage is already initialized.
	/// </summary>
	bool IsInitialized();

	/// <summary>
	/// Disposes of the storage.
	/// </summary>
	void Dispose();
}
