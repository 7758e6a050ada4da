/*
 * Acts as the single on-screen control hub for gameplay and the main menu: UI buttons call its
 * public methods, which set movement and action flags, fade or hide buttons, open and close the
 * hint menu, main menu, segment selector, journal and reset menu, and pass requests on to the
 * hero, the word scrambler, the menu and the joystick. Gameplay scripts read the public arrow
 * flags and the edge flags, which are cleared every frame in LateUpdate. Pausing is counted in
 * pauseIndex, so nested menus only unpause when the last one closes, while ResetPause forces an
 * unpause. Showing or hiding the play buttons goes through the static SetUIVisible, which records
 * a visibility flag that gates the action, jump, scramble and fade handlers and starts a delayed
 * coroutine that decides each button from hero state and segment index. A shared isWaiting flag,
 * set by short real-time coroutines, throttles repeated taps.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Runtime.InteropServices;

using System.Collections.Generic;

public class Button_Functions : MonoBehaviour
{
	public GameObject dPadButtons;
	public GameObject touchJoystick;
	public bool useDpad;

	/// <summary>
	/// Set by the first instance to run Awake; any later instance destroys its own GameObject, so
	/// Instance keeps pointing at the first one.
	/// </summary>
	public static Button_Functions Instance;

	public bool isInCreditsScene;
	public GameObject mainMenu;
	public Sprite chineseTitle;
	public Sprite soundOffSprite;
	public Sprite soundOnSprite;
	/// <summary>
	/// Only written in Start, where it is set to false.
	/// </summary>
	public bool actionButtonPressed{ get; protected set; }

	public bool isInWSTutorial;
	public GameObject wsTutorialSwipe;
	public GameObject secondWsTutorialText;
	public GameObject firstWsTutorialText;
	public GameObject loadingScreen;
	/// <summary>
	/// Two-step tutorial confirmation: true shows the first text, and after the first confirm it
	/// stays false until Start runs again.
	/// </summary>
	bool wsTutorialFirstScreen = true;

	UnityEngine.UI.Button soundButton;
	public bool resetHintMenuAfterNextClose;

	UnityEngine.Animator shareButtonAnimator;
	bool shareButtonActivated;

	public GameObject hintFinger;

	public WordScramblerUI wsUI;


	// Parts of the Main Menu
	public GameObject allPlayButtons;
	GameObject resetMenu;
	GameObject mainmenuButtons;
	GameObject segmentSelector;
	[SerializeField]  GameObject journal;
	public bool jumpButtonfaded = false; 
	public bool isInSegmentSelector = false;
	public bool blockedInTutorial = false;
	public bool wsTutorialDone = false;
	// EO Parts of the Main menu

	//Buttons
	// These Buttons are accessible in a way that the hero can only be affected by 1 Button at a time for simplicity Sake
	public Image actionButton;
	public Image scrambleButton;
	public Image jumpButton;
	public Image menuButton;
	public Image backImg;
	public Image hintImg;
	public GameObject hintMenu;

	public bool actionButtonfaded = true;
	public bool actionButtonfadeAllowed = true;
	public bool scrambleButtonfaded = true;
	//EO Buttons

	bool joystickFaded;

	Text segmentName;
	Text foundQuotations;
	Text segmentText;
	/// <summary>
	/// Shared throttle flag set by InputDelay (0.5 s) and CustomInputDelay (0.2 s); while true, the
	/// sound, share, jump and action handlers ignore taps.
	/// </summary>
	bool isWaiting;

	public bool rightArrow = false;
	/// <summary>
	/// True only for the frame in which the right arrow was newly pressed; LateUpdate clears it
	/// after every script's Update has run.
	/// </summary>
	public bool rightArrowHit = false;
	/// <summary>
	/// Keeps a held button from raising rightArrowHit again until RightArrowUp has been called.
	/// </summary>
	bool rightWasReleased = true;


	public bool leftArrow = false;
	public bool leftArrowHit = false;
	bool leftWasreleased = true;

	public bool upArrow = false;
	public bool downArrow = false;

	Image upArrowImg;
	Image downArrowImg;
	/// <summary>
	/// Static, so the value is shared by all instances and persists across scene loads;
	/// SetUIVisible sets it at once, even though the buttons themselves change only after the
	/// coroutine delay.
	/// </summary>
	static bool visible = true;

	bool hintMenuIsActive;
	bool wordScramblerIsActive;

	int debugTouchCounter;
	public bool isInDebugMode;

	/// <summary>
	/// Number of open pause requests; only the step from 0 to 1 stops time, and only the return to
	/// 0 restarts it.
	/// </summary>
	int pauseIndex;

	/// <summary>
	/// condition true hands movement to the joystick (useDpad false), false to the d-pad; both
	/// paths reset the joystick's action state and origin, and resetMoveButtons also clears any
	/// held arrow so the hero does not keep moving.
	/// </summary>
	public void AllowTouchControl(bool condition, bool resetMoveButtons)
	{
		useDpad = !condition;
		touchJoystick.GetComponent<TouchJoystick> ().ResetActionVar ();
		touchJoystick.GetComponent<TouchJoystick> ().ResetOrigin ();
		if (resetMoveButtons)
		{
			leftArrow = false;
			rightArrow = false;
			upArrow = false;
			downArrow = false;
		}
	}

	void Awake()
	{
		if(Instance != null)
		{
			Destroy (this.gameObject);
		}
		else
			Instance = this;
	}

	/// <summary>
	/// Runs after every Update, so the edge flags set by the arrow Down handlers last for exactly
	/// one frame of gameplay reads.
	/// </summary>
	void LateUpdate()
	{
		rightArrowHit = false;
		leftArrowHit = false;
	}

	// Use this for initialization
	void Start()
	{
		isInDebugMode = false;
		debugTouchCounter = 0;
		ResetValues ();
		isWaiting = false;
		wsTutorialFirstScreen = true;
		actionButtonPressed = false;
		float savedVolume = SaveGameWrapper.getInstance().GetFloat ("volume");
		// Passing false leaves useDpad true and only resets the joystick and the arrow flags.
		if (useDpad) {
			AllowTouchControl (false, true);
		}

		// The credits scene skips these lookups, so the d-pad images, the menu parts and the sound
		// button stay null there, and any method that uses them needs a non-credits scene.
		if(!isInCreditsScene)
		{
			// Dpad Buttons
			upArrowImg = dPadButtons.transform.Find("Up").gameObject.GetComponent<Image> ();
			downArrowImg = dPadButtons.transform.Find("Down").gameObject.GetComponent<Image>();

			//Main Menu
			resetMenu = mainMenu.transform.Find ("ResetMenu").gameObject;
			mainmenuButtons = mainMenu.transform.Find ("MainMenuButtons").gameObject;
			soundButton = mainmenuButtons.transform.Find ("Sound").GetComponent<UnityEngine.UI.Button>();
			shareButtonAnimator = mainmenuButtons.transform.Find ("Share").GetComponentInChildren<Animator> ();
			segmentSelector = mainMenu.transform.Find ("SegmentSelector").gameObject;
			segmentName = segmentSelector.transform.Find ("SegmentChapter").GetComponent<Text>();
			segmentText = segmentSelector.transform.Find ("SegmentCounter").GetComponent<Text>();
			foundQuotations = segmentSelector.transform.Find ("FoundQuotations").GetComponent<Text>();
			segmentSelector.SetActive (false);
			soundButton.image.sprite = (savedVolume == 0f) ? this.soundOffSprite : this.soundOnSprite;
		}

		if (Menu.chapterNumber == 0 && Menu.segmentNumber == 0) 
		{
			dPadButtons.SetActive(false);
		}			

		// remove scrambler button from first segments
		if(!isInCreditsScene && Menu.Instance  && Menu.Instance.ActualSegmentIndex() < 6)
		{
			SetButtonActive (scrambleButton, false);
			wsTutorialDone = false;
		} 
			
		if (!isInCreditsScene && LanguageManager.GetInstance ().isChinese ()) {
			SwitchToChineseGraphics();
		}
	}

	/// <summary>
	/// Cancels a running scramble and returns to d-pad control, then turns the scrambler's
	/// GameObject off and on, which triggers its components' OnDisable and OnEnable whether or not
	/// it was active.
	/// </summary>
	private void ResetWordscramblerIfActive()
	{
		if (WordScrambler.mScramblerActive) {
			Debug.Log ("Resetting Wordscrambler");
			World.hero.GetComponent<HeroController> ().CancelScramble ();
			Instance.AllowTouchControl (false, true); 
		}
		WordScrambler.mInstanceMe.gameObject.SetActive(false);
		WordScrambler.mInstanceMe.gameObject.SetActive(true);	
	}

	/// <summary>
	/// Sets the held flag every call, but sets the one-frame hit flag only if the button was
	/// released since the last press.
	/// </summary>
	public void RightArrowDown()
	{
		rightArrow = true;
		if (rightWasReleased) {
			rightArrowHit = true;
		}
		rightWasReleased = false;
	}
	public void RightArrowUp()
	{
		rightArrow = false;
		rightWasReleased = true;
	}
	public void LeftArrowDown()
	{
		leftArrow = true;
		if (leftWasreleased) {
			leftArrowHit = true;
		}
		leftWasreleased = false;
	}
	public void LeftArrowUp()
	{
		leftArrow = false;
		leftWasreleased = true;
	}
	public void UpArrowDown()
	{
		Debug.Log ("Up Arrow down");
		upArrow = true;
	}
	public void UpArrowUp()
	{
		upArrow = false;
	}
	public void DownArrowDown()
	{
		downArrow = true;
	}
	public void DownArrowUp()
	{
		downArrow = false;
	}

	/// <summary>
	/// Does nothing while the scrambler runs. In segment 2 it switches the hint menu to its
	/// tutorial state and stops the tutorial finger first; then it shows the menu, hides the play
	/// buttons and adds one pause level.
	/// </summary>
	public void ActivateHintMenu()
	{
		Debug.Log ("Segment: " + Menu.Instance.ActualSegmentIndex ());
		if(WordScrambler.mScramblerActive)
		{
			Debug.Log ("Scrambler active");
			return;
		}
		if(Menu.Instance.ActualSegmentIndex() == 2)
		{
			Hint_Menu.Instance.SetHintMenu (Hint_Menu.HintState.tutorial,false);
			GetComponent<Animator> ().SetTrigger ("Stop_HintFinger");
			GameObject finger = GameObject.Find ("Tutorial_Hint_Finger");
			if(finger != null)
			{
				finger.SetActive (false);
			}
		}

		hintMenu.SetActive (true);
		SetUIVisible(false, 0f);

		hintMenuIsActive = true;
		PauseGame ();
	}
	/// <summary>
	/// For players with no purchase saved (value 0), child 2 of the hint menu is shown again and
	/// child 3 hidden.
	/// </summary>
	public void ResetHintMenu()
	{
		Hint_Menu.Instance.isInTimedWatchAdScreen = false;
		if(SaveGameWrapper.getInstance().GetInt("purchased") == 0)
		{
			Instance.hintMenu.transform.GetChild (2).gameObject.SetActive (true);
			Instance.hintMenu.transform.GetChild (3).gameObject.SetActive (false);
		}
	}


	/// <summary>
	/// Closes the hint menu and removes only one pause level, unlike DeactivateHintMenu, which
	/// clears every level through ResetPause.
	/// </summary>
	public void ConfirmHintTutorial()
	{
		this.hintMenu.transform.GetChild (0).gameObject.SetActive (true);
		this.hintMenu.transform.GetChild (2).gameObject.SetActive (false);
		hintMenu.SetActive (false);
		hintMenuIsActive = false;
		SetUIVisible (true, 0f);
		ResumeGameFromPause ();
	}

	/// <summary>
	/// Both branches close the menu, reset it to the ad-question state, show the play buttons and
	/// clear all pause levels; the timed-ad branch also marks the ad as watched and hides the hint
	/// button animation.
	/// </summary>
	public void DeactivateHintMenu()
	{
		if (Hint_Menu.Instance.isInTimedWatchAdScreen) {
			Hint_Menu.Instance.isInTimedWatchAdScreen = false;
			SetUIVisible (true, 0f);
			hintMenu.SetActive (false);
			hintMenuIsActive = false;
			Hint_Menu.Instance.adWatched = true;
			Hint_Menu.Instance.SetHintMenu (Hint_Menu.HintState.AdQuestion, false);
			HideHintButtonAnim ();
			ResetPause ();
		} else {
			SetUIVisible (true, 0f);
			hintMenu.SetActive(false);
			hintMenuIsActive = false;
			Hint_Menu.Instance.SetHintMenu (Hint_Menu.HintState.AdQuestion, false);
			ResetPause ();
		}

		Hint_Menu.Instance.isInDeathWatchAdScreen = false;
	}

	public void ShowHintButtonAnim()
	{

		ExtensionMethods.FindDeepChild (transform, "Hint_Button").GetComponent<Animator> ().SetTrigger ("Show_Hint_Button");
	}
	public void ShowHintTutorialAnim()
	{
		Debug.Log("Show Hint tutorial anim");
		PauseGame ();
		GetComponent<Animator> ().SetTrigger ("Start_HintFinger");
	}

	public void HideHintButtonAnim()
	{
		ExtensionMethods.FindDeepChild (transform, "Hint_Button").GetComponent<Animator> ().SetTrigger ("Hide_Hint_Button");

	}

	/// <summary>
	/// Toggles between exactly 0 and 1: a saved 0 becomes 1, any other value (for example 0.5)
	/// becomes 0. The result is saved, shown on the button and applied to the listener, then taps
	/// are blocked for half a second.
	/// </summary>
	public void SoundToggle()
	{
		if (this.isWaiting == false) {

			// save current volume to playerprefs
			float currentVolume = (SaveGameWrapper.getInstance().GetFloat ("volume") == 0.0f) ? 1f : 0f;
			SaveGameWrapper.getInstance().SetFloat ("volume",currentVolume);

			// change the sprite from the button according to currentsetting
			this.soundButton.image.sprite = (currentVolume == 0f) ? this.soundOffSprite : this.soundOnSprite;

			// reset Volume
			AudioListener.volume = currentVolume;


			// start delay to block to sooften from begin called	
			StartCoroutine (InputDelay ());
		}
	}

	/// <summary>
	/// With no saved volume the button shows the sound-on sprite; any saved value above 0 also
	/// counts as on.
	/// </summary>
	public void UpdateSoundButton()
	{
		// UpdateSprite on Inklusion
		if (SaveGameWrapper.getInstance ().HasKey ("volume")) {
			if (SaveGameWrapper.getInstance ().GetFloat ("volume") > 0f) {
				soundButton.image.sprite = this.soundOnSprite;		
			} else {
				soundButton.image.sprite = this.soundOffSprite;	
			}
		} else {
			soundButton.image.sprite = this.soundOnSprite;
		}
	}


	public void Share()
	{
		Debug.Log ("Share Button pressed");
		SDKBridge.ShareWithFb ("http://wwww.baidu.com", null, (bool result) => {
			Debug.Log ("Shared with Facebook: " + result);      
		});
	}
		
	public void RateUs()
	{
		Debug.Log ("Rate Us called");
		SDKBridge.RateUs ();
	}

	/// <summary>
	/// Needs two calls: the first swaps the first tutorial text for the second, and the next one
	/// ends the tutorial, giving control back to the hero (movement, physics, idle animation) and
	/// enabling the trigger collider found by name.
	/// </summary>
	public void ConfirmWSTutorial()
	{
		if(wsTutorialFirstScreen)
		{
			wsTutorialFirstScreen = false;
			secondWsTutorialText.SetActive (true);
			firstWsTutorialText.SetActive (false);
		}
		else
		{
			Debug.Log ("Confirm WS Tutorial");
			GetComponent<Animator> ().SetBool ("Start_WS_Swipe_and_Overlay", false);
			TouchJoystick.m_CheckOnlyLeftSide = false;
			isInWSTutorial = false;
			wsTutorialDone = true;
			useDpad = false;
			HeroController hc = World.myHeroController;
			hc.blockMovent = false;
			hc.brakeHeroSpeed = false;;
			hc.GetComponent<Rigidbody2D> ().isKinematic = false;
			hc.animator.SetTrigger("forceIdle");
			hc.heroEvents.ResetAllEasterEggBlocks ();
			HeroController.inScrambleTutorialCinematic = false;
			Menu.wordScramblerTutButtonTextShownDone = true;
			World.myHeroController.isInWordScramblerTutorial = false;
			Instance.SetUpArrorActive (true);
			GameObject.Find ("Trigger_5_ChangeCameraFocusToHero_ActivateLater").GetComponent<BoxCollider2D>().enabled = true;
			Debug.Log ("scrambler tutorial ended");
		}
	}
	/// <summary>
	/// Swaps between the activate and deactivate triggers and keeps shareButtonActivated in step,
	/// so ResetShareButton knows whether a reset is needed.
	/// </summary>
	public void ShareButtonPress()
	{
		if (this.isWaiting == false) {
			
			shareButtonAnimator.SetTrigger (shareButtonActivated ? "Deactivate_Share_Button" : "Activate_Share_Button");
			shareButtonActivated = !shareButtonActivated;
			StartCoroutine ("InputDelay");
		}
	}

	/// <summary>
	/// Uses real time so the throttle still ends while a menu has set Time.timeScale to 0.
	/// </summary>
	IEnumerator InputDelay()
	{
		isWaiting = true;
		// input can only be Processed once every half Second. This also to Prevent cimulal starting of several touch processes
		yield return new WaitForSecondsRealtime (0.5f);
		isWaiting = false;
	}

	#region Facebook
	public void LoginToUBee()
	{
	}

	public void ShareOnFacebook()
	{
	}

	public void ShareOnTwitter()
	{
	}
	#endregion

	static SDKBridge.SDKResultDelegate oa;
	public void RestartGameAftercredits()
	{
		Debug.Log ("Credits Restart");
		GameObject.Find ("fenrir_showdown_cinematic_animation").GetComponent<HoperEvents>().RestartDuringCredits();
	}

	// Different Methods for getting Main menu settings and interact with them
	public void SetChapterText(string name, int chapterIndex)
	{
		segmentName.text = string.Empty + name;
		foundQuotations.text = string.Empty + QuotationManager.GetNumberOfQuotationsFoundForChapter (chapterIndex) + " / " + QuotationManager.GetNumberOfQuotationsForChapter (chapterIndex);
	}

	/// <summary>
	/// Only the index is shown; with segmentIndex 4 the text becomes "Level: 4".
	/// </summary>
	public void SetSegmentText(string name, int segmentIndex)
	{
		segmentText.text = "Level: " + segmentIndex;
	}

	public void SwitchToChineseGraphics()
	{
		UnityEngine.UI.Image titleImage = mainmenuButtons.transform.Find ("Title_Image").GetComponent<UnityEngine.UI.Image>();
		titleImage.sprite = chineseTitle;
	}

	/// <summary>
	/// Hides the main menu buttons and the back image, shows the selector and asks Menu to set it
	/// up; segmentPositionSet is cleared after that so the position can be set again.
	/// </summary>
	public void ActivateSegmentSelector()
	{
		ResetShareButton ();
		this.backImg.enabled = false;
		isInSegmentSelector = true;
		Menu.Instance.ActivateMenu(true, false);
		mainmenuButtons.SetActive (false);
		segmentSelector.SetActive (true);
		Debug.Log ("Menu segmentsAchieved: " + Menu.Instance.segmentsAchieved + " SegmentnUmber: " + Menu.Instance.ActualSegmentIndex ());
		Menu.Instance.TouchChapterButtonClicked();
		Menu.Instance.segmentPositionSet = false;
	}

	public void ActivateJournal()
	{
		ResetShareButton ();
		this.backImg.enabled = false;
		Menu.Instance.ActivateMenu(false, true);
		mainmenuButtons.SetActive (false);
		journal.SetActive (true);
        journal.GetComponent<JournalManagerNew>().RefreshJournalText();
	}

	/// <summary>
	/// The order matters: the scrambler and the display camera are reset before the selector and
	/// main menu close, DeactivateMainmenu removes one pause level, and the final ResetPause clears
	/// any levels that remain before play resumes.
	/// </summary>
	public void SelectSegment()
	{
		ResetWordscramblerIfActive ();
		if (HeroController.heroIsUsingDisplay) {
			DisplayCamera.EnableCamera (false, 0, true);
		}
		Hint_Menu.Instance.ResetDeathCounter ();
		ExitSegmentSelector (false, false);
		DeactivateMainmenu ();
		Menu.Instance.TouchMiddleButtonClicked ();
		ResetHintMenu ();
		SetUIVisible (true, 0f);
		ResetPause ();
	}

	/// <summary>
	/// Sets the touch response on the arrow's child at index 1 and the arrow's look: alpha 0.8 when
	/// usable, 0.2 when disabled.
	/// </summary>
	public void SetUpArrorActive(bool condition)
	{
		upArrowImg.transform.GetChild (1).GetComponent<Image> ().raycastTarget = condition;
		if (condition) {
			Color col = upArrowImg.color;
			col.a = 0.8f;
			upArrowImg.color = col;
		} else {
			Color col = upArrowImg.color;
			col.a = 0.2f;
			upArrowImg.color = col;
		}
	}

	public void SetDownArrorActive(bool condition)
	{
		Debug.Log ("Setting down Arrow: " + condition);
		downArrowImg.transform.GetChild (1).GetComponent<Image> ().raycastTarget = condition;
		if (condition) {
			Color col = downArrowImg.color;
			col.a = 0.8f;
			downArrowImg.color = col;
		} else {
			Color col = downArrowImg.color;
			col.a = 0.2f;
			downArrowImg.color = col;
		}
	}

	public void SetJumpButtonActive()
	{
		jumpButton.gameObject.SetActive (true);
	}

	/// <summary>
	/// Does nothing when no instance is registered, since the coroutine is started on this object.
	/// </summary>
	public void SetPlayButtonsActiveFromCinematic(bool condition, float timeToWait)
	{
		if (!Instance) {
			return;
		}
		StartCoroutine (SetPlayButtonsActive (condition, timeToWait));
	}

	/// <summary>
	/// Waits in scaled time, so the delay runs slower or stops when Time.timeScale is lowered. It
	/// then clears held arrows and sets each button from hero state, so a caller's condition of
	/// true can still leave some buttons hidden.
	/// </summary>
	IEnumerator SetPlayButtonsActive(bool condition, float time)
	{
		yield return new WaitForSeconds(time);
		rightArrow = false;
		leftArrow = false;
		upArrow = false;
		downArrow = false;
		Debug.Log ("Setting checkleft to: " + condition);
		// During the scrambler tutorial the joystick is limited to the left side whatever
		// condition says.
		if(Instance.isInWSTutorial)
		{
			TouchJoystick.m_CheckOnlyLeftSide = true;
		}
		else
		{ 
			TouchJoystick.m_CheckOnlyLeftSide = condition;
		}

		// Fix bug that player can enter ws zone before heroComplete gets active and WS Button appears
		if (World.hero && World.hero.GetComponent<HeroController> () && World.hero.GetComponent<HeroController> ().heroComplete)
		{
			actionButton.gameObject.SetActive (condition);
			// Example: at segment 4, outside the tutorial and with it not done, the scramble
			// button stays hidden even when condition is true; at segment 6 or 7 the check above
			// marks the tutorial done, so the button follows condition.
			if (Menu.Instance.ActualSegmentIndex () > 5) {
				wsTutorialDone = true;
			}
			Debug.Log ("Leva scramblerbutton off. Segment: " + Menu.Instance.ActualSegmentIndex () + " wsDone: " + wsTutorialDone + " condition: " + condition + " in WS Tut: " + isInWSTutorial);
			if (Menu.Instance.ActualSegmentIndex () <= 6 && !isInWSTutorial && !wsTutorialDone){
				Debug.Log ("setting scramble button false. isInWSTutorial: " + isInWSTutorial + " wsTutorialDone: " + wsTutorialDone);
				SetButtonActive(scrambleButton, false);
			}
			else
			{
				Debug.Log ("Setting scamble Button to: " + condition);
				SetButtonActive(scrambleButton, condition);
			}
		}
		else
		{
			actionButton.gameObject.SetActive (false);	
			SetButtonActive(scrambleButton, false);
		}

		// stupid hack
		if (World.hero && World.hero.GetComponent<HeroController> ()) {
			// The jump button follows condition once the hero has either the body/head/feet state
			// or the complete state; otherwise, or with no hero found, it is hidden.
			if(World.hero && World.hero.GetComponent<HeroController>().bodyHeadAndFeet || World.hero && World.hero.GetComponent<HeroController>().heroComplete)
			{
				jumpButton.gameObject.SetActive (condition);
			}
			else
			{
				jumpButton.gameObject.SetActive (false);			
			}
		} else {
			jumpButton.gameObject.SetActive (false);			

		}
		// Segment 0 leaves the d-pad untouched, so it stays hidden as Start set it.
		if (Menu.Instance.ActualSegmentIndex() == 0) {
			Debug.Log ("Leave dPad off. Actual Segment: " + Menu.Instance.ActualSegmentIndex ());
		} else {
			dPadButtons.SetActive (condition);
		}
		
		Animator hintAnimator = hintImg.GetComponent<Animator>();
		// && binds tighter than ||: the change waits when the hint animator is showing the button
		// while it is not yet touchable, or hiding it while it still is, so the change does not
		// cut into that animation.
		if (hintAnimator.GetCurrentAnimatorStateInfo(0).IsName("Show_Hint_Button") && !hintImg.raycastTarget || hintAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hide_Hint_Button") && hintImg.raycastTarget)
		{
			StartCoroutine(DelayedHintButtonChanger(condition));
		}
		else
		{
			hintImg.gameObject.SetActive(condition);
		}
	}

	IEnumerator DelayedHintButtonChanger(bool condition)
	{
		Debug.Log ("Delayed Hint Button");
		// Scaled time, so this delay pauses along with the game.
		yield return new WaitForSeconds(0.8f);
		hintImg.gameObject.SetActive(condition);
	}
	/// <summary>
	/// Needs a child named "TouchArea" with an Image; hiding only the image would leave that child
	/// catching touches.
	/// </summary>
	public void SetButtonActive(Image img, bool condition)
	{
		img.enabled = condition;

		// small hack to not make images blocking touch area
		img.transform.Find ("TouchArea").gameObject.GetComponent <Image>().raycastTarget = condition;
	}

	/// <summary>
	/// A call with one argument binds to this overload, not to the one with a default, so it always
	/// passes resetValue true and refreshes Menu.
	/// </summary>
	public void ExitSegmentSelector(bool resetSegmentIndex)
	{
		ExitSegmentSelector(resetSegmentIndex, true);
	}

	/// <summary>
	/// resetSegmentIndex only controls logging here; Menu.ActivateMenu is called only when
	/// resetValue is true.
	/// </summary>
	public void ExitSegmentSelector(bool resetSegmentIndex, bool resetValue = false)
	{
		if (resetSegmentIndex) {
			Debug.Log ("ExitSegmentSelector segmentNumber becomes: " + Menu.Instance.lastSavedSegmentNumber);
		}
		isInSegmentSelector = false;
		this.backImg.enabled = true;
		if(resetValue)
		Menu.Instance.ActivateMenu(false, resetValue);
		mainmenuButtons.SetActive (true);
		segmentSelector.SetActive (false);
		journal.SetActive (false);
	}

	/// <summary>
	/// Sets the scramble button's faded flag without changing its colour; FadetoggleScramblerButton
	/// later reads the flag to choose the next state.
	/// </summary>
	public void ResetValues()
	{
		upArrow = false;
		downArrow = false;
		leftArrow = false;
		rightArrow = false;
		scrambleButtonfaded = true;
	}

	public void ExitJournal()
	{
		this.backImg.enabled = true;
		Menu.Instance.ActivateMenu(false, true);
		mainmenuButtons.SetActive (true);
		segmentSelector.SetActive (false);
		journal.SetActive (false);
	}

	public void ShowActionButton()
	{
		actionButton.gameObject.SetActive (true);
		actionButtonfaded = true;
	}
		
	/// <summary>
	/// Hides the play buttons, switches to joystick mode and adds one pause level; the camera on
	/// the menu's parent is turned off while the menu is open.
	/// </summary>
	public void ActivateMainMenu()
	{
		Debug.Log ("Activate main menu");
		allPlayButtons.SetActive (false);
		Instance.AllowTouchControl(true, true);
		PauseGame ();

		mainMenu.SetActive (true);
		this.backImg.enabled = true;
		mainMenu.transform.parent.GetComponent<Camera> ().enabled = false;
		TouchJoystick.m_CheckOnlyLeftSide = false;
		UpdateSoundButton ();
	}


	/// <summary>
	/// Chooses the control mode from the hero: normal play returns to the d-pad, the scrambler
	/// tutorial keeps the joystick limited to the left side with useDpad set again, and a normal
	/// scramble keeps the joystick. It removes one pause level.
	/// </summary>
	public void DeactivateMainmenu()
	{
		allPlayButtons.SetActive (true);
		if (!HeroController.heroIsScrambling) {		
			Debug.Log ("Exitting Main Menu while Hero in normal gameplay");
			Instance.AllowTouchControl (false, true);	
		} else if (isInWSTutorial) {
			Debug.Log ("Exitting Main Menu while Hero is in WS Tutorial");
			Instance.AllowTouchControl (true, true);	
			TouchJoystick.m_CheckOnlyLeftSide = true;
			useDpad = true;
		} else {
			Debug.Log ("Exitting Main Menu while Hero is Scrambler");
			Instance.AllowTouchControl (true, true);	
		}
		ResetShareButton ();
		ResumeGameFromPause ();
		mainMenu.SetActive (false);
		mainMenu.transform.parent.GetComponent<Camera> ().enabled = true;
	}

	/// <summary>
	/// Samples the current clip at time 0 to put the share button back in its first pose at once;
	/// this needs the animator to be playing a clip on layer 0.
	/// </summary>
	private void ResetShareButton()
	{
		if (shareButtonActivated) {
			shareButtonActivated = false;
			shareButtonAnimator.GetCurrentAnimatorClipInfo (0) [0].clip.SampleAnimation (shareButtonAnimator.gameObject, 0.0f);
		}
	}

	/// <summary>
	/// Static entry point usable without a reference; it is ignored until an instance exists, and
	/// it records the flag before the delayed button update runs.
	/// </summary>
	public static void SetUIVisible(bool _value, float timeToWait)
	{
		if (!Instance) {
			return;
		}
		visible = _value;
		IEnumerator myIenumerator = Instance.SetPlayButtonsActive(_value, timeToWait);
		Instance.StartCoroutine(myIenumerator);

	}

	public void ActivateResetMenu()
	{
		ResetShareButton ();
		mainmenuButtons.SetActive (false);
		resetMenu.SetActive (true);
	}

	/// <summary>
	/// Resets the scrambler, the ad counters and the share button, closes the reset menu and wipes
	/// progress, then RetryPressed restarts play. If Menu allows access to all segments, every
	/// segment is unlocked and saved again afterwards.
	/// </summary>
	public void ResetProgress()
	{
		ResetWordscramblerIfActive ();
		SaveGameWrapper.getInstance().SetInt("WatchAdAfterDeath",0);
		Menu.Instance.ResetAdTimer();
		ResetShareButton ();
		ExitResetMenu();
		Menu.Instance.ResetAllProgress();
		Hint_Menu.Instance.isInTimedWatchAdScreen = false;
		Debug.Log ("After Reset all progress");
		RetryPressed ();
		Debug.Log ("After Retry Pressed");
		if(Menu.Instance.shouldHaveAccessToAllSegments)
		{
			Debug.Log ("(Debug) setting access to all segments");
			Menu.Instance.segmentsAchieved = Menu.Instance.TotalSegmentCount ();
			SaveGameWrapper.getInstance().SetInt("achievedSegments", Menu.Instance.segmentsAchieved);

		}
	}

	public void ExitResetMenu()
	{
		mainmenuButtons.SetActive (true);
		resetMenu.SetActive (false);
	}

	/// <summary>
	/// Ignored while the play buttons are hidden or time is stopped. In the tutorial it places the
	/// swipe hint for the detected screen aspect, and the scrambler starts only when the button is
	/// not faded and the hint menu is closed.
	/// </summary>
	public void ActivateScrambleButton()
	{
		if (!visible || Time.timeScale == 0f)
			return;

		if(isInWSTutorial)
		{
			GetComponent<Animator> ().SetBool ("Start_WS_Swipe_and_Overlay", true);
			if(AspectUtility.IsTabletAspect())
			{
				wsTutorialSwipe.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0f, -148f);
			}
			else if(AspectUtility.Is2to1Aspect())
			{
				wsTutorialSwipe.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0f, -131f);
			}
			else if(AspectUtility.IsAspect_16_10())
			{
				wsTutorialSwipe.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0f, -131f);
			}

			GameObject finger = GameObject.Find ("Tutorial_Hint_Finger");
			if(finger)
			{
				finger.SetActive (false);
			}
		}
		Debug.Log ("scramble button faded: " + scrambleButtonfaded + " HintMenu active: " + hintMenuIsActive);
		if (!scrambleButtonfaded && !hintMenuIsActive )
		{
			Instance.AllowTouchControl (true,true);
			World.myHeroController.StartScrambler ();
			WordScrambler.mInstanceMe.ResetLetterSpacing ();
		}
	}

	/// <summary>
	/// Ignored while the buttons are hidden or during the input throttle; the jump itself is
	/// handled by the joystick.
	/// </summary>
	public void ActivateJumpButton()
	{
		if (!visible || isWaiting)
			return;

		Debug.Log(
			"ToggleAction: pressed once: " + TouchJoystick.m_ActionUIButtonPressedOnce);
		Debug.Log ("Push Begin: " + World.hero.GetComponent<HeroController> ().pushBegin);
		MyInput.m_TouchJoyStick.MobileJumpButton();
	}

	/// <summary>
	/// Menu-related steps run only if a Menu instance exists, but the pause is always cleared at
	/// the end.
	/// </summary>
	public void RetryPressed()
	{
		ResetWordscramblerIfActive ();
		ResetHintMenu ();
		if (HeroController.heroIsUsingDisplay) {
			DisplayCamera.EnableCamera (false, 0, true);
		}
		if(Menu.Instance)
		{
			ResetShareButton ();
			ExitSegmentSelector (false, false);
			DeactivateMainmenu ();
			Menu.Instance.RestartMObile();
			ResetValues();
			SetUIVisible(true, 0f);
		}
		ResetPause ();
	}


	/// <summary>
	/// While the hero is pushing a letter, the up arrow is disabled and the jump button is shown at
	/// full opacity. In segment 2 the tutorial animation stops and the game unpauses. A 0.2 s
	/// throttle follows.
	/// </summary>
	public void ToggleActionButton()
	{
		if (!visible || actionButtonfaded || isWaiting)
			return;

		Debug.Log("Push begin in toggleAction: " + World.hero.GetComponent<HeroController> ().pushBegin);
		if(World.myHeroController.pushLetter)
		{
			SetUpArrorActive (false);
			Instance.FadeJumpButton (false);
		}
		MyInput.m_TouchJoyStick.ToogleButtonState();
		if (Menu.Instance.ActualSegmentIndex() == 2) {
			Tutorial_Mobile.Instance.StopActiveAnimation ();
			Instance.ResetPause ();
		}

		StartCoroutine(CustomInputDelay (0.2f));
	}
	/// <summary>
	/// Shares isWaiting with InputDelay, so an action tap also blocks sound and share taps for this
	/// time.
	/// </summary>
	IEnumerator CustomInputDelay(float waitTime)
	{
		isWaiting = true;
		// input can only be Processed once every 0.2 Second. This also to Prevent cimulal starting of several touch processes
		yield return new WaitForSecondsRealtime (waitTime);
		isWaiting = false;
	}

	/// <summary>
	/// A saved 0 becomes 1, and any other value becomes 0.
	/// </summary>
	public void ToggleNeverShowHint()
	{
		int i = (SaveGameWrapper.getInstance().GetInt("ShowHintsAfterDeath") == 0) ? 1 : 0;
		SaveGameWrapper.getInstance ().SetInt ("ShowHintsAfterDeath", i);
	}

	/// <summary>
	/// Each call flips the state: faded goes to alpha 1, active goes to alpha 0.3 and clears the
	/// joystick's action state. The same colour is applied to the button's text.
	/// </summary>
	public void FadetoggleActionButton()
	{
		if (!visible)
			return;
		
		Color col = actionButton.color;
		if (actionButtonfaded ) { // Activate action button
			col.a = 1.0f;
			actionButtonfaded = false;
		} else { // Deactivate action button
			SetUpArrorActive (false); 	// In case that heroe was biulding a platform, upArrow has to be deactivated
										// Right now this is done in every case. Detailed  solution would be that SetUpArrow is deactivated in playerhas fully placed letter
			col.a = 0.3f;
			MyInput.m_TouchJoyStick.SetActionButtonFalse ();
			actionButtonfaded = true;
		}
		this.actionButton.color = col;
		this.actionButton.GetComponentInChildren<Text>().color = col;
	}

	/// <summary>
	/// Flips between alpha 1 and 0.3 and applies the same colour to the label.
	/// </summary>
	public void FadetoggleScramblerButton()
	{
		if (!visible)
			return;
		
		Color col = scrambleButton.color;
		if (scrambleButtonfaded) { // Quote is wrong
			col.a = 1.0f;
			scrambleButtonfaded = false;
		} else { // Quote is right
			col.a = 0.3f;
			scrambleButtonfaded = true;
		}
		this.scrambleButton.color = col;
		this.scrambleButton.GetComponentInChildren<Text>().color = col;
	}

	/// <summary>
	/// true fades the button to alpha 0.3, false restores full opacity; like the other fades it is
	/// ignored while the UI is hidden.
	/// </summary>
	public void FadeJumpButton(bool condition)
	{
		if (!visible)
			return;
		
		Color col = jumpButton.color;
		if (condition) {
			col.a = 0.3f;
			jumpButtonfaded = true;
		} else {
			col.a = 1.0f;
			jumpButtonfaded = false;
		}
		this.jumpButton.color = col;
		this.jumpButton.GetComponentInChildren<Text>().color = col;
	}

	/// <summary>
	/// Example: opening the hint menu (0 to 1) stops time, and opening the main menu as well (1 to
	/// 2) changes nothing further.
	/// </summary>
	public void PauseGame()
	{
		Debug.Log ("Pause Index: " + pauseIndex);
		if (pauseIndex == 0) {
			Time.timeScale = 0.0f;
			AudioListener.pause = true;
		}
		pauseIndex++;
	}

	/// <summary>
	/// The clamp turns a decrement below zero into 0, so an extra resume cannot leave the counter
	/// negative and block the next pause.
	/// </summary>
	void ResumeGameFromPause()
	{
		pauseIndex --;
		pauseIndex = Mathf.Clamp (pauseIndex, 0, pauseIndex);
		if(pauseIndex == 0)
		{
			Time.timeScale = 1f;
			AudioListener.pause = false;}
	}

	public void ResetPause()
	{
		pauseIndex = 0;
		Time.timeScale = 1f;
		AudioListener.pause = false;
	}

	public void UnlockAllSegmentsAndQuotes()
	{
		isInDebugMode = true;
		Menu.Instance.segmentsAchieved = Menu.Instance.TotalSegmentCount ();
		SaveGameWrapper.getInstance().SetInt("achievedSegments", Menu.Instance.segmentsAchieved);		
		Debug.Log ("DebugMode activated. All Segments unlocked");
	
	}

	/// <summary>
	/// Sets progress to the current segment index rather than the value before unlocking, and saves
	/// it.
	/// </summary>
	public void RevertUnlockAllSegmentsAndQuotes()
	{
		isInDebugMode = false;
		Menu.Instance.segmentsAchieved = Menu.Instance.ActualSegmentIndex();
		SaveGameWrapper.getInstance().SetInt("achievedSegments", Menu.Instance.segmentsAchieved);		
		Debug.Log ("Debug deactivated. SegmentsAchieved set to current segment");
	}

	/// <summary>
	/// Each call flips whether an ad shows on the next death, and always restarts the ad timer at
	/// 0.
	/// </summary>
	public void ShowDeathAd()
	{
		if(Menu.Instance.showAdOnNextDeath)
		{
			Menu.Instance.showAdOnNextDeath = false;
		}
		else
		{
			Menu.Instance.showAdOnNextDeath = true;
		}
		Menu.Instance.adTimeCounter = 0f;
	}
}
