/*
 * One-time arm pickup trigger. The first collider to enter is taken as the hero: it plays a sound
 * and starts the cinematic zoom. Then, once the hero is grounded and not already lerping, Update
 * hands HeroController a lerp to a point offset from this object. The lerp ends in the "take_arm"
 * animation, and this object is destroyed 0.8 seconds later.
 */
using UnityEngine;
using myClasses;

public class hero_Arm : MonoBehaviour 
{
	Transform thisTransform;
	Transform heroTransform;
	HeroController heroController;

	Vector3 heroLerpToPosition;	// decides where the hero will begins to lerp backwards
	public Vector3 offsetPosition;
	bool triggerActive;
	bool passingLerpVariables;

	public float heroLerpSpeed;
	public int flipDirection;

	public GameObject cinematicArmZoom;


	// Use this for initialization
	void Start () 
	{
		thisTransform = transform;
		heroTransform = null;
		heroController = null;
		heroLerpToPosition = Vector3.zero;
		// Computed once here as this object's position minus offsetPosition, so later changes to
		// either do not move the target.
		DefineHeroLerpToPosition();


		triggerActive = true;
		passingLerpVariables = false;
	}
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		if(triggerActive)
		{
			triggerActive = false;

			// The entering collider is assumed to carry a HeroController, because Update reads it
			// as soon as passingLerpVariables is set.
			heroController = collider.GetComponent<HeroController>();
			heroTransform = collider.transform;
			passingLerpVariables = true;
	
			PlayFindingArmMusic();
			ActivateCinematicArmZoom();
		}

	}

	void Update()
	{
		// Waits over frames until the hero lands and finishes any lerp already running, then hands
		// off in a single frame.
		if(passingLerpVariables && heroController.heroIsgrounded && !heroController.lerpHero)
		{
			heroController.lerpHero = true;
			heroController.blockMovent = true;
			heroController.startPosition = heroTransform.position;
			heroController.lerpToPosition = heroLerpToPosition;
			heroController.lerpSpeed = heroLerpSpeed;
			heroController.flipDirection = flipDirection;
			heroController.lerpFinishAnimation = "take_arm";

			Destroy(gameObject, .8f);

			
	
			passingLerpVariables = false;
		}
	}

	void DefineHeroLerpToPosition()
	{
		heroLerpToPosition = thisTransform.position;
		heroLerpToPosition -= offsetPosition;
	}

	/// <summary>
	/// Places a sphere named heroLerpToPosition at the target point, as a child of this object.
	/// </summary>
	void DebugLerpToPosition()
	{
		Transform tempTransform = GameObject.CreatePrimitive(PrimitiveType.Sphere).transform;
		tempTransform.name = "heroLerpToPosition";
		tempTransform.parent = thisTransform;
		tempTransform.position = heroLerpToPosition;
	}

	void PlayFindingArmMusic()
	{
		// AudioClip audioclip, float volume, bool loop, float pitch, bool checkForInterruption
		Audio audioScript = GetComponent<Audio>();
		Sound.ReplaceClipAndPlayAudio(
			Menu.audioSources[3],
			audioScript.audioClips[0],
			audioScript.volumes[0],
			false,
			1f,
			true
		);
	}

	void ActivateCinematicArmZoom()
	{
		cinematicArmZoom.GetComponentInChildren<Animator>().SetTrigger("activate");
		// Reparenting under the world's spawn parent keeps the zoom object alive after this object
		// is destroyed. Listing it for destroy-on-death lets a later trigger queue it as obsolete.
		cinematicArmZoom.transform.parent = FindObjectOfType<World>().spawnParent;
		World.destroyOnDeathAdditionalGameObjects.Add(cinematicArmZoom);
	}

}
