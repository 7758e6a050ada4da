/*
 * Handles end-of-fight transitions by calling the Menu and MobileManager singletons. It can return
 * to the restart or main menu, load a chapter, or show the chapter result panel and load the
 * chapter half a second later. A chapter loads by resetting Menu's static start and segment
 * values, storing the chapter number and then loading an empty scene. CheckDemo shows the demo end
 * panel instead of going on to chapter 3 when the build is a demo.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class FenrirAnimationEvents : MonoBehaviour {

    void GoToMenu(float fadeSpeed){
        Menu.GoToRestartMenu(fadeSpeed);
    }

    void LoadChapter_ChapternNumber(int chapterNumber) {
        Debug.Log("CheckDemo()");
        Menu.startSegment = 0;
        Menu.segmentNumber = 0;
        // The chapter is stored zero-based, so passing 3 stores 2.
        Menu.chapterNumber = chapterNumber-1;

        Menu menu = Menu.Instance;
        menu.LoadEmptyScene ();
    }

    void GoToMainMenu()
    {
        Menu menu = Menu.Instance;
        menu.LoadMainMenu();
        Menu.menuActive = true;
    }

    void CheckDemo()
    {
        Debug.Log("before CheckDemo()");
        Menu menu = Menu.Instance;

        if (MobileManager.Instance.IsDemoVersion())
        {
                MobileManager.Instance.ActivateDemoEndPanel();
        }
        else
        {
            Debug.Log("CheckDemo()");
            StartCoroutine(LoadChapter3AfterResultPanel());
        }
    }

    IEnumerator LoadChapter3AfterResultPanel()
    {
        MobileManager.Instance.chapterresult.ShowResultPanel(true);
        yield return new WaitForSeconds(0.5f);
        LoadChapter_ChapternNumber(3);
    }

    public void LoadChapter4()
    {
        StartCoroutine(LoadChapter4AfterResultPanel());
    }

    IEnumerator LoadChapter4AfterResultPanel()
    {
        // Waits one frame before showing the panel, which the chapter 3 path does not do.
        yield return new WaitForEndOfFrame();
        MobileManager.Instance.chapterresult.ShowResultPanel(true);
        yield return new WaitForSeconds(0.5f);
        LoadChapter_ChapternNumber(4);
    }

    void DisableFearEffect()
    {
        // Only acts while the fear effect is on; with no MainCamera in the scene, it ends the
        // Overlay's poison colour instead.
        if(MainCamera.FearEffectActive()){
            if( FindObjectOfType<MainCamera>() ){
                FindObjectOfType<MainCamera>().ResetStingEffect();
            } else {
                FindObjectOfType<Overlay>().EndPoisonColorEffect();
            }
        }
    }
}
