using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using myClasses;

public class Trigger : MonoBehaviour {
  /// <summary>
  /// This script is used for simply triggering an animation when something
  /// collides with this object. The animation is played from the animator on the parent object
  /// in the case of doors or with the animator of itself for other objects. The collider
  /// collides part of the animation with the dolly spline and changes the mask of the
  /// sorting layer so the hero can go through.
  /// 
  /// Components:
  /// SpriteRenderer
  /// BoxCollider2D -> IsTrigger = true
  /// AudioSource
  /// Animator - with variable "activate" and a state based on being true for playing the animation.
  /// This variable resets to false once the animation is done.
  /// </summary>

  private Transform thisTransform;
  private World worldScript;
  private WordCraft wordCraftScript;
  private Animator animator;
  public string resultingWordCraft;
  public string triggerType;
  public string triggerLetter;
  public bool needChildren;
  public Transform[] children; // Transforms found as children to this gameobject
  private World world;
  public GameObject[] triggerObjects;
  public List<Animator> triggerObjectsAnimators; // Animation to be played when triggerObject is triggered
  public bool triggerActive;        // Hero can only interact with the trigger if this bool is true
  private bool triggerObjectActivated; // If hero died while being in the trapDoor
  private AudioSource audioSource;
  public Letter[] wordCraftLetters;
  public int count;
  public float lerpIndex; // Used for expanding the gas
  private bool expandGas;

  public bool activatePhysics;  // This bool is when You collapse a pillar into a cliff or something.
                                // Instead of triggering the fall manually this does the job.

  // Lerping object
  private bool lerpLetter;                  // Dependent on gasp
  public Transform lerpPosition;
  private Transform letterToBeLerped;
  private float lerpSpeed;

  public bool checkIfObjectIsBetween;
  public LayerMask objectMask;
  public float rayLength;
  private bool objectIsBetween;
  #region Monobehaviour
  // Use this for initialization
  void Start() {
    // Objects and Components
    thisTransform = transform;
    GameObject world = GameObject.FindGameObjectWithTag("world");
    worldScript = world.GetComponent<World>();
    wordCraftScript = world.GetComponent<WordCraft>();
    myClasses.AnimationManager.GetMainAnimator(thisTransform, ref animator);
    GetChildren();
    GetTriggerObjectsComponents();

    // Triggers
    triggerActive = true;
    triggerObjectActivated = false;
    audioSource = GetComponent<AudioSource>();
    count = 0;
    lerpIndex = 0;

    // Word craft
    SwitchTriggerTypeForStartWC();

    // Activate physics on map
    if (activatePhysics) {
      // GetChildren has already run earlier in Start, so the stones are collected before physics
      // starts here.
      ActivatePillarPhysics();
    }

    // Lerping object
    lerpLetter = false;
    letterToBeLerped = null;
    lerpSpeed = 1f;
    objectIsBetween = false;
  }
  #endregion Monobehaviour

  #region TriggerTypes
  private IEnumerator ActivateTriggerIn(float seconds) {
    // This is used for allowing hero to see object before being deactivated.
    yield return new WaitForSeconds(seconds);
    animator.SetTrigger("activate_trigger");
  }

