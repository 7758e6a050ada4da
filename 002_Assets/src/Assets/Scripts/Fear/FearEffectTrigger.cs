/*
 * Reacts only to the first 2D trigger entry, which disarms it, and intoxicates the hero and starts
 * the sting effect only if stingEffect is -1.
 */
using UnityEngine;

public class FearEffectTrigger : MonoBehaviour 
{

	private MainCamera mainCameraScript;

	private bool triggerActive;

	// Use this for initialization
	private void Start () 
	{
		triggerActive = true;
		mainCameraScript = Camera.main.GetComponent<MainCamera>();
	}

	private void OnTriggerEnter2D()
	{
		if(triggerActive)
		{
			triggerActive = false;

			if(mainCameraScript.stingEffect == -1)
			{
				World.myHeroController.isIntoxicated = true;
				mainCameraScript.StartStingEffect();
			}
		}
	}
}
