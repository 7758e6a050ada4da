/*
 * Disables myCollider the first time something enters this trigger. When checkGettingOutOfLadder
 * is set, this happens only while the hero is getting out of a ladder. Leaving rearms it, and
 * optionally re-enables the collider.
 */
using UnityEngine;
using myClasses;

public class ColliderDeactivator : MonoBehaviour
{
	public Collider2D myCollider;
	public bool activateOnTriggerExit;

	bool triggerEntered;

	public bool checkGettingOutOfLadder;
	HeroController myHeroController;

	void Start()
	{
		triggerEntered = false;
	}

	private void OnTriggerEnter2D(Collider2D otherCollider)
	{
		if (!triggerEntered) {
			// The hero is looked up lazily, only when the ladder check is enabled.
			if (!checkGettingOutOfLadder || (checkGettingOutOfLadder && MyHeroController ().getOutOfLadder)) {
				triggerEntered = true;
				myCollider.enabled = false;

				Debug.Log ("Collider deactivated");
			}				
		}
	}

	private void OnTriggerExit2D(Collider2D otherCollider)
	{
		// Leaving clears the flag so the next entry can disable the collider again; the collider
		// comes back only with activateOnTriggerExit.
		triggerEntered = false;
		if(activateOnTriggerExit)
		{
			myCollider.enabled = true;
		}
	}

	HeroController MyHeroController()
	{
		if(myHeroController == null) {
			myHeroController = FindObjectOfType<HeroController>();
		}
		return myHeroController;
	}
}
