using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Shake and sting state is static so ShakeCamera and FearEffectActive work without a reference.
/// The last MainCamera to run Awake owns it.
/// </summary>
public class MainCamera : MonoBehaviour
{

    //-----------------Shake effect parameters-----------------
    private AudioListener audioListener;
    private static Transform thisTransform; //Cached transform of the gameobject
    private static Vector3 originPosition;  //Local position of the camera
    private static Quaternion originRotation; //Local rotation of the camera
    public static float shakeDecay; //Decrease of the shake intensity per frame
    public static float shakeIntensity; //Current intensity of the shake effect
    private static bool cameraPositionsReseted; //Checks if the camera position has reseted
    public bool stopRotationTriggerPassed;

    //-----------------Blur Main Camera Effect parameters-----------------

    private MyBlur blurScript;
    public static bool blurMainCamera;
    public float blurSpeed;
    public float targetBlurSize;
    private static int blurDirection;
    private float blurIndex;

	//-----------------Fear effect parameters-----------------
    Fisheye_C myFishEye;
    FastBloom_C myFastBloom;
    MotionBlur myMotionBlur;
    VortexEffect myVortexEffect;

    private float stingEffectIndex;
    public int stingEffect;
    public Vector2 deformationStrength;
    public float effectFadeInSpeed, effectFadeOutSpeed;
    public float rotationAcceleration;
    public float motionBlurStrength;                //Overdrive motion blur
    public float vortexStrength;
    public float cameraRotationSpeed;
    public float cameraHorizontalOffset;
    private float cameraVerticalOffset;
    private int rotationDirection;
    public List<LetterBehaviour> letterBehaviours;

    public static bool stingEffectRotationActive;

    bool firstUpdateDone;

    NoiseEffect myNoiseEffect;

    // Use this for initialization
    void Awake()
    {
        DateTime timeStart = DateTime.Now; //Debug time
        thisTransform = transform; //CacheTransform
        // Uses thisTransform, so it must come after the line above.
        ResetFearEffectRotation(); //Reset the sting effect rotation
        if (audioListener == null) //If audioListener is zero 
            audioListener = GetComponent<AudioListener>(); //Cache the audio listener

        // Starts true so Update does not reset the pose until a shake is requested.
        cameraPositionsReseted = true; //Camera positions are reseted

        //---Blur variables---
        blurScript = GetComponent<MyBlur>(); //Get Blur script 
        // Awake overwrites the inspector values of these public fields.
        blurMainCamera = false;      //Is used to determine if the blur effect is active
        blurSpeed = 10;
        targetBlurSize = 2;
        blurIndex = 0;
        blurDirection = -1;

        ////---Fear effect variables---

        GetStingEffectScripts(); //Cache scripts of fear effect
        stingEffect = -1; //Determines the direction of the effect
        stingEffectIndex = 0;
        deformationStrength = new Vector2(0.7f, 0.4f);
        effectFadeInSpeed = 1;
        effectFadeOutSpeed = 0.5f;
        rotationAcceleration = 0.75f;
        motionBlurStrength = 0.72f;
        vortexStrength = 30;
        cameraRotationSpeed = 100f;
        cameraHorizontalOffset = 0.0f;
        rotationDirection = 1;
        cameraVerticalOffset = 0.0f;
        
        shakeIntensity = 0;

        stingEffectRotationActive = false;
        myNoiseEffect = GetComponent<NoiseEffect>();
    }

    /// <summary>
    /// Determines if the camera listens to sounds
    /// </summary>
    /// <param name="condition">True if listens false if doesnt</param>
    public void AudioListenerActive(bool condition)
    {
        if (audioListener == null)
            audioListener = GetComponent<AudioListener>();
        audioListener.enabled = condition;
    }

    // Update is called once per frame
    void Update()
    {
        if (!firstUpdateDone)
        {
            TimeSpan elapsedTime = DateTime.Now - Menu.timeAtStart; //Debug time
            firstUpdateDone = true;
            
        }
        // Shake and the sting effect both write localPosition, so shaking is suspended while the
        // sting rotation owns the camera.
        if (!stingEffectRotationActive)
        {
            if (shakeIntensity > 0) //If there are shake effect, for example bats,left, right, they trigger it
                Shake(); //Start shaking effect
            else if (!cameraPositionsReseted) //If positions are not reseted
            {
                // Decay can leave the intensity slightly negative, so it is cleared to 0.
                shakeIntensity = 0;
                ResetCameraPosition(); //Reset positions to origin and cache the new local postion and rotation
            }
        }

        if (blurMainCamera)
            BlurMainCamera();

        // The sting rotation adds to the parent angle on every call whatever deltaTime is, so it
        // must not run while the game is paused.
        if(Time.timeScale!=0)
        DoStingEffect(stingEffect);
    }
    // ------------------------------------------

