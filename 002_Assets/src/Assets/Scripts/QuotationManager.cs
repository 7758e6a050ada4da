/*
 * Holds the quotation texts and the player's found flags, all as static state shared by every
 * caller. Awake loads and translates the texts from Resources and copies Inspector settings into
 * statics. A coroutine then waits for the menu and the save system before SetFoundQuotations fills
 * two flag arrays from save keys. One array decides what shows as found and can be reset; the
 * achievement array survives resets. Chapter queries map each chapter to a contiguous index range
 * using fixed per-chapter counts.
 */
using System.Collections;
using System.Collections.Generic;
using myClasses;
using MyTextManager;

using UnityEngine;

public class QuotationManager : MonoBehaviour {
    public bool instantiateQuotesAlways;
    public static bool staticInstantiateQuotesAlways;

    public static GameObject quotePrefab;
    public static TextAsset myQuotesText;
    public static string[] myQuotes;

    public int qoutationsCount;
    public static int staticQoutationsCount;

    static bool[] foundQuotations;
    private static bool[] foundQuotationsAchivement;

    void Awake () {
        quotePrefab = Resources.Load("Quotes/Quote_Prefab") as GameObject;
        myQuotesText = Resources.Load("Quotes/Quotes") as TextAsset;
        myQuotes = MyXmlManager.GetTextByElement("Quotes", myQuotesText);

        for (int i = 0; i < myQuotes.Length; ++i)
        {
            myQuotes[i] = LanguageManager.TRANS(myQuotes[i]);
        }
        // Static copies let the static methods read these Inspector values; if several instances
        // run Awake, the last one wins.
        staticQoutationsCount = qoutationsCount;
        staticInstantiateQuotesAlways = instantiateQuotesAlways;

        StartCoroutine(SetFoundQuoatationsDelayed());
	}

    public static int GetQuotationsCount()
    {
        return myQuotes.Length;
    }

    public static string GetQuotation(int _index)
    {
        return myQuotes[_index];
    }

    public IEnumerator SetFoundQuoatationsDelayed()
    {
        // Both loops poll once per frame. foundQuotations stays null until SetFoundQuotations runs
        // after the save wrapper is initialized.
        while (!Menu.mMenuIsInitialized)
        {
            yield return new WaitForEndOfFrame();
        }

        while (!SaveGameWrapper.getInstance().IsInitialized())
        {
            yield return new WaitForEndOfFrame();
        }

        SetFoundQuotations();
    }

    public static void SetFoundQuotations()
    {
        // Both arrays are sized by the Inspector count, not by the number of loaded texts. Any
        // nonzero saved value counts as found, and a missing key counts as not found.
        foundQuotations = new bool[staticQoutationsCount];
        for (int i = 0; i < staticQoutationsCount; ++i)
        {
            string key = "quotes_" + i;
            if (SaveGameWrapper.getInstance().HasKey(key))
            {
                foundQuotations[i] = SaveGameWrapper.getInstance().GetInt(key) == 0 ? false : true;
            }
            else
            {
                foundQuotations[i] = false;
            }
        }

        foundQuotationsAchivement = new bool[staticQoutationsCount];
        for (int i = 0; i < staticQoutationsCount; ++i)
        {
            string key = "quotes_achievement_" + i;
            if (SaveGameWrapper.getInstance().HasKey(key))
            {
                foundQuotationsAchivement[i] = SaveGameWrapper.getInstance().GetInt(key) == 0 ? false : true;
            }
            else
            {
                foundQuotationsAchivement[i] = false;
            }
        }
    }

    public static bool IsQuoteFound(int quoteIndex)
    {
        // The checks run in order. An index past the array is never found, the developer override
        // forces not found even in debug mode, and otherwise debug mode reports every quote as
        // found.
        if (quoteIndex >= foundQuotations.Length)
        {
            return false;
        }

        if (staticInstantiateQuotesAlways && DeveloperCfg.ShouldQoutesBeAlwaysNotFound())
        {
            return false;
        }
        if (MobileManager.Instance.isInDebugMode)
        {
            return true;
        }
        return foundQuotations[quoteIndex];
    }

    public static int getNumberOfFoundQuotes()
    {
        int count = 0;
        for (int i = 0; i < GetQuotationsCount(); ++i)
        {
            // Counts only indices that exist in both the text list and the flag array.
            if (i >= foundQuotations.Length)
            {
                continue;
            }
            if (foundQuotations[i])
            {
                count++;
            }
        }
        return count;
    }

    public static int getNumberOfFoundQuotesAchievement()
    {
        int count = 0;
        for (int i = 0; i < foundQuotationsAchivement.Length; ++i)
        {
            if (i >= foundQuotationsAchivement.Length)
            {
                continue;
            }
            if (foundQuotationsAchivement[i])
            {
                count++;
            }
        }
        return count;
    }


    /// <summary>
    /// Sets both the regular and the achievement flag, so the achievement total grows here.
    /// quoteIndex must be below the Inspector count.
    /// </summary>
    public static void SetQuoteFound(int quoteIndex)
    {
        SaveGameWrapper.getInstance().SetInt("quotes_" + quoteIndex, 1);
        SaveGameWrapper.getInstance().SetInt("quotes_achievement_" + quoteIndex, 1);
        foundQuotations[quoteIndex] = true;
        foundQuotationsAchivement[quoteIndex] = true;
        TypomanAchievement.SetNumberOfFoundQuotations(getNumberOfFoundQuotesAchievement());
        SaveGameWrapper.getInstance().SaveGameStorage();
    }

    public static void ResetFoundQuotations()
    {
        // Clears up to 30 indices, touching only the quotes_ keys. Achievement keys are left
        // alone, so the achievement count is unchanged after the reload.
        for (int i = 0; i < 30; ++i)
        {
            if (foundQuotations != null && i < foundQuotations.Length)
            {
                foundQuotations[i] = false;
            }
            string key = "quotes_" + i;
            if (SaveGameWrapper.getInstance().HasKey(key))
            {
                SaveGameWrapper.getInstance().SetInt(key, 0);
            }
        }
        SaveGameWrapper.getInstance().SaveGameStorage();
        SetFoundQuotations();
    }

    public static int GetNumberOfQuotationsFoundForChapter(int _chapter)
    {
        int offsetNumberOfQuotes = 0;
        for (int i = 0; i < _chapter; i++)
        {
            offsetNumberOfQuotes += GetNumberOfQuotationsForChapter(i);
        }
        int result = 0;
        // With counts 4, 7, 7 and 5, chapter 2 starts at 4 + 7 = 11 and covers indices 11 to 17.
        // Chapters above 3 have count 0 and return 0. IsQuoteFound is used, so its debug and
        // developer overrides apply.
        for (int i = offsetNumberOfQuotes; i < offsetNumberOfQuotes + GetNumberOfQuotationsForChapter(_chapter); i++)
        {
            if (IsQuoteFound(i))
            {
                result++;
            }
        }
        return result;
    }

    public static int GetNumberOfQuotationsForChapter(int _chapter)
    {
        if (_chapter == 0)
        {
            return 4;
        }
        else if (_chapter == 1)
        {
            return 7;
        }
        else if (_chapter == 2)
        {
            return 7;
        }
        else if (_chapter == 3)
        {
            return 5;
        }
        return 0;
    }
}
