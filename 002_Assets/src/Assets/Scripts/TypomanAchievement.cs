/*
 * A static front over AchievementWrapper.getInstance(): each method turns a game event into a call
 * with a fixed achievement, stat or leaderboard id. The state kept here is the fire-run death
 * flag, plus the set of puzzle and word pairs in the save game behind the versatile achievement.
 * The quotation and MG01 easter egg stats are set together with their maximum, and the leaderboard
 * getters read values for the crafted-words and word hunter boards.
 */
using System.Collections.Generic;

// Typoman's achievements, stats and leaderboards on top of the AchievementWrapper.
public static class TypomanAchievement
{
    /// <summary>
    /// Sent as the maximum of the MG01 easter egg stat.
    /// </summary>
    public const int NUMBER_OF_EASTEREGGS = 30;

    const string ACH_PROLOGUE = "ACH_PROLOGUE";
    const string ACH_CHAPTER_1 = "ACH_CHAPTER_1";
    const string ACH_CHAPTER_2 = "ACH_CHAPTER_2";
    const string ACH_CHAPTER_3 = "ACH_CHAPTER_3";
    const string ACH_EPILOGUE = "ACH_EPILOGUE";
    const string ACH_HYPOCRITE = "ACH_HYPOCRITE";
    const string ACH_SUIT_UP = "ACH_SUIT_UP";
    const string ACH_TARGET = "ACH_TARGET";
    const string ACH_LIAR = "ACH_LIAR";
    // a puzzle solved with two different words
    const string ACH_VERSATILE = "ACH_VERSATILE";

    // stats that unlock the achievement of the same name when they reach their maximum
    const string STAT_QUOTATIONS = "ACH_QUOTATIONS";
    const string STAT_EASTEREGGS_MG01 = "ACH_EASTEREGGS_MG01";

    const string STAT_DEATHS = "STAT_DEATHS";
    const string STAT_LIES = "STAT_LIES";
    const string STAT_WORD_SCRAMBLER = "STAT_WORD_SCRAMBLER";

    const string LEADERBOARD_CRAFTED_WORDS = "LEADERBOARD_CRAFTED_WORDS";
    const string LEADERBOARD_MG02_WORD_HUNTER = "LEADERBOARD_MG02_WORD_HUNTER";

    // words that solved a puzzle in this playthrough, as "puzzle/word"
    const string SOLVED_PUZZLE_WORDS_KEY = "achievementSolvedPuzzleWords";

    /// <summary>
    /// Set by every hero death and cleared by ResetHeroDiedInFireRun and ResetProgress.
    /// </summary>
    static bool mHeroDiedInFireRun = false;

    static AchievementWrapper Achievements
    {
        // Fetched on each use rather than cached in this class.
        get { return AchievementWrapper.getInstance(); }
    }

    // ---------------- Story

    public static void UnlockProloge()
    {
        Achievements.UnlockAchievement(ACH_PROLOGUE);
    }

    public static void UnlockChapter1()
    {
        Achievements.UnlockAchievement(ACH_CHAPTER_1);
    }

    public static void UnlockChapter2()
    {
        Achievements.UnlockAchievement(ACH_CHAPTER_2);
    }

    public static void UnlockChapter3()
    {
        Achievements.UnlockAchievement(ACH_CHAPTER_3);
    }

    public static bool IsChapter3Unlocked()
    {
        // The one method here that queries an achievement's state instead of changing it.
        return Achievements.IsAchievementUnlocked(ACH_CHAPTER_3);
    }

    public static void UnlockEpilog()
    {
        Achievements.UnlockAchievement(ACH_EPILOGUE);
    }

    // ---------------- Words and puzzles

    public static void UnlockHypocrite()
    {
        Achievements.UnlockAchievement(ACH_HYPOCRITE);
    }

    public static void UnlockSuitUp()
    {
        Achievements.UnlockAchievement(ACH_SUIT_UP);
    }

    public static void UnlockTarget()
    {
        Achievements.UnlockAchievement(ACH_TARGET);
    }

    public static void CreatedLie(int _chapter, int _segment)
    {
        Achievements.IncrementStat(STAT_LIES);
        // Each lie counts toward the stat and also unlocks Liar, so the first lie already unlocks
        // it.
        Achievements.UnlockAchievement(ACH_LIAR);
    }

    public static void SolvedPuzzle(string _name, int _chapter, int _segment, string _word)
    {
        // Name, chapter and segment form the puzzle id: door, 1, 3 gives door_1_3, stored with its
        // word as door_1_3/open.
        string puzzle = _name + "_" + _chapter + "_" + _segment;
        Dictionary<string, bool> solvedWords = SaveGameWrapper.getInstance().GetDictionary(SOLVED_PUZZLE_WORDS_KEY);
        solvedWords[puzzle + "/" + _word] = true;
        // The dictionary is read, changed and written back whole; solving again with the same word
        // only sets the same key, so it never counts twice.
        SaveGameWrapper.getInstance().SetDictionary(SOLVED_PUZZLE_WORDS_KEY, solvedWords);

        int wordsForPuzzle = 0;
        foreach (string key in solvedWords.Keys)
        {
            // The slash in the prefix keeps door_1_3 from matching keys of door_1_30;
            // door_1_3/open and door_1_3/key together reach two.
            if (key.StartsWith(puzzle + "/"))
            {
                wordsForPuzzle++;
            }
        }
        if (wordsForPuzzle >= 2)
        {
            Achievements.UnlockAchievement(ACH_VERSATILE);
        }
    }

