/*
 * Runs the base cinematic on first entry, then moves every HeroCinematicReactions in the scene
 * that is set to SwitchToBossIntroCinematic.
 */
using UnityEngine;
using myClasses;

public class CinematicTrigger_BossFight : CinematicTrigger
{
	void OnTriggerEnter2D(Collider2D otherCollider)
	{
		if (!cinematicTriggered)
		{
			StartBossFight(otherCollider);
		}
	}
	
	void SetBossFightStartTrigger()
	{
		HeroCinematicReactions[] heroCinematicReactionsInScene = FindObjectsOfType<HeroCinematicReactions>();
		for(int i=0; i<heroCinematicReactionsInScene.Length; i++) {
			if(heroCinematicReactionsInScene[i].reactions == HeroCinematicReactions.Reactions.SwitchToBossIntroCinematic) {
				Transform trans = heroCinematicReactionsInScene[i].transform;
				// Only the local y changes, to -33; x and z are kept.
				trans.localPosition = new Vector3(trans.localPosition.x, -33, trans.localPosition.z);
			}
		}
	}
	
	public void StartBossFight(Collider2D otherCollider) {
		CinematicTrigger_OnTriggerEnter2D(otherCollider);
		SetBossFightStartTrigger();
	}
}
