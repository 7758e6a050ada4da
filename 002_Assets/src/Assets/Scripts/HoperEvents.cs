/*
 * Connects the end-of-game sequence to the menu. On Start it unlocks the mini games if a Menu
 * instance exists, and AllowAbort unlocks the epilog achievement. RestartDuringCredits fades a
 * black overlay in over two seconds, then resets the current chapter and returns to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoperEvents : MonoBehaviour
{
    public GameObject mBlackOverlay;
    private bool mAbortAllowed = false;
    private bool mFadingOut = false;
    public GameObject menuObject = null;

    // Use this for initialization
    public void Start()
    {
        Menu menu = Menu.Instance;
        if (menu != null)
        {
            menu.unlockMiniGames();
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (Menu.menuWasActive || Menu.menuActive)
        {
            return;
        }
    }

    public void RestartDuringCredits()
    {
        StartCoroutine(StartFadingBlack());
    }

    IEnumerator StartFadingBlack()
    {
        mFadingOut = true;

        float passedTime = 0.0f;
        float fadeTime = 2.0f;
        SpriteRenderer renderer = mBlackOverlay.GetComponent<SpriteRenderer>();

        while (passedTime < fadeTime)
        {
            // Alpha rises linearly with elapsed time, so 1 s of 2 s gives 0.5. Time is added after
            // the yield, so the first frame is fully transparent and the menu loads once 2 s have
            // passed.
            float alpha = (1.0f / fadeTime) * passedTime;
            Color newColor = renderer.color;
            newColor.a = alpha;
            renderer.color = newColor;

            yield return new WaitForEndOfFrame();

            passedTime += Time.deltaTime;
        }

        LoadMainMenu();

    }

    public void AllowAbort()
    {
        TypomanAchievement.UnlockEpilog();

        mAbortAllowed = true;
    }

    public void DisableScreenDimming()
    {
    }

    public void LoadMainMenu()
    {
        Menu.Instance.ResetCurrentChapterAfterGameEnded();
        Menu.Instance.TouchMiddleButtonClicked();
    }
}
