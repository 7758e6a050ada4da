/*
 * Forwards Fenrir animation events to the fight: most handlers call FenrirFight or one of its
 * attack components, set animator triggers, or act on the hero. It also advances fight phases,
 * moves the scene's start point, gates the underground attack on the hero's height and toggles the
 * cliff-hang colliders. It hands the scene from gameplay to a cinematic camera and finally loads
 * the epilogue scene. The hero's HeroController is fetched lazily from World.hero and cached once
 * the hero exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using myClasses;

public class FenrirEvents : MonoBehaviour {

    public FenrirFight fenrirFight;
    public Animator fenrirAnimator;

    HeroController heroController;

    public Intervall leftIntervall, rightIntervall, undergroundIntervall;

    public Collider2D[] cliffHangerColliders;
    public Animator fenrirCinematic;

    public Camera cinematicCamera;
    public GameObject gamePlayFenrinr;
    public Transform newHeroSpawnPoint;

    public Animator ongineGate;

    private const int EPILOGUE = 5;

    void GotoTunnelshockLeft()
    {
        fenrirAnimator.SetTrigger("tunnelshockLeft");
    }

    void GotoTunnelshockRight()
    {
        fenrirAnimator.SetTrigger("tunnelshockRight");
    }

    /// <summary>
    /// Fills the cache only while it is empty and a hero exists; otherwise heroController is left
    /// as it was, which may be null.
    /// </summary>
    void SetHeroController()
    {
        if(! heroController && World.hero){
            heroController = World.hero.GetComponent<HeroController>();
        }
    }

    HeroController LazyHeroController
    {
        get
        {
            SetHeroController();
            return heroController;
        }
    }

    void PlayBossFightIntro()
    {
        fenrirFight.playShowdownCinematic.ExecuteBeforeFight();
    }

    /// <summary>
    /// Setting Phase to 0 starts the fight after the intro; the cinematic overlay camera is
    /// disabled only if an instance exists.
    /// </summary>
    void StartBossFight()
    {
        fenrirFight.playShowdownCinematic.FinishIntro();
        fenrirFight.Phase = 0;

        if(CinematicOverlayCamera.GetInstance()){
            CinematicOverlayCamera.GetInstance().DisableCamera();
        }
    }

    /// <summary>
    /// Sets the smash or underground attack's executingHit flag back to false when the animation
    /// reports that the hit is over.
    /// </summary>
    void AttackExecutionHasStopped()
    {
        fenrirFight.fenrirSmashOrUndergroundAttack.executingHit = false;
    }

    void ExecuteDeathWave()
    {
        fenrirFight.StartDeathWave();
    }

    void GoToLetterAnimation()
    {
        fenrirFight.GoToLetterAnimation();
    }
    
    void OpenTubes()
    {
        fenrirFight.OpenTubes();
    }

    void CloseGates()
    {
        fenrirFight.CloseGates();
    }
    void OpenGates()
    {
        fenrirFight.OpenGates();
    }

    void HitHeroWithHand()
    {
        fenrirFight.fenrirSmashOrUndergroundAttack.HitHeroWithHand();
    }

    void ActivateRightHandForLightAttack()
    {
        fenrirFight.ActivateRightHandForLightAttack();
    }

    void DeactivateRightHandForLightAttack()
    {
        fenrirFight.DeactivateRightHandForLightAttack();
    }

    void TriggerMonsterCreation()
    {
        fenrirFight.monsterAttacks.TriggerMonsterCreation();
    }

    void SetNewSpawnPoint()
    {
        // Moves the shared start_point object itself to the new spawn position instead of swapping
        // references to it.
        Transform startPoint = GameObject.FindGameObjectWithTag("start_point").transform;
        startPoint.position = newHeroSpawnPoint.position;
    }

    /// <summary>
    /// Raises both Phase and lastPhase by one, makes the hero drop any carried letter and may move
    /// the spawn point; it does nothing once the hero has died.
    /// </summary>
    void BeginNextPhase()
    {
        if (HeroController.heroDied) return;

        fenrirFight.Phase++;
        fenrirFight.lastPhase++;

        LetterBehaviour[] letters = FindObjectsOfType<LetterBehaviour>();

        if (LazyHeroController)
        {
            LazyHeroController.DropLetter();
        }

        // For example, a memorized phase of 2 moves the start point, while 0 or 1 leaves it where
        // it is.
        if (World.GetMemorizedPhase() > 1)
        {
            SetNewSpawnPoint();
        }
    }

    void AttackLightningOnSpawnsorConsequences()
    {
        fenrirFight.DeactivateSpawnsor();
    }

    void LoadEpilogue()
    {
        StartCoroutine(LoadEpilogueAfterResultPanel());
    }

    /// <summary>
    /// Shows the result panel, waits half a second, then loads the scene at build index EPILOGUE.
    /// </summary>
    IEnumerator LoadEpilogueAfterResultPanel()
    {
        MobileManager.Instance.chapterresult.ShowResultPanel(true);
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(EPILOGUE);
    }

    /// <summary>
    /// Only index 1 is handled. When the hero's y lies inside undergroundIntervall, the attack
    /// fires, and the right light-attack hand is deactivated 0.75 seconds later by a by-name call
    /// on this object. Any other index, or a missing hero, does nothing.
    /// </summary>
    void CheckHeroPosition_RecurringEventIndex(int recurringEventIndex)
    {
        if (! LazyHeroController) return;
        
        Vector2 heroPosition = (Vector2) LazyHeroController.transform.position;

        if (recurringEventIndex == 1)
        {
            if( undergroundIntervall.ContainsVertically(heroPosition.y) ){
                fenrirFight.fenrirSmashOrUndergroundAttack.AttackHero();
                StartCoroutine(Wait.CallMethod(0.75f, "DeactivateRightHandForLightAttack", gameObject));
            }

            return;
        }
    }

    void TriggerFenrirAgroAttack()
    {
        fenrirFight.fenrirAgroAttack.OnTriggerEvent();
    }

    void TriggerPlayerCreatesWords()
    {
        fenrirFight.playerCreatesWord.OnTriggerEvent();
    }

    void TriggerFenrirDeactivatesSpawnsor()
    {
        fenrirFight.fenrirDeactivateSpawnsorAttack.OnTriggerEvent();
    }

    void TriggerPlatformLighting()
    {
        fenrirFight.fenrirPlatformLightningAttack.OnTriggerEvent();
    }

    /// <summary>
    /// The hero is forced to let go of a cliff, for 1 second, only when cliff hanging is being
    /// turned off.
    /// </summary>
    void ForceHeroOfCliff(bool condition)
    {
        if (! condition)
        {
            SetHeroController();
            StartCoroutine(heroController.ForceletgoOfCliffFor(1f));
        }
    }

    /// <summary>
    /// Takes an int flag: 1 enables every cliff-hang collider, and any other value disables them
    /// all and forces the hero off the cliff.
    /// </summary>
    void EnableCliffHangers_BitCondition(int bitCondition)
    {
        bool condition = bitCondition == 1;
        foreach (Collider2D col in cliffHangerColliders)
        {
            col.enabled = condition;
        }

        ForceHeroOfCliff(condition);
    }

    void DisableHero()
    {
        StartCoroutine(World.hero.GetComponent<HeroController>().DisableHero());
    }

    void EndStingEffect()
    {
        SetHeroController();

        // The sting effect is ended only if the hero is currently intoxicated.
        if(heroController.isIntoxicated){
            heroController.EndStingEffect();
        }
    }

    /// <summary>
    /// Turns off the gameplay Fenrir, the follow camera and the hero together once the cinematic
    /// camera has taken over.
    /// </summary>
    void DeactivateGamePlayStuff()
    {
        gamePlayFenrinr.SetActive(false);
        CameraFollow.thisTransform.gameObject.SetActive(false);
        World.hero.SetActive(false);
    }

    void HideFightGarmr()
    {
        fenrirFight.myGarmrController.HideGarmr(true);
    }

    void SwitchToCinematicFenrir()
    {
        fenrirCinematic.SetTrigger("activate");
        cinematicCamera.enabled = true;
        cinematicCamera.GetComponent<AudioListener>().enabled = true;

        GameObject papierOverlay = GameObject.FindGameObjectWithTag("paper_overlay");

        StartCoroutine(CameraManager.PassPaperOverlay(papierOverlay.transform, cinematicCamera));
        // Deactivation waits until the end of the frame, after the paper overlay hand-off has
        // started, so the gameplay objects stay active for the rest of this frame.
        StartCoroutine(Wait.CallMethodAtEndFrame("DeactivateGamePlayStuff", gameObject));

        if(CinematicOverlayCamera.GetInstance()){
            CinematicOverlayCamera.GetInstance().EnableCamera(0.5f);
        }
    }

    void ReconfigureUseMachine()
    {
        fenrirFight.ReconfigureUseMachine();
    }

    void BossMusicDown()
    {
        // Music is lowered only when phase is greater than 2.
        if (fenrirFight.phase > 2)
        {
            Menu.MusicVolumeUp(false, 0.3f);
        }
    }

    public void CamShake()
    {
        MainCamera.ShakeCamera(0.05f, 0.001f);
    }

    void CloseOngineGate()
    {
        ongineGate.SetTrigger("close");
    }

    void CloseOngineGateNoAnimation()
    {
        ongineGate.SetTrigger("closed");
    }
}