	private void PlayScramblerTutorialSound(){
		GetComponent<Audio>().PlayAudio_Source_Audio("1-1");
	
	}
  /// <summary>
  /// Triggers the corresponding animation for the triggered object. 
  /// </summary>
  /// <param name="collider">The object that has collided with this trigger.</param>
  private void OnTriggerEnter2D(Collider2D collider) {

    if (triggerActive) {
      Transform parent = collider.transform.parent;
      switch (triggerType) {
        case "simple_trigger":
          animator.SetTrigger("activate_trigger");
          triggerActive = false;
          break;

		case "craft_platform":

			triggerActive = false;
			AdditionalObjectsToTrigger.TriggerAnimation(AdditionalObjectsToTrigger.dictionaryTypes.TUTORIAL_GATE);
			if(!Menu.wordScramblerTutButtonTextShownDone){
			PlayScramblerTutorialSound();
			// The 5.1 s wait lets the tutorial sound play before the trigger fires. Later runs use
			// no wait but still set the trigger from the coroutine.
			StartCoroutine(ActivateTriggerIn(5.1f));
			HeroController.inScrambleTutorialCinematic = true;
			}
			else{
				StartCoroutine(ActivateTriggerIn(0f));
			}
	   break;
	   
	   
        case "simple_hero_trigger":
          if (collider.tag == "Player") {  
            animator.SetTrigger("activate_trigger");            
            triggerActive = false;
          }
          break;

        case "monster_stones_trigger":
          // The Orchestra
          if (collider.tag == "monster") {
            animator.SetTrigger("activate_trigger");
            triggerActive = false;
          }
          break;


        case "go":
          // Non-active until now
          triggerActive = false;
          Letter _letterScript = collider.GetComponent<Letter>();
          _letterScript.animator.enabled = true;
          // The entering letter always goes to slot 1.
          AddLetterToWordCraft(_letterScript, 1);
          ActivateWordCraft(0, wordCraftLetters.Length, wordCraftLetters, true);
          // The hero is frozen in place while the letter's head opens; ActivateHeadControl
          // releases the head 2.1 s later.
          World.hero.GetComponent<Rigidbody2D>().isKinematic = true;
          World.hero.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
          World.hero.GetComponent<Rigidbody2D>().angularVelocity = 0f;
          Menu.playingMusic = true;
          StartCoroutine(ActivateHeadControl(2.1f, _letterScript));

          break;


        case "pillar":
          if (collider.tag == "Player") {
            animator.SetBool("activate", true);
            triggerActive = false;
          }
          break;

        case "trap":
          // We want the hero to have a random offset from the trap, so this helps us set the debt parameter
          Strap _strap = GetComponent<Strap>();
          // Every entering collider is added to the Strap list and removed again on exit.
          // triggerActive stays set, so several colliders can be tracked at once.
          _strap.distanceObjects.Add(collider.transform);
          _strap.checkDistance = true;

          animator.SetBool("idle", true);
          break;

        case "bend":
          // Only a "b" letter starts the bend; any other letter just has its rotation freed.
          if (collider.GetComponent<LetterBehaviour>() &&
              collider.GetComponent<LetterBehaviour>().letterScript.thisLetter == "b") {
            Bend(collider);
          }
          // If u-letter does not hit hinge the nextLetterbehaviour will be null.
          else if (collider.GetComponent<LetterBehaviour>()) {
            collider.GetComponent<Rigidbody2D>().fixedAngle = false;
          }
          break;

        case "drain":
          // Drain level?
          triggerActive = false;
          // triggerActive is cleared for any collider here, and only the drain exit handler
          // re-arms it. The collider must have a parent, since the parent's name is read.
          if (parent.name.Contains("letter_d")) {
            wordCraftScript.AddToCreatedWords("DRAIN");
            DrainWater(true);
            LightningActive(false);
            ActivateRainSplashes(false);
            // First letter is "d"
            if (!wordCraftLetters[0]) {
              // Slot 0 is filled only when empty, so a letter assigned in the inspector is kept.
              AddLetterToWordCraft(collider.transform.parent.GetComponentInChildren<Letter>(), 0);
            }
            ResetWordCraftLetters();
            ActivateWordCraft(0, wordCraftLetters.Length, wordCraftLetters, false);
            StartCoroutine(DeactivateLetter(true, parent, 0f));
            // With true, the rain stops and a hero hanging on this trigger's rope is pushed off
            // it.
            StartCoroutine(StopRain(true, collider, parent, 0, -1, 0f));
            GetComponent<Audio>().PlayAudio_Source_Audio("0-0");
            // Slower appear and disapear for the first letter
            float rainTimeOffset = 8f;
            // Everything switched off at time zero above comes back after the offset: first the
            // letter's rigidbody and rope triggers, then the rain.
            StartCoroutine(DeactivateLetter(false, parent, rainTimeOffset));
            StartCoroutine(StopRain(false, collider, parent, 1, 2, rainTimeOffset));
          }

          break;

        case "elevator_down":
          if (collider.CompareTag("Player")) {
            triggerActive = false;
            GetComponent<Elevator>().ActivateElevator(animator);
            World.myHeroController.blockJump = true;
            gameObject.layer = 0;
            Menu.MusicVolumeUp(false, 3f);
          }
          break;

        case "parent_letter":
          ParentLetter(collider, true, 1.4f);
          break;


        default:
          break;
      }
    }
  }


  private void OnTriggerStay2D(Collider2D collider) {

    if (triggerActive) {
      Transform parent = collider.transform.parent;
      switch (triggerType) {

        case "gasp":

          // The collider must have a parent, since the parent's name is read.
          if (parent.name.Contains("letter_p")) {
            if(!objectIsBetween){
            Gasp(collider.transform);
            }

          }
          else {
            // triggerActive is not cleared here, so a new KickOut starts on every stay callback
            // for as long as a non-p letter stays inside.
            StartCoroutine(KickOut(0.2f, collider.transform, false));
          }

          break;


        default:
          break;
      }
    }
  }


  private void OnTriggerExit2D(Collider2D collider) {
    Transform parent = collider.transform.parent;
    switch (triggerType) {
      case "gasp":
        if (parent.name.Contains("letter_p")) {
          if (parent.FindChild("01_letter") &&
              parent.FindChild("01_letter").GetComponent<Rigidbody2D>() &&
              parent.FindChild("01_letter") &&
              parent.FindChild("01_letter").GetComponent<Rigidbody2D>().isKinematic) {
            parent.FindChild("01_letter").GetComponent<Rigidbody2D>().isKinematic = false;
          }

          triggerActive = true;
          Gas();
          ResetLetterP();
          ActivateWordCraft(0, wordCraftLetters.Length - 1, wordCraftLetters, true);
        }
        break;


      // Unlike the enter and stay handlers, the exit handler runs whether or not triggerActive is
      // set.
      case "drain":
        // ActivateTrigger is found by name, so renaming it stops the drain trigger from re-arming
        // five seconds after the letter leaves.
        StartCoroutine(myClasses.Wait.CallMethod(5f, "ActivateTrigger", gameObject));
        DrainWater(false);
        LightningActive(true);
        ActivateRainSplashes(true);
        ResetWordCraftLetters();
        // The rain particles drop to order -10 at once and return to 8 after three seconds.
        // Meanwhile the word is shown again without its first letter.
        StartCoroutine(myClasses.ParticleManager.ChangeParticleSystemLayer(
          triggerObjects[1].GetComponent<ParticleSystem>().GetComponent<Renderer>(), "Water", -10, 0f));
        StartCoroutine(myClasses.ParticleManager.ChangeParticleSystemLayer(
          triggerObjects[1].GetComponent<ParticleSystem>().GetComponent<Renderer>(), "Water", 8, 3f));
        ActivateWordCraft(1, wordCraftLetters.Length, wordCraftLetters, true);
        triggerObjects[0].GetComponent<Animator>().enabled = true;
        break;


      case "trap":
        animator.SetBool("idle", false);
        Strap _strap = GetComponent<Strap>();
        _strap.distanceObjects.Remove(collider.transform);
        break;

      default:
        break;
    }
  }


