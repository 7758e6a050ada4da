using UnityEngine;

// Counts the hero's deaths in the chapter being played (kept in the save game), for the chapter's result.
public class Game_Stats_Manager : MonoBehaviour
{
    const string DEATHS_KEY = "statsChapterDeaths";
    const string CHAPTER_KEY = "statsChapter";

    public void AddDeathCounter()
    {
        SaveGameWrapper.getInstance().SetInt(DEATHS_KEY, GetDeathCounter() + 1);
    }

    public void NewSegmentWasEntered()
    {
        if (SaveGameWrapper.getInstance().GetInt(CHAPTER_KEY) != Menu.chapterNumber)
        {
            SaveGameWrapper.getInstance().SetInt(CHAPTER_KEY, Menu.chapterNumber);
            ResetDeathValues();
        }
    }

    public void ResetDeathValues()
    {
        SaveGameWrapper.getInstance().SetInt(DEATHS_KEY, 0);
    }

    public int GetDeathCounter()
    {
        return SaveGameWrapper.getInstance().GetInt(DEATHS_KEY);
    }
}
