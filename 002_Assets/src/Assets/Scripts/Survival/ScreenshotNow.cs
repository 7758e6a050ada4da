using UnityEngine;
using System.Collections;

// Shares what is on screen (the quote or the chapter's result) through the publisher's SDK, once the frame is drawn.
public class ScreenshotNow : MonoBehaviour
{
    public string shareUrl;

    public IEnumerator ShareQuoteScreenshot()
    {
        yield return new WaitForEndOfFrame();

        SDKBridge.jo.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            SDKBridge.ShareWithFb(shareUrl, null, result =>
            {
                Debug.Log("Shared screenshot: " + result);
            });
        }));
    }
}
