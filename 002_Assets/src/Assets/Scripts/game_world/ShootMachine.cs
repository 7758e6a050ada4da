/*
 * Moves a machine along x with acceleration, braking and a timed bounce back, and passes its state
 * to the animator and audio. Each frame Update picks one mode: a fixed reverse speed while
 * bouncing, speeding up toward moveMaxSpeed while moving, or braking to zero. A "ground" trigger
 * plays the collision animation and starts the bounce coroutine, and an "activation_trigger" stops
 * the machine. Shoot plays the shoot animation and fires the Munition half a second later.
 */
using UnityEngine;
using System.Collections;
using myClasses;

public class ShootMachine : MonoBehaviour
{
    public Transform myTransform;
    private Rigidbody2D myRigidBody;
    private Animator myAnimator;
    Munition myMunition;

    public bool bounceBack;
    public bool recoverFromBounce;
    public bool moveMachine;
    public bool keepOnMoving;

    public float moveMaxSpeed;
    public float bounceBackSpeed;
    public float acceleration;
    public float actualSpeed;

    public bool weaponActive;

    Audio audioScript;
    public Assets assetScript;

    // Use this for initialization
    void Start ()
    {
        myTransform = transform;
        AnimationManager.GetMainAnimator(myTransform, ref this.myAnimator);
        assetScript = GetComponent<Assets>();
        myMunition = GetComponent<Munition>();


        // These lines overwrite any inspector values for motion, while weaponActive keeps its
        // inspector value.
        moveMachine = false;
        keepOnMoving = false;
        bounceBack = false;
        recoverFromBounce = false;
        acceleration = 2f;
        moveMaxSpeed = 7f;
        bounceBackSpeed = 3f;

        if (weaponActive)
        {
            GoToActivateWeapon();
        }

        audioScript = GetComponentInChildren<Audio>();
    }

    void OnTriggerEnter2D(Collider2D theTrigger)
    {
        switch (theTrigger.tag)
        {
            case "ground":
                GoToCollision();
                StartCoroutine(ActivateBounceBack());
                break;
            case "activation_trigger":
                moveMachine = false;
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (bounceBack)
        {
            MoveMachine(false, -bounceBackSpeed);
        }
        else if (moveMachine && !recoverFromBounce || keepOnMoving)
        {
            MoveMachine(true, moveMaxSpeed);
        }
        else if (!moveMachine && actualSpeed != 0)
        {
            BrakeMachine();
        }
    }

    void PassSpeedToMachine()
    {
        Vector3 thisMachinePosition = myTransform.position;
        thisMachinePosition.x += actualSpeed * Time.deltaTime;
        myTransform.position = thisMachinePosition;
    }

    public void PlayMoveSound()
    {
        Sound.ReplaceClipAndPlayAudio(audioScript.audioSources[0], audioScript.audioClips[0], audioScript.volumes[0], true, 0, true);
        Sound.ReplaceClipAndPlayAudio(audioScript.audioSources[1], audioScript.audioClips[1], audioScript.volumes[1], false, 0, true);
    }

    public void PlayStopMoveSound()
    {
        audioScript.StopSound_AudioSource(0);
        Sound.ReplaceClipAndPlayAudio(audioScript.audioSources[1], audioScript.audioClips[2], audioScript.volumes[2], false, 0, true);
    }

    void MoveMachine(bool accelerate, float maxSpeed)
    {
        if (accelerate)
        {
            // For example, with acceleration 2 the speed rises by 2 units per second, so it
            // reaches 7 after 3.5 seconds.
            actualSpeed = Mathf.Clamp(actualSpeed + acceleration * Time.deltaTime, 0, maxSpeed);
        } else
        {
            // Without acceleration the speed is set directly, so the bounce moves backward at 3
            // units per second from the first frame.
            actualSpeed = maxSpeed;
        }
        PassSpeedToMachine();
    }

    void BrakeMachine()
    {
        // Braking removes twice the acceleration, 4 units per second, so stopping from 7 takes
        // about 1.75 seconds. The speed snaps to 0 once it drops below 0.1.
        actualSpeed -= acceleration * Time.deltaTime * 2;

        if (actualSpeed < 0.1f)
        {
            actualSpeed = 0f;
        }
        PassSpeedToMachine();
    }

    public void ActivateMove(bool condition)
    {
        moveMachine = condition;
    }

    public void GotToMove(bool condition)
    {
        myAnimator.SetBool("move", condition);
    }

    public void SetMoveIndex(float moveBlendIndex)
    {
        myAnimator.SetFloat("move_blend_index", moveBlendIndex);
    }

    void GoToCollision()
    {
        myAnimator.SetTrigger("collision");
    }

    public void GoToActivateWeapon()
    {
        myAnimator.SetBool("weapon_active", true);
    }

    public void GoToShoot()
    {
        myAnimator.SetTrigger("shoot");
    }

    IEnumerator ActivateBounceBack ()
    {
        // The machine moves backward for 0.17 seconds, about 0.5 units. For the next 0.5 seconds
        // moveMachine cannot accelerate it.
        bounceBack = true;
        actualSpeed = 0;
        yield return new WaitForSeconds(0.17f);
        recoverFromBounce = true;
        bounceBack = false;
        actualSpeed = 0;
        yield return new WaitForSeconds(0.5f);
        recoverFromBounce = false;   
    }

    public IEnumerator Shoot()
    {
        // heroDied is checked only before the delay, so the munition still fires if the hero dies
        // during the half second.
        if (!HeroController.heroDied)
        {
            GoToShoot();
            yield return new WaitForSeconds(0.5f);
            myMunition.Shoot();
        }
    }

    private void DebugWeapon()
    {
        weaponActive = true;
        GoToActivateWeapon();
    }
}
