/*
 * Switches words through WordCraft for an Assets object. A switch marks the Assets as kept
 * activated, clears its wordCraftWords list and asks WordCraft to swap word for toWord, either at
 * once or after a delay through the coroutine. The other methods forward strings to WordCraft.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WcToJustWordsSwitcher : MonoBehaviour
{
    public Assets assetsScript;
    public string word;
    public string toWord;
    public bool keepSwitchAfterDeath;

    void Start()
    {
        // Falls back to the parent's Assets component when none is assigned in the inspector.
        if (assetsScript == null)
        {
            assetsScript = transform.parent.GetComponent<Assets>();
        }
    }

    void KeepActivatedAndSwitchtoJustWords()
    {
        // With an animator, the switch only runs at speed 1, so a paused animator (speed 0) skips
        // it. Without an animator it always switches.
        if (assetsScript.myAnimator)
        {
            if (assetsScript.myAnimator.speed == 1f)
            {
                assetsScript.keepActivated = true;
                assetsScript.wordCraftWords = new List<string>();
                WordCraft.SwitchAllowedToJustWord(word, toWord, keepSwitchAfterDeath);
            }
        }
        else
        {
            assetsScript.keepActivated = true;
            assetsScript.wordCraftWords = new List<string>();
            WordCraft.SwitchAllowedToJustWord(word, toWord, keepSwitchAfterDeath);
        }
    }

    void SwitchJustWordsToAllowedAndKeepSwitch_justWord_allowed(string justWord_allowed)
    {
        // Expects "first_second". For "a_b", word becomes "b" and WordCraft receives ("a", "b",
        // true). Input without an underscore throws on parts[1].
        string[] parts = justWord_allowed.Split(new char[] { '_' });
        word = parts[1];
        WordCraft.SwitchJustWordToAllowed(parts[0], parts[1], true);
    }

    public IEnumerator KeepActivatedAndSwitchtoJustWordsAfterTime(float _time)
    {
        yield return new WaitForSeconds(_time);
        KeepActivatedAndSwitchtoJustWords();
    }

    void RemoveFromJustWords(string word)
    {
        WordCraft.RemoveFromJustWords(word);
    }
}
