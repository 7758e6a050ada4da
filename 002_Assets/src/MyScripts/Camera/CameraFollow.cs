/*
 * Moves the camera every LateUpdate in one of two ways. Normally it eases toward the static hero
 * transform, clamps to bounds and sets the zoom from the camera's x position. In cinematic mode it
 * eases toward cameraLerpToPosition and the cinematic zoom instead. Most state is static, so
 * trigger volumes such as CameraBounds can change bounds and speeds without a reference. Start
 * must run before the static helpers that use thisTransform, startPoint or scriptInstance. The Y
 * limits can ease from old to new values through MinY and MaxY. The class also turns chapter- and
 * segment-specific particle systems on and off from the Menu numbers.
 */
using UnityEngine;
using System.Collections;

public class CameraFollow : MonoBehaviour 
{
	/// <summary>
	/// Set at the end of Start and read by the static particle methods, so calling those methods
	/// earlier would dereference null.
	/// </summary>
	static CameraFollow			scriptInstance;
	Camera						myCamera;

	/// <summary>
	/// Used as a per-second lerp factor: each frame the camera covers xSmooth * deltaTime *
	/// cinematicSpeedFactor of its remaining horizontal distance to the hero.
	/// </summary>
	public static float 		xSmooth = 0.7f;
	public static float 		ySmooth = 0.3f;

	public static Transform 	thisTransform;
	static Transform			startPoint;

	public float				xMargin;
	public float				yMargin;

	public static Vector2 		maxXAndY;
	/// <summary>
	/// CameraBounds sets newminY and newmaxY as target limits and stores the previous limits in
	/// oldminY and oldmaxY; MinY and MaxY then move the old values toward the targets.
	/// </summary>
	public static float 		oldminY;
	public static float 		newminY;
	public static float 		oldmaxY;
	public static float 		newmaxY;
	public static float 		minX;
	public static float 		maxX;
	public static float	 		lerpUpSpeed;
	public static float 		lerpDownSpeed;

	public static Vector2 		minXAndY;

	public static float			cameraStartZoom;		// Main camera orthSize
	/// <summary>
	/// Holds the orthographic sizes used by DynamicZoom: x applies at zoomPositions.x and y at
	/// zoomPositions.y. CinematicCamera also zooms toward y.
	/// </summary>
	public static Vector2		cameraZoom;
	public static Vector2		zoomPositions;			// x and y values(x should be smaller then y)
	
	public Vector2				startZoom;				// Start und end zoom of camera
	public Transform			startZoomPositionA;		//Position of start zoom
	public Transform			startZoomPositionB;		//Position of end zoom

	public static Transform		hero;

	/*********************************************************************
	 * Cinematic Camera
	 * 
	 * Parameters to override the movement of the camera when it usally
	 * should follow the hero. With these parameters it is possible to give
	 * a new position the camera should move towards. It may also zoom in
	 * or out.
	 ********************************************************************/
	public static bool					cinematicCamera;
	/// <summary>
	/// Grows by 0.5 per second while cinematic mode runs, so the camera closes in on its target
	/// faster and faster.
	/// </summary>
	public static float					cameraLerpSpeed;
	public static Transform				cameraLerpToPosition;
	// End of cinematic camera paramaters

	public float				followVelocityIndex;
	Rigidbody2D					heroRigidBody;
	HeroController				heroController;
	public float				fallVelocitySmoothLimit;

	public static Vector2		respawncamMinMaxY;

	public static float 		cinematicSpeedFactor;

	public static bool 			dynamicZoom;
	public static bool			on;
	/// <summary>
	/// ResetCamera does nothing until Start sets this flag, which keeps it from using thisTransform
	/// and startPoint before they exist.
	/// </summary>
	public static bool			resetCamera;
	public bool 				epilogueCamera;

	float 						velocityX = 0.0f;
	float 						velocityY = 0.0f;

