/*
 * Reacts when a collider tagged "shoot_machine" enters this trigger, applying the reaction picked
 * in smReactions. The entering machine's ShootMachine is cached in shootMachineScript, and the
 * reaction methods change its flags, position and audio: loading schedules the gate animation and
 * registers the machine with the grandparent's Assets, stopping snaps it to a marker, and
 * configuring reparents it and arms its weapon.
 */
using System.Collections.Generic;
using UnityEngine;
using myClasses;

public class ShootMachineConfigurator : MonoBehaviour
{
    private Transform thisTransform;
    public enum SootMachineReactions
    {
        EnterLoadMachine,
        StopMachine,
        ConfigureWeapon,
        DoNothing,
    }

    /// <summary>
    /// DoNothing reaches the default branch, so the machine is left untouched.
    /// </summary>
    public SootMachineReactions smReactions;

    public Animator loadMachineAnimator;
    private ShootMachine shootMachineScript;
    public Transform smPositionMarker;

    private void Start()
    {
        thisTransform = transform;
    }


    private void OnTriggerEnter2D(Collider2D theTrigger)
    {
        if (theTrigger.tag == "shoot_machine")
        {
            // ConfigureWeapon reads this field instead of taking the script as a parameter, so it
            // must be set before the switch runs.
            shootMachineScript = theTrigger.GetComponent<ShootMachine>();
            switch (smReactions)
            {
                case SootMachineReactions.EnterLoadMachine:
                    EnterLoadMachine(shootMachineScript);
                   break;
                case SootMachineReactions.StopMachine:
                    StopMachine(shootMachineScript);
                    break;
                case SootMachineReactions.ConfigureWeapon:
                    ConfigureWeapon(theTrigger.transform);
                    break;
                default:
                    break;
            }

        }

    }

    void OpenFirstGate()
    {
        
        loadMachineAnimator.SetTrigger("activate");
    }


    void SwitchWcToJustWords(ShootMachine shootMachineScript)
    {
        shootMachineScript.assetScript.keepActivated = true;
        shootMachineScript.assetScript.wordCraftWords = new List<string>();

        WordCraft.SwitchAllowedToJustWord("move-remote", "!", false); 
    }

    void EnterLoadMachine(ShootMachine shootMachineScript)
    {
        shootMachineScript.keepOnMoving = true;
        SwitchWcToJustWords(shootMachineScript);

         StartCoroutine(Wait.CallMethod(2f, "OpenFirstGate", gameObject));

        // Overwrites the first slot of the grandparent's childAssets, so that Assets component
        // needs at least one entry.
        thisTransform.parent.parent.GetComponent<Assets>().childAssets[0] =
          shootMachineScript.myTransform.GetComponent<Assets>();

        shootMachineScript.gameObject.GetComponentInChildren<Audio>().PlayAudio_Source_Audio("0-0");
    }


    void StopMachine(ShootMachine shootMachineScript)
    {
        shootMachineScript.keepOnMoving = false;
        shootMachineScript.moveMachine = false;
        shootMachineScript.SetMoveIndex(1);

        shootMachineScript.actualSpeed = 0;
        // Speed is zeroed before the snap to smPositionMarker, so the machine stays at the marker.
        shootMachineScript.myTransform.position = smPositionMarker.position;
        shootMachineScript.gameObject.GetComponentInChildren<Audio>().PlayAudio_Source_Audio("1-2");
    }

    void ConfigureWeapon(Transform shootMachine)
    {
        shootMachineScript.keepOnMoving = false;
        shootMachineScript.moveMachine = false;
        // Making the machine a sibling of this trigger means it follows this trigger's parent in
        // the transform hierarchy.
        shootMachine.parent = thisTransform.parent;
        shootMachineScript.GotToMove( false);
        shootMachineScript.weaponActive = true;
        shootMachineScript.GoToActivateWeapon();

        shootMachineScript.gameObject.GetComponentInChildren<Audio>().StopSound_AudioSource(0);
        shootMachineScript.gameObject.GetComponentInChildren<Audio>().PlayAudio_Source_Audio("1-2");
    }

}
