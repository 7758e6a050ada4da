/*
 * Shows context hints in a text box with a shadow copy and a hint button. Each HintArea registers
 * with the one HintSystem found by tag, watches the hero's position and, when the hero enters its
 * interval, makes HintSystem enable the button for that area's id. Button presses walk HintSystem
 * through three phases: the first shows hint text parsed from a semicolon-separated resource file,
 * the second highlights the solution words inside that text, and the third ignores presses. When
 * the hero leaves all areas, FixedUpdate clears the text and disables the button.
 * OnInstantiateHero makes every area fetch the new hero's controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One parsed row of the hint resource, looked up by id.
/// </summary>
public class Hint {
    public int id;
    public string wordsOfWisdom;
    public string[] solutions;
    public string definition;
    public string germanTranslation;
    public string frenchTranslation;
    public string spanishTranslation;
    public string italianTranslation;
}

/// <summary>
/// A region of the level tied to one hint id; it polls the hero's position each frame and reports
/// entry edges to HintSystem.
/// </summary>
public class HintArea : MonoBehaviour {
    public const int HINT_STOP_THE_CRUSH = 22;
    public const int HINT_AFTER_PROPAGANDA_LIE_MONSTER = 55;

    // ##################################
    // public attributes
    public int id;
    public Intervall intervall;
    // ##################################

    // ##################################
    // protected attributes
    protected HintSystem theHintSystem;
    // ##################################

    // ##################################
    // private attributes
    private static Hint[] hints;
    private const string PATH_TO_HINTS = "HintSystem/hints";
    private HeroController heroController;
    /// <summary>
    /// heroWasInside and heroIsInside hold the previous and current frame's containment, so an
    /// entry is the frame where the second turns true while the first is false.
    /// </summary>
    private bool heroWasInside;
    public bool heroIsInside;
    private string lerpColor;
    // ##################################

    // ##################################
    // constants
    private const string SPACE = " ";
    private const string COLORED_STRING = "<color={0}>{1}</color>";
    public const int NONE_ID = -1;
    // ##################################

    void Awake() {
        hints = ParseHintFile();
        theHintSystem = HintSystem.Instance;
        // Areas created while no object tagged hint_system exists are never registered, so they
        // neither trigger a hint nor count for the exit check.
        if (theHintSystem) {
            theHintSystem.AddHintArea(this);
        }
    } 

    /// <summary>
    /// Expects each line as id;text;solutions;definition;German translation. Every line, including
    /// an empty one after a trailing newline, must have at least five fields and an integer first
    /// field, or parsing throws.
    /// </summary>
    Hint[] ParseHintFile() {
        TextAsset textAsset = Resources.Load<TextAsset>(PATH_TO_HINTS);
        string[] lines = textAsset.text.Split('\n');
        return lines.Select((string line) => {
            string[] fields = line.Split(';');
            Hint hint = new Hint();
            hint.id = int.Parse(fields[0]);

            // The text is upper-cased first, so an escaped \n in the file has become \N by the
            // time it is turned into a real line break. The leading space lets every word,
            // including the first, be found as space plus word when solutions are highlighted.
            hint.wordsOfWisdom = SPACE + fields[1].ToUpper().Replace("\\N", "\n");
            // Solutions are separated by '-'; an empty field still yields one empty entry, which
            // OnPlayerAsksForHint and OnPlayerAsksForSolution treat as having no solution.
            hint.solutions = fields[2].Split('-');
            hint.definition = fields[3];
            hint.germanTranslation = fields[4];
            return hint;
        }).ToArray();
    }

    /// <summary>
    /// Clearing the reference makes Update fetch the controller of the current World.hero again on
    /// the next frame.
    /// </summary>
    public void UpdateHeroController() {
        heroController = null;
    }

    void Update () {
        if(heroController == null) {
            if(World.hero != null) {
                heroController = World.hero.GetComponent<HeroController>();                
            }
        } else {
            AfterHeroControllerSetup();
        }
    }

    /// <summary>
    /// Virtual so subclasses can add per-frame behaviour; an override that skips this base call
    /// loses the entry detection and the HintSystem notification.
    /// </summary>
    protected virtual void AfterHeroControllerSetup() {
        heroWasInside = heroIsInside;
        heroIsInside = intervall.Contains(heroController.thisTransform.position);
        if (heroIsInside && !heroWasInside && theHintSystem) {
            theHintSystem.OnEnterHint(this);
        }
    }

    /// <summary>
    /// Same test as the notification in AfterHeroControllerSetup, exposed to subclasses; true only
    /// on the frame of entry.
    /// </summary>
    protected bool HeroEnteredHintArea {
        get { return heroIsInside && !heroWasInside; }
    }

    public bool ContainsHero() {
        return heroController != null && intervall.Contains(heroController.thisTransform.position);
    }

    public void OnPlayerAsksForHint() { 
        // First throws if the file has no row with this area's id.
        Hint hint = hints.First((Hint h) => h.id == id);
        theHintSystem.SetWordsOfWisdom(hint.wordsOfWisdom);
        // The button stays usable for the next phase only if at least one solution is non-empty.
        theHintSystem.SetHintButtonInteractable(hint.solutions.Any((string solution) => solution != string.Empty));
    }

    public void OnPlayerAsksForSolution(bool transitionToSolution) {
        Hint hint = hints.First((Hint h) => h.id == id);
        string[] solutions = hint.solutions;
        // Solutions get the same leading space as the hint text, so only words starting after a
        // space are matched. Replace is case-sensitive and the hint text is upper case, so
        // solutions must be written in upper case in the file to be found.
        string[] textsToBeHighlighted = solutions.Select((string solution) => SPACE + solution).ToArray();
        if (transitionToSolution) {
            StartCoroutine(TransitionToSolution(textsToBeHighlighted, hint.wordsOfWisdom));
        } else {
            if (solutions[0] != string.Empty) { // There might be a case without any solutions
                ShowSolution(textsToBeHighlighted, hint.wordsOfWisdom);
            }
        }
    }

    /// <summary>
    /// Each solution is wrapped in a glow-coloured span and the whole text in a fade-out span; the
    /// inner spans take precedence, so solutions stand out against the faded rest.
    /// </summary>
    private void ShowSolution(string[] textsToBeHighlighted, string fullText) {
        foreach (string textToBeHighlighted in textsToBeHighlighted) {
            string wrappedText = string.Format(COLORED_STRING, ColorToHex(theHintSystem.glowColor), textToBeHighlighted);
            fullText = fullText.Replace(textToBeHighlighted, wrappedText);
        }
        theHintSystem.SetWordsOfWisdomRichTextMarkup(string.Format(COLORED_STRING, ColorToHex(theHintSystem.fadeOutColor), fullText));
    }

    private IEnumerator TransitionToSolution(string[] textsToBeHighlighted, string fullText) {
        Color initialColor = theHintSystem.defaultColor;
        Color destinationSolutionColor = theHintSystem.glowColor;
        Color destinationBackgroundColor = theHintSystem.fadeOutColor;
        // Steps t by 0.05 and waits one physics step between frames, so the fade takes about
        // twenty fixed updates.
        for (float t = 0; t < 1; t += 0.05f) {
            Color solutionColor = Color.Lerp(initialColor, destinationSolutionColor, t);

            Color backgroundColor = Color.Lerp(initialColor, destinationBackgroundColor, t);

            foreach (string textToBeHighlighted in textsToBeHighlighted) {
                string wrappedText = string.Format(COLORED_STRING, ColorToHex(solutionColor), textToBeHighlighted);
                fullText = fullText.Replace(textToBeHighlighted, wrappedText);    
            }
            theHintSystem.SetWordsOfWisdomRichTextMarkup(string.Format(COLORED_STRING, ColorToHex(backgroundColor), fullText));

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Builds a #rrggbbaa string for rich-text colour markup; for example a colour of (1, 0.2, 0,
    /// 1) gives #ff3300ff.
    /// </summary>
    private string ColorToHex(Color color) {
        return "#" + 
            FloatBetweenZeroAndOneToHex(color.r) + 
            FloatBetweenZeroAndOneToHex(color.g) + 
            FloatBetweenZeroAndOneToHex(color.b) + 
            FloatBetweenZeroAndOneToHex(color.a);
    }

    private string FloatBetweenZeroAndOneToHex(float f) {
        int HEX_NUMBER_PAIR_COUNT = 256; // Represents 00 to ff (2 times 16 numbers in hex representation)
        // Scales 0..1 to 0..255 and clamps, so values above 1 give ff and below 0 give 00; 0.2
        // becomes 51.
        return NumToHex(Mathf.Clamp(Mathf.RoundToInt(f * (HEX_NUMBER_PAIR_COUNT - 1)), 0, HEX_NUMBER_PAIR_COUNT - 1));
    }

    private string NumToHex(int i) {
        // Splits into high and low hex digit: 51 gives 51 / 16 = 3 and 51 % 16 = 3, so "33".
        int fraction = i % 16;
        int largePart = i / 16;
        return string.Empty + DigitToHex(largePart) + DigitToHex(fraction);
    }

    private char DigitToHex(int d) {
        // Any value outside 0 to 14, which after the clamp can only be 15, maps to 'f'.
        switch (d) {
            case 0: return '0';
            case 1: return '1';
            case 2: return '2';
            case 3: return '3';
            case 4: return '4';
            case 5: return '5';
            case 6: return '6';
            case 7: return '7';
            case 8: return '8';
            case 9: return '9';
            case 10: return 'a';
            case 11: return 'b';
            case 12: return 'c';
            case 13: return 'd';
            case 14: return 'e';
            default: return 'f';
        }
    }

    public void OnPlayerAsksForDefinitionOrTranslation() {
        Hint hint = hints.First((Hint h) => h.id == id);

        string text = GetDefinitionOrTranslationText(hint);
    }

    private string GetDefinitionOrTranslationText(Hint hint) {
        // English and any language without its own case fall back to the definition field.
        switch (myClasses.Localization.language) {
            case myClasses.Localization.Language.ENGLISH:
                return hint.definition;
            case myClasses.Localization.Language.FRENCH:
                return hint.frenchTranslation;
            case myClasses.Localization.Language.GERMAN:
                return hint.germanTranslation;
            case myClasses.Localization.Language.SPANISH:
                return hint.spanishTranslation;
            case myClasses.Localization.Language.ITALIAN:
                return hint.italianTranslation;
            default:
                return hint.definition;
        }
        
    }
}

/// <summary>
/// One parsed row of a trigger resource file, filled by HintSystem.ParseTriggerSystemFile.
/// </summary>
public class AssetHintTrigger
{
    public int hint;
    public string assetType;
    public string wordCraft;
    public SwitchBehaviour switchBehaviour;

    /// <summary>
    /// Parsed by name from the fourth field, so the file must hold exactly inc or off, in lower
    /// case.
    /// </summary>
    public enum SwitchBehaviour
    {
        inc,
        off
    }
}

/// <summary>
/// Scene object that owns the hint text, its shadow copy and the hint button, and tracks which hint
/// area is current and which phase the button is in.
/// </summary>
public class HintSystem : MonoBehaviour {
    /// <summary>
    /// ASK_FOR_HINT and ASK_FOR_SOLUTION are advanced by SwitchHintPhases; ALL_VISIBLE ignores
    /// further presses until OnEnterHint or HintPhaseAsAskForHint resets the phase.
    /// </summary>
    private enum HintPhase { ASK_FOR_HINT, ASK_FOR_SOLUTION, ALL_VISIBLE };
    
    // ##################################
    // public attributes
    public Text wordsOfWisdom;
    public Text wordsOfWisdomShadow;
    public Transform wordsOfWisdomTransform;
    public Transform wordsOfWisdomShadowTransform;
    public RectTransform wordsOfWisdomRectangle;
    public RectTransform wordsOfWisdomShadowRectangle;

    private Vector2 originalHintSize;
    private Vector2 originalOffset;
    private int originalTextSize;

    private Vector2 menuWiiUHintSize;
    private Vector2 menuWiiUOffset;
    private int menuWiiUHintTextSize;

    public Button hintButton;

    public Color glowColor;
    public Color fadeOutColor;

    /// <summary>
    /// defaultColor is read from the text in Awake and is the start colour of the solution fade;
    /// ShowWordsOfWisdom changes its alpha.
    /// </summary>
    [HideInInspector] public Color defaultColor;
    [HideInInspector] public HintArea hintArea;
    [HideInInspector] public AssetHintTrigger[] primaryAssetHintTriggers;
    [HideInInspector] public AssetHintTrigger[] secondaryAssetHintTriggers;
    // ##################################

    // ##################################
    // private attributes
    private List<HintArea> allHintAreas;
    /// <summary>
    /// Previous and current physics step's result of whether no area contains the hero; FixedUpdate
    /// reacts only to the step where it becomes true.
    /// </summary>
    private bool heroWasOutsideAllHintAreas;
    private bool heroIsOutsideAllHintAreas;

    private Animator wordsOfWisdomAnimator;
    private Animator wordsOfWisdomShadowAnimator;
    private Animator hintButtonAnimator;

    private Audio audioScript;

    private HintPhase hintPhase;

    private static HintSystem instance = null;
    // ##################################

    // ##################################
    // constants
    private const string PATH_TO_HINT_SYSTEM = "HintSystem/";
    private const string FIRST_HINT_TRIGGERS = "first_hint_triggers";
    private const string SECOND_HINT_TRIGGERS = "second_hint_triggers";
    private const string SOUND_ASK_FOR_HINT = "0-0";
    private const string SOUND_ASK_FOR_SOLUTION = "0-1";
    private const string SOUND_REAPPEAR = "0-2";
    // ##################################

    public static HintSystem Instance {
        get {
            // Searches for the object tagged hint_system only until a HintSystem is found; while
            // none exists, each call searches again and returns null.
            if (!instance) {
                GameObject hintSystem = GameObject.FindWithTag("hint_system");
                if (hintSystem) {
                    instance = hintSystem.GetComponent<HintSystem>();
                }    
            }
            return instance;
        }
    }

    public int IdOfCurrentHintArea {
        get {
            return hintArea != null ? hintArea.id : HintArea.NONE_ID;
        }
        set {
            // Requires a current hintArea. The setter rewrites that area's id, so it then shows a
            // different row, and re-enters the hint after 3 seconds unless the new id is NONE_ID.
            OnExitHint();
            hintArea.id = value;
            if (hintArea.id != HintArea.NONE_ID) {
                Invoke("OnEnterHint", 3f);
            }
        }
    }
    
    public bool BothMonstersAbsorbed {
        get {
            if (InsideFearAndHateHintArea) {
                FearAndHateHintArea hintArea = this.hintArea as FearAndHateHintArea;
                return hintArea.lieAbsorbedFear && hintArea.lieAbsorbedHate;
            } else {
                return false;
            }
        }
    }

    public void InformThatHateWasAbsorbed() {
        if (InsideFearAndHateHintArea) {
            FearAndHateHintArea hintArea = this.hintArea as FearAndHateHintArea;
            hintArea.lieAbsorbedHate = true;
        }
    }

    public void InformThatFearWasAbsorbed() {
        if (InsideFearAndHateHintArea) {
            FearAndHateHintArea hintArea = this.hintArea as FearAndHateHintArea;
            hintArea.lieAbsorbedFear = true;
        }
    }

    private bool InsideFearAndHateHintArea {
        get {
            // Compares the exact runtime type, so a subclass of FearAndHateHintArea does not
            // count.
            return hintArea != null && hintArea.GetType() == typeof(FearAndHateHintArea);
        }
    }

    void Awake() {
        wordsOfWisdomAnimator = wordsOfWisdom.GetComponent<Animator>();
        wordsOfWisdomShadowAnimator = wordsOfWisdomShadow.GetComponent<Animator>();
        hintButtonAnimator = hintButton.GetComponent<Animator>();
        audioScript = GetComponent<Audio>();
        // Needs the animators fetched above. Plays the reappear sound only if the button
        // animator's interactable flag is already set; the next line then disables the button
        // until a hint area is entered.
        EnableHintSystem();
        MakeHintButtonNotInteractable();
        primaryAssetHintTriggers = ParseTriggerSystemFile(PATH_TO_HINT_SYSTEM + FIRST_HINT_TRIGGERS);
        secondaryAssetHintTriggers = ParseTriggerSystemFile(PATH_TO_HINT_SYSTEM + SECOND_HINT_TRIGGERS);
        // Captured before any hint colouring, so TransitionToSolution starts from the text's
        // inspector colour.
        defaultColor = wordsOfWisdom.color;
        GetHintSizes();
    }

    

    /// <summary>
    /// Same line rules as the hint file: four ;-separated fields per line with an integer first
    /// field, and any line that does not fit, such as a trailing empty one, makes parsing throw.
    /// </summary>
    AssetHintTrigger[] ParseTriggerSystemFile(string filename) {
        TextAsset textAsset = Resources.Load<TextAsset>(filename);
        string[] lines = textAsset.text.Split('\n');
        return lines.Select((string line) => {
            string[] fields = line.Split(';');
            return new AssetHintTrigger() {
                hint = int.Parse(fields[0]),
                assetType = fields[1],
                wordCraft = fields[2],
                switchBehaviour = (AssetHintTrigger.SwitchBehaviour) System.Enum.Parse(typeof(AssetHintTrigger.SwitchBehaviour), fields[3])
            };
        }).ToArray();
    }

    public void OnInstantiateHero() {
        // Each area drops its controller and picks up the new hero's on its next Update.
        foreach (HintArea hintArea in allHintAreas) {
            hintArea.UpdateHeroController();
        }

        // The current area's bounds are saved as Vector2 copies, moved to the origin and put back
        // after Wait.CallMethod's delay of 1.
        if (hintArea) {
            Vector2 min = hintArea.intervall.min.position;
            Vector2 max = hintArea.intervall.max.position;
            hintArea.intervall.min.position = Vector2.zero;
            hintArea.intervall.max.position = Vector2.zero;

            // Captured in a local so the restore applies to this area even if hintArea changes
            // during the wait.
            HintArea shrinkedHintArea = hintArea;

            StartCoroutine(myClasses.Wait.CallMethod(1, () => {
                shrinkedHintArea.intervall.min.position = min;
                shrinkedHintArea.intervall.max.position = max;
            }));
        }
    }

    void FixedUpdate() {
        heroWasOutsideAllHintAreas = heroIsOutsideAllHintAreas;
        // allHintAreas is created only by AddHintArea, so FixedUpdate and OnInstantiateHero need
        // at least one registered area; with areas present, OnExitHint fires once, on the step the
        // hero leaves the last of them.
        heroIsOutsideAllHintAreas = allHintAreas.All((HintArea ha) => !ha.ContainsHero());
        if (heroIsOutsideAllHintAreas && !heroWasOutsideAllHintAreas) {
            OnExitHint();
        }
    }

    public void DisableHintSystem() {
        // The button is hidden only when it is interactable; a disabled button keeps its visible
        // flag.
        if (hintButtonAnimator.GetBool("interactable")) {
            hintButtonAnimator.SetBool("visible", false);    
        }
        wordsOfWisdomAnimator.SetBool("visible", false);
        wordsOfWisdomShadowAnimator.SetBool("visible", false);
    }

    public void EnableHintSystem() {
        hintButtonAnimator.SetBool("visible", true);
        wordsOfWisdomAnimator.SetBool("visible", true);
        wordsOfWisdomShadowAnimator.SetBool("visible", true);

        if (hintButtonAnimator.GetBool("interactable")) {
            audioScript.PlayAudio_Source_Audio(SOUND_REAPPEAR);
        }        
    }

    public void OnExitHint() {
        DiscardHint();
        MakeHintButtonNotInteractable();
    }

    public void OnEnterHint(HintArea currentHintArea) {
        // Areas with NONE_ID are ignored and do not become current.
        if (currentHintArea.id != HintArea.NONE_ID) {
            hintArea = currentHintArea;
            OnEnterHint();
        }
    }

    public void OnEnterHint() {
        // Each entry restarts the phase cycle at ASK_FOR_HINT and enables the button.
        hintPhase = HintPhase.ASK_FOR_HINT;
        MakeHintButtonInteractable();
    }

    public void AddHintArea(HintArea hintArea) {
        // Created on first registration, which can come from a HintArea's Awake before this
        // object's own Awake has run.
        if (allHintAreas == null) {
            allHintAreas = new List<HintArea>();
        }
        allHintAreas.Add(hintArea);
    }

    public void SwitchHintPhases(bool transitiontoSolution) {
        switch(hintPhase) {
            case HintPhase.ASK_FOR_HINT:
                AskForHint();
                break;
            case HintPhase.ASK_FOR_SOLUTION:
                AskForSolution(transitiontoSolution);
                break;
            case HintPhase.ALL_VISIBLE:
                break;
            default:
                break;
        }
    }
    public void HintPhaseAsAskForHint() {
        hintPhase = HintPhase.ASK_FOR_HINT;
    }
    /// <summary>
    /// A button press always uses the animated fade for the solution; SwitchHintPhases(false) shows
    /// it at once.
    /// </summary>
    public void OnHintButtonClicked() {
        SwitchHintPhases(true);
    }

    private void AskForHint() {
        if (hintButtonAnimator) {
            hintButtonAnimator.SetTrigger("hint_click");
        }        
        // Needs a current hintArea; OnPlayerAsksForHint may disable the button again when the row
        // has no non-empty solution.
        hintArea.OnPlayerAsksForHint();
        hintPhase = HintPhase.ASK_FOR_SOLUTION;
        audioScript.PlayAudio_Source_Audio(SOUND_ASK_FOR_HINT);
    }

    private void AskForSolution(bool transitionToSolution) {
        if (hintButtonAnimator) {
           hintButtonAnimator.SetTrigger("solution_click");
        
            MakeHintButtonNotInteractable();
        }        
        hintArea.OnPlayerAsksForSolution(transitionToSolution);
        hintPhase = HintPhase.ALL_VISIBLE;
        audioScript.PlayAudio_Source_Audio(SOUND_ASK_FOR_SOLUTION);
    }

    /// <summary>
    /// Ends the phase cycle like AskForSolution but plays no sound.
    /// </summary>
    public void AskForDefinitionOrTranslation() {
        if (hintButtonAnimator) {
            hintButtonAnimator.SetTrigger("definition_or_translation_click");
            MakeHintButtonNotInteractable();            
        }
        hintArea.OnPlayerAsksForDefinitionOrTranslation();
        hintPhase = HintPhase.ALL_VISIBLE;
    }

    public void DiscardHint() {
        // An empty string also switches both animators' displayed flag off through SetText.
        SetWordsOfWisdom(string.Empty);
    }

    private void SetText(Text text, string content) {
        text.text = content;
        // Read back from the component, so the displayed flag follows what the Text actually
        // holds.
        bool isDisplayed = text.text != string.Empty;
        Animator textAnimator = GetTextAnimator(text);
        if (textAnimator) {
            textAnimator.SetBool("displayed", isDisplayed);
        }
    }

    public void SetWordsOfWisdom(string text) {
        SetText(wordsOfWisdom, text);
        SetText(wordsOfWisdomShadow, text);
    }

    public void SetWordsOfWisdomRichTextMarkup(string text) {
        // Only the main text receives the colour markup; the shadow keeps the plain text last set
        // by SetWordsOfWisdom.
        SetText(wordsOfWisdom, text);
    }

    public void SetHintButtonInteractable(bool isInteractable) {
        // Sets both the Button and the animator's interactable flag, which DisableHintSystem and
        // EnableHintSystem read.
        hintButton.interactable = isInteractable;
        if (hintButtonAnimator) {
            hintButtonAnimator.SetBool("interactable", isInteractable);
        }
    }

    public void MakeHintButtonInteractable() {
        SetHintButtonInteractable(true);
    }

    public void MakeHintButtonNotInteractable() {
        SetHintButtonInteractable(false);
    }

    private bool hintButtonWasInteractableBeforePause;
    public void StartPause() {
        // Saves only the Button's state; the animator flag is left as is. A second StartPause
        // before EndPause records false, and EndPause then leaves the button disabled.
        hintButtonWasInteractableBeforePause = hintButton.interactable;
        hintButton.interactable = false;
    }

    public void EndPause() {
        hintButton.interactable = hintButtonWasInteractableBeforePause;
    }

    Animator GetTextAnimator(Text text) {
        if (text == wordsOfWisdom) {
            return wordsOfWisdomAnimator;
        }
        if (text == wordsOfWisdomShadow) {
            return wordsOfWisdomShadowAnimator;
        }
        return null;
    }

    /// <summary>
    /// Runs once in Awake, so the menu sizes use the screen size at that time. With a 1920 by 1080
    /// screen the menu box is 768 by 432, its y offset 1080 / 20 = 54 and the font size 1920 / 40 =
    /// 48.
    /// </summary>
    void GetHintSizes() {
        originalHintSize = wordsOfWisdomRectangle.sizeDelta;
        originalOffset = wordsOfWisdomRectangle.anchoredPosition;
        originalTextSize = wordsOfWisdom.fontSize;

        //WiiU sizes------------------------

        menuWiiUHintSize = new Vector2 (Screen.width*0.4f, Screen.height*0.4f);

        menuWiiUOffset = originalOffset;
        menuWiiUOffset.y = Screen.height/20;
        menuWiiUHintTextSize = Screen.width/40;
    }

    //For Menu WiiU only
    public bool HeroIsInHintArea(){
        bool heroInHintBox = false;
        if (hintArea)
        {
            heroInHintBox = hintArea.heroIsInside;
        }
        return  heroInHintBox;
    }

    public void DisableAnimators(){//Use this to prevent text-resize-bounce when ChallengeMenu-Intro-Hint is shown.
        if (wordsOfWisdomAnimator.enabled){
            wordsOfWisdomAnimator.enabled = false;
            wordsOfWisdomTransform.localScale = Vector3.one;//Sometimes text is resized, when Animator is disabled. => set scale to 1,1,1
        }
        if (wordsOfWisdomShadowAnimator.enabled){
            wordsOfWisdomShadowAnimator.enabled = false;
            wordsOfWisdomShadowTransform.localScale = Vector3.one;//Sometimes text is resized when Animator is disabled. => set scale to 1,1,1
        }
    }

    public void SetWordsOfWisdomWiiUMenuSizes(){
        wordsOfWisdomRectangle.sizeDelta = menuWiiUHintSize;
        wordsOfWisdomShadowRectangle.sizeDelta = menuWiiUHintSize;
        wordsOfWisdomRectangle.anchoredPosition = menuWiiUOffset;
        // Integer division: at 1920 by 1080 the shadow sits 19 units right of and 10 below the
        // main text.
        wordsOfWisdomShadowRectangle.anchoredPosition = new Vector2 (menuWiiUOffset.x+Screen.width/100, menuWiiUOffset.y-Screen.height/100);//Dislocate Shadow
        wordsOfWisdom.fontSize = menuWiiUHintTextSize;
        wordsOfWisdomShadow.fontSize = menuWiiUHintTextSize;
    }

    public void SetWordsOfWisdomOriginalSizes(){
        wordsOfWisdomRectangle.sizeDelta = originalHintSize;
        wordsOfWisdomShadowRectangle.sizeDelta = originalHintSize;
        wordsOfWisdomRectangle.anchoredPosition = originalOffset;
        // Unlike the menu layout, the shadow goes back to the same position as the main text.
        wordsOfWisdomShadowRectangle.anchoredPosition = originalOffset;
        wordsOfWisdom.fontSize = originalTextSize;
        wordsOfWisdomShadow.fontSize = originalTextSize;
    }

    public void ShowWordsOfWisdom(float alphaValue){
        // The alpha is kept in defaultColor, so a later solution fade also starts from this
        // transparency. Only an alpha of exactly 1 selects the menu layout; any other value
        // restores the original sizes.
        defaultColor.a = alphaValue;
        wordsOfWisdom.color = defaultColor;
        wordsOfWisdom.color = defaultColor;

        if (alphaValue == 1){
            SetWordsOfWisdomWiiUMenuSizes();
        } else {
            SetWordsOfWisdomOriginalSizes();
        }
    }
}
