/*
 * When this chain link is triggered, it sets the Fenrir animator trigger named by triggerName, but
 * only before phase 4.
 */
using UnityEngine;

public class TriggerFenrirAnimationAndNextEvent : RecurringEvent 
{
	public FenrirFight fenrirFight;

	public string triggerName;

	////// Interface /////
	public override void OnTriggerEvent () 
	{
		if (fenrirFight.phase < 4 && triggerName != string.Empty) 
		{
			fenrirFight.SetFenrirTrigger (triggerName);
		}
	}
}
