// Stand-in for the publisher's Android SDK bridge (share, rate, analytics; on a phone also store, ads and sign-in).
// There is no SDK here: each call is logged (Debug.Log and UnityStandIn.SDKBridgeHost.Calls) and every answer is the
// plain one: a share fails unless the host sets SDKBridgeHost.ShareResult.
//
// The real SDK answers store and ad requests later, by UnitySendMessage to the GameObject holding sdkDelegateHandler
// (getPaySDKResult, getRestoreSDKResult, getPlayIncentiveSDKResult, getPlayScreenAdSDKResult, ...). The game never
// asks this bridge to pay or show an ad, so here nothing is paid and no ad rewards; a test that wants a paid or
// rewarded answer makes it itself through sdkDelegateHandler's public statics, which the handler's callbacks use:
// sdkDelegateHandler.ShowPayScreens(true) (paid), ShowRestoreResult(true) (purchase restored),
// ShowIncentiveResult("5") (rewarded ad watched to the end), ShowPlayScreenResult("7") (interstitial ad ended).
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

public class SDKBridge
{
    public delegate void SDKResultDelegate(bool result);

    // The Android activity the SDK calls through (a Java object that does nothing here). Public, because
    // MobileMananger_2018 reads SDKBridge.jo directly. SDKBridgeExtension.GetJavaObject looks for a non-public "jo"
    // by reflection, as an older SDK had it; nothing calls it, and against this bridge it would not find the field.
    public static AndroidJavaObject jo = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");

    public static void ShareWithFb(string url, string imagePath, SDKResultDelegate callback)
    {
        SDKBridgeHost.Record("ShareWithFb(" + url + ")");
        if (callback != null) callback(SDKBridgeHost.ShareResult);
    }

    public static void RateUs() { SDKBridgeHost.Record("RateUs()"); }
    public static void TrackStage(string stage) { SDKBridgeHost.Record("TrackStage(" + stage + ")"); }
    public static void TrackGameOver(string stage, string reason) { SDKBridgeHost.Record("TrackGameOver(" + stage + ", " + reason + ")"); }
}

namespace UnityStandIn
{
    // The host's side of the SDK bridge: what the game called, and the answer a share gets.
    public static class SDKBridgeHost
    {
        public static readonly List<string> Calls = new List<string>();
        /// <summary>What ShareWithFb hands its callback (false: the share failed).</summary>
        public static bool ShareResult;

        internal static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("[SDKBridge] " + call);
        }

        internal static void ResetState()
        {
            Calls.Clear();
            ShareResult = false;
        }
    }
}
