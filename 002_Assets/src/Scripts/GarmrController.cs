/*
 * Controls Garmr: showing and hiding him, driving his animator, throwing bomb matrices and sending
 * a random bad word's letters from Garmr's spawnsor to the teleporters. That spawnsor is looked up
 * by tag at the end of the first frame, and ThrowLettersInSeconds needs the lookup to have
 * happened. FenrirFight calls ThrowBombs and GarmrActive.
 */
using System.Collections;
using myClasses;
using System.Collections.Generic;
using System;

using UnityEngine;

using UnityEngine.UI;

public class GarmrController : MonoBehaviour
{
    private GameObject myGarmr;

    public FenrirFight fenrirFight;
    private Animator garmrAnimator;

    void Awake() 
    {
        myGarmr = gameObject;
        garmrAnimator = myGarmr.GetComponentInChildren<Animator>();

        // Seeds the last word, so a first random pick of evil is replaced.
        lastWordCreated = "evil";

        StartCoroutine(GetGarmrUseMachineAtEndOfFrame());
    }

    private IEnumerator GetGarmrUseMachineAtEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        garmrUseMachine = GameObject.FindGameObjectWithTag("boss_fight_spawnsor_garmr").GetComponent<UseMachine>();
    }

    public void GarmrActive(bool condition)
    {
        while(myGarmr == null)
        {
            myGarmr = gameObject;
        }
        myGarmr.SetActive(condition);
    }

    private UseMachine garmrUseMachine;


    public BombController myBombController;
    /// <summary>
    /// Waits, starts the throw animation and spawns the bombs 0.7 s later. The throwing state ends
    /// 3.5 s after that before phase 3, or 4.5 s from phase 3 on.
    /// </summary>
    public IEnumerator ThrowBombs(float seconds)
    {
        yield return new WaitForSeconds (seconds);

        SetGarmrTrigger("throw_bombs");
        SetGarmrBoolTrue("throwing_bombs");
        yield return new WaitForSeconds(0.7f); 

        // The first matrix argument is 3 before phase 3 and 4 afterwards.
        myBombController.InstantiateBombMatrix(World.GetMemorizedPhase() < 3 ? 3 : 4, 1.5f);

        yield return new WaitForSeconds(World.GetMemorizedPhase() < 3 ? 3.5f : 4.5f); 
        SetGarmrBoolFalse("throwing_bombs");
    }
    
    public IEnumerator SetGarmrTriggerInSeconds(float seconds, string trigger)
     {
         yield return new WaitForSeconds (seconds);         
         SetGarmrTrigger(trigger);
     }

    public void SetGarmrTrigger(string trigger)
    {
        garmrAnimator.SetTrigger(trigger);
    }

    public void SetGarmrBoolTrue(string boolean)
    {
        garmrAnimator.SetBool(boolean, true);
    }

    public void SetGarmrBoolFalse(string boolean)
    {
        garmrAnimator.SetBool(boolean, false);
    }

    private string lastWordCreated;

    public IEnumerator ThrowLettersInSeconds(float seconds)
    {
        yield return new WaitForSeconds (seconds);

        garmrAnimator.SetTrigger("throw_letters");
        yield return new WaitForSeconds(1.2f); 

        int randomIndex = UnityEngine.Random.Range(0, fenrirFight.BadWords.Length);
        string randomMonsterWord = fenrirFight.BadWords[randomIndex];
        
        // A repeat of the last word is replaced by the next one in the list, wrapping around. With
        // 5 words, a repeat at index 4 gives index 0, and with a single word it stays the same.
        if(randomMonsterWord == lastWordCreated)
        {
            randomMonsterWord = fenrirFight.BadWords[(randomIndex + 1) % fenrirFight.BadWords.Length];
        }

        // Marks Garmr as the source, so GoToLetterAnimation skips the hero-only achievement.
        fenrirFight.activeSpawnsorType = FenrirFight.activeSpawnsorTypes.GARMR;

        StartCoroutine(
               garmrUseMachine.StartLettersMovementToTeleporters(randomMonsterWord.GetWordLetters()));

        lastWordCreated = randomMonsterWord;
    }
    
    public void HideGarmr(bool condition)
    {
        gameObject.SetActive(!condition);
    }
}