    /// <summary>
    /// Uses shake effect on the script
    /// </summary>
    private static void Shake()
    {
        // Offset radius is 20 × intensity. For example, 0.2 gives up to 4 units. Each quaternion
        // component is jittered by up to ±0.2 × intensity.
        thisTransform.localPosition = originPosition + UnityEngine.Random.insideUnitSphere * shakeIntensity * 20; //Shakes the camera using inside unitsphere
        thisTransform.localRotation = new Quaternion(originRotation.x + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * 0.2f,
                                                     originRotation.y + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * 0.2f,
                                                     originRotation.z + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * 0.2f,
                                                     originRotation.w + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * 0.2f);
        // Decay is per frame, not per second, so duration depends on frame rate. For example, 0.2
        // / 0.001 lasts 200 frames.
        shakeIntensity -= shakeDecay; //Shake intensity goes down every frame
    }


    /// <summary>
    /// Calls fot the the shake effect
    /// </summary>
    /// <param name="thisShakeIntensity">Shakes effect intensity</param>
    /// <param name="thisShakeDecay">Shake effect decay</param>
    public static void ShakeCamera(float thisShakeIntensity, float thisShakeDecay)
    {
        // The origin is taken at call time. A call made during a shake captures the jittered pose
        // as the new origin.
        originPosition = thisTransform.localPosition; //Cache local position
        originRotation = thisTransform.localRotation; //Cache local rotation
        shakeIntensity = thisShakeIntensity; //Get a new shake Intensity
        shakeDecay = thisShakeDecay; //Get a new shake decay
        cameraPositionsReseted = false; //Declare that the camera positions are not reseted
    }

    /// <summary>
    /// Debug method for camera shake
    /// </summary>
    private static void DebugCameraShake()
    {
         if(Input.GetKeyDown(KeyCode.L))
              ShakeCamera(0.2f, 0.001f);
    }
    

    /// <summary>
    /// Reset the camera to local position and Quaternion world identity
    /// </summary>
    private void ResetCameraPosition()
    {
        if (!cameraPositionsReseted) //If the camera position is not reseted
        {
            // Resets to zero and identity, not to the captured origin, so the camera's rest pose
            // is assumed to be local zero.
            thisTransform.localPosition = Vector3.zero; //Set position to (0,0,0)
            thisTransform.localRotation = Quaternion.identity; //Set identity
            cameraPositionsReseted = true; //Camera positions are reseted
        }
    }


    /// <summary>
    /// Open or close blur effect to main camera
    /// </summary>
    /// <param name="direction">Direction -1 for closing, 1 for opening</param>
    public void ToggleBlurMainCamera(int direction)
    {
       
    }
    public void GoToTargetBlur()
    {
        blurScript.enabled = false;
        blurScript.blurSize = targetBlurSize;
    }

    /// <summary>
    /// Executes blur effect on Main Camera
    /// </summary>
    private void BlurMainCamera()
    {
       // At blurSpeed 10 a full transition takes 0.1 s. Lerp returns exactly 0 or targetBlurSize
       // at the ends, so the equality tests below can match.
       blurIndex = Mathf.Clamp(blurIndex + Time.deltaTime * blurDirection * blurSpeed, 0, 1); //Update blur index 
       blurScript.blurSize = Mathf.Lerp(0, targetBlurSize, blurIndex);  //Change Blur dispersion however it states in conditions
        if (blurDirection == 1 && blurScript.blurSize == targetBlurSize) //Close blur effect
        {
            blurMainCamera = false; //Camera is not blurring
        }
        else if (blurDirection == -1 && blurScript.blurSize == 0 && blurMainCamera) //Remove shader
        {
            blurMainCamera = false; //Clamp false so that it doesnt go on without it
            blurScript.enabled = false;
        }
	
    }

	//-----------------Fear effect-----------------

    /// <summary>
    /// Cache all the fear effect scripts
    /// </summary>
    private void GetStingEffectScripts()
	{
		// The string lookup with "as" yields null when the component is missing.
		myFishEye = GetComponent("Fisheye_C") as Fisheye_C; //Cache Fisheye_C script
		myFastBloom = GetComponent("FastBloom_C") as FastBloom_C; //Cache FastBloom_C script
		myMotionBlur = GetComponent("MotionBlur") as MotionBlur; //Cache Motionblur script
		myVortexEffect = GetComponent("VortexEffect") as VortexEffect; //Cache VortexEffect script
	}

