/*
 * Shakes the main camera when this object is near the hero. The strength falls linearly with
 * squared distance and reaches zero at 2000.
 */
using UnityEngine;

public class CamShake : MonoBehaviour 
{
	public void ShakeCam(float intensity)
	{
		HeroController heroController = World.myHeroController;

		if(heroController)
		{
			float tempSqMagnitude = (	gameObject.transform.position - 
										heroController.gameObject.transform.position).sqrMagnitude;
			// A squared distance below 2000 means a distance under about 44.7 units. For example,
			// intensity 2 at squared distance 1000 gives 0.1/2000*1000 = 0.05.
			if(tempSqMagnitude < 2000)
				MainCamera.ShakeCamera((0.05f*intensity)/2000*(2000-tempSqMagnitude), 0.001f);
		}
	}
}
