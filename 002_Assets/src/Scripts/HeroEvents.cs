/*
 * Relays hero animation and scheduled callbacks to the parent's HeroController and HeroEasterEggs,
 * and to the World statics. Start caches those components from the parent transform and takes the
 * Animator from this object. The other methods set controller flags, reshape the body collider,
 * spawn death particles, throw or drop letters and play randomized sounds. Every frame, Update
 * lerps the collider toward a push or lift shape while the matching change flag is set. Sound
 * choices read consecutive slices of shared AudioMixer arrays, so the slice bounds here must match
 * how those arrays are laid out.
 */
using UnityEngine;

public class HeroEvents : MonoBehaviour {

	public GameObject strapParticles;
	public GameObject spikeDeathSplatter;
	public GameObject doomDeathSplatter;
	public GameObject gillotineParticles;

	private Transform thisTransform;
	private Transform masterTransform;

	private Rigidbody2D myRigidBody;
	private HeroController heroController;
	private Animator animator;
	private HeroEasterEggs myEasterEggs;

	public float heightAdjustmentIndex;

	static public bool holdInstantiation;

	// Use this for initialization
	void Start () {
		thisTransform = transform;
		masterTransform = thisTransform.parent;
		myEasterEggs = masterTransform.GetComponent<HeroEasterEggs>();

		myRigidBody = masterTransform.GetComponent<Rigidbody2D>();
		heroController = masterTransform.GetComponent<HeroController>();
		animator = thisTransform.GetComponent<Animator>();

		pushColliderSizeIndex = 0.0f;
		changePushColliderSize = false;

		liftColliderSizeIndex = 0.0f;
		changeLiftColliderSize = false;
	}


	/// <summary>
	/// While this is true, Update reshapes the collider each frame by pushColliderSizeIndex: 0
	/// gives the normal shape and 1 gives the push shape. This class only ever resets the index to
	/// 0.
	/// </summary>
	public bool changePushColliderSize;
	public float pushColliderSizeIndex;

	/// <summary>
	/// Works like the push pair but moves toward the lifted shape.
	/// </summary>
	public bool changeLiftColliderSize;
	public float liftColliderSizeIndex;

	public float throwLerpIndex;
	// Update is called once per frame
	void Update () {
		if (changePushColliderSize)
			ChangePullColliderSize ();
		if (changeLiftColliderSize)
			ChangeLiftColliderSize ();
	}

	/// <summary>
	/// normalBodyColliderSize packs the size in x,y and the offset in z,w, and this method and
	/// NormalColliderCenter unpack it.
	/// </summary>
	Vector2 NormalColliderSize(){
		return new Vector2 (heroController.normalBodyColliderSize.x, heroController.normalBodyColliderSize.y);
	}

	Vector2 NormalColliderCenter(){
		return new Vector2 (heroController.normalBodyColliderSize.z, heroController.normalBodyColliderSize.w);
	}

	void ChangeLiftColliderSize(){
		// The lifted shape keeps the normal width and changes only the height and the offset. An
		// index of 0.5 gives a size halfway between the two shapes.
		Vector2 liftedColliderSize = new Vector2(NormalColliderSize().x, 0.681f);
		Vector2 liftedColliderCenter = new Vector2(0.0f, 0.7f);

		heroController.bodyCollider.size = Vector2.Lerp(NormalColliderSize(), liftedColliderSize, liftColliderSizeIndex);
		heroController.bodyCollider.offset = Vector2.Lerp(NormalColliderCenter(), liftedColliderCenter, liftColliderSizeIndex);


	}

	////////////////////////
	// EVENTS
	/////////////////////////

	// methods
	void BlockHorizontalMovement(){
		heroController.blockHorizontalMovement = true;
		heroController.CeroOutHorizontalMovement(true);
		heroController.blockFeetColliderSwitch = true;
	}
	
	void ResetHorizontalMovement(){
		heroController.blockHorizontalMovement = false;
		heroController.blockFeetColliderSwitch = false;
	}

	void ResetHorizontalMovementAndJump(){
		ResetHorizontalMovement();
		heroController.blockJump = false;
		heroController.throwing = false;
	}

	/// <summary>
	/// Undoes the locks set by PlayReaction and PlayFirstReaction (movement, jump, throwing and the
	/// scrambler), restores the layer blend direction and sets the reaction index to -1.
	/// </summary>
	public void ResetAllEasterEggBlocks(){
		ResetHorizontalMovementAndJump();
		ReactivateScrambler();
		myEasterEggs.ResetTransformerReactionsBlend();
		heroController.animator.SetInteger("easter_egg_reaction_index", -1);
	}

	void ReactivateScrambler(){
		heroController.ReActivateScrambler();
	}

