/*
 * Moves a platform vertically between its start height and 15 units above it. Lever calls
 * MovePlatform every frame while held, which accelerates the platform up to maxSpeed in the given
 * direction. On release the lever sets brakePlatform, and Update slows the platform to a stop.
 * When the hero has died or resetPlatform is set, Update drives the platform down toward its start
 * height instead. A looping move sound runs while the platform is between its limits, and one-shot
 * start and stop sounds play alternately.
 */
using UnityEngine;

public class LeverPlarform : MonoBehaviour {
    private Transform myTransform;

    private Vector3 startPosition;

    public float maxHeightMovement;
    private float worldMaxHeightMovement;
    public float maxSpeed;
    public float acceleration;
    public bool brakePlatform;
    private float actualSpeed;
    public float deceleration;

    private int direction;

    public bool resetPlatform;

    private AudioSource[] myAudiosources;
    private int audioLoopIndex;

    public Audio audioScript;

    public bool deactivationSoundPlayed;
    private bool activationSoundPlayed;

    void Start() {
        myTransform = this.transform;

        startPosition = myTransform.position;
        // Start overwrites these public values, replacing Inspector settings for height, speeds
        // and acceleration.
        maxHeightMovement = 15f;
        // The upper limit in world y, fixed once from the start position.
        worldMaxHeightMovement = startPosition.y + maxHeightMovement;
        maxSpeed = 2f;
        acceleration = 3f;
        deceleration = 6f;
        brakePlatform = false;
        actualSpeed = 0f;
        direction = 1;
        resetPlatform = false;

        myClasses.Sound.ConfigureAudioSources(this.gameObject, ref myAudiosources, 2, 1, 180, 5f, 25f);
        audioScript = this.GetComponent<Audio>();
        myClasses.Sound.GetSudioSorcesToAudioScript(myAudiosources, audioScript);
        DefineAudioVolumes(new int[] {1, 1, 1});
        GetMoveSound();
        // Starts true so no stop sound plays before the first movement.
        deactivationSoundPlayed = true;
        activationSoundPlayed = false;
    }

    void Update() {
        // Once set, resetPlatform stays set until Lever.MovePlatform clears it.
        if(HeroController.heroDied && !resetPlatform) {
            resetPlatform = true;
        }
        if(resetPlatform) {
            // Lowering reuses MovePlatform with direction -1, so the platform accelerates downward
            // and the clamp stops it at the start height.
            MovePlatform(-1);
        }
        else if(brakePlatform) {
            BrakePlatform();
        }
    }

    public void MovePlatform(int thisDirection) {
        if(brakePlatform) {
            brakePlatform = false;
        }
        if(direction != thisDirection) {
            direction = thisDirection;
        }
        Vector3 calculatePosition = myTransform.position;
        // Speed rises by acceleration per second up to maxSpeed and carries over between frames
        // and direction changes; with acceleration 3 it reaches 2 after about 0.67 s.
        actualSpeed = Mathf.Clamp(actualSpeed + acceleration * Time.deltaTime, 0f, maxSpeed);
        calculatePosition.y = Mathf.Clamp(calculatePosition.y + actualSpeed * thisDirection * Time.deltaTime, startPosition.y, worldMaxHeightMovement);
        myTransform.position = calculatePosition;
        // The move sound stops at either limit and plays between them.
        if(calculatePosition.y != worldMaxHeightMovement && calculatePosition.y != startPosition.y) {
            PlayMoveSound();
        }
        else {
            StopMoveSound();
        }
    }

    private void BrakePlatform() {
        if(actualSpeed != 0f) {
            Vector3 calculatePosition = myTransform.position;
            // Speed falls by deceleration per second but never below zero, and the platform drifts
            // in its last direction until it stops. From 2 at 6 per second, it stops in about 0.33
            // s.
            actualSpeed = Mathf.Clamp(actualSpeed - deceleration * Time.deltaTime, 0f, actualSpeed);
            calculatePosition.y = Mathf.Clamp(calculatePosition.y + actualSpeed * direction * Time.deltaTime, startPosition.y, worldMaxHeightMovement);
            myTransform.position = calculatePosition;
            StopMoveSound();
        }
    }

    /// <summary>
    /// Writes into audioScript.volumes by index, so that array needs at least as many entries as
    /// are passed.
    /// </summary>
    private void DefineAudioVolumes(int[] volumes) {
        for(int i = 0; i < volumes.Length; i++){
            audioScript.volumes[i] = volumes[i];
        }
    }

    private void GetMoveSound() {
        // Source 1 loops the third clip of the Audio component as the move sound.
        myAudiosources[1].clip = audioScript.audioClips[2];
        myAudiosources[1].loop = true;
    }

    /// <summary>
    /// The start sound plays once per movement run and arms the stop sound.
    /// </summary>
    private void PlayMoveSound() {
        if(!myAudiosources[1].isPlaying) {
            myAudiosources[1].Play();
        }
        if(!activationSoundPlayed) {
            audioScript.PlayAudio_Source_Audio("0-0");
            activationSoundPlayed = true;
            deactivationSoundPlayed = false;
        }
    }

    /// <summary>
    /// The stop sound plays once after each run and re-arms the start sound.
    /// </summary>
    private void StopMoveSound() {
        if(myAudiosources[1].isPlaying) {
            myAudiosources[1].Stop();
        }
        if(!deactivationSoundPlayed) {
            audioScript.PlayAudio_Source_Audio("0-1");
            deactivationSoundPlayed = true;
            activationSoundPlayed = false;
        }
    }
}
