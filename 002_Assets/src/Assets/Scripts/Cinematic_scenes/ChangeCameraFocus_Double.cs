/*
 * Runs the base focus change on entry and may show the cinematic overlay. After
 * returnToNormalInSeconds it hands focus to normalCameraFocus with that focus's dummy already at
 * its end point. It then waits, optionally hides the overlay and releases the hero block, and
 * removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeCameraFocus_Double : ChangeCameraFocus
{

	[Header ("ChangeCameraFocus_Double Setup")]
	public ChangeCameraFocus normalCameraFocus;
	public float returnToNormalInSeconds;

	public bool releaseHeroBlock;
	public bool disableCinematicVisuals;

	private void OnTriggerEnter2D ()
	{
		CCFDoubleTriggerEnter();
	}

	public void CCFDoubleTriggerEnter ()
	{
		CCFTriggerEnter ();
		
		// The overlay shows outside the scramble tutorial segment, or inside it only until the
		// tutorial button text has been shown.
		if(!Menu.InScrambleTutSegment() || (Menu.InScrambleTutSegment() && !Menu.wordScramblerTutButtonTextShownDone)) {    
			if (CinematicOverlayCamera.GetInstance ()) {
			   CinematicOverlayCamera.GetInstance ().EnableCamera (0.5f);
			}
		}
		
		
		StartCoroutine (ChangeCameraFocusToNormalFocusToScene ());
	}

	IEnumerator ChangeCameraFocusToNormalFocusToScene ()
	{
		yield return new WaitForSeconds (returnToNormalInSeconds);
		// This focus's own dummy lerp is stopped so it does not compete with normalCameraFocus.
		SetLerpDummyHero (false);
		normalCameraFocus.enabled = true;
		normalCameraFocus.ChangeFocusToScene ();
		normalCameraFocus.SetDummyHeroToFinalLerp ();

		yield return new WaitForSeconds (1);

		if (disableCinematicVisuals && CinematicOverlayCamera.GetInstance ()) {
			CinematicOverlayCamera.GetInstance ().DisableCamera ();
		}

		if(releaseHeroBlock)
		{	
			yield return new WaitForSeconds(1);
			GetComponent<CinematicTrigger>().ReleaseHeroBlock();
		}

		// Only this component is destroyed, so the sequence can run at most once.
		Destroy (this);
	}
}