  private void Update() {
    // ObjectIsBetween is evaluated first on every frame, so the ray is cast even when no letter is
    // lerping.
    if (!ObjectIsBetween() && lerpLetter) {
      LerpLetter();
    }


  }
  #endregion Monobehaviour
  bool ObjectIsBetween() {
    // Without checkIfObjectIsBetween the cached result is returned, and that stays false as set in
    // Start.
    if (checkIfObjectIsBetween) {
      // The second argument is the point one unit to the right of this trigger.
      objectIsBetween = (bool)myClasses.Rays.CastRay(thisTransform.position, 
                                                     new Vector2(thisTransform.position.x+1, thisTransform.position.y),
                                                     rayLength, objectMask, true);
    }
    return objectIsBetween;
  }


  void PassResultingWordCraftToCreatedWords() {
    // An empty resultingWordCraft adds no word.
    if(resultingWordCraft != string.Empty) {
      wordCraftScript.AddToCreatedWords(resultingWordCraft);
    }
  }

  IEnumerator WordcraftAtStart(int startIndex, int endIndex) {
    // Waiting for the end of the first frame lets every Start call of that frame finish before any
    // letter is animated.
    yield return new WaitForEndOfFrame();
    ActivateWordCraft(startIndex, endIndex, wordCraftLetters, false);
  }
  /// <summary>
  /// Activate wordcraft letters any special cases for certain trigger types.
  /// </summary>
  void SwitchTriggerTypeForStartWC() {
    switch(triggerType) {
      case "drain":
        StartCoroutine(WordcraftAtStart(1, wordCraftLetters.Length));
        break;

      case "gasp":
        // Gasp shows every letter but the last, and drain every letter but the first. The missing
        // letter is added when it arrives.
        StartCoroutine(WordcraftAtStart(0, wordCraftLetters.Length - 1));
        break;
      default:
        break;
    }
  }
  /// <summary>
  /// Activates the given letters to the specific wordcraft indicies. For special cases where only a part of the word is spelled.
  /// Mostly used for monobehaviour exeptions only.
  /// </summary>
  /// <param name="startIndex">Starting index for letters starting from X0 at pillar.</param>
  /// <param name="endIndex">Ending index for letters starting from X0 at pillar.</param>
  /// <param name="thisWordCraftLetters">This wordcraft letters: this.wordCraftLetters</param>
  /// <param name="playWordCraftSound">Description: each time one letter always makes a sound when it gets in place, </description> 
  /// not when joining a whole word at the same time. This does not work for partial word crafts. <bool>playWordCraftSound</bool> is therefor used seldom.
  public void ActivateWordCraft(int startIndex, int endIndex, Letter[] thisWordCraftLetters, bool playWordCraftSound) {
    // Only a startIndex of 0 or 1 is mapped into the temporary array, with slot i landing at i -
    // startIndex, so (1, 4) puts letters 1 to 3 into slots 0 to 2. Every slot from startIndex to
    // endIndex - 1 must hold a Letter, because its index is written before the copy.
    Letter[] _tempWordCraftLetters = new Letter[endIndex - startIndex];
    for (int i = startIndex; i < endIndex; i++) {
      // Each letter is tagged with the trigger's x position truncated to an int, so a trigger at x
      // = 12.7 gives 12.
      thisWordCraftLetters[i].horizontalWCIndex = (int)thisTransform.position.x;
      if (startIndex == 0) {
        _tempWordCraftLetters[i] = thisWordCraftLetters[i];
      }
      else if (startIndex == 1) {
        _tempWordCraftLetters[i - 1] = thisWordCraftLetters[i];
      }
    }
    wordCraftScript.AnimateLetters(_tempWordCraftLetters, "activate", 0f, false);
    if (playWordCraftSound) {
      wordCraftScript.PlayWordCraftSound(0, thisTransform.position);
    }
  }


  public void ResetLetterP() {
    // Missing last letter for this word (now the first)
    if (!wordCraftLetters[3]) {
      return;
    }
    wordCraftLetters[3].horizontalWCIndex = -1;
    wordCraftLetters[3].animator.SetBool("activate", false);
  }

  /// <summary>
  /// Resetting the horizontal wordcraft index to -1. The index is the value that dictates what word level you are on
  /// relatively to this pillar level.
  /// </summary>
  public void ResetWordCraftLetters() {
    foreach (Letter _letter in wordCraftLetters) {
      // Empty slots are skipped, so a partly filled word can still be reset.
      if (_letter) {
        _letter.horizontalWCIndex = -1;
        _letter.animator.SetBool("activate", false);
      }
    }
  }

  /// <summary>
  /// Only only the same letters being used in the actual wordcraft.
  /// </summary>
  /// <param name="thisWordCraftLetters">This word craft letters.</param>
  public void JustWords(Letter[] thisWordCraftLetters) {
    // 20 is just a high value for justWordsHorizontalIndex
    for (int i = 0; i < thisWordCraftLetters.Length; i++) {
      // NOTE:  Remember to take this into account when resetting these letters back.
      wordCraftLetters[i].justWordsHorizontalIndex = 20;
    }

    wordCraftScript.AnimateLetters(thisWordCraftLetters, "justWord", 0f, false);
  }