	void BlockMovement(){
		heroController.blockMovent = true;
	}

	public void ResetBlockMovement(){

		// The GetInstance result is checked before use, so a missing overlay camera is skipped.
		if(CinematicOverlayCamera.GetInstance()){
			CinematicOverlayCamera.GetInstance().DisableCamera();
		}
		heroController.blockMovent = false;
		heroController.blockHorizontalMovement = false;
		heroController.blockFeetColliderSwitch = false;

		heroController.ResetCinematicBools();

	}

	void ResetCinematicCamera(){
		if(CameraFollow.cinematicCamera){
			myClasses.CameraManager.ResetCinematicCamera();
		}
	}

	void CameraFocusToHero(){
		myClasses.CameraManager.ChangeFocusToHero();
	}

	// level 1 cinematic

	void SwitchToCompleteHero(){
		Debug.Log("Switch to complete Hero");
		ResetBlockMovement ();

		// The World statics switch from the head-body-feet state to the complete hero, and this
		// controller becomes the shared hero reference.
		heroController.HeroIsCompleted();
		World.headBodyAndFeet = false;
		World.completeHero = true;
		World.hero = heroController.gameObject;
		World.myHeroController = heroController;
		MobileManager.Instance.ShowActionButton();
		MobileManager.SetUIVisible(true, 0.0f );
	}

	void SwitchToHeadBodyFeet(){

		MobileManager.Instance.SetJumpButtonActive();
		// Horizontal movement is released at once, but the full ResetBlockMovement follows by name
		// 0.3 s later.
		heroController.blockHorizontalMovement = false;

		heroController.animator.SetBool ("head_body_feet", true);
		heroController.animator.SetFloat ("WalkRunIndex", 0.0f);

		heroController.CeroOutHorizontalMovement (false);

		StartCoroutine(myClasses.Wait.CallMethod(0.3f, "ResetBlockMovement", gameObject));
	}

	void SwitchToBodyAndHead(){
		heroController.animator.SetBool ("head_body", true);
		ResetBlockMovement ();
	}

	public void HeroDied(){
		World.death = true;
	}

	void InstantiateStrapParticles(){
		// Each death effect is added to World.destroyOnDeathAdditionalGameObjects so the world
		// keeps a reference to it. The strap, doom and guillotine effects spawn at the head
		// sprite, and the spike splatter spawns at the body.
		World.destroyOnDeathAdditionalGameObjects.Add((GameObject)Instantiate (strapParticles, heroController.headSprite.transform.position, Quaternion.identity));
	}

	void InstantiateDoomDeathParticles(){
		World.destroyOnDeathAdditionalGameObjects.Add((GameObject)Instantiate(doomDeathSplatter, heroController.headSprite.transform.position, Quaternion.identity));
	}

	void InstantiateGillotineParticles(){
		World.destroyOnDeathAdditionalGameObjects.Add((GameObject)Instantiate(gillotineParticles, heroController.headSprite.transform.position, Quaternion.identity));
	}

	void DefineParticleVelocity(ParticleEmitter particleEmitter){

	}

	void InstantiateDeathSpikesParticles(){
		GameObject deathSpikesInstance = (GameObject)Instantiate (spikeDeathSplatter, heroController.heroBody.position, Quaternion.identity);
		World.destroyOnDeathAdditionalGameObjects.Add(deathSpikesInstance);
		DefineParticleVelocity (deathSpikesInstance.GetComponentInChildren<ParticleEmitter>());
	}

	void HeroAssembled(){

		// Clears the assembling state on both the controller and this Animator so the two agree.
		heroController.heroAssembling = false;
		animator.SetBool ("heroAssembling", false);
	}

	void ChangePullColliderSize(){
		// The push offset's x is multiplied by the sprites' x scale, so a negative scale mirrors
		// it. For example, 0.2 with a scale of -1 becomes -0.2.
		Vector2 pushedColliderCenter = new Vector2 (heroController.bodyColliderCenter.x * heroController.heroSprites.localScale.x, heroController.bodyColliderCenter.y);

		heroController.bodyCollider.size = Vector2.Lerp(NormalColliderSize(), heroController.bodyColliderPushSize, pushColliderSizeIndex);
		heroController.bodyCollider.offset = Vector2.Lerp(NormalColliderCenter(), pushedColliderCenter, pushColliderSizeIndex);
	}

	void PushLetter(){
		// Switches the letter probe distance to the push distance before flagging the push.
		heroController.letterHitDistance = heroController.letterHitPushDistance;
		heroController.pushLetterBools (true);
	}

	void LiftLetter(){
		heroController.liftLetter = true;
	}

	void Lifted(){
		heroController.lifting = false;
	}

