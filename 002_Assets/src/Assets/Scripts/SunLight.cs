/*
 * Caches this object's Light in a static so other code can set its intensity to the Start value
 * times a multiplier.
 */
using UnityEngine;

public class SunLight : MonoBehaviour
{
	private static Light myLight;
	public static float sunIntensity;
	//_____________________________________
	
	// Use this for initialization
	void Start () {
	
		myLight = GetComponent<Light>();
		sunIntensity = myLight.intensity;
	}
	
	public static void ChangeLightIntensity(float multiplicator)
	{
		if(myLight)
			myLight.intensity = sunIntensity * multiplicator;
	}
}
