/*
 * Shows the panel and types the quote one character per step in a coroutine. A new quote stops any
 * typing still under way, and CompleteTextImmediately stops it and shows the whole text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// The panel that types out a quotation when it is found.
public class QuotePanelManager : MonoBehaviour
{
    public GameObject quotePanel;
    public Text quoteText;
    public float textWriteSpeed;

    string mQuote = string.Empty;
    Coroutine mWriteText;

    public void ActivateQuotePanel(string _quote, int _quoteIndex)
    {
        mQuote = _quote;
        quoteText.text = string.Empty;
        quotePanel.SetActive(true);

        if (mWriteText != null)
        {
            StopCoroutine(mWriteText);
        }
        mWriteText = StartCoroutine(WriteText());
    }

    IEnumerator WriteText()
    {
        // Speed 1 gives 0.1 s per letter and 2 gives 0.05 s; realtime waits keep typing while
        // timeScale is 0.
        float letterTime = 0.1f / textWriteSpeed;
        for (int i = 0; i < mQuote.Length; i++)
        {
            quoteText.text += mQuote.Substring(i, 1);
            yield return new WaitForSecondsRealtime(letterTime);
        }
        mWriteText = null;
    }

    public void CompleteTextImmediately()
    {
        if (mWriteText != null)
        {
            StopCoroutine(mWriteText);
            mWriteText = null;
        }
        quoteText.text = mQuote;
    }
}