  /// <summary>
  /// Resetting the horizontal wordcraft index to -1. The index is the value that dictates what word
  /// level you are on relatively to this pillar level.
  /// </summary>
  void ResetJustWordsLetters() {
    foreach (Letter _letter in wordCraftLetters) {
      if (_letter) {
        _letter.justWordsHorizontalIndex = -1;
        _letter.animator.SetBool("justWord", false);
      }
    }
  }

  /// <summary>
  /// Called from the letters. Each letter "tell" This trigger that they are in place.
  /// </summary>
  /// <param name="letterScript">Letter script</param>
  /// <param name="arrayIndex">Array index depends on the letter and world craft.
  /// That the world will recognize as having finished it's task. I.e. when O's X-coordinate 
  /// have the same value as PILL's EACH of the letter "N#"'s X-coordinates where N is the order  
  /// in which the letters are to be spelled in the wordcraftletter array.</param>
  void AddLetterToWordCraft(Letter letterScript, int arrayIndex) {
    wordCraftLetters[arrayIndex] = letterScript;
  }


  /// <summary>
  /// This makes the sprite rotation zero again after being rotated back into place for the intro animation.
  /// </summary>
  /// <param name="masterTransform">This letter's master transform.</param>
  void ResetRotation(Transform masterTransform) {
    // Get the JustHead monobehaviour to set private things
    JustHead justHead = masterTransform.GetComponent<JustHead>();
    justHead.startRotation = masterTransform.eulerAngles.z;
    justHead.resetRotation = true;
  }


  /// <summary>
  /// Activates the letter's head sprite in order for the letter's idle and gyro behaviour
  /// to take place. 
  /// </summary>
  /// <param name="waitTime">Wait time.</param>
  /// <param name="letterScript">Letter script.</param>
  IEnumerator ActivateHeadControl(float waitTime, Letter letterScript) {
    yield return new WaitForSeconds(waitTime);
      // Deactivate the animator that is used for opening the head.
      letterScript.animator.enabled = false;
      letterScript.masterTransform.localScale = new Vector3(1f, 1f, 1f);
      // Remove the appearance of the head sprite on the letter gameobject UNDER the gui sprite heads
      letterScript.masterTransform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
      // The master transform must have a SpriteRenderer on child 0 and a Light on child 1.
      Transform masterHead = letterScript.masterTransform; // Transform in world space with sprite head attached.
      Color newColor = new Color(Color.white.r, Color.white.g, Color.white.b, Color.white.a);
      // Setting the gui head to be visible
      masterHead.GetComponent<SpriteRenderer>().color = newColor;
      // Making the world space (actual) sprite transparent
      newColor.a = 0f;
      masterHead.GetChild(0).GetComponent<SpriteRenderer>().color = newColor;
      masterHead.GetChild(1).GetComponent<Light>().intensity = 0f;

      JustHead justHead = masterHead.GetComponent<JustHead>();
      
      // Strap is the problem here since ResetRotation can't be called by animation event
      // since intro letters are the only ones that are using this animation event.
      //  Parameter:
      //    - set to false letter cannot be normalized by JumpState monobehaviour
      justHead.PlayingIntro(false);
      //  Parameter:
      //    - set to false so letter can stop rotating now. (already started align and normalize)
      justHead.fallingOfDump = false;
  }

  /// <summary>
  /// Gets the children.
  /// </summary>
  void GetChildren() {
    if (needChildren) {
      // Get all children tranforms
      children = ArrayManager.GetChildrenTransforms(thisTransform, false, false);
    }
  }

  /// <summary>
  /// Gets the trigger objects components.
  /// </summary>
  void GetTriggerObjectsComponents() {
    if (triggerObjects.Length > 0) {
      // The list is rebuilt only when triggerObjects is non-empty; otherwise the serialized list
      // is kept. Objects without an Animator are skipped, which shifts later indices.
      // DeactivateRain's index 1 therefore matches triggerObjects[1] only while triggerObjects[0]
      // and [1] both have an Animator.
      triggerObjectsAnimators = new List<Animator>();
      for (int i = 0; i < triggerObjects.Length; i++) {
        if (triggerObjects[i].GetComponent<Animator>()) {
          triggerObjectsAnimators.Add(triggerObjects[i].GetComponent<Animator>());
        }
      }
    }
  }

  /// <summary>
  /// Plays the animation.
  /// </summary>
  /// <returns>The animation.</returns>
  /// <param name="waitTime">Wait time.</param>
  /// <param name="animationName">Animation name.</param>
  IEnumerator PlayAnimation(float waitTime, string animationName) {
    yield return new WaitForSeconds(waitTime);
    animator.SetBool(animationName, true);
  }

  IEnumerator ActivateBendAnimation(Collider2D collider, float waitTime) {
    yield return new WaitForSeconds(waitTime);
    animator.SetBool("activate", true);
    GameObject _masterParent = collider.transform.parent.gameObject;
    _masterParent.transform.position = Vector3.zero;
    // Beam triggers enabled for intensity of beam
    triggerObjects[0].transform.FindChild("letter_b_sprite").GetComponent<SpriteRenderer>().enabled = true;
    triggerObjects[0].GetComponent<Collider2D>().enabled = true;
  }


