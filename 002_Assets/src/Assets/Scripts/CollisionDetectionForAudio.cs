/*
 * Plays a sound when a Player- or letter-tagged object collides with this one, through a sibling
 * Audio component or, failing that, an AudioMixerPointer. A cooldown limits repeats: each played
 * sound resets the timer to zero, and Update advances it until it reaches collisionAudioTime.
 */
using UnityEngine;

public class CollisionDetectionForAudio : MonoBehaviour
{
    Audio audioSript;
    AudioMixerPointer audioMixerPointer;

    float collisionAudioTimer;
    float collisionAudioTime;
    bool collsionTimerActive;

    /// <summary>
    /// When set, a sound plays only if the grounded flag read from the hitting object is false.
    /// </summary>
    public bool detectOnlyInAirCollisions;

    [Header("If AudioScript")]
    [Header("AudioSourceIndex-AudioClipIndex")]
    public bool randomClips;
    public string configString;
    [Header("If AudioMixerPointer")]
    [Header("MixerPointerMethodName")]
    public string pointerString;

    void Start()
    {
        audioSript = GetComponent<Audio>();
        audioMixerPointer = GetComponent<AudioMixerPointer>();
        collsionTimerActive = false;
        // Half-second cooldown; starting the timer at its maximum lets the very first collision
        // play.
        collisionAudioTime = .5f;
        collisionAudioTimer = collisionAudioTime;
    }

    void OnCollisionEnter2D(Collision2D myCollision)
    {
        if (myCollision.collider.tag == "Player" || myCollision.collider.tag == "letter")
        {
            bool isInAir = false;
            if (myCollision.collider.tag == "Player")
            {
                isInAir = myCollision.collider.GetComponent<HeroController>().heroIsgrounded;

            }
            else if (myCollision.collider.tag == "letter")
            {
                isInAir = myCollision.collider.GetComponent<LetterBehaviour>().letterIsGrounded;
            }

            // Both branches need the cooldown to be finished; the first also needs the flag read
            // above to be false.
            if ((detectOnlyInAirCollisions && !isInAir && CollisionAudioTimeReached())
                || (!detectOnlyInAirCollisions && CollisionAudioTimeReached()))
            {
                // Audio takes precedence, so the mixer pointer is used only when no Audio
                // component was found.
                if (audioSript)
                {
                    if (randomClips)
                    {
                        audioSript.RandomizeAudio_Source_startIndex_endIndex(configString);
                    }
                    else
                    {
                        audioSript.PlayAudio_Source_Audio(configString);
                    }
                }
                else if (audioMixerPointer)
                {
                    audioMixerPointer.SendMessage(pointerString);

                }

                collsionTimerActive = true;
                collisionAudioTimer = 0f;
            }
        }
    }

    void Update()
    {
        if (collsionTimerActive)
        {
            CollisionTimer();
        }
    }

    bool CollisionAudioTimeReached()
    {
        // Exact float equality works because Mathf.Clamp returns collisionAudioTime itself once
        // the sum passes it; at 60 frames per second the 0.5 s cooldown ends after about 30
        // frames.
        return (collisionAudioTimer == collisionAudioTime);
    }

    void CollisionTimer()
    {
        collisionAudioTimer = Mathf.Clamp(collisionAudioTimer + Time.deltaTime, 0f, collisionAudioTime);

        if (CollisionAudioTimeReached())
        {
            collsionTimerActive = false;

        }
    }
}
