/*
 * Shows the boss health bar, positions it per aspect ratio and passes FenrirFight's phase number
 * to the animator's damage value.
 */
using myClasses;

using UnityEngine;
using UnityEngine.UI;

public class HealthBarController : MonoBehaviour 
{
	
	public Animator myAnimator;
	
	public void EnableHealthBar(bool condition)
	{
		Debug.Log("Adjusting Health Bar position to screen aspect ratio");

		gameObject.SetActive(condition);
		// Unmatched aspects keep the current position, and if several checks match, the last one
		// wins.
		if (AspectUtility.Is2to1Aspect())
		{
			transform.localPosition = new Vector3(-0.19f, 13.8f, 0);
		}
		if (AspectUtility.IsAspect_16_9())
		{
			transform.localPosition = new Vector3(-0.19f, 13.8f, 0);
		}
		if (AspectUtility.IsAspect_16_10())
		{
			transform.localPosition = new Vector3(-0.19f, 14.6f, 0);
		}
	}
	
	public void SetHealth(int damage)
	{
		myAnimator.SetInteger("damage", damage);
	}
}
