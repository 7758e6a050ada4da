/*
 * Starts a cinematic when something enters the trigger. Execute caches the entering object's
 * HeroController and applies each option that is enabled: lower the music, set up the cinematic
 * camera on CameraFollow, recolor the overlay, show the black overlay, block, brake or force-run
 * the hero. cinematicTriggered stops re-entry, and leaving rearms it only when alwaysTrigger is
 * set. While triggered and braking, Update writes the brake settings onto the hero every frame.
 * BlockHero and ReleaseHeroBlock are public and fall back to World.myHeroController when no hero
 * has entered.
 */
using UnityEngine;
using myClasses;

public class CinematicTrigger : MonoBehaviour {

	public bool scrambleTutorialTrigger;
	[HideInInspector]public bool cinematicTriggered = false;

	HeroController heroController;
	bool breakHeroHorizontalSpeed;

	public Transform cameraLerpToTransform;

	public Texture2D black;
	/// <summary>
	/// Size of each letterbox bar, computed once in Start from the screen size.
	/// </summary>
	Vector2 cinemaBoxSize;
	float cinemaBoxLerpIndex;

	public bool musicVolumeDown;
	public bool cinematicCamera;
	public float cameraOrthographicSize;
	public float cameraCinematicLerp;

	public bool activateCinematicPaperOverlay;
	public bool activateBlackCinematicOverlay;
	public int colorIndex;
	public int colorOpacity;

	public bool blockHeroMovement;
	public bool brakeHero;
	public bool forceRunning;
	public int runningDirection;
	
	public bool alwaysTrigger;

	public bool menuAllowed;

	
	[Header("Alternative Tablet Screen Values")]
	public bool useAlternativeValues;
	public Transform altCameraLerpToPosition;
	
	void Start ()
	{
		cinematicTriggered = false;
		breakHeroHorizontalSpeed = false;
		
		CinemaBoxSize();
		cinemaBoxLerpIndex = 0;
		
		if (useAlternativeValues && AspectUtility.IsTabletAspect())
		{
			cameraLerpToTransform = altCameraLerpToPosition;
		}
	}

	void OnTriggerExit2D()
	{
		// With alwaysTrigger false the trigger stays spent after the first pass.
		cinematicTriggered = !alwaysTrigger;
	}

	void OnTriggerEnter2D(Collider2D otherCollider)
	{
		if(!cinematicTriggered) {			
			CinematicTrigger_OnTriggerEnter2D(otherCollider);
		}		
	}
	
	public void CinematicTrigger_OnTriggerEnter2D(Collider2D otherCollider)
	{
		if(!scrambleTutorialTrigger) {
			Execute(otherCollider.gameObject);
		}else if(scrambleTutorialTrigger && !Menu.wordScramblerTutButtonTextShownDone) {
			Execute(otherCollider.gameObject);
			StartCoroutine(Wait.CallMethod(8f, "ForceRunning", gameObject));
		}	
	}
	
	public void Execute(GameObject otherGameObject)
	{ 
		cinematicTriggered = true;
		// The entering object is expected to carry the HeroController that the later steps use.
		heroController = otherGameObject.GetComponent<HeroController>();
		
		TriggerCinematics();

		if (cinematicCamera) {
			ConfigureCinematicCamera ();
		}
		if (activateCinematicPaperOverlay) {
			ColorManager.ChangeOverlayColor (colorIndex, colorOpacity, Overlay.cinematicColorChangeSpeed);
		}
		if (activateBlackCinematicOverlay && CinematicOverlayCamera.GetInstance()) {
			CinematicOverlayCamera.GetInstance().EnableCamera(.5f);
		}
		if (blockHeroMovement) {
			BlockHeroMovement ();
		}
		if (brakeHero) {
			BrakeHero();
		}		
		if (forceRunning) {
			ForceRunning();
		}
	}

	void Update()
	{
		// Brake values are reapplied every frame for as long as braking is on.
		if(cinematicTriggered && breakHeroHorizontalSpeed)
		{
			BreakHeroSpeed();
		}
	}

