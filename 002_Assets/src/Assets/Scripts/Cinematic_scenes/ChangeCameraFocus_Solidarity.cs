/*
 * Unless stairsAlreadyCrafted is set, turns the camera to the scene, slows horizontal follow to
 * 0.3 and blocks the hero.
 */
using UnityEngine;

public class ChangeCameraFocus_Solidarity : ChangeCameraFocus
{
	public bool stairsAlreadyCrafted;

	CinematicTrigger myCinematicTrigger;

	void Start ()
	{
		stairsAlreadyCrafted = false;
		myCinematicTrigger = GetComponent<CinematicTrigger>();
	}

	void CameraFocusToSceneInSolidarity ()
	{
		if(!stairsAlreadyCrafted)
		{
			ChangeFocusToScene();
			ChangeCameraHorizontalSpeed(.3f);
			myCinematicTrigger.BlockHero();
		}
	}
}
