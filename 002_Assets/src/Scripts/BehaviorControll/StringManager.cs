/*
 * String helpers that collect a text's unique characters in shuffled order, join string arrays
 * forward or backward, and split a word into one-character strings.
 */
using UnityEngine;
using System.Linq;

namespace myClasses
{
	public class StringManager
	{
        public static string GetUniqueLettersFromWords(string words)
        {
            //Remove duplicates and randomize them in an array
            string[] uniqueLetters = words
                .ToCharArray()
                .Distinct()
                .Select(c => c.ToString())
                .ToArray();
            // Distinct keeps each character's first occurrence and is case-sensitive, so banana
            // gives b, a, n before shuffling; spaces count as characters too.
            MyRandom.RandomizeArray(uniqueLetters);
             
            return string.Concat(uniqueLetters);
        }
        public static string GetWord(string[] wordsArray)
        {
            string word = string.Empty;
            for(int i = 0; i < wordsArray.Length; i++)
            {
                // Null elements add nothing.
                word += wordsArray[i];
            }
            return word;
        }
        public static string GetReversedWord(string[] wordsArray)
        {
            string word = string.Empty;
            // Reverses element order only: [ab, cd] gives cdab.
            for(int i = wordsArray.Length - 1; i >= 0; i--)
            {
                word += wordsArray[i];
            }
            return word;
        }
        public static string[] GetWordLetters(string word)
        {
            string[] rWord = new string[word.Length];
            for(int i = 0; i < word.Length; i++)
            {
                rWord[i] = word[i].ToString();
            }
            return rWord;
        }
    }
}