    /// <summary>
    /// Enables and disables the fear effect scripts
    /// </summary>
    /// <param name="condition">True starts, false ends</param>
    private void EnableStingEffectScripts(bool condition)
	{
		return;
	}

    
	//-----------------Fear effect for letters-----------------

    /// <summary>
    /// Activates the sting effect for letters
    /// </summary>
    /// <param name="condition">true start and false ends</param>
	public void ActivateLettersStingEffect(bool condition)
	{
		if (condition)
		{
			// The list is rebuilt only on activation. Deactivation reuses it, so letters spawned
			// in between are not reverted.
			letterBehaviours = new List<LetterBehaviour>(); //Cache new list of letters
			GameObject[] letter = GameObject.FindGameObjectsWithTag("letter"); //Find all letters
            for (int i = 0; i < letter.Length; i++) //For every letter
            {
                // Only objects tagged "letter" that carry a LetterBehaviour are included.
                if (letter[i].GetComponent<LetterBehaviour>())
                    letterBehaviours.Add(letter[i].GetComponent<LetterBehaviour>()); //Add the behaviour script to the list
            }
			for (int i = 0; i < letterBehaviours.Count; i++) //Iterate the list
			{
                letterBehaviours[i].GoToFearEffect(true);
			}
		}
		else
		{
			for (int i = 0; i < letterBehaviours.Count; i++) //Iterate the list
			{
				letterBehaviours[i].GoToFearEffect(false);
			}
		}
	}
    /// <summary>
    /// Starts the fear effect rotation and overdrive rotation effects
    /// </summary>
	public void StartStingEffect()
	{
        stingEffectRotationActive = true;
		stingEffect = 1; //Direction forwards
        int[] rotateDirections = new int[] { -1, 1 };
        // Integer Range(0, 2) returns 0 or 1.
        rotationDirection = rotateDirections[UnityEngine.Random.Range(0, 2)]; //Random rotation
        // Only the sign of the current offset is randomized, not its size. With the Awake default
        // of 0, both choices are 0 and there is no offset.
        float[] offsetDirections = new float[] { -cameraHorizontalOffset, cameraHorizontalOffset }; //Basically rotates the image on both X and Y axis's
        cameraHorizontalOffset = offsetDirections[UnityEngine.Random.Range(0, 2)]; //Determines the random positional effect of X
        // Vertical offset is drawn within ±|horizontal|.
        cameraVerticalOffset = UnityEngine.Random.Range(-Mathf.Abs(cameraHorizontalOffset), Mathf.Abs(cameraHorizontalOffset)); //Determines the random positional effect of Y
		EnableStingEffectScripts(true); //Effect scripts enabled
        myClasses.ColorManager.ChangeOverlayColor(3,0,Overlay.cinematicColorChangeSpeed); //Fade in Dark red non visible color overlay
		ActivateLettersStingEffect(true); //Triggers the letter behaviour script functions on enter sting effect
        World.poisonColorEffectActive = true; //Triggers the shift effect
	}


    /// <summary>
    /// Ends the fear effect rotation and over drive rotation effects
    /// </summary>
	public void EndStingEffect()
	{
        Debug.Log("End sting effect");
		stingEffectRotationActive = false;
        stingEffect = -1; //Direction backwards
        myClasses.ColorManager.ChangeOverlayColor(0, 0, Overlay.cinematicColorChangeSpeed); //Makes the color non visible
		ActivateLettersStingEffect(false); //Triggers the effect end for the letters
		// Position snaps to zero at once. DoStingEffect then eases the parent rotation back.
		ResetFearEffectRotation(); //Sets the camera local position to 0
        //Color the overlay again
        FindObjectOfType<Overlay>().EndPoisonColorEffect(); //Triggers the end of poison color effect
	}

    public void ResetStingEffect()
    {
        stingEffectRotationActive = false;
        // A zero index means the fade-out already finished, so nothing needs resetting.
        if (stingEffectIndex != 0) //The effect hasn't finished
        {
            thisTransform.localPosition = Vector3.zero; //Resets the camera local position
            stingEffect = -1; //Effect backwards
            thisTransform.localEulerAngles = Vector3.zero; //Resets the camera local rotation
            thisTransform.parent.localEulerAngles = Vector3.zero; //Resets the camera local parent rotation
            myClasses.ColorManager.ChangeOverlayColor(0, 0, Overlay.cinematicColorChangeSpeed); //Fades out the overdrive
        }
    }