  /// <summary>
  /// Make the rigidibody of U-letter kenimatic and give it static position without instant velocity.
  /// TO BE used in the coroutine sense the U-letter is spelled correctly on top of the U-rock. It needs to be still then.
  /// This coroutine is to be able to make the U kenimatic at a later stage before the beam of light.
  /// <param name="waitTime">Wait time.</param>
  /// <param name="rigidbody">Rigidbody specific to the letter of the collider initiating the collision.</param>
  IEnumerator MakeKinematic(float waitTime, Rigidbody2D rigidbody) {
    yield return new WaitForSeconds(waitTime);
    // Zeroing velocity after the delay holds the letter where it settled.
    rigidbody.isKinematic = true;
    rigidbody.velocity = Vector3.zero;
    rigidbody.angularVelocity = 0f;
  }

  void ResizeCollider(Collider2D collider) {
    
    BoxCollider2D _boxCollider = collider.GetComponent<BoxCollider2D>();
    Vector2 _colliderSize = _boxCollider.size;
    Vector2 _colliderOffset = _boxCollider.offset;
    // The width triples and the centre moves left by the old width, so the right edge stays put. A
    // box of size 1 at offset 0 becomes size 3 at offset -1, spanning -2.5 to 0.5.
    _colliderSize.x *= 3;
    _colliderOffset.x -= _colliderSize.x / 3;
    _boxCollider.size = _colliderSize;
    _boxCollider.offset = _colliderOffset;
  }
  /// <summary>
  /// Makes the U collider's rigidbody kenimatic and gives collider more length to better
  /// "grab" the hinge, which will make it more random. Finally the bend animation is initiated.
  /// </summary>
  /// <param name="collider">Collider obtained in OnTriggerEnter2D</param>
  void Bend(Collider2D collider) {
    ResizeCollider(collider);
    collider.GetComponent<Rigidbody2D>().isKinematic = true;
    collider.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
    collider.GetComponent<Rigidbody2D>().angularVelocity = 0f;
    AddLetterToWordCraft(collider.transform.parent.GetComponentInChildren<Letter>(), 0);
    ActivateWordCraft(0, wordCraftLetters.Length, wordCraftLetters, true);
    // Give the letter time for it to rotate to it's final diagonal position.
    // This allows us to make it kenimatic while no movement is apparent.
    StartCoroutine(MakeKinematic(0.3f, collider.GetComponent<Rigidbody2D>()));

    triggerActive = false;

    // Wait for letter to calm down before bend animation
    StartCoroutine(ActivateBendAnimation(collider, 1.8f));
  }

  /// <summary>
  /// Activate or deactivate rigidbody on all letters of parent.
  /// </summary>
  /// <param name="positive">If set to <c>true</c> positive, letter rigidbody will be deactivated permanently.
  /// If <c>false</c> positive this method will activate letter rigidbodies part of parent object.</param>
  /// <param name="letterParent">Letter parent.</param>
  void DeactivateRopeLetterRigidbody(bool positive, Transform letterParent) {
    Rigidbody2D _rigidbody = letterParent.FindChild("01_letter").GetComponent<Rigidbody2D>();
    _rigidbody.GetComponent<Collider2D>().enabled = !positive;
    _rigidbody.velocity = Vector2.zero;
    // true freezes the letter and turns its collider off. false turns the collider back on and
    // makes the letter dynamic; its linear velocity is zeroed in both cases, and only true also
    // zeroes its spin.
    _rigidbody.isKinematic = positive;
    if (positive) {
      _rigidbody.velocity = Vector3.zero;
      _rigidbody.angularVelocity = 0f;
    }
  }

  /// <summary>
  /// Used for activating and deactivating collider triggers on rope edges.
  /// If <param name="condition">true</param> it will deactivate.
  /// </summary>
  /// <param name="condition">If set to <c>true</c> condition.</param>
  /// <param name="letterParent">Letter parent.</param>
  void DeactivateRopeTriggers(bool condition, Transform letterParent) {
    Rope _ropeScript = letterParent.GetComponent<Rope>();
    foreach (Transform _rope in _ropeScript.ropeJoints) {
      if (_rope.GetComponent<Collider2D>()) {
        _rope.GetComponent<Collider2D>().enabled = !condition;
      }
    }
  }

  /// <summary>
  /// Deactivates the rain.
  /// </summary>
  /// <param name="condition">If set to <c>true</c> condition.</param>
  /// <param name="lettersWiggleSpeed">Letters wiggle speed.</param>
  /// <param name="frontCloudSortIndex">Front cloud sort index.</param>
  void DeactivateRain(bool condition, int lettersWiggleSpeed, int frontCloudSortIndex) {
    // Turn off grey clouds
    if (condition) {  // If DrainWater is succesfully triggered.
      triggerObjects[0].GetComponent<Animator>().enabled = !condition;
    }

    // Deactive and Activate rain. 
    triggerObjectsAnimators[1].SetBool("stopRain", condition);
  }

  /// <summary>
  /// Jumps the hero.
  /// </summary>
  /// <param name="force">Force.</param>
  void ForceHeroJump(Vector2 force) {
    // Force kick hero
    Transform _hero = World.hero.transform;
    HeroController _heroController = _hero.GetComponent<HeroController>();
    // The push applies only while the hero holds a rope whose ropeID equals this triggerType, so
    // the rope and the trigger must share that string.
    if (_heroController.ropeGrabbed && _heroController.ropeID == triggerType) {
      // Drain has special exceptions for when the hero is hanging on a rope.
      _heroController.Jump(force, true);
    }
  }



