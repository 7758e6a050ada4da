/*
 * Writes the referenced TranslatableString's text for the current language into a TextMesh, once
 * in Start; later language changes need another Translate call.
 */
using UnityEngine;

public class TranslatableTextMesh : MonoBehaviour
{

	public TranslatableString text;
	public TextMesh wrappedTextMesh;

	// Use this for initialization
	void Start()
	{
		Translate();
	}

	public void Translate()
	{
		wrappedTextMesh.text = Translation;
	}

	/// <summary>
	/// Reads the language fields directly, with the same English fallback as TranslatableString.
	/// </summary>
	private string Translation
	{
		get
		{
			switch(myClasses.Localization.language)
			{
				case myClasses.Localization.Language.ENGLISH:
					return text.english;
                    
				case myClasses.Localization.Language.GERMAN:
					return text.german;
                    
				case myClasses.Localization.Language.FRENCH:
					return text.french;
                    
				case myClasses.Localization.Language.ITALIAN:
					return text.italian;
                    
				case myClasses.Localization.Language.SPANISH:
					return text.spanish;
                    
				default:
					return text.english;
			}
		}
	}
}