    public static void WorldScramblerUsed()
    {
        Achievements.IncrementStat(STAT_WORD_SCRAMBLER);
    }

    public static void SetNumberOfCraftedWords(int _number)
    {
        // The count is passed on as given; this class keeps no copy of it.
        Achievements.UpdateLeaderboard(LEADERBOARD_CRAFTED_WORDS, _number);
    }

    public static void SetNumberOfFoundQuotations(int _number)
    {
        int numberOfQuotations = 0;
        // The total over chapters 0 to 3, the same range the journal lists, is sent as the stat's
        // maximum.
        for (int chapter = 0; chapter < 4; chapter++)
        {
            numberOfQuotations += QuotationManager.GetNumberOfQuotationsForChapter(chapter);
        }
        Achievements.SetStat(STAT_QUOTATIONS, _number, numberOfQuotations);
    }

    public static void SetNumberOfCraftedEasterEggsMG01(int _number)
    {
        Achievements.SetStat(STAT_EASTEREGGS_MG01, _number, NUMBER_OF_EASTEREGGS);
    }

    public static void SetNumberOfWordHunterWords(int _score)
    {
        Achievements.UpdateLeaderboard(LEADERBOARD_MG02_WORD_HUNTER, _score);
    }

    // ---------------- Deaths

    public static void HeroDied()
    {
        mHeroDiedInFireRun = true;
        // A death both marks the fire run and adds one to the death stat.
        Achievements.IncrementStat(STAT_DEATHS);
    }

    public static void ResetHeroDiedInFireRun()
    {
        mHeroDiedInFireRun = false;
    }

    // ---------------- Leaderboards

    public static string GetCraftWordsLeaderboardName()
    {
        // Hands out the raw id for callers that address the leaderboard directly.
        return LEADERBOARD_CRAFTED_WORDS;
    }

    public static void RefreshFoundWordsLeaderboard()
    {
        Achievements.RefreshLeaderboard(LEADERBOARD_CRAFTED_WORDS);
    }

    public static void RefreshWordHunterLeaderboard()
    {
        Achievements.RefreshLeaderboard(LEADERBOARD_MG02_WORD_HUNTER);
    }

    public static int GetPlayerNumberCraftedWords()
    {
        return Achievements.GetPlayerValueForLeaderboard(LEADERBOARD_CRAFTED_WORDS);
    }

    public static int GetPlayerRankForNumberCraftedWords()
    {
        return Achievements.GetMyRankForLeaderboard(LEADERBOARD_CRAFTED_WORDS);
    }

    public static int GetMaxForNumberCraftedWords()
    {
        return Achievements.GetMaxForLeaderboard(LEADERBOARD_CRAFTED_WORDS);
    }

    public static int GetNumberOfEntitiesForNumberCraftedWords()
    {
        return Achievements.GetNumberOfEntriesForLeaderboard(LEADERBOARD_CRAFTED_WORDS);
    }

    public static int GetPlayerNumberMg02WordHunter()
    {
        return Achievements.GetPlayerValueForLeaderboard(LEADERBOARD_MG02_WORD_HUNTER);
    }

    public static int GetPlayerRankingMg02WordHunter()
    {
        return Achievements.GetMyRankForLeaderboard(LEADERBOARD_MG02_WORD_HUNTER);
    }

    public static int GetMaxForNumberMg02WordHunter()
    {
        return Achievements.GetMaxForLeaderboard(LEADERBOARD_MG02_WORD_HUNTER);
    }

    public static int GetNumberOfEntitiesMg02WordHunter()
    {
        return Achievements.GetNumberOfEntriesForLeaderboard(LEADERBOARD_MG02_WORD_HUNTER);
    }

    // ---------------- Resets

    // a new playthrough: the words that solved puzzles count again
    public static void ResetProgress()
    {
        mHeroDiedInFireRun = false;
        // Empties the saved word set, so each puzzle needs two words again; achievements, stats
        // and leaderboards are left as they are.
        SaveGameWrapper.getInstance().SetDictionary(SOLVED_PUZZLE_WORDS_KEY, new Dictionary<string, bool>());
    }

    public static void ResetWords()
    {
        // Only the crafted-words board is reset; the word hunter board is kept.
        Achievements.ResetLeaderboard(LEADERBOARD_CRAFTED_WORDS);
    }

    public static void ResetEverything()
    {
        // Goes through the wrapper only; the saved puzzle words and the fire-run flag are not
        // touched here.
        Achievements.ResetAllAchievements();
    }
}