  IEnumerator ActivateSingleRainSplashWihtTimeOffset(bool condition, int index) {
    // Each splash waits a random 0 to 0.5 s before switching, so the splashes do not switch in
    // step.
    yield return new WaitForSeconds(Random.Range(0f, 0.5f));
    triggerObjects[4].transform.GetChild(index).GetComponent<Animator>().SetBool("activate", condition);
  }
  /// <summary>
  /// Activates the rain splashes.
  /// </summary>
  /// <param name="condition">If set to <c>true</c> condition.</param>
  void ActivateRainSplashes(bool condition) {
    for (int i = 0; i < triggerObjects[4].transform.childCount; i++) {
      if (triggerObjects[4].transform.GetChild(i).GetComponent<Animator>()) {
        StartCoroutine(ActivateSingleRainSplashWihtTimeOffset(condition, i));
      }
    }
  }

  void LightningActive(bool condition) {
    triggerObjects[3].GetComponent<Lightning>().lightningActive = condition;
  }

  void DrainWater(bool condition) {
    triggerObjects[2].GetComponent<Assets>().ActivateAsset(condition, string.Empty, null);
  }

  IEnumerator DeactivateLetter(bool condition, Transform letterParent, float waitTime) {
    yield return new WaitForSeconds(waitTime);
    // The rope is then looked up as a sibling named "rope" under the letter parent's own parent.
    DeactivateRopeLetterRigidbody(condition, letterParent);
    // Deactivate rope trigger movement
    DeactivateRopeTriggers(condition, letterParent.parent.FindChild("rope"));
  }

  /// <summary>
  /// Stops the rain.
  /// </summary>
  /// <returns>The rain.</returns>
  /// <param name="condition">If set to <c>true</c> condition.</param>
  /// <param name="letterTrigger">Letter trigger.</param>
  /// <param name="letterParent">Letter parent.</param>
  /// <param name="lettersWiggleSpeed">Letters wiggle speed.</param>
  /// <param name="frontCloudSortIndex">Front cloud sort index.</param>
  /// <param name="waitTime">Wait time.</param>
  IEnumerator StopRain(bool condition, Collider2D letterTrigger, Transform letterParent, int lettersWiggleSpeed, int frontCloudSortIndex, float waitTime) {
    yield return new WaitForSeconds(waitTime);
    DeactivateRain(condition, lettersWiggleSpeed, frontCloudSortIndex);
    if (condition) {
      ForceHeroJump(new Vector2(-2000f, 1200f));
    }
  }



  public void ActivateColliders(Transform parent, bool condition){
    for(int i = 0; i < parent.childCount; i++){
      // Every child of parent must carry a Collider2D.
      parent.GetChild(i).GetComponent<Collider2D>().enabled = condition;
    }
  }
  #region Pillar
  private void ResetTriggerObjectsAnimators() {
    foreach (Animator _animator in triggerObjectsAnimators) {
      _animator.SetTrigger("resetTrigger");
    }
  }


  public void ResetActivation() {
    animator.SetBool("activate", false);
  }


  private void ActivatePillarPhysics() {
    // Make rocks fall when/if animation is triggered from Strap.cs
    foreach (Transform _stone in children) {
      // children comes from GetChildren only when needChildren is set; otherwise the inspector
      // array is used. Null entries and stones without a Rigidbody2D are skipped, and every other
      // stone needs a DestroyPillar.
      if (_stone && _stone.GetComponent<Rigidbody2D>()) {
        _stone.tag = "falling_ground";
        _stone.GetComponent<Rigidbody2D>().isKinematic = false;
        DestroyPillar _destroyPillar = _stone.GetComponent<DestroyPillar>();
        _stone.GetComponent<Rigidbody2D>().velocity = _destroyPillar.pushForce;
        _destroyPillar.scaleGravity = true;
        _destroyPillar.destroyStone = true;
      }
    }
  }


  /// <summary>
  /// Strike rocks in a pillar 3 times before collapsing. One strike on each rock.
  /// </summary>
  public void StrikeRocksWithStrikeCount(int strikeCount) {
    // With strikeCount 2 and count starting at 0, calls one and two play the strike and raise
    // count to 1 and then 2. Call three plays it and drops the stones. Once count equals
    // strikeCount it stays there, so every later call plays the strike and runs the physics again.
    if (count <= strikeCount) {
      animator.SetTrigger("activate_trigger");
    }
    if (count == strikeCount) {
      ActivatePillarPhysics();
    }
    // When=2 : 1st hit count++=1 brings no then count = 2; 2nd hit activates pillar.
    else if (count < strikeCount) {
      count++;
    }
  }


  /// <summary>
  /// Strike rocks in a pillar 3 times before collapsing. One strike on each rock.
  /// </summary>
  public void StrikeRocks(int strikeCount, string heroReactionAtStrikes, string heroReactionAtFinalStrike) {
    // This follows the same count rule as StrikeRocksWithStrikeCount. The hero gets one reaction
    // for each lesser strike and another for the final one.
    if (count <= strikeCount) {
      animator.SetTrigger("activate_trigger");
    }
    if (count == strikeCount) {
      ActivatePillarPhysics();
      World.hero.GetComponent<HeroController>().animator.SetTrigger(heroReactionAtFinalStrike);
    }
    // When=2 : 1st hit count++=1 brings no then count = 2; 2nd hit activates pillar.
    else if (count < strikeCount) {
      count++;
      World.hero.GetComponent<HeroController>().animator.SetTrigger(heroReactionAtStrikes);
    }
  }

