/*
 * Rebuilds the whole journal text on each call: for chapters 0 to 3, a heading with found and
 * total counts, then every found quotation of that chapter.
 */
using UnityEngine;
using UnityEngine.UI;

// The journal of the mobile menu: the quotations found so far, chapter by chapter.
public class JournalManagerNew : MonoBehaviour
{
    public Text journalText;

    public void RefreshJournalText()
    {
        string text = string.Empty;
        int quoteIndex = 0;
        for (int chapter = 0; chapter < 4; chapter++)
        {
            string chapterName = chapter == 0 ? LanguageManager.TRANS("menu.prologue") : LanguageManager.TRANS("menu.chapter") + " " + chapter;
            text += chapterName + " (" + QuotationManager.GetNumberOfQuotationsFoundForChapter(chapter) + "/" + QuotationManager.GetNumberOfQuotationsForChapter(chapter) + ")\n\n";

            for (int i = 0; i < QuotationManager.GetNumberOfQuotationsForChapter(chapter); i++)
            {
                if (QuotationManager.IsQuoteFound(quoteIndex))
                {
                    text += QuotationManager.GetQuotation(quoteIndex) + "\n\n";
                }
                // Advanced for found and missing quotes alike, since indices run on across
                // chapters: with 5 in the prologue, chapter 1 starts at 5.
                quoteIndex++;
            }
        }
        journalText.text = text;
    }
}
