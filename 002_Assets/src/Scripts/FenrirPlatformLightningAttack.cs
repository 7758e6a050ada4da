/*
 * Recurring event that triggers Fenrir's lightning attack and opens the gates.
 */
using UnityEngine;

public class FenrirPlatformLightningAttack : RecurringEvent
{
    public FenrirFight fenrirFight;

    public override void OnTriggerEvent()
    {
        fenrirFight.SetFenrirTrigger("attackLightning");
		fenrirFight.OpenGates();
    }
}
