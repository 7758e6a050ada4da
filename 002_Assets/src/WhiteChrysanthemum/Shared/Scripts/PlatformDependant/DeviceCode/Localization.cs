/*
 * Holds the game language, picked once from the operating system's language.
 */
using UnityEngine;

namespace myClasses
{
    public class Localization
    {
        public enum Language
        {
            ENGLISH = 0,
            GERMAN = 1,
            FRENCH = 2,
            SPANISH = 3,
            ITALIAN = 4
        }

        public static Localization.Language language;

        /// <summary>
        /// The static constructor runs once, before the first use of Localization, so language is
        /// set before any read; code may still reassign it later.
        /// </summary>
        static Localization()
        {
            Localization.language = Localization.GetLanguageFromSystem();
        }

        private static Localization.Language GetLanguageFromSystem()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    return Localization.Language.ENGLISH;
                case SystemLanguage.German:
                    return Localization.Language.GERMAN;
                case SystemLanguage.French:
                    return Localization.Language.FRENCH;
                case SystemLanguage.Italian:
                    return Localization.Language.ITALIAN;
                case SystemLanguage.Spanish:
                    return Localization.Language.SPANISH;
                // Any system language other than the five listed falls back to ENGLISH.
                default:
                    return Localization.Language.ENGLISH;
            }
        }
    }
}
