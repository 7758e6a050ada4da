/*
 * Plays the detached head's sounds: a looping roll sound whose volume follows horizontal speed
 * while grounded and fades while airborne, and one-shot collision sounds picked by where a contact
 * lands relative to the head's centre. Start puts the collision clip on the first AudioSource and
 * the roll clip on the second, so the object needs at least two. Update runs the push-out cooldown
 * and the roll volume, FixedUpdate copies the grounded flag from JustHead, and collisions read
 * both the cooldown and the groundCollision latch.
 */
using UnityEngine;

    public class HeadSounds : MonoBehaviour
    {
        Transform thisTransform;
        Rigidbody2D thisRigidBody;
        public AudioSource[] audiosources;

        public bool headIsGrounded;

        HeroController heroController;
        JustHead justHeadController;

        /// <summary>
        /// Latch so the landing sound plays once per landing; a low contact sets it, and Update
        /// clears it only while the head is airborne and not touching a wall.
        /// </summary>
        bool groundCollision;

        /// <summary>
        /// pushOutTimer counts up to allowPushOutTime (0.2 s) and restarts at 0 on each push-out,
        /// giving a cooldown between push-outs.
        /// </summary>
        float pushOutTimer, allowPushOutTime;

        void Start()
        {
            thisTransform = transform;
            thisRigidBody = GetComponent<Rigidbody2D>();
            audiosources = GetComponents<AudioSource>();
            myClasses.Sound.LoadAudioClip(audiosources[0], AudioMixer.staticHeadCollisionAudio[0]);
            myClasses.Sound.LoadAudioClip(audiosources[1], AudioMixer.staticHeroRollAudio);
            myClasses.Sound.PlayAudio(audiosources[1], 0f, loop: true);
            justHeadController = GetComponent<JustHead>();
            groundCollision = false;
            pushOutTimer = 0f;
            allowPushOutTime = 0.2f;

        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            if (enabled)
            {
                string collisionTag = collision.collider.tag;
                // Contacts with colliders tagged body_e or Player make no sound and no push-out.
                if (collisionTag != "body_e"  && collisionTag != "Player")
                {
                
                Vector2 headBottomPoint = new Vector2(thisTransform.position.x, thisTransform.position.y);
                Vector2 hbpGroundCheck = new Vector2(headBottomPoint.x, headBottomPoint.y - 0.3f);
                Vector3 hbpPushOutCheck = new Vector3(headBottomPoint.x, headBottomPoint.y - 0.02f, 0);
                foreach (ContactPoint2D contactPoint in collision.contacts)
                {

                    // A contact above a point 0.02 below the head's centre counts as a side or top
                    // hit. Once the cooldown has run out the timer restarts, even when
                    // fallingOfDump suppresses the sound and push-out.
                    if (contactPoint.point.y > hbpPushOutCheck.y && PushOutTimerReached())
                    {
                        pushOutTimer = 0f;
                        if (!justHeadController.fallingOfDump)
                        {
                            PlayCollisionSound(0, 1);
                            justHeadController.PushOut(collision.collider.transform);
                        }
                        break;
                    }else if(contactPoint.point.y < hbpGroundCheck.y && !groundCollision)
                    {

                        // A contact more than 0.3 below the centre plays landing sound 2 or 3. The
                        // break means only the first matching contact of a collision is handled.
                        PlayCollisionSound(2, 3);
                        groundCollision = true;
                        break;
                        
                    }
                }
                }
            }
        }

        private void FixedUpdate()
        {
            headIsGrounded = justHeadController.headIsGrounded;
        }

        void Update()
        {
            PushOutTimer();
            if (headIsGrounded)
            {
                PlayRollSound();
            }
            else
            {
                if (!justHeadController.wallCollision)
                {
                    groundCollision = false;
                }
                // Fades the roll by 7 volume units per second while airborne, e.g. from 0.7 to
                // silent in 0.1 s.
                audiosources[1].volume -= Time.deltaTime * 7f;
            }

        }

        void PlayCollisionSound(int minIndex, int maxIndex)
        {
            // Integer Random.Range excludes its maximum, so adding 1 makes the range inclusive:
            // (0, 1) yields 0 or 1.
            int index = UnityEngine.Random.Range(minIndex, maxIndex + 1);
            myClasses.Sound.ReplaceClipAndPlayAudio(audiosources[0], AudioMixer.staticHeadCollisionAudio[index], AudioMixer.staticHeadCollisionVolume[index], false, 0f, true);
        }

        void PlayRollSound()
        {
            float speedVolumeLerp = 0;

            //clammp between 1 and 20 speed
            float clampedSpeedRatio = Mathf.Clamp((Mathf.Abs(thisRigidBody.velocity.x) - 1f) / 19f, 0f, 1f);
            // The ratio maps speed 1..20 to 0..1, so speed 10.5 gives 0.5 and half of
            // staticHeroRollVolume; speeds at or below 1 are silent.
            float finalRollingVolume = Mathf.Lerp(speedVolumeLerp, AudioMixer.staticHeroRollVolume, clampedSpeedRatio);

            audiosources[1].volume = finalRollingVolume;

        }

        bool PushOutTimerReached()
        {
            // Exact float equality holds because PushOutTimer clamps the value to exactly
            // allowPushOutTime once enough time has passed.
            return (pushOutTimer == allowPushOutTime);
        }

        void PushOutTimer()
        {
            if(pushOutTimer < allowPushOutTime)
            {
                pushOutTimer = Mathf.Clamp(pushOutTimer + Time.deltaTime, 0f, allowPushOutTime);
            }
        }

    }