	void CinemaBoxSize()
	{
		cinemaBoxSize = Vector2.zero;
		cinemaBoxSize.x = Screen.width;
		// The bars frame a 2.333:1 picture. For 1920x1080, the picture height is 1920/2.333 ≈ 823,
		// so each bar is (1080-823)/2 ≈ 128.5 pixels.
		float aux = cinemaBoxSize.x / 2.333f;
		cinemaBoxSize.y = (Screen.height - aux) / 2;
	}
	
	void TriggerCinematics()
	{		
		if(musicVolumeDown)
		{
			Menu.MusicVolumeUp(false, Menu.normalFadeSpeed);
		}
	}
	
	void BlockHeroMovement()
	{
		heroController.blockMovent = true;
	}

	void BrakeHero()
	{
		breakHeroHorizontalSpeed = true;
		heroController.SwitchFeetColliders(false, true);
	}

	void GetHeroController()
	{
		if (heroController == null) {
			// Only fills in a missing controller; a controller cached by Execute is kept.
			heroController = World.myHeroController;
		}
	}

	public void BlockHero() {
		GetHeroController();
		heroController.forceIdle = true;
		BlockHeroMovement ();
		BrakeHero();
		if (CinematicOverlayCamera.GetInstance()) {
			CinematicOverlayCamera.GetInstance ().EnableCamera (.5f);
		}
	}

	public void ReleaseHeroBlock() {
		GetHeroController();
		heroController.blockMovent = false;
		breakHeroHorizontalSpeed = false;
		if (CinematicOverlayCamera.GetInstance()) {
			CinematicOverlayCamera.GetInstance ().DisableCamera ();
		}
	}
	
	void ReleaseBlockAndForceIdle()
	{
		ReleaseHeroBlock();
		// The hero's body is made non-kinematic again, and the animator is forced to idle.
		heroController.GetComponent<Rigidbody2D>().isKinematic = false;
		heroController.animator.SetTrigger("forceIdle");
		heroController.heroEvents.ResetAllEasterEggBlocks();
	}
	
	void ForceRunning()
	{
		heroController.forceRunning = true;
		heroController.forceRunningDirection = runningDirection;
		// The forced run is 10% faster than the hero's normal running speed.
		heroController.forceRunningSpeed = heroController.runningSpeed * 1.1f;
		heroController.SwitchFeetColliders(true, false);
	}
	
	void BreakHeroSpeed()
	{
		heroController.brakeHeroSpeed = true;
		heroController.groundbrakeSpeed = 5f;
		heroController.airBrakeSpeed = 10;
	}

	void ConfigureCinematicCamera()
	{
		CameraFollow.cinematicCamera = true;
		CameraFollow.cameraZoom.y = cameraOrthographicSize;
		CameraFollow.cameraLerpToPosition = cameraLerpToTransform;
		CameraFollow.cameraLerpSpeed = cameraCinematicLerp;
	}
	
	void OldSchoolCinematics()
	{
		cinemaBoxLerpIndex = Mathf.Clamp(cinemaBoxLerpIndex + Time.deltaTime, 0, 1);
		// Both bars slide in over one second as the index goes from 0 to 1, each ending 2 pixels
		// past the screen edge. As GUI drawing, this has an effect only when called during OnGUI.
		GUI.DrawTexture(new Rect(0, (int)Mathf.Lerp(-cinemaBoxSize.y, -2, cinemaBoxLerpIndex), (int)cinemaBoxSize.x, (int)cinemaBoxSize.y), black);
		GUI.DrawTexture(new Rect(0, (int)Mathf.Lerp(Screen.height, Screen.height - cinemaBoxSize.y + 2, cinemaBoxLerpIndex), (int)cinemaBoxSize.x, (int)cinemaBoxSize.y), black);
	}
	
	void AtivateAllActivationTriggers()
	{
		GameObject[] activationTriggers = GameObject.FindGameObjectsWithTag("activation_trigger");
		
		foreach (GameObject activationTriggerGameObject in activationTriggers) {
			ActivationTrigger activationTrigger = activationTriggerGameObject.GetComponent<ActivationTrigger>();
			
			// Only triggers not yet activated are activated.
			if(!activationTrigger.triggerActivated) {
				activationTrigger.Activate();
			}
		}
	}

}
