/*
 * On first trigger entry, runs the base focus change, deactivates disableObject, fires the
 * "activate" trigger on ikarusAnimator, and may enable WordCraft after 0.3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeCameraFocus_Infinity_Room : ChangeCameraFocus
{
	public GameObject disableObject;
	
	public bool enableWordCraft;
	
	public Animator ikarusAnimator;
	
	private void OnTriggerEnter2D ()
	{
		if (!triggerEntered)
		{
			if (enableWordCraft)
			{
				StartCoroutine (EnableWordCraft ());
			}
			CCFTriggerEnter();
			DisableObject();
			
			if (ikarusAnimator)
			{
				ikarusAnimator.SetTrigger("activate");
			}
		}		
	}
	
	void DisableObject ()
	{
		if (disableObject)
		{
			if (disableObject.activeSelf)
			{
				disableObject.SetActive (false);
			}		
		}
	}
	
	IEnumerator EnableWordCraft ()
	{
		yield return new WaitForSeconds(.3f);
		// disableObject has been set inactive by now, but its InfinityRoomTriggers component is
		// still reached through GetComponent.
		disableObject.GetComponent<InfinityRoomTriggers>().EnableWordCraft();
		enableWordCraft = false;
	}
}