	/// <summary>
	/// mChapter, mParticelSystemIndex, mSegmentStart, mSegmentEnd and mParticelsEnabled are read at
	/// the same entry i in CheckCameraParticels. mParticelSystemIndex maps that entry to a slot in
	/// mParticelSystems.
	/// </summary>
	public GameObject[]         mParticelSystems;
	public int[]                mParticelSystemIndex;
	public int[]                mChapter;
	public int[]                mSegmentStart;
	public int[]                mSegmentEnd;
	public bool[]               mParticelsEnabled;

	/// <summary>
	/// Kept so that a new ZoomToInTime call can stop a zoom that is still running before starting
	/// its own.
	/// </summary>
	Coroutine mZoomToInTimeRoutine;

	void Awake()
	{
		Debug.Log("Follow camera on"); 
		// Records the scene's starting size so that ResetCamera can restore it after ZoomToInTime
		// has changed it.
		cameraStartZoom = Camera.main.orthographicSize;

		// The epilogue camera has no zoom marker transforms and does not use dynamic zoom.
		if(!epilogueCamera)
			zoomPositions = new Vector2(startZoomPositionA.position.x, startZoomPositionB.position.x);

		on = true;
	}

	void Start()
	{
		cinematicSpeedFactor = 1f;
		thisTransform = transform;
		myCamera = Camera.main;
		startPoint = GameObject.FindGameObjectWithTag("start_point").transform;
		respawncamMinMaxY = new Vector2(106, 120);

		// These bounds of ±20000 leave the x axis effectively open until a CameraBounds trigger
		// narrows it.
		minX = -20000;
		maxX = 20000;

		CameraBoundsYaxe(respawncamMinMaxY.x, respawncamMinMaxY.y);
		CameraBoundsXaxe(minX, maxX);

		cinematicCamera = false;
		cameraLerpSpeed = 0;
		cameraLerpToPosition = null;

		followVelocityIndex = 3f;
		heroRigidBody = null;
		heroController = null;
		fallVelocitySmoothLimit = 30f;

		ConfigureCamera();

		resetCamera = true;
		scriptInstance = this;

		// Must come after scriptInstance is assigned, because CheckCameraParticels reads every
		// array through it.
		CheckCameraParticels();
	}

    public static CameraFollow GetInstance()
    {
        return scriptInstance;
    }

	/// <summary>
	/// When the hero is missing and cinematic mode is off, the camera does not move. When on is
	/// false, only the scale reset below still runs.
	/// </summary>
	void LateUpdate()
	{
		if(on)
		{
			if(hero && !cinematicCamera)
			{
				TrackPlayer();

				if(dynamicZoom)
					DynamicZoom();
			}
			else if(cinematicCamera)
				CinematicCamera();
		}

		if(transform.localScale.x != 1)
			transform.localScale = Vector3.one;
	}

	void ConfigureCamera()
	{
		if(epilogueCamera)
		{
            newminY = -1000;
			newmaxY = 1000;
			CameraBoundsYaxe(newminY, newmaxY);
			dynamicZoom = false;
			xSmooth = 0.7f;
			ySmooth = 0.3f;
		}
		else
		{
			newminY = 0;
			newmaxY = 0;
			dynamicZoom = true;
		}
	}

	bool RopeGrabbed()
	{
		bool ropeGrabbed = false;

		if(heroController)
		{
			if(heroController.ropeGrabbed)
				ropeGrabbed = true;
		}

		return ropeGrabbed;
	}

	/// <summary>
	/// Returns 1 during the intro, while on a rope, or at speeds of at least followVelocityIndex.
	/// Otherwise it returns |vx|/followVelocityIndex; for example, vx 1.5 with index 3 gives 0.5.
	/// Outside the intro and rope cases, heroRigidBody must already be set.
	/// </summary>
	float HeroVelocityIndex()
	{
		float velocityIndex = 1f;

		if(!World.playingIntro && !RopeGrabbed())
		{
			float heroXVelocity = Mathf.Abs(heroRigidBody.velocity.x);

			if(heroXVelocity < followVelocityIndex)
			{
				velocityIndex = Mathf.Clamp(heroXVelocity/followVelocityIndex, 0, 1);
			}
		}

		return velocityIndex;
	}

