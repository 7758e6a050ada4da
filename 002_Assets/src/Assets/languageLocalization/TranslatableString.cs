/*
 * Holds one text per language and returns the one matching the current Localization.language; any
 * other language falls back to English. An empty field is returned as is.
 */
using UnityEngine;

public class TranslatableString : MonoBehaviour
{

	public string english;
	public string german;
	public string french;
	public string italian;
	public string spanish;

	public string Translation
	{
		get
		{
			switch(myClasses.Localization.language)
			{
				case myClasses.Localization.Language.ENGLISH:
					return english;
					
				case myClasses.Localization.Language.GERMAN:
					return german;
					
				case myClasses.Localization.Language.FRENCH:
					return french;
					
				case myClasses.Localization.Language.ITALIAN:
					return italian;
					
				case myClasses.Localization.Language.SPANISH:
					return spanish;
					
				default:
					return english;
			}
		}
	}
}
