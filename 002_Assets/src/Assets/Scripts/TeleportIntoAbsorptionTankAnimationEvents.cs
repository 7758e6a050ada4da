/*
 * Forwards animation events to TeleportIntoAbsorptionTank and its doom tube, ignoring them while
 * those references are missing.
 */
using UnityEngine;

public class TeleportIntoAbsorptionTankAnimationEvents : MonoBehaviour
{

    public TeleportIntoAbsorptionTank teleportIntoAbsorptionTank;

    //================================================

    void SetTeleporterBusy(int busy)
    {
        if (!teleportIntoAbsorptionTank || !teleportIntoAbsorptionTank.teleporterConfiguratorDoomTube)
            return;

        // Animation events pass an int: 1 marks the tube busy, any other value frees it.
        if (busy == 1)
        {
            teleportIntoAbsorptionTank.teleporterConfiguratorDoomTube.SetTeleporterBusy();
        }
        else
        {
            teleportIntoAbsorptionTank.teleporterConfiguratorDoomTube.SetTeleporterNotBusy();
        }
    }

    public void StartAbsorption()
    {
        if (teleportIntoAbsorptionTank)
        {
            teleportIntoAbsorptionTank.StartAbsorption();
        }
    }

    public void AbsorbtionFinished()
    {
        if (teleportIntoAbsorptionTank)
        {
            teleportIntoAbsorptionTank.AbsorptionEnded();
        }

    }

    /// <summary>
    /// Lets an animation event request the next spawn; the busy and activation checks still apply.
    /// </summary>
    public void CheckToSpawnMonster()
    {
        if (teleportIntoAbsorptionTank)
        {
            teleportIntoAbsorptionTank.CheckToSpawnMonster();
        }
    }
}
