/*
 * Subclasses supply ChildStart and ChildUpdate. Start looks up WordCraft before ChildStart, so a
 * subclass can use mWordCraftScript from its first call on. The helpers build random strings from
 * fixed letter pools, float the letters of a crafted word through staggered coroutines, and flash
 * every letter light before restoring it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Base of the mini games: finds the scene's WordCraft, hands Start and Update on to the mini game and
// offers the letter helpers the mini games share.
public abstract class MiniGameBase : MonoBehaviour
{
    /// <summary>
    /// Null when the scene has no WordCraft.
    /// </summary>
    protected WordCraft mWordCraftScript;

    /// <summary>
    /// The pools for the random helpers; y counts only as a consonant.
    /// </summary>
    const string VOWELS = "aeiou";
    const string CONSONANTS = "bcdfghjklmnpqrstvwxyz";
    const float FLOAT_HEIGHT = 0.5f;
    /// <summary>
    /// Six flashes of 0.15 s each make the light show last about 0.9 s.
    /// </summary>
    const int LIGHT_SHOW_FLASHES = 6;
    const float LIGHT_SHOW_FLASH_TIME = 0.15f;

    void Start()
    {
        mWordCraftScript = FindObjectOfType<WordCraft>();
        ChildStart();
    }

    void Update()
    {
        ChildUpdate();
    }

    protected abstract void ChildStart();

    protected abstract void ChildUpdate();

    // removes every letter of the scene (out of the word craft for good: a letter re-adds itself until destroyed)
    protected void wipeAllLetters()
    {
        foreach (LetterChilds letter in FindObjectsOfType<LetterChilds>())
        {
            // Each LetterChilds' triggerLetter must carry a Letter component.
            letter.triggerLetter.GetComponent<Letter>().RemoveFromWCForEver();
            Destroy(letter.gameObject);
        }
    }

    protected string getStringOfRandomVowels(int _count, string _exclude)
    {
        return getStringOfRandomLetters(VOWELS, _count, _exclude);
    }

    protected string getStringOfRandomConsonants(int _count, string _exclude)
    {
        return getStringOfRandomLetters(CONSONANTS, _count, _exclude);
    }

    /// <summary>
    /// First keeps the pool letters not found in _exclude, then picks _count of them, repeats
    /// allowed. Vowels with _exclude "ae" leave "iou", and a count of 2 might give "ui". A count of
    /// 0 returns an empty string. _exclude must be non-null and leave at least one letter.
    /// </summary>
    string getStringOfRandomLetters(string _letters, int _count, string _exclude)
    {
        string allowed = string.Empty;
        foreach (char letter in _letters)
        {
            if (_exclude.IndexOf(letter) < 0)
            {
                allowed += letter;
            }
        }

        string result = string.Empty;
        for (int i = 0; i < _count; i++)
        {
            result += allowed[Random.Range(0, allowed.Length)];
        }
        return result;
    }

    // the letters of the crafted word _word rise and sink back one after the other
    protected void findLettersPlayFloatAnimation(string _word, float _delayBetweenLetters, float _time)
    {
        // horizontalWordCrafts and horizontalWordsLetters are read as parallel lists, and only the
        // first matching word is used. A word that was not crafted does nothing.
        int wordIndex = WordCraft.horizontalWordCrafts.IndexOf(_word);
        if (wordIndex < 0)
        {
            return;
        }

        List<Letter> wordLetters = WordCraft.horizontalWordsLetters[wordIndex];
        for (int i = 0; i < wordLetters.Count; i++)
        {
            // Letter i starts after i times the delay: with 0.1 the third letter starts at 0.2 s.
            StartCoroutine(FloatLetter(wordLetters[i].letterBehaviour, i * _delayBetweenLetters, _time));
        }
    }

    IEnumerator FloatLetter(LetterBehaviour _letter, float _delay, float _time)
    {
        yield return new WaitForSeconds(_delay);
        // The letter may be destroyed while waiting; Unity's null check catches that here and in
        // the loop.
        if (_letter == null)
        {
            yield break;
        }

        // Made kinematic so physics does not fight the positions set each frame. MakeDynamic gives
        // the letter back to physics at the end.
        _letter.MakeKinematic();
        Vector3 startPosition = _letter.thisTransform.position;
        float timer = 0.0f;
        while (timer < _time && _letter != null)
        {
            timer += Time.deltaTime;
            Vector3 position = startPosition;
            // Sine over 0..π lifts the letter from 0 up to FLOAT_HEIGHT at half time and back to
            // 0. At timer = _time/2 the letter is 0.5 up.
            position.y += Mathf.Sin(Mathf.Clamp01(timer / _time) * Mathf.PI) * FLOAT_HEIGHT;
            _letter.thisTransform.position = position;
            yield return null;
        }

        if (_letter != null)
        {
            // Snaps to the exact start point before handing the letter back to physics.
            _letter.thisTransform.position = startPosition;
            _letter.MakeDynamic();
        }
    }

    // the lights of all letters flash in turns
    protected void StartLightShow()
    {
        StartCoroutine(LightShow());
    }

    IEnumerator LightShow()
    {
        List<GameObject> lights = new List<GameObject>();
        List<bool> lightsWereOn = new List<bool>();
        // Only letters with a lightObject take part, and each light's active state is saved so it
        // can be restored.
        foreach (LetterBehaviour letter in FindObjectsOfType<LetterBehaviour>())
        {
            if (letter.lightObject != null)
            {
                lights.Add(letter.lightObject);
                lightsWereOn.Add(letter.lightObject.activeSelf);
            }
        }

        for (int flash = 0; flash < LIGHT_SHOW_FLASHES; flash++)
        {
            for (int i = 0; i < lights.Count; i++)
            {
                if (lights[i] != null)
                {
                    // Neighbouring lights are opposite and all swap on each flash: on flash 0 the
                    // even indexes are on, on flash 1 the odd ones.
                    lights[i].SetActive((i + flash) % 2 == 0);
                }
            }
            yield return new WaitForSeconds(LIGHT_SHOW_FLASH_TIME);
        }

        for (int i = 0; i < lights.Count; i++)
        {
            if (lights[i] != null)
            {
                // Lights that still exist return to the state they had before the show.
                lights[i].SetActive(lightsWereOn[i]);
            }
        }
    }
}
