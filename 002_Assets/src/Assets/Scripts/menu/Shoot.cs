/*
 * Aims a turret's two rotation axes at a target, usually the hero, and sets the animator's "shoot"
 * flag once the firing axis is fully aligned. Each frame Update takes the hero as target if none
 * is set. Unless error or ignore is set, it aims only when the hero is alive, not in cover, more
 * than 3 units below the turret and within shootDistance horizontally; a target that is not the
 * hero skips the distance test. Aiming blends both axes using a shared targetState. Any failed
 * check resets the aim to idleTarget, clears the shoot and target mode flags, and still runs the
 * sonar ray check.
 */
using UnityEngine;
using myClasses;

public class Shoot : MonoBehaviour
{
    public Transform[] rotationAxes;
    private Animator myAnimator;

    public Transform target;
    public Transform shootBarrel;
    public Transform idleTarget;

    HeroController myHeroController;

    private Transform thisTransform;
    public Transform debugSphere;

    private float distanceToTarget;

    public int shootDistance;

    private float targetState;
    private float targetSpeed;

    public Munition munitionScript;

    private bool error;

    public bool ignore;

    public LayerMask targetLayerMask;

    // Use this for initialization
    void Start ()
    {
        thisTransform = transform;
        // The first child must carry a Munition component.
        munitionScript = thisTransform.GetChild(0).GetComponent<Munition>();
        AnimationManager.GetMainAnimator(thisTransform, ref this.myAnimator);
        shootDistance = 15;
        targetState = 0f;
        targetSpeed = 0.5f;
        error = false;
        ignore = false;
    }

    void Update()
    {
        GetHero();

        // Follow Target
        if (target && !error && !ignore)
        {
            // This value is signed: it is positive when the turret is to the right of the target.
            distanceToTarget = thisTransform.position.x - target.position.x;

            // Shoot
            if (!Covering() && !HeroController.heroDied)
            {
                if (target.position.y < thisTransform.position.y - 3f)
                {
                    // Targets set through ReplaceTargetWith that are not the hero are aimed at at
                    // any distance.
                    if (Mathf.Abs(distanceToTarget) < shootDistance || target != World.hero.transform)
                    {
                        GoToTargetMode(true);
                        RotateToTarget(target, true);
                    }
                    else
                    {
                       ResetTargetState();
                        RotateToTarget(idleTarget);
                        munitionScript.OneShotOut(false);
                        GoToShoot(false);
                        GoToTargetMode(false);

                        bool sonarsanswerInTime = WhiteBubbleInFrontOfShoot();
                    }
                }
                else
                {
                    ResetTargetState();
                    RotateToTarget(idleTarget);
                    munitionScript.OneShotOut(false);
                    GoToShoot(false);
                    GoToTargetMode(false);
                    bool sonarsanswerInTime = WhiteBubbleInFrontOfShoot();
                }
            }
            else
            {
                ResetTargetState();
                RotateToTarget(idleTarget);
                munitionScript.OneShotOut(false);
                GoToShoot(false);
                GoToTargetMode(false);
                bool sonarsanswerInTime = WhiteBubbleInFrontOfShoot();
            }
        }
    }

    bool Covering()
    {
        // Returns the hero's inCover value, or false when no HeroController has been found.
        bool covering = false;

        if (myHeroController != null)
        {
            if (myHeroController.inCover != covering)
            {
                covering = myHeroController.inCover;
            }
        }

        return covering;
    }

    void GoToTargetMode(bool condition)
    {
        // The animator is written only when the value changes.
        if (myAnimator.GetBool("target_mode") != condition)
        {
            myAnimator.SetBool("target_mode", condition);
        }
    }

    void GoToShoot(bool condition)
    {
        if (myAnimator.GetBool("shoot") != condition)
        {
            myAnimator.SetBool("shoot", condition);
        }
    }

    void GetHero()
    {
        // The target is picked up only while it is null, so a target given to ReplaceTargetWith is
        // kept.
        if (target == null && World.hero != null)
        {
            target = World.hero.transform;
            myHeroController = target.GetComponent<HeroController>();
        }
    }

    //el valor se la habilidad del jugador para esquivar las balaz de la ametratadora más cercana a ella
    float DynamicOffset()
    {
        // Example with the turret at x = 10: a hero at x = 4 gives distance 6 and offset 1.2, so
        // the aim point is x = 5.2. A hero at x = 16 gives distance −6 and offset −12, so the aim
        // point is x = 4.
        float offset = distanceToTarget * 0.2f;

        if (target.position.x > thisTransform.position.x)
        {
            offset = distanceToTarget * 2f;
        }

        return offset;
    }