	// gets called from the throwing animation
	void ResetThrowAnimation(){
		heroController.ResetThrowAnimation();
	}

	void ThrowLetter(){

			if (heroController.letterLifted) {
				heroController.ThrowLetter (heroController.throwForce, true);
			}

	}

	/// <summary>
	/// After the forced drop, the lift, lifting and throwing state are all cleared.
	/// </summary>
	void DropLetterWithForce(){
		if (heroController.letterLifted) {
			heroController.ThrowLetter(heroController.dropForceWithLetterHit, true);		
			heroController.ResetLiftLetter();
			heroController.ResetLiftedLetterBools();
			heroController.lifting = false;
			heroController.throwing = false;
		}
	}

	void DropLetter(){
		if(heroController.letterLifted)
		{
			// Uses dropForceWithLetterHit when a letter is hit on the side the hero faces, for
			// example facing right with rightLetterHit set, and uses dropForce otherwise.
			if((heroController.facingRight && heroController.rightLetterHit) || (!heroController.facingRight && heroController.leftLetterHit)){
				heroController.ThrowLetter(heroController.dropForceWithLetterHit, true);
			} else{
				heroController.ThrowLetter(heroController.dropForce, true);
			}
		}

		// Runs whether or not a letter was held.
		MobileManager.Instance.FadetoggleActionButton();
	}

	void ActivateLiftedLetterColliders(){

		// Starts the collider coroutine with no delay whenever LetterOnTopHit reports true.
		if((!heroController.LetterHit() && heroController.LetterOnTopHit()) || heroController.LetterOnTopHit()){
			StartCoroutine(heroController.ActivateLiftedLetterColliders(0.0f, false));
		}
	}

	void PlayIntroBodyFindsAudio(int audioIndex){
		
		// Intro clips play on audio source 2, with the clip and the volume taken from the same
		// index.
		myClasses.Sound.ReplaceClipAndPlayAudio(heroController.audioSources[2], AudioMixer.staticIntroBodyFindsAudio[audioIndex], AudioMixer.staticIntroBodyFindsVolume[audioIndex], false, 0.0f, true);
	}

	/// <summary>
	/// Splits [rangeMin, rangeMax) at rangeMax minus half the width. For 0 and 16 the split is 8,
	/// so left draws 0..7 and right draws 8..15, since Random.Range with ints excludes the max. For
	/// 0 and 5, integer division gives 2, so left gets 0..2 and right gets 3..4. Any other foot
	/// value returns 0.
	/// </summary>
	int SideDependentRandomIndex(string foot, int rangeMin, int rangeMax){
		int randomIndex = 0;
		
		switch(foot){
		case "left":
			randomIndex = Random.Range(rangeMin, rangeMax - ((rangeMax - rangeMin)/2));
			break;
		case "right":
			randomIndex = Random.Range((rangeMax - ((rangeMax - rangeMin)/2)), rangeMax);
			break;
		default:
			break;
		}

		return randomIndex;
	}
	 void PrintEventCall(){
	}

	void PlayFootStepsAudio_foot(string foot){
		// Footsteps are skipped while the hero is in a jump.
		if(!heroController.jump)
		{
			int randomIndex = 0;
			
			// Materials occupy consecutive slices of the footstep arrays: letter 0..15, metal
			// 16..31, stone 32..47 and wood 48..53. A material not listed here falls back to index
			// 0.
			switch(heroController.thisSoundMaterial){
			case SoundMaterial.SoundMaterials.letter:
				randomIndex = SideDependentRandomIndex(foot, 0, 16);		// alle woerter sind in einem Array auf einander folgend
				break;
			case SoundMaterial.SoundMaterials.metal:
				randomIndex = SideDependentRandomIndex(foot, 16, 32);
				break;
			case SoundMaterial.SoundMaterials.stone:
				randomIndex = SideDependentRandomIndex(foot, 32, 48);
				break;
			case SoundMaterial.SoundMaterials.wood:
				randomIndex = SideDependentRandomIndex(foot, 48, 54);
				break;
			default:
				break;
			}
			
			
			myClasses.Sound.ReplaceClipAndPlayAudio(heroController.audioSources[0], AudioMixer.staticFootStepsAudio[randomIndex], AudioMixer.staticFootstepsVolume[randomIndex], false, 0.0f, false);
		}	
	}

	public void PlayHopLandingSound(){
		// The range 15..20 is the slice after the material landing clips that PlayLandingSound
		// uses.
		int randomSoundIndex = Random.Range(15, 21);
		myClasses.Sound.ReplaceClipAndPlayAudio (heroController.audioSources [0], AudioMixer.staticHeroLandAudio [randomSoundIndex], AudioMixer.staticHeroLandVolume [randomSoundIndex], false, 0.0f, false);
	}

