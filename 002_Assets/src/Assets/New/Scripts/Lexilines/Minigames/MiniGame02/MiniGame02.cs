/*
 * Runs a timed word-hunt round. ChildStart hooks this class into the word-found and word-spawned
 * delegates, gives the use machine a random 12-letter set and starts the countdown coroutine,
 * which enables input once it ends. ChildUpdate adds frame time until mTimeInSec passes, then
 * endOfGame blocks input, shows the word count and score, and one second later lets the player
 * retry or go back to the main menu. Spawned words that are not in the lexicon, or were already
 * found, are wiped after a delay. A word that matches the latest spawn is scored only the first
 * time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Collections;

public class MiniGame02 : MiniGameBase
{
    public float mTimeInSec = 60;
    public TextMesh mSearchTextLabel;
    public TextMesh mFoundWordLabel;
    public SpriteRenderer mButtonMainMenu;
    public SpriteRenderer mButtonRetry;
    public Sprite[] mButtonMainMenuSprites;
    public Sprite[] mButtonRetrySprites;
    public GameObject mTimesUpObject;
    public Animator mCountDownAnimator;

    public UseMachine mUsemachine;

    /// <summary>
    /// Seconds accumulated in ChildUpdate while a round runs; zeroed in resetGame.
    /// </summary>
    float mTimePassed;

    /// <summary>
    /// Used as a set of found words; its Count is the word total shown at the end.
    /// </summary>
    Dictionary<string, bool> mCreatedWords;
    int mFoundWords;
    int mTimerIndex;
    bool mGameStarted;
    bool mWordHasBeenRight;

    /// <summary>
    /// Set one second after endOfGame; only then does ChildUpdate react to retry or menu keys.
    /// </summary>
    bool mShowingRetryDialog;

    int mScore;

    /// <summary>
    /// Last word reported by the spawn delegate; found-word callbacks for any other name are
    /// ignored.
    /// </summary>
    string mCurrentSpawnedWord = string.Empty;

    protected override void ChildStart()
    {
        mCreatedWords = new Dictionary<string, bool>();
        mWordCraftScript.mWordFoundDelegate += this.checkIfNewWordHasBeenCreated;
        StartCoroutine(startGameWithDelay(0f));
        mUsemachine.activeAtStart = true;
        mUsemachine.allowedWords = genAllowedLetters();
        mUsemachine.StartConfiguration();
        mUsemachine.mSpawnDelayTime = 0;
        mUsemachine.mSpawnWordDelegate += newWordSpawned;
        // Input stays blocked until startGame runs after the countdown.
        mUsemachine.SetNoInput(true);
        reConfigureUseMachine();
        mFoundWords = 0;
        updateGUI();
        HeroController.heroIsScrambling = true;
        HeroController.heroIsUsingDisplay = true;

        DisplayCamera.SetUITimerSeconds(mTimeInSec);
        mTimesUpObject.SetActive(false);
    }


    protected override void ChildUpdate()
    {
        // Before the round starts or after time is up, only the retry dialog's input is handled.
        if (mWordCraftScript == null || !mGameStarted)
        {
            if (mShowingRetryDialog)
            {
                if (MyInput.MenuActionKeyDown())
                {
                    // The flag is cleared along with starting the coroutine so a later frame
                    // cannot start a second restart.
                    StartCoroutine(startGameWithDelay(0f));
                    mShowingRetryDialog = false;
                    HideRetryDialog();
                }
                else if (MyInput.MenuActivationKeyDown() || MyInput.MenuBackKeyDown())
                {
                    mShowingRetryDialog = false;
                    PreLoadMainMenu.Load();
                }

            }

            return;
        }
        mTimePassed += Time.deltaTime;
        if (mTimePassed > mTimeInSec)
            endOfGame();
    }

    /// <summary>
    /// Builds the letter set: five vowels, sometimes one rare letter, and consonants to fill up to
    /// 12, then shuffled.
    /// </summary>
    protected string genAllowedLetters()
    {
        int _numberOfVowels = 5;

        string _str1 = "qkjx";
        string _str2 = string.Empty;
        float _rarity = 0.30f;

        float _isRare = Random.Range(0f, 1f);
        // A roll below 0.30 adds one letter from the rare set, so about 30% of sets get one.
        if (_isRare < _rarity)
        {
            _str2 += _str1[Random.Range(0, _str1.Length)];
        }

        // With a rare letter this asks for 1 + 5 vowels + 6 consonants; without one, 5 vowels + 7
        // consonants. The rare set is also passed to the consonant helper.
        string outPut = _str2 + getStringOfRandomVowels(_numberOfVowels, string.Empty) + getStringOfRandomConsonants(12 - _numberOfVowels - _str2.Length, _str1);

        StringBuilder _builder = new StringBuilder();
        _builder.Append(outPut);

        // randomly swap letters in the string 10 times to create a new string
        for (int i = 0; i < 10; i++)
        {
            // pos1 and pos2 may be the same, which makes that swap do nothing.
            int pos1 = Random.Range(0, _builder.Length);
            int pos2 = Random.Range(0, _builder.Length);
            char letter = _builder[pos1];
            _builder[pos1] = _builder[pos2];
            _builder[pos2] = letter;
        }

        return _builder.ToString();
    }

    IEnumerator startGameWithDelay(float _time)
    {
        yield return new WaitForSeconds(_time);
        wipeAllLetters();
        HeroController.heroIsScrambling = true;
        HeroController.heroIsUsingDisplay = true;
        reConfigureUseMachine();
        Camera.main.GetComponent<MainCamera>().ToggleBlurMainCamera(1);
        mCountDownAnimator.SetTrigger("action");
        // The countdown trigger plus the 2 s and 1.2 s waits delay startGame by 3.2 s after the
        // letters are wiped.
        yield return new WaitForSeconds(2f);

        DisplayCamera.SetUITimer("activate");

        yield return new WaitForSeconds(1.2f);
        startGame();
    }

    void startGame()
    {
        resetGame();
        mGameStarted = true;
        DisplayCamera.EnableCamera(true, 1, true);
        Camera.main.GetComponent<MainCamera>().ToggleBlurMainCamera(-1);
        mUsemachine.SetNoInput(false);
    }

    void resetGame()
    {
        mCreatedWords.Clear();
        mTimePassed = 0;
        mTimerIndex = 0;
        mFoundWords = 0;
        updateGUI();
    }

    void endOfGame()
    {
        wipeAllLetters();
        mGameStarted = false;
        TypomanAchievement.SetNumberOfWordHunterWords(mScore);
        DisplayCamera.EnableCamera(false, 0, true);
        DisplayCamera.SetUITimer("reset");
        mUsemachine.SetNoInput(true);
        mTimesUpObject.SetActive(true);
        Camera.main.GetComponent<MainCamera>().ToggleBlurMainCamera(1);
        mFoundWordLabel.text = LanguageManager.TRANS("minigame2.words") + ": " + mCreatedWords.Count + "\n" + LanguageManager.TRANS("minigame2.score") + ": " + mScore.ToString();

        if (MyInput.IsKeyboardInUse())
        {
            mButtonMainMenu.sprite = mButtonMainMenuSprites[0];
            mButtonRetry.sprite = mButtonRetrySprites[0];
        }
        else
        {
            mButtonMainMenu.sprite = mButtonMainMenuSprites[1];
            mButtonRetry.sprite = mButtonRetrySprites[1];
        }

        StartCoroutine(EnableRetryKeyInputAfter(1));
        StartCoroutine(wipeAllAfter(0.5f));
        // Cleared only after it has been written to the label and the achievement, since resetGame
        // leaves it untouched.
        mScore = 0;
    }

    void FoundNewWord(string _name)
    {
        StartLightShow();
        findLettersPlayFloatAnimation(_name, 0.1f, 2f);
        mFoundWords += 1;
        updateGUI();
        GetComponent<Audio>().PlayAudio_Source_Audio("0-0");

        // The result is 2.5 × length + 0.5, cut down to an int: 4 letters give 10.5, so 10; 5
        // letters give 13.
        int _wordscore = (int)(_name.Length + (_name.Length * 1.5f) + 0.5f);

        mScore += _wordscore;
    }

    IEnumerator EnableRetryKeyInputAfter(float _wait)
    {
        yield return new WaitForSeconds(_wait);
        mShowingRetryDialog = true;
    }

    void HideRetryDialog()
    {
        mTimesUpObject.SetActive(false);
    }

    void reConfigureUseMachine()
    {
        mUsemachine.activeAtStart = true;
        mUsemachine.allowedWords = genAllowedLetters();
        mUsemachine.StartReconfiguration();
    }

    void newWordSpawned(string _name)
    {
        mCurrentSpawnedWord = _name;
        mWordHasBeenRight = false;
        // Words that are not in the lexicon, or were already found, are cleared after 1.5 s.
        if (!mWordCraftScript.mLexicon.Contains(_name) || mCreatedWords.ContainsKey(_name))
        {
            StartCoroutine(wipeAllAfter(1.5f));
        }
    }

    IEnumerator wipeAllAfter(float _time)
    {
        yield return new WaitForSeconds(_time);
        wipeAllLetters();
        mWordHasBeenRight = false;
    }

    void checkIfNewWordHasBeenCreated(string _name, bool _newWord)
    {

        if (mWordCraftScript == null || !mGameStarted)
            return;

        if (_name != mCurrentSpawnedWord)
            return;

        int _lengthBefore = mCreatedWords.Count;

        // Assigning an existing key leaves Count unchanged, so a repeated word fails the next
        // check and scores nothing.
        mCreatedWords[_name] = true;


        if (_lengthBefore < mCreatedWords.Count)
        {
            FoundNewWord(_name);

            updateGUI();
            mWordHasBeenRight = true;
        }

    }

    void updateGUI()
    {
        mSearchTextLabel.text = mFoundWords.ToString();
    }
}
