/*
 * Loads a word list and an antonym list from Unity Resources text assets, then answers membership
 * and antonym queries against them. ABCOnly normalizes every word before it is stored or looked
 * up: it keeps only letters and lowercases them. Callers should pass normalized words to Contains,
 * ContainsAntonym and GetAntonym. The word list is loaded first because an antonym line is kept
 * only when at least one word on each side is already in the lexicon.
 */
using System.Collections.Generic;
using UnityEngine;

public class Lexicon
{
    /// <summary>
    /// Used as a set: keys are normalized words and the value is always true.
    /// </summary>
    Dictionary<string, bool> mLexicon;
    /// <summary>
    /// Maps a normalized word to the raw, comma-separated text of the other side of its antonym
    /// line.
    /// </summary>
    Dictionary<string, string> mAntonyms;

    public Lexicon(string _filePath, string _filePathAntonyms)
    {
        // The capacities only presize the dictionaries; more entries can still be added.
        mLexicon = new Dictionary<string, bool>(62075);
        mAntonyms = new Dictionary<string, string>(500);

        TextAsset bindata = Resources.Load(_filePath) as TextAsset;
        string stuff = bindata.text;

        foreach (string nextLine in stuff.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            if (nextLine != null)
            {
                string line = nextLine.Trim();
                line = line.Replace("\r", string.Empty);
                line = line.Replace("\n", string.Empty);
                // Skips lines that normalize to a word already stored, such as "Can't" after
                // "cant", so Add does not throw on a duplicate key.
                if (line != string.Empty && !Contains(ABCOnly(line)))
                {
                    mLexicon.Add(ABCOnly(line), true);
                }
            }
        }

        TextAsset bindataAnt = Resources.Load(_filePathAntonyms) as TextAsset;
        string stuffAnt = bindataAnt.text;

        foreach (string nextLine in stuffAnt.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            string line = nextLine.Trim();
            line = line.Replace("\r", string.Empty);
            line = line.Replace("\n", string.Empty);

            // Each antonym line has the form "words - opposites", with both sides comma-separated,
            // e.g. "hot, warm - cold, cool".
            string[] splits = line.Split(new string[] { " - " }, System.StringSplitOptions.None);

            string[] wordSplits = splits[0].Split(new char[] { ',' });

            // Skips lines without a " - " separator.
            if (splits.Length < 2) continue;

            string[] opSplits = splits[1].Split(new char[] { ',' });

            bool contained = false;
            // Keeps a line only if at least one opposite and at least one word are in the lexicon.
            for(int i = 0; i < opSplits.Length; i++)
            {
                if (Contains(ABCOnly(opSplits[i].Trim())))
                {
                    contained = true;
                    break;
                }
            }

            if (!contained) continue;

            contained = false;
            for (int i = 0; i < wordSplits.Length; i++)
            {
                if (Contains(ABCOnly(wordSplits[i].Trim())))
                {
                    contained = true;
                    break;
                }
            }

            if (!contained) continue;


            // Maps each known word to the whole opposite side, and each opposite back to the word
            // side. For "hot, warm - cold" this gives hot→"cold", warm→"cold" and cold→"hot,
            // warm". The first line naming a word wins, and later lines are ignored for it.
            for (int i = 0; i < wordSplits.Length; i++)
            {
                if (Contains(ABCOnly(wordSplits[i].Trim())) && !mAntonyms.ContainsKey(ABCOnly(wordSplits[i].Trim())))
                    mAntonyms.Add(ABCOnly(wordSplits[i].Trim()), splits[1].Trim());
            }

            for (int i = 0; i < opSplits.Length; i++)
            {
                if (Contains(ABCOnly(opSplits[i].Trim())) && !mAntonyms.ContainsKey(ABCOnly(opSplits[i].Trim())))
                    mAntonyms.Add(ABCOnly(opSplits[i].Trim()), splits[0].Trim());
            }
        }
    }

    public bool Contains(string _word)
    {
        if (mLexicon.ContainsKey(_word))
            return true;
        else
            return false;
    }

    public bool ContainsAntonym(string _word)
    {
        if (mAntonyms.ContainsKey(_word) && Contains(_word))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Returns the first entry of the stored opposite side that is in the lexicon after
    /// normalization. For a stored "hot, warm" this yields "hot". Returns an empty string when the
    /// word has no entry or no listed opposite is known.
    /// </summary>
    public string GetAntonym(string _word)
    {
        if(mAntonyms.ContainsKey(_word) && Contains(_word))
        {
            string wordTmp = mAntonyms[_word];
            string[] wordSplits = wordTmp.Split(new char[] { ',' });
            for (int i = 0; i < wordSplits.Length; i ++)
            {
                string wordSplit = ABCOnly(wordSplits[i].Trim());
                if (Contains(wordSplit))
                {
                    return wordSplit;
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Keeps only characters for which char.IsLetter is true and lowercases them, so "Don't!"
    /// becomes "dont".
    /// </summary>
    public static string ABCOnly(string _word)
    {
        string tmp = string.Empty;

        for(int i = 0; i < _word.Length; i ++)
        {
            if (char.IsLetter(_word[i]))
            {
                tmp += char.ToLower(_word[i]);
            }
        }

        return tmp;
    }
}