	public static void SetRespawnBoundsYaxe(float minY, float maxY)
	{
		respawncamMinMaxY.x = minY;
		respawncamMinMaxY.y = maxY;
	}

	public static void CameraBoundsYaxe(float minY, float maxY)
	{
		minXAndY.y = minY;
		maxXAndY.y = maxY;
	}
	public static void CameraBoundsXaxe(float minX, float maxX)
	{
		minXAndY.x = minX;
		maxXAndY.x = maxX;
	}

	/// <summary>
	/// Snaps the camera to the start point's x and y while keeping its z, and restores the start
	/// zoom and the respawn Y bounds. It zeroes the old and new limits so that MinY and MaxY stop
	/// easing until a trigger supplies new ones.
	/// </summary>
	public static void ResetCamera()
	{
		if(resetCamera)
		{
			Vector3 tempCamPosition = thisTransform.position;
					tempCamPosition.x = startPoint.position.x;
					tempCamPosition.y = startPoint.position.y;

			Camera.main.orthographicSize = cameraStartZoom;
			Debug.Log("Reset Camera. OrthSize: " + cameraStartZoom);
			thisTransform.position = tempCamPosition;

			CameraBoundsYaxe(respawncamMinMaxY.x, respawncamMinMaxY.y);

			newmaxY = 0;
			newminY = 0;;
			oldmaxY = 0;
			oldminY = 0;
		}
	}

	/// <summary>
	/// Also caches the hero's rigidbody and controller when they are missing; TrackPlayer calls
	/// this method first, so the other checks see the cached controller. It returns true when the
	/// hero is past xMargin and moving further away (or on a rope), or when the intro plays.
	/// Example: camera x 10, hero x 13, margin 2 gives -3 &lt; -2, so it is true if vx &gt; 0.
	/// </summary>
	bool CheckXMargin()
	{
		bool heroCondition = false;

		if(hero)
		{
			if(hero.GetComponent<HeroController>())
			{
				if(!heroRigidBody || !heroController)
				{
					heroController = hero.GetComponent<HeroController>();
					heroRigidBody = hero.GetComponent<Rigidbody2D>();
				}
			}
			else
			{
				if(hero.GetComponent<JustHead>())
				{
					if(!heroRigidBody)
						heroRigidBody = hero.GetComponent<JustHead>().thisRigidBody;
				}
			}
		
			if(heroRigidBody && (thisTransform.position.x - hero.position.x < -xMargin 
			&& (heroRigidBody.velocity.x > 0 || RopeGrabbed()) 
			|| thisTransform.position.x - hero.position.x > xMargin 
			&& (heroRigidBody.velocity.x < 0 || RopeGrabbed()) || World.playingIntro))
				heroCondition = true;
		}

		return heroCondition;
	}

	/// <summary>
	/// Needs hero to be set; it is reached only through TrackPlayer, which LateUpdate calls only
	/// when hero exists.
	/// </summary>
	bool CheckYMargin()
	{
		return Mathf.Abs(thisTransform.position.y - hero.position.y) > yMargin;
	}

	/// <summary>
	/// While the camera is below the new minimum and the eased limit is still under it, moves that
	/// limit part way from the camera's y toward newminY. Example: y 100, newminY 110, speed 1, dt
	/// 0.02 gives 100.2. Because it writes minXAndY.y, this eased value replaces the bound set by
	/// CameraBoundsYaxe.
	/// </summary>
	float MinY()
	{
		if(thisTransform.position.y < newminY && oldminY < newminY)
		{
			oldminY = Mathf.Lerp(thisTransform.position.y, newminY, Time.deltaTime * lerpUpSpeed);
			minXAndY.y = oldminY;
		}

		return minXAndY.y;
	}