  /// <summary>
  /// Strike rocks in a pillar 3 times before collapsing. One strike on each rock.
  /// </summary>
  public void StrikeRocks(int strikeCount, string heroReactionAtStrikes, string heroReactionAtFinalStrike, string[] particleNames, Vector3[] positions, string sortingLayer, int sortingOrder) {
    // Particles spawn on every strike that also plays the animation, the final one included.
    if (count <= strikeCount) {
      animator.SetTrigger("activate_trigger");
      ParticleManager.InstatiatePGParticles(particleNames, positions, sortingLayer, sortingOrder);
    }
    if (count == strikeCount) {
      ActivatePillarPhysics();
      HeroController _heroController = World.hero.GetComponent<HeroController>();
      _heroController.animator.SetTrigger(heroReactionAtFinalStrike);
      _heroController.ChangePhysics(10f, 0f);
    }
    // When=2 : 1st hit count++=1 brings no then count = 2; 2nd hit activates pillar.
    else if (count < strikeCount) {
      count++;
      World.hero.GetComponent<HeroController>().animator.SetTrigger(heroReactionAtStrikes);
    }
  }
  #endregion Pillar

  private void ActivateTrigger() {
    triggerActive = true;
  }


  private void Deactivate() {
    // The trigger re-arms only if the hero was not hit by a trap.
    if (!HeroController.heroHitByTrap && !triggerObjectActivated) {
      animator.SetBool("activate", false);
      triggerActive = true; // reactivate trigger
    }
  }


  private void DestroyTriggerObjects() {
    foreach (GameObject _object in triggerObjects) {
      Destroy(_object);
    }
  }


  private bool HeroIsChildOffPillar() {
    bool _heroIsChild = false;
    // Only the hero's direct parent is compared, so a hero nested deeper under a stone does not
    // count.
    foreach (Transform _child in children) {
      if (_child && World.hero.transform.parent == _child) {
        _heroIsChild = true;
        break;
      }
    }
    return _heroIsChild;
  }


  /// <summary>
  /// Copies the Letter script components of this wordCraft letters array into
  /// another one and shifts it for wordcraft to check correct. Use only when first letter is missing,
  /// hence the start index at 0.
  /// </summary>
  /// <returns>The letters.</returns>
  /// <param name="letterCount">Letter count.</param>
  Letter[] OriginalLetters(int letterCount, int startLetterIndex) {
    // Slots below startLetterIndex stay null, so (4, 1) gives [null, l1, l2, l3].
    Letter[] _tempWordCraftLetters = new Letter[letterCount];
    for (int i = startLetterIndex; i < letterCount; i++) {
      _tempWordCraftLetters[i] = wordCraftLetters[i];
    }
    return _tempWordCraftLetters;
  }

  /// <summary>
  /// This function is only meant for the gas bubble. Extends the children of each gasTube to further away.
  /// Eventually the gastubes will return to it's original position.
  /// </summary>
  IEnumerator ResetExpandGas() {
    yield return new WaitForEndOfFrame();
    expandGas = false;
  }

  void ExpandGas() {

    if (expandGas) { // If u letter is in letter system's gas.
      if (lerpIndex != 1f) {
        // Distance : 
        Vector3 _gasPosition = triggerObjects[0].transform.GetChild(0).transform.position;
        _gasPosition.z = triggerObjects[1].transform.position.z;
        int _extendDistance = 27;
        for (int i = 1; i < triggerObjects.Length - 2; i++) {
          Vector3 _bubblePosition = triggerObjects[i].transform.position;
          Vector3 _dir = _bubblePosition - _gasPosition;
          float _distance = Vector3.Distance(_gasPosition, _bubblePosition) + 3; // Solves the Vector3.lerp problem (move between 2 vectors that are too close to eachother)
          // The push-out shrinks with distance as 27 / (distance + 3), so a bubble 6 units from
          // the gas moves up to 3 units out at lerpIndex 1. Only indices 1 to Length - 3 are
          // moved, which leaves the first entry and the last two alone.
          triggerObjects[i].transform.GetChild(0).position = Vector3.Lerp(
            _bubblePosition,
            _bubblePosition + _dir.normalized * _extendDistance / _distance,
            lerpIndex);
        }
      }
      else if (lerpIndex == 0f) {
        StartCoroutine(ResetExpandGas()); // next loop cycle is being called before this Monobehaviour is disabled ~ before coroutine.
      }
    }
  }

  void ActivateGasTubes(bool condition) {
    // The actual gas (bubble) stars at from index 11 and down
    for (int i = 12; i < triggerObjects.Length; i++) {
      // Every triggerObjects entry from index 12 on needs a first child that carries
      // PlaygroundParticlesC.
      ParticlePlayground.PlaygroundParticlesC _gasTube = triggerObjects[i].transform.GetChild(0).GetComponent<ParticlePlayground.PlaygroundParticlesC>();
      _gasTube.emit = condition;
    }
  }

  IEnumerator KickOut(float kickOutOffset, Transform letter, bool activateBubble) {
    // With activateBubble, the bubble closes after two seconds and the letter is thrown
    // kickOutOffset seconds later. Without it, only the offset applies.
    yield return new WaitForSeconds(activateBubble ? 2f : 0f);
    if (activateBubble) {
      triggerObjectsAnimators[0].SetBool("activate", false);
    }
    yield return new WaitForSeconds(kickOutOffset);
    // Deactivate
    lerpLetter = false;
    LetterBehaviour myLetterBehaviour = letter.GetComponent<Letter>().letterBehaviour;
    myLetterBehaviour.enableColliders = false;
    myLetterBehaviour.CollidersEnabled(false);

    // apply gas force
    Letter letterScript = letter.GetComponent<Letter>();
    Vector2 kickOutForce;

    // The "o" is thrown harder and steeper than other letters.
    kickOutForce = letterScript.thisLetter != "o" 
                   ? new Vector2(1300f, 1300f) 
                   : kickOutForce = new Vector2(1500f, 3500f);

    myLetterBehaviour.ApplyGasForce(kickOutForce);


    // Set triggers
    // Yield because of lagg from being in the bubble bomb trigger
    StartCoroutine(ActiveColliders(myLetterBehaviour));
    
    // Reset word craft letters
    if (!activateBubble) {
      // This restores the word without its last letter, as it is shown at start for gasp.
      ActivateWordCraft(0, wordCraftLetters.Length - 1, wordCraftLetters, false);
    }
  }


