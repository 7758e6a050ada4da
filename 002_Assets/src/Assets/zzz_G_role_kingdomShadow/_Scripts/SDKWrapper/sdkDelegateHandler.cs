/*
 * Turns billing, login and ad SDK results into game state and Hint_Menu screens. Each public
 * instance method receives one result and logs it; for pay, restore and ad results, it then hands
 * off to a static method that holds the branching, so those static methods can also be called
 * without a handler instance. The screen chosen depends on flags on Hint_Menu.Instance
 * (isInTimedWatchAdScreen, isInDeathWatchAdScreen, isInRestoreScreen), so these must be set before
 * a result arrives, and the static methods clear some of them. Purchases are recorded as
 * SaveGameWrapper ints, and every non-success ad code goes through ErrorReturnAfterWatchAd.
 */
using UnityEngine;
using System.Collections.Generic; //only needed for restore
using System;

/* is sent from android Billing SDK */

[Serializable]
public class PayResult
{
    /// <summary>
    /// Both fields are public strings, which Unity serialization of a [Serializable] class picks up
    /// by default.
    /// </summary>
    public string callBackInfo;
    public string result;
}

public class sdkDelegateHandler : MonoBehaviour
{   
	private void Awake()
	{
	}

    ///<summary>
    /// callback from myExtendClass.java
    /// getInitSDKResult
    ///</summary>
    public void getInitSDKResult(bool result)
    {
        // Only success sets isLoggedIn; on failure the flag keeps whatever value it had.
        if (result)
        {
            Debug.Log("init sdk success");
			Menu.Instance.isLoggedIn = true;
        }
        else
        {
            Debug.Log("init sdk failed");
        }

    }

    ///<summary>
    /// callback from myExtendClass.java
    /// getLoginSDKResult
    ///</summary>
	public void getLoginSDKResult(bool result)
	{
        Debug.Log("login sdk result: " + result);
        // A false result logs but never resets isLoggedIn to false.
        if (result)
            Menu.Instance.isLoggedIn = true;
	}

    ///<summary>
    /// callback from myExtendClass.java
    /// getLoginSDKSuccessResult
    ///</summary>
    public void getLoginSDKSuccessResult()
    {
        Debug.Log("login sdk success.");
		// Sets the flag unconditionally, with the same effect as getLoginSDKResult(true).
		Menu.Instance.isLoggedIn = true;
    }

    ///<summary>
    /// callback from myExtendClass.java
    /// getLoginSDKFailResult
    ///</summary>
    public void getLoginSDKFailResult(String resultCode, String resultMsg)
    {
        // resultCode and resultMsg are not read, and isLoggedIn is left unchanged.
        Debug.Log("login sdk fail");
    }

    ///<summary>
    /// callback from myExtendClass.java
    /// getPaySDKResult
    ///</summary>
    public void getPaySDKResult(bool result, String callbackInfo)
    {
        // Only the bool is passed on; callbackInfo is not read.
        ShowPayScreens(result);
    }