	/// <summary>
	/// Mirrors MinY for the upper limit, easing at lerpDownSpeed so that the maximum comes down
	/// gradually.
	/// </summary>
	float MaxY()
	{
		if(thisTransform.position.y > newmaxY && oldmaxY > newmaxY)
		{
			oldmaxY = Mathf.Lerp(thisTransform.position.y, newmaxY, Time.deltaTime * lerpDownSpeed);
			maxXAndY.y = oldmaxY;
		}

		return maxXAndY.y;
	}

	bool HeroIsClimbingLadder()
	{
		bool climbingLadder = false;

		if(heroController)
		{
			if(heroController.climbLadder)
				climbingLadder = true;
		}

		return climbingLadder;
	}

	bool CameraFocusIsOnHero()
	{
		bool focusOnHero = true;

		if(hero != World.hero.transform)
		{
			focusOnHero = false;
		}

		return focusOnHero;
	}

	/// <summary>
	/// True when the hero moves faster than 1 unit per second in the direction it faces.
	/// </summary>
	bool HeroIsWalking()
	{
		bool heroIsWalking = false;

		if(heroController)
		{
			Rigidbody2D	tempRigidbody = heroController.thisRigidBody;

			if(heroController.facingRight && tempRigidbody.velocity.x > 1 
			|| 	!heroController.facingRight && tempRigidbody.velocity.x < -1)
				heroIsWalking = true;
		}

		return heroIsWalking;
	}

	/// <summary>
	/// Each axis eases toward the hero when the hero is outside the margin, not walking, not the
	/// camera's focus, or on a ladder. While walking normally inside the margins, the camera holds
	/// still on that axis.
	/// </summary>
	void TrackPlayer()
	{
		float camPosX = thisTransform.position.x;
		float camPosY = thisTransform.position.y;

		if(CheckXMargin() || !HeroIsWalking() || !CameraFocusIsOnHero() || HeroIsClimbingLadder())
	   	{
			camPosX = Mathf.Lerp(thisTransform.position.x, hero.position.x, xSmooth * Time.deltaTime * cinematicSpeedFactor);
		}

		if(CheckYMargin() || !HeroIsWalking() || !CameraFocusIsOnHero() || HeroIsClimbingLadder())
		{
			camPosY = Mathf.Lerp(thisTransform.position.y, hero.position.y, ySmooth * Time.deltaTime * cinematicSpeedFactor);
		}

		camPosX = Mathf.Clamp(camPosX, minXAndY.x, maxXAndY.x);
		// MinY and MaxY run here, so the Y limits ease only on frames when the player is being
		// tracked.
		camPosY = Mathf.Clamp(camPosY, MinY(), MaxY());

		thisTransform.position = new Vector3 (camPosX, camPosY, thisTransform.position.z);
	}

	Vector2	HeroPosition()
	{
		Vector2 heroPos = Vector2.zero;

		if(World.hero)
			heroPos = new Vector2(World.hero.transform.position.x, World.hero.transform.position.y);

		return heroPos;
	}

	/// <summary>
	/// Maps the camera's x between the two zoom markers to a value from 0 to 1. Example: markers at
	/// 0 and 100, x 25 and cameraZoom (5,9) give 0.25 and a size of 6.
	/// </summary>
	void DynamicZoom()
	{
		float zoomUvManager = Mathf.Clamp((thisTransform.position.x - zoomPositions.x)/(zoomPositions.y - zoomPositions.x), 0f, 1);
		myCamera.orthographicSize = Mathf.Lerp(cameraZoom.x, cameraZoom.y, zoomUvManager);
	}

	void CinematicCamera()
	{
		// The lerp factor is computed before the speed increases, so the first frame uses the
		// speed set by the caller. Example: speed 1 and dt 0.02 cover 2% of the remaining
		// distance.
		float positionLerp = Time.deltaTime * cameraLerpSpeed;

		cameraLerpSpeed += Time.deltaTime * 0.5f;

		myCamera.orthographicSize = Mathf.Lerp(myCamera.orthographicSize, cameraZoom.y, positionLerp);
		thisTransform.position = Vector3.Lerp(thisTransform.position, cameraLerpToPosition.position, positionLerp);
	}

