/*
 * Maps string IDs to display text for the system language through one lazily created instance.
 * Creating it reads Application.systemLanguage, loads the English translation resource into a
 * fallback dictionary, and then loads the file chosen for that language into the primary
 * dictionary. TRANS and GetString look in the primary dictionary first, then the fallback, and
 * return "NA" when neither has the key. loadResources parses "key=value" lines and lets a value
 * span several lines between <begin> and <end>. The Is* helpers report the language picked at
 * creation.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LanguageManager {
	private static LanguageManager mInstance = null;

	private Dictionary<string, string> mLanguage = null;
	private Dictionary<string, string> mFallbackLanguage = null;
	private string mResourcePath = "Dictionary/Translations/translation.english";
	private SystemLanguage mUsedLanguage = SystemLanguage.English;

	/// <summary>
	/// The constructor has no access modifier, so it is private and instances come only from
	/// GetInstance; all resource loading happens here, once.
	/// </summary>
	LanguageManager() {
		init();
	}

	public bool IsEnglish()
	{
		if (mUsedLanguage == SystemLanguage.English) {
			return true;
		}
		return false;
	}

	public bool IsJapanese()
	{
		return mUsedLanguage == SystemLanguage.Japanese;
	}

	public bool IsAsianLanguage()
	{
		if( mUsedLanguage == SystemLanguage.ChineseSimplified  
		   || mUsedLanguage == SystemLanguage.ChineseTraditional 
		   || mUsedLanguage == SystemLanguage.Chinese 
		   || mUsedLanguage == SystemLanguage.Japanese
		   || mUsedLanguage == SystemLanguage.Korean)
		{
			return true;
		}

		return false;
	}

	public bool isChinese()
	{
		if(mUsedLanguage == SystemLanguage.ChineseSimplified  
		    || mUsedLanguage == SystemLanguage.ChineseTraditional 
		    || mUsedLanguage == SystemLanguage.Chinese)
		   {
			return true;
			}
		return false;
	}

	public bool isKorean()
	{
		if(mUsedLanguage == SystemLanguage.Korean)
		{
			return true;
		}
		return false;
	}

	/**
	 * Get The Instance of The LanguageManager;
	 */ 
	public static LanguageManager GetInstance()
	{ 
		// The instance is built on the first call, and every later call returns the same loaded
		// dictionaries.
		if(mInstance == null)
		{
			mInstance = new LanguageManager();
		}
		
		return mInstance;
	}

	public static string TRANS(string _stringID)
	{
		return GetInstance().GetString(_stringID);
	}

	void init()
	{
		SystemLanguage target_language = determineLanguage();
		mUsedLanguage = target_language;
		mLanguage = new Dictionary<string, string>();
		mFallbackLanguage = new Dictionary<string, string>();

		// English is loaded first as the fallback. For English, or any language the filename
		// chooser does not list, the primary dictionary is filled from the same file.
		mResourcePath = "Dictionary/Translations/translation.english";
		loadResources (mResourcePath, mFallbackLanguage);

		mResourcePath = "Dictionary/Translations/" + getFileNameForLanguage (target_language);
		loadResources (mResourcePath, mLanguage);
	}

	SystemLanguage determineLanguage()
	{
		SystemLanguage mother_language = Application.systemLanguage;
		Debug.Log ("LANGUAGE: " + mother_language);
		return mother_language;
	}

	string getFileNameForLanguage(SystemLanguage _language)
	{
		// All three Chinese variants share one file, and any language not tested here, for example
		// Italian, gets the English filename.
		if(_language == SystemLanguage.Chinese || _language == SystemLanguage.ChineseSimplified || _language == SystemLanguage.ChineseTraditional)
		{
			return "translation.chinese";
		}
		else if(_language == SystemLanguage.Japanese)
		{
			return "translation.japanese";
		}
		else if(_language == SystemLanguage.Korean)
		{
			return "translation.korean";
		}
		else if(_language == SystemLanguage.German)
		{
			return "translation.german";
		}
		else if(_language == SystemLanguage.Spanish)
		{
			return "translation.spanish";
		}
		else if(_language == SystemLanguage.Portuguese)
		{
			return "translation.protuguese";
		}
		else if(_language == SystemLanguage.Russian)
		{
			return "translation.russian";
		}
		else if(_language == SystemLanguage.French)
		{
			return "translation.french";
		}
		return "translation.english";
	}

	string GetString(string _stringID, string _language = "")
	{
		// Lookup order, for example on a German system: a key found in the German file returns the
		// German text, a key found only in English returns the English text, and a key found in
		// neither returns "NA".
		if (mLanguage == null || ! mLanguage.ContainsKey (_stringID)) {
			if(mFallbackLanguage.ContainsKey (_stringID))
			{
				return this.mFallbackLanguage[_stringID];
			}

			return "NA";
		}
		return mLanguage [_stringID];
	}

	public string GetAllWordTranslation(string _stringID)
	{
		_stringID = _stringID.ToLower ();
		return string.Empty;
	}

	void loadResources(string _path, Dictionary<string, string> _into = null)
	{
		TextAsset txt_file = Resources.Load<TextAsset> (_path);
		// A missing resource leaves the target dictionary empty, so lookups go to the fallback or
		// return "NA".
		if (txt_file == null) {
				return;		
		}
		string data = txt_file.text; //this is the content as string
		bool begun = false;
		string begun_key = string.Empty;
		string begun_line = string.Empty;
		// Splitting on all three newline forms and dropping empty entries handles both CRLF and LF
		// files. Blank lines are skipped even inside a <begin> block.
		foreach (string str in data.Split(new string[] { Environment.NewLine, "\n", "\r"}, StringSplitOptions.RemoveEmptyEntries))
		{
			if(str != null)
			{
				string str2 = str.Trim();
				str2 = str2.Replace("\r", string.Empty);
				str2 = str2.Replace("\n", string.Empty);
				if(str2 != string.Empty)
				{
					if(!begun)
					{
						// The split happens only at the first '=', so values may contain '=';
						// "a=b=c" gives key "a" and value "b=c". Lines without '=' are ignored.
						// For a repeated key the first occurrence wins.
						string[] array = str2.Split(new char[] { '=' }, 2);
						if(array.Length > 1 && !_into.ContainsKey(array[0].Trim()))
						{
							// The marker is removed, and the rest of the first line starts the
							// value followed by "\n".
							if(array[1].Trim().StartsWith("<begin>"))
							{
								begun = true;
								array[1] = array[1].Replace("<begin>", string.Empty);
								begun_key = array[0].Trim();
								begun_line = string.Empty;
								begun_line += array[1].Trim() + "\n";
							}
							else
							{
							_into.Add(array[0].Trim(), array[1].Trim());
							}
						}
					}
					else
					{
						// The <end> line is appended without a trailing newline. For example,
						// "k=<begin>Hi", "there" and "bye<end>" give "Hi\nthere\nbye". A block
						// that has no <end> before the file ends is never added.
						if(str2.Contains("<end>") )
						{
							begun = false;
							str2 = str2.Replace("<end>", string.Empty);
						}
						if(begun == false)
						{
							begun_line += str2;
							_into.Add(begun_key, begun_line);
							begun_key = string.Empty;
							begun_line = string.Empty;
						}
						else
						{
							begun_line += str2 + "\n";
						}
					}
				}
				
			}
		}
	
	}

	//debug method to look for all translation strings that are missing in the target language dictionary
	void CheckForDifferences()
	{
		// Logs each English key that the current language's dictionary lacks.
		Dictionary<string, string>.KeyCollection eng_keys = mFallbackLanguage.Keys;
		foreach(string str in eng_keys)
		{
			if(!mLanguage.ContainsKey(str))
			{
				Debug.Log ("Missing: " + str);
			}
		}
	}

}
