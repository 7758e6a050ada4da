using UnityEngine;

// The doom tube's teleporters: teleported letters end in the absorption tank
public class TeleporterConfiguratorDoomTube : TeleporterConfigurator
{
    public TeleportIntoAbsorptionTank teleportIntoAbsorptionTank;
    public GameObject LettersEndPosition;

    public override void TeleportFinished()
    {
        foreach (Teleporter teleporter in teleporters)
        {
            teleporter.SetLetterParent(LettersEndPosition.transform);
        }
    }
}
