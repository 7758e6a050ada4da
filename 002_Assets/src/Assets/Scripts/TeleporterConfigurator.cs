/*
 * Coordinates a group of Teleporter slots. ConfigureTeleporters must run first: it builds the
 * teleporters array, links each slot back here, pairs slot i with teleportPositions[i] and sets
 * the enabled state. Slots report through CheckAllSlots, and when allSlotsWithLetters holds a slot
 * calls StartAllLettersTelePort, which starts every slot at once unless the group is busy or shut
 * down and schedules TeleportFinished after slot 0's teleportDuration. teleportIsBusy is set by
 * SetTeleporterBusy and cleared only while shutDownForever is false.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using myClasses;

public class TeleporterConfigurator : MonoBehaviour
{

    private Transform thisTransform;
    protected Teleporter[] teleporters;
    public bool allSlotsWithLetters;
    public Transform[] teleportPositions;
    public bool reconfigureLetterO;
    public bool deactivatedAtStart;
    public bool teleportIsBusy;

    /// <summary>
    /// Once true, nothing here clears the busy state or starts a teleport.
    /// </summary>
    public bool shutDownForever = false;
    //___________________________________

    public bool AllTeleportersAreFree
    {
        get
        {
            // True when at least one slot has no letter in its trigger.
            return teleporters.Any(teleporter => teleporter.IsFree);
        }
    }

    public void SetTeleporterBusy()
    {
        teleportIsBusy = true;
        foreach (Teleporter teleporter in teleporters)
        {
            teleporter.SetTeleporterBusy(true);
        }
    }

    /// <summary>
    /// After a shutdown the group stays busy.
    /// </summary>
    public void SetTeleporterNotBusy()
    {
        if (!shutDownForever)
        {
            foreach (Teleporter teleporter in teleporters)
            {
                teleporter.SetTeleporterBusy(false);
            }

            StartCoroutine(TeleporterNotBusy(0));
        }
    }
	//_____________________________________
	// Use this for initialization

	void Start ()
    {
        thisTransform = transform;
        
        allSlotsWithLetters = false;
	}


    public bool AnyLetterTouchedFromAllTeleporters()
    {
        return teleporters.Any(teleporter => teleporter.AnyLetterTouched());
    }


    public void ConfigureTeleporters(GameObject[] instantiatedTeleporters)
    {
        teleporters = new Teleporter[instantiatedTeleporters.Length];

		// Needs at least as many teleportPositions as teleporters, and each teleporter needs an
		// Audio_Teleporter in its children, which receives its index.
		for (int i = 0; i < teleporters.Length; i++

        ) {
            teleporters[i] = instantiatedTeleporters[i].GetComponent<Teleporter>() as Teleporter;
            teleporters[i].teleportWatcher = this;
            teleporters[i].AsignTeleportPosition(teleportPositions[i]);
            teleporters[i].GetComponentInChildren<Audio_Teleporter>().teleporterIndex = i;
            // Only a true value is copied, so a slot already set to true keeps it.
            if (reconfigureLetterO)
            {
                teleporters[i].reconfigureLetterO = reconfigureLetterO;
            }
        }

        if (deactivatedAtStart)
        {
            EnableTeleporters(false);
        }
        else
        {
            EnableTeleporters(true);
        }
    }

    public IEnumerator TeleporterNotBusy(float waitTime)
    {
        if (!shutDownForever)
        {
            teleportIsBusy = false;
        }
        yield return new WaitForSeconds(0);
    }

    public void TeleporterBusy(bool condition)
    {
        if (!shutDownForever)
        {
            teleportIsBusy = condition;
        }
    }

    private void GetTeleportPositions()
    {
        teleportPositions = new Transform[thisTransform.childCount];

        for (int i = 0; i < thisTransform.childCount; ++i)
        {
            teleportPositions[i] = thisTransform.GetChild(i);
        }
    }

    public void CheckAllSlots()
    {
        // True only when every slot reports a centred letter; an empty array gives true.
        allSlotsWithLetters = true;
        for (int i = 0; i < teleporters.Length; ++i)
        {
            if (!teleporters[i].onTeleportingPosition)
            {
                allSlotsWithLetters = false;
                break;
            }
        }

    }

    /// <summary>
    /// Fires goto_busy on every slot after waitTime seconds.
    /// </summary>
    public IEnumerator AllTeleportersGoToBusy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        foreach (Teleporter _teleporter in teleporters)
        {
            _teleporter.GoToBusy();
        }
    }

    private void AllTeleportersGoToNotBusy()
    {
        if (!shutDownForever)
        {
            foreach (Teleporter _teleporter in teleporters)
            {
                _teleporter.GoToNotBusy();
            }
        }
    }

    public IEnumerator EnableTeleportersIn(float waitTime, bool condition)
    {
        yield return new WaitForSeconds(waitTime);
        foreach (Teleporter teleporter in teleporters)
        {
            teleporter.EnableTeleporter(condition);
        }
    }

    public void EnableTeleporters(bool condition)
    {
        foreach (Teleporter teleporter in teleporters)
        {
            teleporter.EnableTeleporter(condition);
        }
    }

	public virtual void StartAllLettersTelePort()
	{
		if(!teleportIsBusy && !shutDownForever)
		{
			for(int i = 0; i < teleporters.Length; i++)
			{
				teleporters[i].StartLetterTelePort();
			}

			// TeleportFinished is invoked by name, so renaming it or its overrides breaks the
			// call; it uses slot 0's duration and needs at least one slot.
			StartCoroutine(Wait.CallMethod(teleporters[0].teleportDuration, "TeleportFinished", gameObject));

		}
    }

	/// <summary>
	/// Hook for subclasses, run once the group's teleport time has passed.
	/// </summary>
	public virtual void TeleportFinished()
	{
    }


}
