using UnityEngine;
using UnityEngine.UI;

// The result shown at the end of a chapter: the chapter, the quotations found in it and the deaths.
public class ChapterResultPanel : MonoBehaviour
{
    public GameObject resultPanel;
    public Text chapterText;
    public Text quotationsText;
    public Text deathsText;

    public void ShowResultPanel(bool condition)
    {
        resultPanel.SetActive(condition);
        if (!condition)
        {
            return;
        }

        int chapter = Menu.chapterNumber;
        chapterText.text = chapter == 0 ? LanguageManager.TRANS("menu.prologue") : LanguageManager.TRANS("menu.chapter") + " " + chapter;
        quotationsText.text = QuotationManager.GetNumberOfQuotationsFoundForChapter(chapter) + " / " + QuotationManager.GetNumberOfQuotationsForChapter(chapter);
        deathsText.text = MobileManager.Instance.gameStatsManager.GetDeathCounter().ToString();
    }
}