    void TargetTheTraget(Quaternion thisAxeRotation, int axeIndex)
    {
        // Both axes call this each frame, so targetState grows by 1 per second in total and
        // reaches 1 after about one second. Because it is also the lerp factor, the rotation
        // closes in faster than linearly.
        targetState = Mathf.Clamp(targetState + Time.deltaTime * targetSpeed, 0, 1);
        rotationAxes[axeIndex].transform.rotation = Quaternion.Lerp(rotationAxes[axeIndex].transform.rotation, thisAxeRotation, targetState);
    }

    void ResetTargetState()
    {
        if (targetState != 0)
        {
            targetState = 0f;
        }
    }

    bool WhiteBubbleInFrontOfShoot()
    {
        // The ray runs from the barrel toward the hero's transform for shootDistance + 3 units, so
        // the hero's controller must already have been found.
        RaycastHit2D[] hitCheck =
                Rays.CastRayAll(shootBarrel.position, myHeroController.thisTransform.position, shootDistance + 3, targetLayerMask, false);
        bool sonarsanswerInTime = false;
        if (hitCheck != null)
        {
            for (int i = 0; i < hitCheck.Length; i++)
            {
                if (hitCheck[i])
                {
                    // The first sonar hit ends the scan. A valid hWcI index records the solved
                    // puzzle and returns true, which keeps the firing axis from shooting.
                    if (hitCheck[i].transform.tag == "white_bubble_sonar")
                    {
                        Sonar sonarScript = hitCheck[i].transform.parent.gameObject.GetComponent<Sonar>();
                        if (sonarScript.hWcI != -1)
                        {
                            if (WordCraft.horizontalWordCrafts.Count > sonarScript.hWcI)
                            {
                                string solved = WordCraft.horizontalWordCrafts[sonarScript.hWcI];
                                TypomanAchievement.SolvedPuzzle("Shoot", Menu.chapterNumber, Menu.segmentNumber, solved);
                                sonarsanswerInTime = true;
                            }

                        }
                        break;
                    }
                }
            }
        }
        return sonarsanswerInTime;
    }

    void RotationAxeLookAtTarget(int axeIndex, float distanceOffset, Transform thisTarget, bool checkHeroHit)
    {
        Vector3 dynamicOffsetedTarget = thisTarget.position;
        dynamicOffsetedTarget.x += distanceOffset;
        // The aim point is raised 0.7 units above the target's position.
        dynamicOffsetedTarget.y += 0.7f;

        if (axeIndex == 0)
        {
            debugSphere.position = dynamicOffsetedTarget;
        }

        Vector3 diff = rotationAxes[axeIndex].transform.position - dynamicOffsetedTarget;

        // This is the angle of the vector from the aim point to the axis. For example, an aim
        // point 5 units left gives 0°, and one 5 units below gives 90°.
        float rotationazim = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

        Quaternion thisAxeRotation = Quaternion.AngleAxis(rotationazim, Vector3.forward);
        bool sonarsanswerInTime = checkHeroHit ? WhiteBubbleInFrontOfShoot() : true;

        // Axis 0 and the idle target pass checkHeroHit as false, so the line is treated as clear
        // and they only blend. Only axis 1, aiming at the real target, snaps and shoots, and only
        // when targetState equals exactly 1 and no sonar is hit.
        if (targetState != 1 || sonarsanswerInTime) //not 100% look once at the target
        {
            TargetTheTraget(thisAxeRotation, axeIndex);
        }
        else if (targetState == 1 && !sonarsanswerInTime) //is 100% look to the target
        {
            rotationAxes[axeIndex].transform.rotation = thisAxeRotation;
            GoToShoot(true);
        }
    }

    void RotateToTarget(Transform thisTarget, bool checkHeroHit = false)
    {
        RotationAxeLookAtTarget(0, DynamicOffset(), thisTarget, false);
        RotationAxeLookAtTarget(1, 0f, thisTarget, checkHeroHit);
    }

    //used by scripts that handles doors or boss battle pre bullethell to set the heroposition as target.
    public void ReplaceTargetWith(Transform newTarget)
    {
        this.target = newTarget;

        // World.hero must exist here. The controller is refreshed only when the new target is the
        // hero.
        if (this.target == World.hero.transform)
        {
            myHeroController = target.GetComponent<HeroController>();
        }
    }

    public void Error(bool condition)
    {
        // While set, Update stops aiming and leaves the animator flags as they were.
        error = condition;
    }
}
