using UnityEngine;

// The hint menu of the mobile HUD: one panel per HintState. It counts the hero's deaths: after a run of deaths it
// opens with the hint (bought game) or the question whether to watch an ad for it; when the ad time is up the next
// death opens the ad time screen of a game that is not bought.
public class Hint_Menu : MonoBehaviour
{
    public enum HintState
    {
        tutorial, hint, AdQuestion, adTimeScreen, payScreenSuccess, payScreenFailure, payErrorAfterTimeUp,
        restoreSuccess, noInternet, noInternetDefault, unknwonError, unknwonErrorAfterTimeUp
    };

    public static Hint_Menu Instance;
    public static bool watchingAD = false;

    // one panel per HintState, in the order of the enum
    public GameObject[] hintStatePanels;
    public int deathsUntilHint = 3;

    [HideInInspector]
    public bool adWatched = false;
    [HideInInspector]
    public bool isInDeathWatchAdScreen = false;
    [HideInInspector]
    public bool isInTimedWatchAdScreen = false;
    [HideInInspector]
    public bool isInRestoreScreen = false;

    int mDeathCounter = 0;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    public void SetHintMenu(HintState _state, bool _openMenu = false)
    {
        for (int i = 0; i < hintStatePanels.Length; i++)
        {
            hintStatePanels[i].SetActive(i == (int)_state);
        }

        if (_openMenu)
        {
            MobileManager.Instance.ActivateHintMenu();
        }
    }

    public void IncreaseDeathCounter()
    {
        mDeathCounter++;

        bool purchased = SaveGameWrapper.getInstance().GetInt("purchased") == 1;
        if (!purchased && Menu.Instance.showAdOnNextDeath)
        {
            isInTimedWatchAdScreen = true;
            SetHintMenu(HintState.adTimeScreen, true);
        }
        else if (SaveGameWrapper.getInstance().GetInt("ShowHintsAfterDeath") == 1 && mDeathCounter >= deathsUntilHint)
        {
            if (purchased)
            {
                ResetDeathCounter();
                SetHintMenu(HintState.hint, true);
            }
            else
            {
                isInDeathWatchAdScreen = true;
                SetHintMenu(HintState.AdQuestion, true);
            }
        }
    }

    public void ResetDeathCounter()
    {
        mDeathCounter = 0;
    }
}