    public void ZoomToInTime(float _zoomSize, float _time)
    {
        if(mZoomToInTimeRoutine != null)
        {
            StopCoroutine(mZoomToInTimeRoutine);
            mZoomToInTimeRoutine = null;
        }

        mZoomToInTimeRoutine = StartCoroutine(zoomToInTime_Coroutine(_zoomSize, _time));
    }

    /// <summary>
    /// Changes the size linearly over _time seconds; for example, going from 5 to 7 over 2 seconds
    /// changes it by 1 per second. It also overwrites cameraStartZoom and both cameraZoom values,
    /// so dynamic zoom and ResetCamera keep the new size.
    /// </summary>
    IEnumerator zoomToInTime_Coroutine(float _zoomSize, float _time)
    {
        Debug.Log("Zoom to Intime");

        float startZoom = myCamera.orthographicSize;
        float zoomDiff = _zoomSize - startZoom;
        float timePassed = 0;

        cameraStartZoom = _zoomSize;
        cameraZoom.x = _zoomSize;
        cameraZoom.y = _zoomSize;

        while(myCamera.orthographicSize != _zoomSize)
        {
            yield return new WaitForEndOfFrame();
            timePassed += Time.deltaTime;
            myCamera.orthographicSize = startZoom + (zoomDiff / _time) * timePassed;

            // The loop ends on overshoot rather than exact equality, and the final assignment
            // below snaps the size to the exact target.
            if(zoomDiff > 0 && myCamera.orthographicSize > _zoomSize)
            {
                break;
            }
            else if(zoomDiff < 0 && myCamera.orthographicSize < _zoomSize)
            {
                break;
            }
        }

        yield return new WaitForEndOfFrame();
        myCamera.orthographicSize = _zoomSize;
    }

    /// <summary>
    /// The index is checked only against the upper bound of mParticelSystems; the new flag takes
    /// effect immediately through CheckCameraParticels.
    /// </summary>
    public static void SetCameraParticel(int _index, bool _value)
    {
        if(_index < scriptInstance.mParticelSystems.Length)
        {
            scriptInstance.mParticelsEnabled[_index] = _value;
            CheckCameraParticels();
        }
    }
    public static bool GetCameraParticelEnabled(int _index)
    {
        if(_index < scriptInstance.mParticelSystems.Length)
        {
            return scriptInstance.mParticelsEnabled[_index];
        }

        return false;
    }
    public static void CheckCameraParticels()
    {
        for(int i = 0; i < scriptInstance.mChapter.Length; ++i)
        {
            GameObject gameObject = scriptInstance.mParticelSystems[scriptInstance.mParticelSystemIndex[i]].gameObject;
            ParticleSystem particleSystem = gameObject.GetComponent<ParticleSystem>();

            // An entry for another chapter deactivates and stops its system, then skips the
            // segment check.
            if(Menu.chapterNumber != scriptInstance.mChapter[i])
            {
                // Disable current effect
                if(scriptInstance.mParticelSystems[scriptInstance.mParticelSystemIndex[i]].gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                    particleSystem.Stop();
                }

                continue;
            }

            if(!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            // A mSegmentEnd of -1 means the entry has no end; for example, start 3 and end -1
            // plays from segment 3 onward. Within range, the system plays only while its enabled
            // flag is set.
            if(Menu.segmentNumber >= scriptInstance.mSegmentStart[i] &&
                (Menu.segmentNumber <= scriptInstance.mSegmentEnd[i] ||
                scriptInstance.mSegmentEnd[i] == -1)
                )
            {
                if (scriptInstance.mParticelsEnabled[i])
                    particleSystem.Play();
                else
                    particleSystem.Stop();
            }
            else
            {
                particleSystem.Stop();
            }
        }
    }
}