    /// <summary>
    /// Clears isInTimedWatchAdScreen before branching, so a failure here always shows
    /// payScreenFailure. The three-argument getPaySDKResult reads the flag first and can show
    /// payErrorAfterTimeUp instead.
    /// </summary>
    public static void ShowPayScreens(bool result)
    {
        //If pay Success was triggered from Timed adscreen
        Hint_Menu.Instance.isInTimedWatchAdScreen = false;

        string stringResult = (result) ? "success" : "failed";                  //setting the string based on a bool
        Debug.Log("pay result :" + stringResult);                               //log

        if(result)
        {
            // activeInHierarchy is also false when a parent is inactive; in that case
            // SetActive(true) on the button alone does not make it visible.
            if(!MobileManager.Instance.menuButton.gameObject.activeInHierarchy)
            {
                MobileManager.Instance.menuButton.gameObject.SetActive(true);
            }
            Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.payScreenSuccess);  //activate pay success screen       
            // A successful purchase writes purchased = 1 and WatchAdAfterDeath = 0.
            SaveGameWrapper.getInstance().SetInt("purchased", 1);
            SaveGameWrapper.getInstance().SetInt("WatchAdAfterDeath", 0);
        }
        else
        {
            Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.payScreenFailure);
        }
    }


    /// <summary>
    /// Same success path as ShowPayScreens, but the timed-ad flag is cleared only on success, after
    /// the screen is set, so the failure branch can still read it.
    /// </summary>
    public void getPaySDKResult(bool result, String resultCode, String resultMsg)
    {
        string stringResult = (result) ? "success" : "failed";                  //setting the string based on a bool
        Debug.Log("pay result :" + stringResult);                               //log

        //The player succesfully bought the game
        if(result == true)
        {
            if(!MobileManager.Instance.menuButton.gameObject.activeInHierarchy)
            {
                MobileManager.Instance.menuButton.gameObject.SetActive(true);
            }
            Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.payScreenSuccess);  //activate pay success screen       
            SaveGameWrapper.getInstance().SetInt("purchased", 1);
            SaveGameWrapper.getInstance().SetInt("WatchAdAfterDeath", 0);

            //If pay Success was triggered from Timed adscreen
            Hint_Menu.Instance.isInTimedWatchAdScreen = false;
        }
        else
        {
            // Example: a payment started from the timed ad screen that fails still has the flag
            // true here, so payErrorAfterTimeUp is shown.
            if(Hint_Menu.Instance.isInTimedWatchAdScreen)
            {
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.payErrorAfterTimeUp);
            }
            else
            {
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.payScreenFailure);
            }
        }
    }

    ///<summary>
    /// callback from myExtendClass.java
    /// getShareSDKResult
    ///</summary>
    public void getShareSDKResult(bool result, String resultCode, String resultMsg)
    {
        // result, resultCode and resultMsg are not read; the call only logs.
        Debug.Log("share result ");
    }

    ///<summary>
    /// callback from myExtendClass.java
    /// getRestoreSDKResult
    ///</summary>
    public void getRestoreSDKResult(bool result, List<String> productIds)
    {
        // productIds is not read; only the bool decides the outcome.
        ShowRestoreResult(result);
    }

    /// <summary>
    /// Every Hint_Menu.Instance access here is null-checked, so this can run when no Hint_Menu
    /// exists; purchased is still written on success.
    /// </summary>
    public static void ShowRestoreResult(bool result)
    {
        string stringResult = (result) ? "success" : "failed";                  //setting the string based on a bool

        if(Hint_Menu.Instance != null) {Debug.Log("bool result: " + result + ". String result: " + stringResult + " is in Restore Screen: " + Hint_Menu.Instance.isInRestoreScreen);}
        else {Debug.Log("bool result: " + result + ". String result: " + stringResult);}

        if(result == true)
        {
            SaveGameWrapper.getInstance().SetInt("purchased", 1);                                 //Sets playerpref "Purchased" to 1. If 1, the game will no longer indicate no purchase.

            if(Hint_Menu.Instance != null)
            {
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.restoreSuccess);  //activate restore success screen       
            }

            Debug.Log("Game bought! Purchase int set to 1");
        }
        else
        {
            Debug.Log("Restore failed");
            if(Hint_Menu.Instance != null)
            {
                // A failed restore sends the player back to the ad time screen.
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.adTimeScreen);
            }
        }

        // Runs after either branch, so isInRestoreScreen is false once any restore result has been
        // handled.
        if(Hint_Menu.Instance != null)
        {
            Hint_Menu.Instance.isInRestoreScreen = false;
        }
    }

    ///<summary>
    /// callback from myExtendClass.java
    /// getPlayScreenAdSDKResult
    /// Handles result code for ad screen before level (interstitial ad).
    ///</summary>
    public void getPlayScreenAdSDKResult(String result)
    {
        Debug.Log("PLAY SCREEN CALLBACK RESULT: " + result);
        ShowPlayScreenResult(result);
    }

    public void getPlayIncentiveSDKResult(String result)
    {
        Debug.Log("INCENTIVE AD CALLBACK RESULT: " + result);
        ShowIncentiveResult(result);
    }

    /// <summary>
    /// Sets ShowHintsAfterDeath to 0 first, for every result code. A null result throws at the
    /// first Equals below, before watchingAD is reset.
    /// </summary>
    public static void ShowPlayScreenResult(String result)
    {
        SaveGameWrapper.getInstance().SetInt("ShowHintsAfterDeath", 0);

        if(result.Equals("1")) //no internet
        {
            Debug.Log("No internet");
            ErrorReturnAfterWatchAd(1);
        }
        else if (result.Equals("6")) //unknown error
        {
            Debug.Log("Result code 6");
            ErrorReturnAfterWatchAd(6);
        }
        else if (result.Equals("2") || result.Equals("3")) //load error
        {
            Debug.Log("Load Error");
            ErrorReturnAfterWatchAd(2);
        }
        else if (result.Equals("7")) //ad play end
        {
            if(!MobileManager.Instance.menuButton.gameObject.activeInHierarchy)
            {
                MobileManager.Instance.menuButton.gameObject.SetActive(true);
            }

            // The timed screen is checked before the death screen. Only the death branch clears
            // its own flag; isInTimedWatchAdScreen stays set.
            if(Hint_Menu.Instance.isInTimedWatchAdScreen)
            {
                Debug.Log("Ad completed after TimedAdScreen. Deactivate HintButton!");
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.hint);
                MobileManager.Instance.DeactivateHintMenu();
            }
            else if(Hint_Menu.Instance.isInDeathWatchAdScreen)
            {
				Debug.Log("ScreenAd play end");
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.hint);
                Hint_Menu.Instance.isInDeathWatchAdScreen = false;
                MobileManager.Instance.DeactivateHintMenu();
            }
            else
            {
                Debug.Log("ScreenAd play end");
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.hint);
            }

            // Every completed play marks the ad watched and resets both the ad timer and the death
            // counter.
            Hint_Menu.Instance.adWatched = true;
            Menu.Instance.ResetAdTimer();
            Hint_Menu.Instance.ResetDeathCounter();
        }

        // Runs for every code, including unrecognized ones, so watchingAD always ends false.
        Hint_Menu.watchingAD = false;
    }

    /// <summary>
    /// Clearing isInDeathWatchAdScreen first means the load-error branch of ErrorReturnAfterWatchAd
    /// always shows the hint on this path. Example: "2" arrives outside the timed screen, and the
    /// death flag is already false, so the hint screen is set.
    /// </summary>
    public static void ShowIncentiveResult (String result)
    {
        //IF WAS IN DEATH WAS ADSCREEN
        Hint_Menu.Instance.isInDeathWatchAdScreen = false;

        if(result.Equals("1")) //no internet
        {
            Debug.Log("No internet");
            ErrorReturnAfterWatchAd(1);
        }
        else if (result.Equals("6")) //unknown error
        {
            Debug.Log("Result code 6");
            ErrorReturnAfterWatchAd(6);
        }
        else if (result.Equals("2") || result.Equals("3")) //load error
        {
            Debug.Log("Load Error");
            ErrorReturnAfterWatchAd(2);
        }
        else if (result.Equals("7")) //ad play end
        {            
            Debug.Log("Result code 7");
            // For incentive ads, 7 is handed on as a cancel rather than a completion.
            ErrorReturnAfterWatchAd(7);
        }
        else if (result.Equals("5")) //ad played FULLY
        {
            // Only "5" counts as a full incentive play and grants the hint.
            if(MobileManager.Instance.menuButton.gameObject.activeInHierarchy == false)
            {
                MobileManager.Instance.menuButton.gameObject.SetActive(true);
            }

            if(Hint_Menu.Instance.isInTimedWatchAdScreen)
            {
                Debug.Log("Ad completed after TimedAdScreen. Deactivate HintButton!");
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.hint);
                MobileManager.Instance.DeactivateHintMenu();
            }
            else
            {
                Debug.Log("Incentive play end");
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.hint);
            }

            Hint_Menu.Instance.adWatched = true;
            Menu.Instance.ResetAdTimer();
            Hint_Menu.Instance.ResetDeathCounter();
        }

        Hint_Menu.watchingAD = false;
    }

    /// <summary>
    /// Branches first on isInTimedWatchAdScreen, then on the code. In the timed screen, anything
    /// but 6 or 7 (codes 1 and 2) shows noInternet, so a load error there reads as no internet.
    /// </summary>
    private static void ErrorReturnAfterWatchAd(int result)
    {
            Debug.Log("ErrorReturnAfterWatchAd RESULT: " + result);

        Debug.Log("Is in ErrorReturnAfterWatchAd()");
            
        if(Hint_Menu.Instance.isInTimedWatchAdScreen)
        {
            if(result == 6)
            {
                Debug.Log("Unknown error after TimeUp");
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.unknwonErrorAfterTimeUp);
                Hint_Menu.Instance.ResetDeathCounter();
            }
            else if(result == 7) //if Ad was closed manually
            {
                Debug.Log("Video Ad was cancelled by the player. returning to Ad Time Screen");
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.adTimeScreen);
                Hint_Menu.Instance.ResetDeathCounter();
            }
            else
            {
                Debug.Log("No Internet");
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.noInternet);
            }
        }
        else
        {
            // Outside the timed screen, codes 1 and 6 only change the screen and leave the death
            // counter as it is.
            if(result == 1) //no internet
            {
                Debug.Log("no Internet!");
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.noInternetDefault);
            }
            else if(result == 6)//unknown error
            {
                Debug.Log("unknown Error!");
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.unknwonError);
            }
            else if(result == 7) //if Ad was closed manually
            {
                Debug.Log("Video Ad was cancelled by user. Returning to Hint Watch Ad Menu");
                Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.AdQuestion);
                Hint_Menu.Instance.ResetDeathCounter();
            }
            else //mostly Ad-Server issues (load error, 2 & 3 are possible)
            {
                Debug.Log("incentiveAd load error");
                Debug.Log("Showing Hint anyway");

                // From ShowPlayScreenResult the death flag may still be true, in which case no
                // hint screen is set here and only the counter resets.
                if(Hint_Menu.Instance.isInDeathWatchAdScreen == false)
                {
                    Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.hint);
                }
                Hint_Menu.Instance.ResetDeathCounter();
            }
        }
    }
}
