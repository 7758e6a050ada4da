/*
 * On the first entry into the trigger, forces the hero to run in direction 1 with horizontal
 * movement blocked and fires the child animator's activate trigger. It then enables
 * FenrirFight.PreviouslyCreatedInstance and hands it to FenrirEvents, and adjusts respawn, camera,
 * music and hint state.
 */
using UnityEngine;

public class CoverUp : MonoBehaviour
{
    bool triggerEntered;

    void Start()
    {
        triggerEntered = false;
    }


    void OnTriggerEnter2D()
    {
        ActivateFenrir();
    }

    void ActivateFenrir() 
    {
        // triggerEntered turns every later entry into a no-op.
        if (!triggerEntered)
        {
            HeroController heroController = World.hero.GetComponent<HeroController>();
            heroController.BlockHorizontalMovement(true, true, false);
            heroController.forceRunning = true;
            heroController.forceRunningDirection = 1;
            triggerEntered = true;
            Animator animator = this.gameObject.GetComponentInChildren<Animator>();
            animator.SetTrigger("activate");
            FenrirEvents fenrirEvents = animator.gameObject.GetComponent<FenrirEvents>();
            FenrirFight fenrirFightInstance = FenrirFight.PreviouslyCreatedInstance;
            fenrirFightInstance.gameObject.SetActive(true);
            fenrirEvents.fenrirFight = fenrirFightInstance;
            ForbidLettersToRespawnWhenHeroDies();
            CameraFollow.resetCamera = false;
            SetUpMusic();
            HintSystem.Instance.IdOfCurrentHintArea = -1;
        }
    }
    /// <summary>
    /// world.objectsReset is indexed in parallel with world.spawnObjects. Entries whose object has
    /// a LetterChilds component are set to false.
    /// </summary>
    void ForbidLettersToRespawnWhenHeroDies()
    {
        World world = GameObject.FindWithTag("world").GetComponent<World>();
        for(int objectCounter = 0; objectCounter < world.spawnObjects.Length; objectCounter++)
        {
            if (world.spawnObjects[objectCounter].GetComponent<LetterChilds>())
            {
                world.objectsReset[objectCounter] = false;
            }
        }
    }
    /// <summary>
    /// Lowers the music volume by 10 through the Audio component and plays its entries "0-0" and
    /// "1-1".
    /// </summary>
    void SetUpMusic()
    {
        Audio audioScript = this.GetComponent<Audio>();
        audioScript.MusicVolumeDown(10);
        audioScript.PlayAudio_Source_Audio("0-0");
        audioScript.PlayAudio_Source_Audio("1-1");
    }
}