	public void PlayLandingSound(){

			int randomIndex = 0;
			
			// Landing slices are letter 0..2, metal 3..6, stone 7..10 and wood 11..14, and other
			// materials use index 0.
			switch(heroController.thisSoundMaterial){
			case SoundMaterial.SoundMaterials.letter:
				randomIndex = Random.Range (0, 3);		// alle woerter sind in einem Array auf einander folgend
				break;
			case SoundMaterial.SoundMaterials.metal:
				randomIndex = Random.Range (3, 7);
				break;
			case SoundMaterial.SoundMaterials.stone:
				randomIndex = Random.Range (7, 11);
				break;
			case SoundMaterial.SoundMaterials.wood:
				randomIndex = Random.Range (11, 15);
				break;
			default:
				break;
			}

			myClasses.Sound.ReplaceClipAndPlayAudio (heroController.audioSources [0], AudioMixer.staticHeroLandAudio [randomIndex], AudioMixer.staticHeroLandVolume [randomIndex], false, 0.0f, false);
	}

	void PlayClimbingLadderSound_side(string side){
		
		// No step sound plays while the hero gets off the ladder. Left draws clip 0 or 1, right
		// draws 2 or 3, and any other side gets 0. All clips play on source 1 at the first volume
		// entry.
		if(!heroController.getOutOfLadder)
		{		
			
			int randomIndex = 0;
			
			switch(side){
			case "left":
				randomIndex = Random.Range(0, 2);		// alle woerter sind in einem Array auf einander folgend
				break;
			case "right":
				randomIndex = Random.Range(2, 4);
				break;
			default:
				break;
			}
			
			
			myClasses.Sound.ReplaceClipAndPlayAudio(heroController.audioSources[1], AudioMixer.staticClimbingLadderAudio[randomIndex], AudioMixer.staticClimbingLadderVolume[0], false, 0.0f, true);
		}
		
	}

	void PlayGrabLetterSound(){
		// Picks any grab clip across the whole array and plays it at the first volume entry.
		myClasses.Sound.ReplaceClipAndPlayAudio(heroController.audioSources[2], AudioMixer.staticGrabLetterAudio[Random.Range (0, AudioMixer.staticGrabLetterAudio.Length)], AudioMixer.staticGrabLetterVolume[0], false, 0.0f, true);
	}

	void PlayThrowSound(){
		// The clip and the volume share the index 0..4.
		int randomSoundIndex = Random.Range (0, 5);

		myClasses.Sound.ReplaceClipAndPlayAudio(heroController.audioSources[2], AudioMixer.staticHeroThrowAudio[randomSoundIndex], AudioMixer.staticHeroThrowVolume[randomSoundIndex], false, 0.0f, true);
	}

	void JumpOver(){
		heroController.jumpOver = true;
	}

	// gets called from the final level animation when the Hero is climbing the cliff
	void MoveToCliffHanging(){
		heroController.climbingDown = true;
		heroController.CollidersActive (false);
	}
	// gets called from the falling down level animation when the Hero is jumping on the stones
	void GetEulerHeadAngles(){
	}

	void ThrowingAnimationisRunning(){
		heroController.throwingAnimationRunning = true;
	}

	void ThrowingAnimationIsNotRunning(){

		if(heroController.throwingAnimationRunning){
			heroController.throwingAnimationRunning = false;
		}
	}

	// gets called from the animation event of the hit animation
	void RegainHeroMovementAfterBlow() {
		// switch back to moving animation after fist blow of powerpunch was played

		if(heroController.firstBlowDone)
		{
			// Movement is given back only after the first blow is done, and otherwise the event is
			// ignored.
			heroController.BlockHorizontalMovement (false, false, false);
			heroController.blockMovent = false;
			heroController.animator.SetTrigger("blowToIdle");
		}
	}

	//checkGroundParticels wird aus dem run Animation Event aufgerufen, je nach dem welcher Schritt gerade Boden berührt wird hier ein ParicleEmitter aktiviert

	public void checkGroundParticelsEvent(int _foot) {

		// Passes on a foot code: 0 is left, 1 is right and 2 is both, as the three wrappers below
		// show.
		heroController.checkGroundParticels (_foot);

	}
	public void emitGroundParticelsLeft () {
		heroController.checkGroundParticels (0);
	}
	public void emitGroundParticelsRight () {
		heroController.checkGroundParticels (1);
	}
	public void emitGroundParticelsBothFeet () {
		heroController.checkGroundParticels (2);
	}

	void DisableColliders () {
		heroController.CollidersActive (false);
	}

	public void DisableHeroSprites () {
		heroController.DisableHeroSprites ();
	}



}