    /// <summary>
    /// Resets the rotation to 0,0,0 degrees
    /// </summary>
    /// <param name="myTransform">The transform that needs resetting</param>
    /// <param name="effectOutSpeed">Rotation reseting speed</param>
    private void ResetRotation(Transform myTransform, float effectOutSpeed)
    {
        Vector3 currentApertureRotation = myTransform.localEulerAngles; //Get the euler angles
        float zRotation = currentApertureRotation.z; //Get the z rotation part of euler angles i.e. the diaphragm blade rotation effect
        // localEulerAngles z lies in [0, 360). This steps it toward 0 the short way: it subtracts
        // up to 180 and adds above 180. Clamping to 360, which is the same angle as 0, stops
        // overshoot. For example, z 358 plus 5 clamps to 360. An angle of exactly 0 is left alone.
        if (zRotation > 0 && zRotation <= 180) //If rotation effect is between 0-360 degrees then rotation is clamped between 0-360 degrees
            zRotation = Mathf.Clamp(zRotation - effectOutSpeed, 0, 360);  
        else if (zRotation < 360 && zRotation > 180)
            zRotation = Mathf.Clamp(zRotation + effectOutSpeed, 0, 360);
        currentApertureRotation.z = zRotation;
        myTransform.localEulerAngles = currentApertureRotation;
    }

    /// <summary>
    /// Resets the camera position to origin
    /// </summary>
    private void ResetFearEffectRotation()
    {
        thisTransform.localPosition = Vector3.zero; //Reset the camera local position to origin 0,0,0
    }

    /// <summary>
    /// Method for overdrive, starts the follow rotation effect on the parent object from arguments
    /// First lerps the rotation index so that rotation fades in
    /// Then Randomizes the location and lerps rotation to this new random position
    /// Lastly it lerps the position and rotation to origin
    /// </summary>
    /// <param name="direction"></param>
    private void DoStingEffect(int direction)
    {  

        // Lerping per frame never reaches exactly 1 or 0, so the 0.99 and 0.01 thresholds end the
        // easing.
        if ((direction == 1 && stingEffectIndex < 0.99f) || (direction == -1 && stingEffectIndex > 0.01f))
        {
            if (direction == 1) //Fade in
                stingEffectIndex = Mathf.Lerp(stingEffectIndex, 1, Time.deltaTime * effectFadeInSpeed);
            else //Fade out
                stingEffectIndex = Mathf.Lerp(stingEffectIndex, 0, Time.deltaTime * effectFadeInSpeed);

            if (direction == -1 && stingEffectIndex <= 0.01f) //on disable
            {
                // Snaps to exactly 0, which ResetStingEffect reads as finished.
                stingEffectIndex = 0;
                EnableStingEffectScripts(false);
            }
        }

		if (direction == 1 && stopRotationTriggerPassed != true) // Forwards with rotation
        {
            Vector3 position = new Vector3(cameraHorizontalOffset, cameraVerticalOffset, 0);
            thisTransform.localPosition = Vector3.Lerp(thisTransform.localPosition, position, Time.deltaTime * rotationAcceleration);
            // PingPong(Time.time × 0.5, 1) runs 0 → 1 → 0 every 4 s. The ±0.5 degrees is added to
            // the parent's z every frame, so the roll accumulates into a sway.
            float rotation = Mathf.Lerp(-0.5f,0.5f,Mathf.PingPong(Time.time * 0.5f, 1));
            Vector3 lookAt = transform.parent.rotation.eulerAngles;
            lookAt.z += rotation;
            transform.parent.rotation = Quaternion.Euler(lookAt);
           
        
		}
		else if (transform.parent.rotation.z != 0) //Resets the rotation and positions to 0
        {
            float time = Time.deltaTime * effectFadeOutSpeed;
            thisTransform.localPosition = Vector3.Lerp(thisTransform.localPosition, Vector3.zero, time);
			// For example, 0.02 × 0.5 × 10 steps the roll back by 0.1 degrees per frame.
			ResetRotation(thisTransform.parent, time * 10);

            // A leftover shake is cleared once the camera is nearly centered.
            if (Mathf.Abs(thisTransform.localPosition.x) < 0.01f)
                shakeIntensity = 0;
        }
	}
    
    //-----------------Past EFECTS

    public void ActivatePastEffect(bool condition)
    {
        myNoiseEffect.enabled = condition;  
        if (condition)
            SendMessage("ActivateColorCorrection");
       else
            SendMessage("DeactivateColorCorrection");
    }

    public IEnumerator ActivatePastEffectIn(float seconds, bool condition)
    {
        yield return new WaitForSeconds(seconds);
        ActivatePastEffect(condition);
    }

    /// <summary>
    /// True from StartStingEffect until EndStingEffect or ResetStingEffect.
    /// </summary>
    public static bool FearEffectActive()
    {
        return stingEffectRotationActive;

        
    }

}
