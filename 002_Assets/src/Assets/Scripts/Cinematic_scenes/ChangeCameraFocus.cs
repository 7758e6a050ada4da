/*
 * Switches what the camera follows when something enters this trigger. On entry it may set
 * CameraFollow smoothing first. Then it either returns focus to the hero through CameraManager, or
 * points CameraFollow.hero at dummyHero. In that second case, when lerpSpeed is above 0, Update
 * moves the dummy toward lerpToPosition. triggerEntered limits the switch to one per entry, and
 * leaving rearms it only when alwaysTrigger is set. Start swaps lerpToPosition for an alternative
 * transform by aspect ratio; the 2:1 check runs last, so it wins when both apply. Subclasses reuse
 * CCFTriggerEnter, ChangeFocusToScene and SetLerpDummyHero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using myClasses;

public class ChangeCameraFocus : MonoBehaviour {
	
	public bool deactivateInTabletScreen;

	public bool noDetectionByTrigger;
	public bool changeFocusToHero;
	public Transform dummyHero;
	
	public Transform lerpToPosition;

	public Transform dummyHeroMobile;
	public Transform lerpToPositionMobile;

	/// <summary>
	/// Gates LerpDummyHero in Update.
	/// </summary>
	bool lerpDummyHero;
	public float lerpSpeed;

	/// <summary>
	/// Another focus trigger whose dummy lerp is stopped, and whose dummy is reset, when this one
	/// returns focus to the hero.
	/// </summary>
	public ChangeCameraFocus focusToSceneResetTrigger;

	public bool lerpSpeedLinear;
	public bool changeCameraFollowSpeed;
	public Vector2 newFollowSpeed;
	public float cinematicSpeedFactor;

	Vector3 lerpStartPosition;
	/// <summary>
	/// Progress 0..1 used only in linear mode.
	/// </summary>
	float lerpIndex;

	[HideInInspector]public bool triggerEntered;

	public bool alwaysTrigger;

	
	[Header("Alternative Tablet Screen Values")]
	public bool useAlternativeValues;
	public Transform altLerpToPosition;
	
	[Header("Alternative 2:1 Screen Values")]
	public bool use2to1Values;
	public Transform altLerp2to1ToPosition;
	
	void Start ()
	{
		CCFStart();

		if (deactivateInTabletScreen && AspectUtility.IsTabletAspect())
		{
			gameObject.SetActive(false);
		}
		
		if (useAlternativeValues && AspectUtility.IsTabletAspect())
		{
			lerpToPosition = altLerpToPosition;
		}
		
		if (use2to1Values && AspectUtility.Is2to1Aspect())
		{
			lerpToPosition = altLerp2to1ToPosition;
		}
	}

	public void CCFStart()
	{
		triggerEntered = false;
		SetLerpDummyHero(false);
		lerpIndex = 0;
	}

	private void OnTriggerExit2D()
	{
		if(!noDetectionByTrigger)
		{
			// With alwaysTrigger false this leaves triggerEntered true, so the trigger stays spent
			// after the first pass.
			triggerEntered = !alwaysTrigger;
		}
	}

	private void OnTriggerEnter2D()
	{
		CCFTriggerEnter();
	}
	
	public void CCFTriggerEnter()
	{
		if (!noDetectionByTrigger && !triggerEntered)
		{
			triggerEntered = true;
			ChangeCameraFollowSpeed();
			
			if (changeFocusToHero)
			{
				ChangeFocusToHero();
			}
			else
			{
				ChangeFocusToScene();
			}
		}		
	}

	void ChangeFocusToHero()
	{		
		CameraManager.ChangeFocusToHero();

		if(focusToSceneResetTrigger)
		{
			focusToSceneResetTrigger.ResetLerp();
		}
	}

	void ChangeCameraFocusToHero_Seconds(float seconds)
	{
		StartCoroutine(ChangeCameraFocusToheroIn(seconds));
	}

	IEnumerator ChangeCameraFocusToheroIn(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		ChangeFocusToHero();
	}

	public void ChangeFocusToScene()
	{
		ChangeFocusToDummyHero();

		if(lerpSpeed > 0)
		{	
			// A factor of zero or below is replaced by 1 before it is handed to CameraFollow.
			if(cinematicSpeedFactor <= 0)
			{
				cinematicSpeedFactor = 1;
			}

			CameraFollow.cinematicSpeedFactor = cinematicSpeedFactor;
			// The start is captured here because linear mode interpolates from a fixed start, not
			// from the dummy's current position.
			lerpStartPosition = dummyHero.transform.position;
			SetLerpDummyHero(true);
		}
	}

	void ChangeFocusToDummyHero()
	{
		if(CameraFollow.hero != dummyHero)
		{
			CameraFollow.hero = dummyHero;
		}
	}

	void ChangeCameraFollowSpeed()
	{
		if(changeCameraFollowSpeed)
		{
			CameraFollow.xSmooth = newFollowSpeed.x;
			CameraFollow.ySmooth = newFollowSpeed.y;
			CameraFollow.cinematicSpeedFactor = cinematicSpeedFactor;
		}
	}

	public void ChangeCameraHorizontalSpeed(float speed)
	{
		CameraFollow.xSmooth = speed;
	}

	void ChangeCameraVerticalSpeed(float speed)
	{
		CameraFollow.ySmooth = speed;
	}

	void Update()
	{
		if(lerpDummyHero)
		{
			LerpDummyHero();
		}	
	}

	void LerpDummyHero()
	{
		if(lerpSpeedLinear)
		{
			// Linear mode advances by lerpSpeed per second; for example, lerpSpeed 0.5 reaches the
			// target in 2 s.
			lerpIndex = Mathf.Clamp(lerpIndex + lerpSpeed * Time.deltaTime, 0, 1);
			dummyHero.transform.position = Vector3.Lerp(lerpStartPosition, lerpToPosition.position, lerpIndex);
		}else{
			// Eased mode covers a fraction dt*lerpSpeed of the remaining distance each frame,
			// slowing as it nears the target.
			dummyHero.transform.position = Vector3.Lerp(dummyHero.transform.position, lerpToPosition.position, Time.deltaTime * lerpSpeed);
		}

		// The lerp stops only when the camera transform itself reaches the target, and the
		// cinematic speed factor goes back to 1.
		if(CameraFollow.thisTransform.position == lerpToPosition.position)
		{
			CameraFollow.cinematicSpeedFactor = 1;
			SetLerpDummyHero(false);
		}
	}

	public void ResetLerp()
	{
		SetLerpDummyHero(false);
		// Puts the dummy back on its parent's origin.
		dummyHero.transform.localPosition = Vector3.zero;
	}

	public void ResetTrigger() 
	{
		if (triggerEntered)
		{
			// Rearms an entered trigger only when alwaysTrigger is set.
			triggerEntered = !alwaysTrigger;
		}
	}

	public void SetLerpToDone()
	{
		lerpIndex = 1;
		dummyHero.transform.position = lerpToPosition.position;
	}

	public void SetDummyHeroToFinalLerp()
	{
		dummyHero.transform.position = lerpToPosition.position;
	}

	public void SetLerpDummyHero(bool condition)
	{
		lerpDummyHero = condition;
	}
}
