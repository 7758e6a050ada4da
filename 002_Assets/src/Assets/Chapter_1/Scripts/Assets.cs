/*
 * Reacts when a crafted word activates or deactivates a level object. ActivateAsset is the entry
 * point: it switches on the assetType string to drive animator bools and speeds, reverse playback,
 * audio fades, particles, child assets or sibling components. Start resolves the tagged world
 * object, its WordCraft component and the main Animator, and resets per-asset state, so
 * ActivateAsset relies on Start having run. Each frame, a "drain" asset fades its rain audio and
 * kept-active reverse assets are re-activated, while FixedUpdate advances a short reverse timer.
 * Positive activations also report achievements and advance the hint system through a static flag
 * shared by all instances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using myClasses;

/// <summary>
/// ActivateAsset is virtual and CheckAchivement and UpdateHintSystem are protected, so subclasses
/// can replace the dispatch and still reuse the achievement and hint steps.
/// </summary>
public class Assets : MonoBehaviour {

	#region Public variables
	public Transform thisTransform;
	public GameObject world;
	public	WordCraft wordCraftScript; //this is also found in Assetmanagerscipt
	public  Animator myAnimator;
	/// <summary>
	/// Compared case-sensitively against the switch labels ("CutRope" and "Boss_Fight" differ in
	/// style from the rest); an unmatched value leaves ActivateAsset doing only the achievement and
	/// hint work.
	/// </summary>
	public  string assetType;
	/// <summary>
	/// Normalized time (0 to 1) at which Start plays animationStates[0] for "animator_speed" and
	/// "rotor"; 0.5 starts that clip halfway.
	/// </summary>
	[Tooltip( "Default State Start Animation Time For Speed Types" )]public float defaultStateStartTime;
	/// <summary>
	/// Parallel to reverseAnimationStates: ReverseAnimation uses the same animationIndex for the
	/// forward state here and the backward state there.
	/// </summary>
	public  string[] animationStates; //used for Reverse Animation
	public  string[] reverseAnimationStates;  //used for Reverse Animation
	#endregion

	#region Private Variables
	/// <summary>
	/// Written only by ReverseWithContinue; while it is false and keepActivated is true,
	/// KeepReverseAssetsActive re-activates the asset every frame.
	/// </summary>
	private bool assetActivated;
	private  AudioSource[] audioSources;
	/// <summary>
	/// These three arrays are allocated with one entry only for "drain" and are null otherwise, so
	/// ChangeVolume and ActivateRainSound may only run for drain assets.
	/// </summary>
	private bool[] volumeUp;
	private float[] volumeChangeSpeed;
	private float[] maxVolumes;
	#endregion

	#region Variables
	//Church Of Pain variables
	private string mName = string.Empty;
	public Assets[] childAssets;
	public GameObject[] triggerObjects;
	/// <summary>
	/// Parallel to triggerObjects; Start sizes triggerObjectsActivatedOnce from this array's
	/// length, so it must be assigned on every asset.
	/// </summary>
	public bool[] activateTriggerObjectsJustOnce;
	private bool[] triggerObjectsActivatedOnce;
	public bool isActivatedAtStart;
	public bool activatedOnce;
	//Assets
	public Transform particlesParent; //Particles for Special interactions like water splashes
	public bool keepActivated;
	public float slowAnimationSpeed;
	//wccontainer var
	public int hWcI;  //hero Wc Index
	public Letter firstWCLetter; 
	//Activate on wordcraft Sources
	public float distanceToWcWord;
	public string activationWordCraft;
	//"versatile Assets"
	public List<string> wordCraftWords;
	/// <summary>
	/// Filled by SetWCList; CheckAchivement reports only when it holds more than one word.
	/// </summary>
	public List<string> mVersatileWords; //add allowed assets here
	//Send this wcWord back so that the word isnt used when the hero creates words while asset is active
	public string usedWcWord;
	public int wordcraftedWordsCount ;
	private Audio audioScript;
	// Reverse With Continue Variables
	public float reverseTimer;
	public float reverseTime;
	public Lever lever;
	private bool wasActive;
	private bool isActive;
	private bool firstHintWasActivated;
	private bool secondHintWasActivated;
	/// <summary>
	/// Static, so once any asset's secondary hint check sets it, every primary "inc" hint trigger
	/// on every asset steps the hint area by 2 instead of 1.
	/// </summary>
	private static bool secondRiddleWasSolved;
	/// <summary>
	/// One-shot guard for the "moving_cut_lift" down branch and the "CutRope" branch.
	/// </summary>
	private bool alreadyDone;
	#endregion

	static Dictionary<string, int> mc;
	static Dictionary<string, int> md;

	#region Mono Behaviours
	/// <summary>
	/// Runs before Start, so the list exists even if SetWCList is called before this object's first
	/// frame.
	/// </summary>
	void Awake(){
		if( mVersatileWords==null ){
			mVersatileWords = new List<string>();
		}
	}

	// Use this for initialization
	void Start () {
		// Order matters: world and wordCraftScript come first, then the animator, because the
		// later type branches call FreezeAnimation and Play on myAnimator.
		thisTransform = transform;
		// Requires an object tagged "world" in the scene; the next line dereferences the result.
		world = GameObject.FindGameObjectWithTag( "world" );
		wordCraftScript = world.GetComponent<WordCraft>();
		// Get Main Animator
		if (assetType != "multiple" && assetType != "shoot_machine") {
			// "multiple" and "shoot_machine" skip the lookup because their ActivateAsset branches
			// never touch myAnimator; an animator assigned in the inspector is kept.
			if (myAnimator == null)
				AnimationManager.GetMainAnimator (thisTransform, ref myAnimator);
			if (myAnimator != null)
				myAnimator.SetBool ("activate", isActivatedAtStart);
		}
		// double_spans starts frozen; ActivateAsset calls FreezeAnimation(!condition), so
		// activation makes it play.
		if (assetType == "double_spans") {
			FreezeAnimation (true);
		}
		if (assetType == "gas_cloud") {
			FreezeAnimation (true);
			ActivateGasCloud (isActivatedAtStart);
		}
		if (assetType == "reverse_electricity") {
		}
		// Drain(true) later clears World.raining, so a drain level starts with rain on.
		if (assetType == "drain") {
			World.raining = true;
		} else if (assetType == "toggle_censor") {
			ActivateCensor (isActivatedAtStart);
			StartCoroutine (ActivateLineRenderer (isActivatedAtStart));
		} else if (assetType == "animator_speed" || assetType == "rotor") {
			// Plays the first state at the configured offset, then speed 0 holds that pose until
			// ActivateAsset sets speed 1.
			myAnimator.Play(animationStates[0], 0, defaultStateStartTime);
			SetAnimatorSpeed (0);
		}
		// GetVolumeVariables follows this lookup; a drain asset needs at least one AudioSource,
		// whose index 0 ChangeVolume fades.
		audioSources = GetComponents<AudioSource> ();
		GetVolumeVariables ();
		//Church Of Pain variables
		triggerObjectsActivatedOnce = new bool[activateTriggerObjectsJustOnce.Length];
		// These public fields are reset here whatever the inspector holds; slowAnimationSpeed, for
		// example, always starts at 0.2.
		keepActivated = false;
		assetActivated = false;
		//Assets
		slowAnimationSpeed = 0.2f;
		activationWordCraft = string.Empty;
		hWcI = -1;
		firstWCLetter = null;
		//Activate on wordcraft Sources
		distanceToWcWord = 10000f;
		usedWcWord = string.Empty;
		wordcraftedWordsCount = -1;
		audioScript = GetComponent<Audio>();
		// Reverse With Continue Variables
		reverseTime = 0.3f;
		// Starting at reverseTime makes ReverseTimerDone true, so FixedUpdate does nothing until
		// ActivatereverseTimer sets the timer to 0.
		reverseTimer = reverseTime;
		wasActive = false;
		isActive = false;
	}

	/// <summary>
	/// Splits on hyphens and appends: "open-close" adds two entries. Duplicates are kept, and an
	/// empty string adds one empty entry.
	/// </summary>
	public void SetWCList( string _assetName, string _words ){
		mName = _assetName;
		string[] words = _words.Split ('-');
		for( int i=0; i!=words.Length; i++ ) {
			mVersatileWords.Add (words [i]);
		}
	}
	
	void FixedUpdate () {
		if( !ReverseTimerDone() ) {
			ReverseTimer();
		}
	}

	void Update() {
		if (assetType == "drain")
			ChangeVolume(0);
		KeepReverseAssetsActive ();
	}

	/// <summary>
	/// Only "reverse_with_continue" and "split_machine" are kept active; this re-plays the forward
	/// state through ReverseWithContinue(true, 0) whenever assetActivated is false.
	/// </summary>
	void KeepReverseAssetsActive(){
		if (assetType == "reverse_with_continue" || assetType == "split_machine") {
			if (!assetActivated && keepActivated ) {
				ReverseWithContinue( true, 0 );
			}
		}
	}

	void ActivateCensor( bool condition ) {
		GetComponent<Censor>().censorActive = condition;
	}

	/// <summary>
	/// Enabling waits one second; disabling uses a zero wait, so the line renderer turns off at
	/// once.
	/// </summary>
	IEnumerator ActivateLineRenderer( bool condition ) {
		float waitTime = 0;
		if (condition )
			waitTime = 1;
		yield return new WaitForSeconds( waitTime );
		GetComponent<LineRenderer> ().enabled = condition;
	}
	#endregion

	#region Variables
	void GetVolumeVariables() {
		if (assetType == "drain") {
			volumeUp = new bool[1];
			volumeChangeSpeed = new float[1];
			maxVolumes = new float[1];
			volumeUp [0] = true;
			maxVolumes [0] = AudioMixer.staticRainVolume[ 0 ];
		} else {
			volumeUp = null;
			volumeChangeSpeed = null;
			maxVolumes = null;
		}
	}
	#endregion

	#region Methods
	/// <summary>
	/// Moves volume toward maxVolumes when volumeUp is set, or toward 0 otherwise, at
	/// volumeChangeSpeed per second, clamped to [0, max]. Example: volume 0.1, speed 0.2, deltaTime
	/// 0.02 gives 0.104. Speed starts at 0, so nothing changes until ActivateRainSound sets one.
	/// </summary>
	void ChangeVolume(int audiosourceIndex) {
		if (volumeUp [audiosourceIndex] && audioSources [audiosourceIndex].volume != maxVolumes[audiosourceIndex]) {
			float volume;
			audioSources [audiosourceIndex].volume = volume = audioSources [audiosourceIndex].volume + Time.deltaTime * volumeChangeSpeed [audiosourceIndex];
			audioSources [audiosourceIndex].volume = Mathf.Clamp ( volume , 0, maxVolumes [audiosourceIndex]);
		}
		else if (!volumeUp [audiosourceIndex] && audioSources [audiosourceIndex].volume != 0) {
			float volume;
			audioSources [audiosourceIndex].volume = volume = audioSources [audiosourceIndex].volume - Time.deltaTime * volumeChangeSpeed [audiosourceIndex];
			audioSources [audiosourceIndex].volume = Mathf.Clamp ( volume , 0, maxVolumes [audiosourceIndex]);
		}
	}

	void Activate( bool condition ) {
		// The bool conversion uses Unity's null check, so a missing or destroyed animator is
		// skipped.
		if ((bool)myAnimator)
			myAnimator.SetBool ("activate", condition);
		else {
		}
	}

	void ChangeAmbientAudioFade( int index , bool fadeIn, AudioVolumes myAmbientAudio) {
		if( myAmbientAudio.fadeVolumeIn[ index ] != fadeIn ) {
			myAmbientAudio.fadeVolumeIn[ index ] = fadeIn;
		}
	}

	void FadeGameMusicIn( float speed, bool startPlay ) {
		if (startPlay)
			Menu.PlayMusicDeaf ();
		Menu.MusicVolumeUp (true, speed);
	}

	/// <summary>
	/// Only the word "passage" in chapter 3, segment 0 fades ambient tracks 0 and 1 out, fades
	/// track 2 in and starts the game music.
	/// </summary>
	void SetupAmbientMusic( string wordCraft ) {
		if( wordCraft == "passage" && Menu.chapterNumber == 3 && Menu.segmentNumber == 0 ) {
			AudioVolumes myAmbientAudio = Sound.GetAmbientAudio();
			ChangeAmbientAudioFade( 0 , false, myAmbientAudio );
			ChangeAmbientAudioFade( 1 , false, myAmbientAudio );
			ChangeAmbientAudioFade( 2 , true, myAmbientAudio );
			FadeGameMusicIn( 0.142f, true );
		}
	}

	void Trigger( string animationState ) {
		myAnimator.SetTrigger( animationState );
	}

	/// <summary>
	/// Only sets direction and speed after the delay; ChangeVolume, called from Update, performs
	/// the fade itself.
	/// </summary>
	IEnumerator ActivateRainSound( float waitTime, bool condition, float volumeSpeed ) {
		yield return new WaitForSeconds( waitTime );
		volumeUp [0] = condition;
		volumeChangeSpeed [0] = volumeSpeed;
	}

	/// <summary>
	/// Draining stops rain at once, and 0.3 s later the rain sound fades down at 0.3 per second;
	/// un-draining fades it back up at 0.2 per second after 0.7 s.
	/// </summary>
	void Drain( bool condition ) {
		Activate (condition);
		if( condition ) {
			StartCoroutine (ActivateRainSound (0.3f, false, 0.3f));
		} else {
			StartCoroutine (ActivateRainSound (0.7f, true, 0.2f));
		}
		World.raining = !condition;
	}

	void ReleaseHingeJoints() {
		HingeJointRelease hingeJointRelease = GetComponentInChildren<HingeJointRelease> ();
		hingeJointRelease.ReleaseRigidBodys ();
		hingeJointRelease.InstantiateParticles ();
	}

	void Toggle( bool condition ) {
		// Sets the bool to the opposite of the argument.
		myAnimator.SetBool( "activate", !condition );
	}
	/// Deactivates the Infinity Room and its gates.
	void DeactivateInfinityRoom () {
		// Needs an InfinityRoomManager in the scene; it deactivates the room through its own
		// ActivateAsset with the word "escape", then closes every gate.
		InfinityRoomManager infinityRoomManager = FindObjectOfType <InfinityRoomManager>();
		infinityRoomManager.infinityRoom.ActivateAsset( false, "escape", null );
		for (int i = 0; i < infinityRoomManager.gates.Length; i++) {
			infinityRoomManager.gates [i].myAnimator.SetBool ("activate", false);
		}
	}

	void Escape( bool activate ) {
		// Runs once per asset; deactivation calls are ignored.
		if( activate && !activatedOnce )
		{
			Activate (true);
			ReleaseHingeJoints ();
			activatedOnce = true;
			DeactivateInfinityRoom ();
		}
	}

	/// <summary>
	/// Activating an idle asset only sets the bools and lets the controller transition, and
	/// deactivating an idle asset does nothing. Otherwise it jumps to the opposite state at the
	/// mirrored time: forward at 0.3 becomes reverse at 0.7. The "activate" bool is never cleared
	/// here, so the next activation mirrors back rather than re-triggering.
	/// </summary>
	void ReverseAnimation( bool condition, int animationIndex ) {
		if ( condition && !myAnimator.GetBool ("activate")) {
			myAnimator.SetBool ("activate", true);
			myAnimator.SetInteger ("animationIndex", animationIndex);
			return;
		} else if( !condition && !myAnimator.GetBool( "activate" )) {
			return;
		}
		float animationTime = 0;
		string nextState = animationStates[ animationIndex ];
		animationTime = myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
		if (!condition){
			nextState = reverseAnimationStates [animationIndex];
		}
		if (!condition) {
			// Already reversing: returning keeps a repeated deactivation from flipping the time a
			// second time.
			if (myAnimator.GetCurrentAnimatorStateInfo (0).IsName (reverseAnimationStates [animationIndex])) {
				return;
			}
		}

		// A normalizedTime of 1 or more (a finished or looped clip) or 0 has no meaningful mirror,
		// so the next state starts from 0.
		if (animationTime >= 1 || animationTime <= 0)
			myAnimator.Play(nextState, 0, 0);
		else
			myAnimator.Play(nextState,0, 1 - animationTime);
	}

	void SetAnimatorSpeed( int binaryCondition ) {
		myAnimator.speed = binaryCondition;
	}

	void ReverseWithContinue( bool condition, int animationIndex ) {
		// While keepActivated is true, deactivation is ignored and assetActivated stays as it was.
		if (condition || (!condition && !keepActivated)) {
			ReverseAnimation (condition, animationIndex);
			assetActivated = condition;
		}
	}

	void PlayAmbientAudio( int startIndex, int endIndex, AudioVolumes myAmbientAudio ) {
		myAmbientAudio.PlayClips( startIndex, endIndex, "Assets" );
	}

	void ActivateChildAssets( bool condition, string wordCraft ) {
		// Each child runs its full ActivateAsset, including its own achievement and hint checks.
		for( int i=0; i<childAssets.Length;i++ ) {
			childAssets[ i ].ActivateAsset( condition, wordCraft, null);
		}
	}

	void FreezeAnimation( bool condition ) {
		if (condition) {
			myAnimator.speed = 0;
		} else {
			myAnimator.speed = 1;
		}
	}

	void MakeAnimationSlower( bool condition ) {
		if( condition ) {
			// Uses slowAnimationSpeed, which Start sets to 0.2, so "slow" plays the animation at a
			// fifth of normal speed.
			myAnimator.speed = slowAnimationSpeed;
		} else {
			myAnimator.speed = 1;
		}
	}

	/// <summary>
	/// Needs at least two trigger objects: index 0 is shown while active and index 1 while
	/// inactive.
	/// </summary>
	void SwitchLights( bool activationCondition ) {
		triggerObjects [0].SetActive (activationCondition);
		triggerObjects [1].SetActive (!activationCondition);
	}

	void ActivateGasCloud( bool condition  ) {
		GasClouds myClasses = GetComponent<GasClouds>();
		myClasses.GasActive( condition );
		for( int i = 0; i < triggerObjects.Length; i++ ) {
			// Every trigger object needs a legacy ParticleEmitter component.
			triggerObjects[ i ].GetComponent<ParticleEmitter>().emit = condition;
		}
	}

	void InstantiateAndParentPGParticles( string particlesName, int index ){
		var partGroup = ParticlePlayground.PlaygroundC.InstantiatePreset(particlesName);
		partGroup.transform.position = triggerObjects[index].transform.position;
		partGroup.transform.parent = triggerObjects[index].transform;
	}

	/// <summary>
	/// particlesName[i] is read for each trigger object that fires. One-shot entries spawn once per
	/// asset, and the others spawn on every call.
	/// </summary>
	void InstantiatePlayGroundParticles( string[] particlesName ) {
		for (int i = 0; i < triggerObjects.Length; i++) {
			if (activateTriggerObjectsJustOnce [i] && !triggerObjectsActivatedOnce [i]) {
				InstantiateAndParentPGParticles (particlesName [i], i);
				triggerObjectsActivatedOnce [i] = true;
			}
			else if (!activateTriggerObjectsJustOnce [i])
				InstantiateAndParentPGParticles (particlesName [i], i);
		}
	}

	void MoveMachine( bool condition ) {
		ShootMachine myClasses = GetComponent<ShootMachine>();
		myClasses.ActivateMove( condition );
		myClasses.GotToMove( condition );
		if( condition ) 
			myClasses.PlayMoveSound();
		else
			myClasses.PlayStopMoveSound();

	}

	/// <summary>
	/// Timeline of about 6.5 s: reload on; after 0.5 s trigger object 0 appears; after 5 s more,
	/// reload ends, children activate with an empty word and the first child plays a sound; after 1
	/// s the "activate" trigger fires.
	/// </summary>
	IEnumerator LoadMachine() {
		myAnimator.SetBool( "reload", true );
		yield return new WaitForSeconds( 0.5f );
		triggerObjects[0].SetActive(true);
		yield return new WaitForSeconds( 5 );
		myAnimator.SetBool( "reload", false );
		ActivateChildAssets( true, "" );
		childAssets[ 0 ].GetComponentInChildren<Audio>().PlayAudio_Source_Audio( "1-1" );
		yield return new WaitForSeconds (1);
		Trigger ("activate");
	}

	void CruschChaper2( bool condition, string wordCraft ) {
		// Six words freeze the animation and three slow it; any other word leaves it unchanged.
		switch (wordCraft) {
		case "wait":
			FreezeAnimation(condition);
			break;
		case "halt":
			FreezeAnimation(condition);
			break;
		case "stop":
			FreezeAnimation(condition);
			break;
		case "still":
			FreezeAnimation(condition);
			break;
		case "stall":
			FreezeAnimation(condition);
			break;
		case "hold":
			FreezeAnimation(condition);
			break;
		case "slow":
			MakeAnimationSlower(condition);
			break;
		case "slower":
			MakeAnimationSlower(condition);
			break;
		case "sloth":
			MakeAnimationSlower(condition);
			break;
		}
	}

	protected void CheckAchivement( string _word ){
		// A list of ["open", "close"] with the word "open" reports the solved puzzle, while a
		// single-word list never reports.
		if (mVersatileWords.Count > 1 && mVersatileWords.Contains( _word ))
			TypomanAchievement.SolvedPuzzle (mName, Menu.chapterNumber, Menu.segmentNumber, _word);
	}

	public virtual void ActivateAsset( bool condition, string wordCraft, Transform centerWcLetter ) {
		// Achievements are skipped for "wcs_as_bools", and in chapter 2, segment 8 also for the
		// word "close".
		if( condition && assetType != "wcs_as_bools" ) {
			if( Menu.segmentNumber == 8 && Menu.chapterNumber == 2 ){
				if( wordCraft != "close" )
					CheckAchivement( wordCraft );
			}
			else
				CheckAchivement( wordCraft );
		}
		if( condition )
			UpdateHintSystem( wordCraft );
		switch (assetType) {
		case "empty":
			break;
		case "simple":
			Activate(condition);
			// Trigger objects are switched on for both activation and deactivation.
			for (int i = 0; i < triggerObjects.Length; i++) {
				triggerObjects [i].SetActive(true);
			}
			if( condition )
				SetupAmbientMusic( wordCraft );
			break;
		case "simple_Cinematic_Camera":
			if (condition ){
				Activate(condition);
				GetComponentInChildren<HeroCinematicReactions>().Execute();}
			break;
		case "bossfight":
			Activate(condition);
			break;
		case "reverse_electricity":
			myAnimator.SetBool( "activateElectricity", condition );
			ReverseAnimation(condition, 0);
			break;
		case "reverse":
			ReverseAnimation(condition, 0);
			break;
		case "animator_speed":
			SetAnimatorSpeed(condition == true?1:0);
			break;
		case "rotor":
			myAnimator.SetBool("activate", condition);
			SetAnimatorSpeed(condition == true?1:0);
			break;
		case "reverse_with_continue":
			ReverseWithContinue(condition, 0);
			// Children are always activated with true, even when this asset is deactivated.
			ActivateChildAssets( true, wordCraft );
			break;
		case "ping_pong_reverse":
			WordScrambler.SetFreezeAssetAnimator( myAnimator );
			ReverseAnimation( condition, 0 );
			Activate (condition);
			break;
		case "drain":
			Drain (condition);
			break;
		case "escape":
			Escape( condition );
			break;
		case "toggle":
			// Ignores condition and flips the bool on each call.
			myAnimator.SetBool ("activate", !myAnimator.GetBool ("activate"));
			break;
		case "toggle_censor":
			myAnimator.SetBool ("activate", !myAnimator.GetBool ("activate"));
			// The censor and line renderer follow the new bool value, not the condition.
			ActivateCensor( myAnimator.GetBool ("activate") );
			StartCoroutine (ActivateLineRenderer (myAnimator.GetBool ("activate")));
			if( GetComponent<SimpleActivation>() )
				GetComponent<SimpleActivation>().Deactivate();
			break;
		case "censor":
			myAnimator.SetBool ("activate", condition);
			ActivateCensor( condition );
			StartCoroutine (ActivateLineRenderer (condition));
			break;
		case "spans":
			// Spans run when activated and freeze when deactivated.
			FreezeAnimation(!condition);
			SwitchLights(condition);
			break;
		case "double_spans":
			FreezeAnimation(!condition);
			SwitchLights(condition);
			break;
		case "multiple":
			ActivateChildAssets(condition, wordCraft);
			break;
		case "gas_cloud":
			ActivateGasCloud(condition);
			break;
		case "feed_mashine":
			Activate(condition);
			if( condition )
				InstantiatePlayGroundParticles( (new string[] { "press_machine_door_particles" }) );
			break;
		case "shoot_machine":
			MoveMachine(condition);
			break;
		case "load_machine":
			StartCoroutine( LoadMachine() );
			break;
		case "crush_chapter_2":
			CruschChaper2(condition, wordCraft);
			break;
		case "split_machine":
			ReverseWithContinue(condition, 0);
			AudioVolumes myAmbientAudio = Sound.GetAmbientAudio();
			// Only on the first split: plays ambient clips 0 to 3 and sets fade flag 0, so later
			// activations skip this block.
			if( !myAmbientAudio.fadeVolumeIn[0] ) {
				PlayAmbientAudio( 0, 3, myAmbientAudio);
				myAmbientAudio.fadeVolumeIn[0] = true;
				myAmbientAudio.ambientAudioSetup.SplitWordCrafted();
			}
			break;
		case "animation_container":
			if( condition ) { 
				Activate(condition);
				wordCraftScript.WordCraftAndParentToAnimationContainers (gameObject, hWcI, 0.0f, true, false, true);
			}
			break;
		case "door":
			if (condition && distanceToWcWord < 4) {
				Activate(condition);
				wordCraftScript.WordCraftAndParentToAnimationContainers (gameObject, hWcI, 0.0f, true, false, false);
			}
			break;
		case "solid_wall":
			// Delivered to every component on this object with a Solid method; by Unity's default,
			// a missing receiver logs an error.
			SendMessage ("Solid", condition);
			break;
		case "past_pillar":
			if (condition) {
				myAnimator.enabled = true;
				// The crafted word itself names the animator bool; the animator is enabled first.
				myAnimator.SetBool (wordCraft, condition);
			} 
			break;
		case "moving_cut_lift":
			// "down" fires only once, clearing "up" and switching to plain words after one second;
			// any other word sets the bool it names.
			if (wordCraft == "down") {
				if( !alreadyDone ){
				myAnimator.SetBool ("up", false);
					StartCoroutine (GetComponent <WcToJustWordsSwitcher>().KeepActivatedAndSwitchtoJustWordsAfterTime (1));
					alreadyDone = true;
				}
			} else 
				myAnimator.SetBool (wordCraft, condition);
			break;
		case "wcs_as_bools":
			myAnimator.SetBool (wordCraft, condition);
			break;
		case "CutRope":
			// One-shot: child 5 (so at least six children) moves under the world's spawn parent.
			// The letter's hinge-connected body is pushed by (200, 100), the hinge is removed
			// after 0.3 s, and every ReplaceInstantiationAsset component swaps its asset.
			if (condition && !alreadyDone) {
				GetComponent <ChangeResets>().ChangeResetsInWorldArray ();
				thisTransform.GetChild (5).parent = world.GetComponent <World>().spawnParent;
				alreadyDone = true;
				triggerObjects [0].SetActive (true);
				LetterBehaviour letterBehaviour = GetComponentInChildren< LetterBehaviour>();
				letterBehaviour.gameObject.GetComponent<HingeJoint2D>().connectedBody.AddForce (new Vector2 (200, 100));
				World.destroyOnDeathAdditionalGameObjects.Add (letterBehaviour.originalParent.gameObject);
				Destroy( letterBehaviour.gameObject.GetComponent<HingeJoint2D>(), 0.3f );
				StartCoroutine(GetComponent<WcToJustWordsSwitcher>().KeepActivatedAndSwitchtoJustWordsAfterTime( 1 ));
				ReplaceInstantiationAsset[] replaceInstantiationAsset = GetComponents<ReplaceInstantiationAsset> ();
				for (int i = 0; i < replaceInstantiationAsset.Length; i++) {
					replaceInstantiationAsset [i].ReplaceAsset ();
				}
			}
			break;
		case "Boss_Fight":
			if (condition) {
				ActivateBossFight();
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Primary triggers fire when the current hint id, this assetType and the word all match: "inc"
	/// adds 1, or 2 once secondRiddleWasSolved is set, and "off" sets -1. The loop goes on after a
	/// change, so with id 3 a trigger for hint 3 and one for hint 4 with the same type and word
	/// both fire, ending at 5.
	/// </summary>
	protected void UpdateHintSystem ( string wordCraft ) {
		if (HintSystem.Instance) {
			if (!firstHintWasActivated) {
				foreach (AssetHintTrigger assetHintTrigger in HintSystem.Instance.primaryAssetHintTriggers) {
					if (HintIsTriggered (assetHintTrigger, wordCraft)) {
						switch (assetHintTrigger.switchBehaviour) {
						case AssetHintTrigger.SwitchBehaviour.inc:
							int incValue = secondRiddleWasSolved ? 2 : 1;
							HintSystem.Instance.IdOfCurrentHintArea += incValue;
							break;
						case AssetHintTrigger.SwitchBehaviour.off:
							HintSystem.Instance.IdOfCurrentHintArea = -1;
							break;
						}
					}
				}
			}
			if (!secondHintWasActivated) {
				// A secondary match at the current hint id fires once per asset; a match at any
				// other id sets the static secondRiddleWasSolved instead.
				foreach (AssetHintTrigger assetHintTrigger in HintSystem.Instance.secondaryAssetHintTriggers) {
					if (assetType == assetHintTrigger.assetType && wordCraft == assetHintTrigger.wordCraft) {
						if (HintSystem.Instance.IdOfCurrentHintArea == assetHintTrigger.hint) {
							secondHintWasActivated = true;
							switch (assetHintTrigger.switchBehaviour) {
							case AssetHintTrigger.SwitchBehaviour.inc:
								HintSystem.Instance.IdOfCurrentHintArea += 1;
								break;
							case AssetHintTrigger.SwitchBehaviour.off:
								HintSystem.Instance.IdOfCurrentHintArea = -1;
								break;
							}
						} else {
							secondRiddleWasSolved = true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// True only when the current hint id, this assetType and the word all equal the trigger's
	/// values.
	/// </summary>
	bool HintIsTriggered (AssetHintTrigger assetHintTrigger, string wordCraft) {
		return (HintSystem.Instance.IdOfCurrentHintArea == assetHintTrigger.hint &&
			assetType == assetHintTrigger.assetType && wordCraft == assetHintTrigger.wordCraft);
	}

	void WaterToLow () {
		HeroController.waterToLow = true;
	}

	void WaterNotToLow () {
		HeroController.waterToLow = false;
	}

	void WaterFillingUp () {
		GetComponentInChildren <Water2D>().WaterFillingUp (true);
	}

	void WaterNotFillingUp () {
		GetComponentInChildren <Water2D>().WaterFillingUp (false);
	}

	void EmitParticles () {
		// Every child of particlesParent needs a legacy ParticleEmitter.
		for (int i = 0; i < particlesParent.childCount; i++) {
			particlesParent.GetChild (i).GetComponent<ParticleEmitter> ().emit = true;
		}
	}

	void StopParticlesEmition () {
		for (int i = 0; i < particlesParent.childCount; i++) {
			particlesParent.GetChild (i).GetComponent<ParticleEmitter> ().emit = false;
		}
	}

	void ActivatereverseTimer () {
		reverseTimer = 0;
	}

	void ReverseTimer () {
		// The clamp makes the exact equality in ReverseTimerDone reachable: with reverseTime 0.3
		// and a 0.02 s step, it is done after 15 FixedUpdate calls.
		reverseTimer = Mathf.Clamp (reverseTimer += Time.deltaTime, 0, reverseTime);
	}

	bool ReverseTimerDone () {
		return reverseTimer == reverseTime;
	}

	void ActivateBossFight(){
		FenrirFight fenrirFight = FindObjectOfType<FenrirFight>();
		// Runs only when World.GetMemorizedPhase returns a negative phase. It then freezes the
		// hero's horizontal movement, starts the opening cinematic after 3 s, lowers the music and
		// plays the "0-0" clip.
		if (World.GetMemorizedPhase () < 0) {
			fenrirFight.useMachine.FirstBossFightActivation ();
			StartCoroutine (fenrirFight.ActivateStartCinematicInSeconds (3));
			World.myHeroController.BlockHorizontalMovement (true, true, true);
			World.myHeroController.CeroOutHorizontalMovement (true);
			Audio fenrir = GetComponent <Audio> ();
			fenrir.MusicVolumeDown (10);
			fenrir.PlayAudio_Source_Audio ("0-0");
		}
	}
	#endregion
}