  IEnumerator ActiveColliders(LetterBehaviour _be) {
    // Colliders stay off for 0.1 s so the thrown letter gets clear of the bubble trigger before it
    // can collide again.
    yield return new WaitForSeconds(0.1f);
    _be.enableColliders = true;
    _be.CollidersEnabled(true);
  }


  /// <summary>
  /// Used by U-letter as it has a hinge in it's center. Needs to expand to bubblef_gas.
  /// </summary>
  /// <param name="letter">Letter being the transform of the gameobject holding the collider trigger.</param>
  void Gasp(Transform letter) {
    /// Explanation: if variable == null then premature Monobehaviour exeption thrown
    /// by Unity.
    wordCraftScript.AddToCreatedWords("GASP");
    // AddToCreatedWords above runs on every call, even when the letter has no rigidbody and
    // nothing else happens. The letter is cached only once; Gas and the reset in LerpLetter clear
    // it so a later letter can be taken.
    if (letterToBeLerped == null) { 
      letterToBeLerped = letter.GetComponent<Letter>().letterBehaviour.thisTransform;
    }
    if (letterToBeLerped.GetComponent<Rigidbody2D>()) {
      triggerActive = false;
      letterToBeLerped.GetComponent<Rigidbody2D>().isKinematic = true;
      letterToBeLerped.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
      letterToBeLerped.GetComponent<Rigidbody2D>().angularVelocity = 0f;
      lerpLetter = true;
      // Slot 3 holds the p and is filled only if empty; ResetLetterP clears the same slot.
      if (!wordCraftLetters[3]) {
        AddLetterToWordCraft(letter.GetComponent<Letter>(), 3);
      }      
      ActivateWordCraft(0, wordCraftLetters.Length, wordCraftLetters, true);
      ResetJustWordsLetters();
      World.hero.GetComponent<HeroController>().HeroInGaspBehaviour(triggerObjects[0].transform.GetChild(0).position);
      triggerObjectsAnimators[0].SetBool("activate", true);
      expandGas = true;
      ActivateGasTubes(false);
      StartCoroutine(KickOut(0.5f, letter, true));
    }
  }

  /// <summary>
  /// Disables everything in gas but that's it. Serving as a restarting point for gasp.
  /// </summary>
  void Gas() {
    // Need this here to stop lerp without keep deactivating letter. you know?
    lerpLetter = false;
    letterToBeLerped = null;
    World.hero.GetComponent<HeroController>().gasp = false;
    triggerObjectsAnimators[0].SetBool("activate", false);

    ActivateGasTubes(true);
  }

  void LerpLetter() {
    // The pull pauses while the player is touching this letter.
    if (letterToBeLerped != World.letterBeingTouched) {  // Pickup letter
      if (letterToBeLerped.parent.name.Contains("letter")) {
        // Each frame the letter covers Time.deltaTime * 10 * lerpSpeed of the remaining gap. At 60
        // frames per second and lerpSpeed 2, that is about a third of the gap per frame.
        letterToBeLerped.position = Vector3.Lerp(letterToBeLerped.position,
                                                    lerpPosition.position,
                                                    Time.deltaTime * 10 * lerpSpeed);
      }
      else {  // You hit another trigger while lerping and the object go somewhere else.
        // Reset letter p
        lerpLetter = false;
        letterToBeLerped = null;
        ResetWordCraftLetters();
        ActivateWordCraft(0, wordCraftLetters.Length - 1, wordCraftLetters, true);
      }
    }
  }

  void LerpLetter(Transform lerpingLetter, float speed) {
    lerpLetter = true;
    letterToBeLerped = lerpingLetter;
    lerpSpeed = speed;
  }

  void ParentLetter(Collider2D collider, bool resetWordCraft, float resetWaitTime) {
    Letter letter = collider.GetComponent<Letter>();

    // Only the letter named by triggerLetter is taken. It is frozen, parented under lerpPosition
    // and pulled in at twice the default lerp speed.
    if (letter.thisLetter == triggerLetter) {
      PassResultingWordCraftToCreatedWords();
      letter.letterBehaviour.forceKinematic = true;
      letter.letterBehaviour.thisRigisbody2D.isKinematic = true;
      letter.letterBehaviour.thisRigisbody2D.velocity = Vector3.zero;
      letter.letterBehaviour.thisRigisbody2D.angularVelocity = 0f;
      letter.masterTransform.parent = lerpPosition;
      AddLetterToWordCraft(letter, 0);

      // Make the O letter lerp into place
      LerpLetter(letter.masterTransform, 2f);
      ResetWordCraftLetters();
      ActivateWordCraft(0, wordCraftLetters.Length, wordCraftLetters, true);
      if (resetWordCraft) {
        // ResetWordCraftLetters is called by name after resetWaitTime, so renaming it breaks the
        // delayed reset.
        StartCoroutine(Wait.CallMethod(resetWaitTime, "ResetWordCraftLetters", gameObject));
      }
      animator.SetTrigger("activate");
    }
  }
}
