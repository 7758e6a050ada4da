/*
 * Drives a looping room through trigger objects whose triggerType picks their role: enable_loop
 * starts the loop once, fall respawns whatever drops in, and run_left/run_right are the portal
 * edges. Entering an edge force-runs the hero toward it and disables all portal triggers. Update
 * then waits until the hero is past the far trigger and calls Beam, which teleports the hero just
 * outside the opposite camera edge together with any pushed letters. Once the hero clears the
 * arrival side, control returns and the triggers are re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System.Collections.Generic;

public class InfinityRoomTriggers : MonoBehaviour
{

    /// <summary>
    /// Positions in portalTriggers.triggerList of the left and right portal triggers, which
    /// ActivateTriggers sets half a visible camera width either side of cameraLerpToPosition.
    /// </summary>
    private const int leftTriggerIndex = 3;
    private const int rightTriggerIndex = 4;

    public Transform cameraLerpToPosition;
    public PortalTriggers portalTriggers;
    public Transform respawnPoint;
    public string triggerType;
    private HeroController heroController;
    private Transform thisTransform;
    /// <summary>
    /// ForceRun sets willBeam for the run toward the portal, and Beam sets justBeamed until the
    /// hero clears the arrival side. The two are never true together, because Beam clears one as it
    /// sets the other and ForceRun only runs when both are false.
    /// </summary>
    private bool justBeamed = false;
    private bool willBeam = false;
    /// <summary>
    /// Letters the hero was pushing into a run trigger; Beam shifts them along with the hero and
    /// then empties the list.
    /// </summary>
    private List<GameObject> lettersBeingPushed;
    private bool triggerActivated = false;
    /// <summary>
    /// Beam treats this as the camera's half-height, so half the visible width is this value times
    /// the screen aspect ratio.
    /// </summary>
    private float overrideCameraOrthographicSize = 24;
    public float redTriggerPushForce = 1;
    public Animator infinityAnimator;
    public Assets infinityAsset;
    public Animator ikarusAnimator;

    void Start()
    {
        overrideCameraOrthographicSize = 24.0f;
        thisTransform = transform;
        willBeam = false;
        justBeamed = false;
        lettersBeingPushed = new List<GameObject>();
        triggerActivated = false;
        redTriggerPushForce = 1;
    }

    void Update()
    {
        // Run phase: the hero is beamed once it is more than one collider width beyond the trigger
        // on its running side. For example, with run_left, the index-3 trigger at x = -40 and a
        // width of 2, this happens once x < -42.
        if (willBeam == true)
        {
            bool heroIsOnOtherSide = false;

            if (triggerType == "run_left")
            {
                Transform rightTrigger = portalTriggers.triggerList[leftTriggerIndex].transform;

                if (heroController.thisTransform.position.x < rightTrigger.position.x - heroController.normalBodyColliderSize.w)
                {
                    Beam();
                }
            }

            if (triggerType == "run_right")
            {
                Transform leftTrigger = portalTriggers.triggerList[rightTriggerIndex].transform;

                if (heroController.thisTransform.position.x > leftTrigger.position.x + heroController.normalBodyColliderSize.w)
                {
                    Beam();
                }
            }
        }
        else if (justBeamed == true)
        {
            bool heroIsOnOtherSide = false;

            if (triggerType == "run_left")
            {
                Transform leftTrigger = portalTriggers.triggerList[rightTriggerIndex].transform;

                if (heroController.thisTransform.position.x < leftTrigger.position.x - heroController.normalBodyColliderSize.w)
                {
                    heroIsOnOtherSide = true;
                }
            }

            if (triggerType == "run_right")
            {
                Transform rightTrigger = portalTriggers.triggerList[leftTriggerIndex].transform;

                if (heroController.thisTransform.position.x > rightTrigger.position.x + heroController.normalBodyColliderSize.w)
                {
                    heroIsOnOtherSide = true;
                }
            }

            if (heroIsOnOtherSide)
            {
                heroController.forceRunning = false;
                heroController.blockMovent = false;
                justBeamed = false;
                willBeam = false;

                foreach (GameObject trigger in portalTriggers.triggerList)
                {
                    trigger.SetActive(true);
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
    }

    public void EnableWordCraft()
    {
        infinityAnimator.SetBool("camera_centered", true);
        infinityAsset.ActivateAsset(true, "loop", null);
        ActivateTriggers();
        triggerActivated = true;
    }

    /// <summary>
    /// heroController is looked up on every entry. Update can rely on it because willBeam is only
    /// set by ForceRun, which is reached from here.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        heroController = World.hero.GetComponent<HeroController>();

        // Runs only once per instance, because EnableWordCraft sets triggerActivated.
        if ((triggerType == "enable_loop") && (!triggerActivated))
        {
            EnableWordCraft();
            ikarusAnimator.SetTrigger("activate");
		}
        else if (triggerType == "fall")
        {
            // Any collider is moved to the respawn point. In a trigger whose name contains "Red",
            // the player lands one unit further right and its vertical velocity is zeroed, so the
            // fall speed is not carried over.
            collider.transform.position = respawnPoint.position;

            if (name.Contains("Red") && gameObject.name.Contains("Red") && collider.tag == "Player")
            {

                collider.transform.position = new Vector3(respawnPoint.position.x + 1, respawnPoint.position.y, respawnPoint.position.z);
                Vector2 newVelocity = heroController.thisRigidBody.velocity;
                newVelocity.y = 0;
                heroController.thisRigidBody.velocity = newVelocity;
            }
        }
        else
        {
            if (heroController.pullingLetter)
            {
                heroController.PullingBools(false);
                heroController.animator.SetBool("pushLetter", false);
                heroController.pushLetter = false;
            }

            bool shouldForceRunning = true;

            // A letter causes a force-run only on its first entry while the hero is pushing it,
            // and is then remembered for Beam. A letter that is not being pushed and is already
            // past the trigger on the running side is beamed on its own.
            if (collider.CompareTag("letter"))
            {
                shouldForceRunning = false;

                if (heroController.pushLetter)
                {
                    if (!lettersBeingPushed.Contains(collider.gameObject)) {
                       lettersBeingPushed.Add(collider.gameObject);
                        shouldForceRunning = true;
                    }
                }
                else
                {
                    if (triggerType == "run_right")
                    {
                        if (collider.transform.position.x > thisTransform.position.x)
                        {
                            BeamLetter(collider, "toLeft");
                        }
                    }

                    if (triggerType == "run_left")
                    {
                        if (collider.transform.position.x < thisTransform.position.x)
                        {
                            BeamLetter(collider, "toRight");
                        }
                    }
                }
            }

            // No new run starts while a beam is pending or the hero has not yet cleared the
            // arrival side.
            if ((willBeam == true) || (justBeamed == true))
            {
                shouldForceRunning = false;
            }

            if (shouldForceRunning)
            {

                // The hero must enter from the inner side: right of a run_left trigger, giving
                // direction -1, or left of a run_right trigger, giving 1.
                if (triggerType == "run_left")
                {
                    if (heroController.transform.position.x > thisTransform.position.x)
                    {
                        ForceRun(-1);
                    }
                }

                if (triggerType == "run_right")
                {
                    if (heroController.transform.position.x < thisTransform.position.x)
                    {
                        ForceRun(1);
                    }
                }
            }


        }
    }



    #region
    /// <summary>
    /// Places the letter 1.5 units above the opposite portal trigger, chosen by triggerType, with z
    /// set to 0, and gives it a horizontal speed of 10. "toRight" negates that speed, so a letter
    /// from run_left appears at the right trigger moving left, and one from run_right appears at
    /// the left trigger moving right. The collider must carry a LetterBehaviour.
    /// </summary>
    private void BeamLetter(Collider2D collider, string dir)
    {
        Transform leftTrigger = portalTriggers.triggerList[leftTriggerIndex].transform;

        if (triggerType == "run_right")
        {

            collider.transform.position = new Vector3(portalTriggers.triggerList[leftTriggerIndex].transform.position.x, portalTriggers.triggerList[leftTriggerIndex].transform.position.y + 1.5f, 0);
        }
        else if (triggerType == "run_left")
        {
            collider.transform.position = new Vector3(portalTriggers.triggerList[rightTriggerIndex].transform.position.x, portalTriggers.triggerList[rightTriggerIndex].transform.position.y + 1.5f, 0);
        }

        Rigidbody2D rigidbody = collider.GetComponent<LetterBehaviour>().thisRigisbody2D;

        Vector2 newVel = new Vector2(10, 0);

        if (dir == "toRight")
        {
            newVel.x = -newVel.x;
        }

        rigidbody.velocity = newVel;
    }

    /// <summary>
    /// Enables all portal triggers and sets the two edge triggers one visible camera width apart,
    /// centred on cameraLerpToPosition at local height 4.39. The width is the world distance
    /// between the bottom screen corners, so it follows the current camera and resolution.
    /// </summary>
    private void ActivateTriggers()
    {
        Debug.Log("Triggers Activated!!");
        foreach (GameObject trigger in portalTriggers.triggerList)
        {
            trigger.SetActive(true);
        }

        float aspectRatio = Screen.width * 1.0f / Screen.height * 1.0f;
        float orthSize = thisTransform.GetChild(0).position.x;
        Vector3 heroPosForCamera = Camera.main.WorldToScreenPoint(cameraLerpToPosition.position);

        Vector3 camLeftside = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        Vector3 camRightside = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        // Example: a visible width of 85 puts each edge trigger 42.5 units from
        // cameraLerpToPosition.
        float width = Vector3.Distance(camLeftside, camRightside);

        Vector3 leftTriggerPosition = cameraLerpToPosition.position;
        leftTriggerPosition.x -= width / 2;
        portalTriggers.triggerList[leftTriggerIndex].transform.position = leftTriggerPosition;

        Vector3 leftTriggerLocalPosition = portalTriggers.triggerList[leftTriggerIndex].transform.localPosition;
        leftTriggerLocalPosition.y = 4.39f;
        portalTriggers.triggerList[leftTriggerIndex].transform.localPosition = leftTriggerLocalPosition;

        Vector3 rightTriggerPosition = cameraLerpToPosition.position;
        rightTriggerPosition.x += width / 2;
        portalTriggers.triggerList[rightTriggerIndex].transform.position = rightTriggerPosition;

        Vector3 rightTriggerLocalPosition = portalTriggers.triggerList[rightTriggerIndex].transform.localPosition;
        rightTriggerLocalPosition.y = 4.39f;
        portalTriggers.triggerList[rightTriggerIndex].transform.localPosition = rightTriggerLocalPosition;

        // The two light walls get fixed local positions only when AspectUtility.Is2to1Aspect is
        // true, or when wantedAspectRatio is above 1.55 and at most 1.9. Any other aspect leaves
        // them unchanged.
        if (AspectUtility.Is2to1Aspect())
        {
            portalTriggers.transform.parent.transform.Find("loop_lightwall_7").gameObject.transform.localPosition = new Vector3(-81.8f, 4.39f, 0);
            portalTriggers.transform.parent.transform.Find("loop_lightwall_8").gameObject.transform.localPosition = new Vector3(67.8f, 4.39f, 0);
        }
        else if (AspectUtility.wantedAspectRatio <= 1.9f && AspectUtility.wantedAspectRatio > 1.55f)
        {
            portalTriggers.transform.parent.transform.Find("loop_lightwall_7").gameObject.transform.localPosition = new Vector3(-77.3f, 4.39f, 0);
            portalTriggers.transform.parent.transform.Find("loop_lightwall_8").gameObject.transform.localPosition = new Vector3(66.1f, 4.39f, 0);
        }
    }

    /// <summary>
    /// Takes movement away from the player and runs the hero in runningDirection. The hero uses
    /// pushing speed when a letter is lifted or pushed and running speed otherwise. The method then
    /// arms willBeam and disables every portal trigger for the run.
    /// </summary>
    private void ForceRun(int runningDirection)
    {
        heroController.blockMovent = true;
        heroController.forceRunning = true;
        heroController.forceRunningDirection = runningDirection;

        if (heroController.liftedLetter)
        {
            heroController.forceRunningSpeed = heroController.pushingSpeed;
            heroController.animator.SetFloat("walkIdleIndex", 1);
        }
        else if (heroController.pushLetter)
        {
            heroController.forceRunningSpeed = heroController.pushingSpeed;
            heroController.pushLetterBools(true);
            heroController.animator.SetFloat("pushWalkIndex", 1);
        }
        else
        {
            heroController.forceRunningSpeed = heroController.runningSpeed;
        }

        willBeam = true;

        foreach (GameObject trigger in portalTriggers.triggerList)
        {
            trigger.SetActive(false);
        }

        // Re-enabled after the loop so that, if this object is itself one of the listed triggers,
        // its Update keeps running to perform the beam.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Moves the hero two collider widths outside the opposite camera edge, keeping its y. Each
    /// pushed letter moves by the same x offset, so it keeps its distance from the hero.
    /// </summary>
    private void Beam()
    {
        float aspectRatio = Screen.width * 1.0f / Screen.height * 1.0f;
        // Example: a 16:9 screen gives 1.78 × 24 ≈ 42.7, so with the camera at x = 0 a run_left
        // hero lands at 42.7 + 2w.
        float leftSideCamera = Camera.main.transform.position.x - aspectRatio * overrideCameraOrthographicSize;
        float rightSideCamera = Camera.main.transform.position.x + aspectRatio * overrideCameraOrthographicSize;
        float heroPos = heroController.transform.position.x;

        float deltaPosition = 0f;

        if (triggerType == "run_left")
        {
            heroController.transform.position = new Vector3(rightSideCamera + 2f * heroController.normalBodyColliderSize.w, heroController.thisTransform.position.y, 0f);
            deltaPosition = heroController.transform.position.x - heroPos;
        }
        else if (triggerType == "run_right")
        {
            heroController.transform.position = new Vector3(leftSideCamera - 2f * heroController.normalBodyColliderSize.w, heroController.thisTransform.position.y, 0f);
            deltaPosition = heroController.transform.position.x - heroPos;
        }

        foreach (GameObject letter in lettersBeingPushed) {

            letter.transform.position = new Vector3(letter.transform.position.x + deltaPosition, letter.transform.position.y, 0);
        }

        lettersBeingPushed.Clear();

        willBeam = false;
        justBeamed = true;
    }

    #endregion
}
