/*
 * Dispatches the hate monster's reactions from a trigger whose role is set by the triggerType
 * string. "crush" fires when a stone_death object enters, "head" when the airborne hero lands on
 * it, "feet" when the hero is under it, and "rip_head" while the grounded monster holds the hero.
 * The triggerActive latch lets each trigger fire once; only the "head" trigger re-arms, when the
 * hero leaves it. No reaction fires while the menu is open.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

   public class HateMonsterReactionTriggers : MonoBehaviour
    {
        public string triggerType;
        public HateMonster hateMonsterScript;

        private bool triggerActive; //has to be activated again evertime a trigger happens. Used for counting collisions.

        void Start()
        {
            triggerActive = true;

        }

        void OnTriggerEnter2D(Collider2D thisCollider)
        {
            if (hateMonsterScript && hateMonsterScript.heroController && triggerActive && !Menu.menuActive)
            {
                if (triggerType == "crush" && thisCollider.tag == "stone_death")
                {
                    triggerActive = false;
                    CrushHate();
                    if (Menu.chapterNumber == 1 && Menu.segmentNumber == 5)
                    {
                        ChangeAmbientMusic();
                    }
                    hateMonsterScript.hateMonsterEvents.StopHateMusic();
                    return;
                }
                else if(triggerType == "head" && thisCollider.tag == "Player" && !hateMonsterScript.rippingHerosHead && !(hateMonsterScript.heroController.heroIsgrounded))
                {
                    // Requires the hero to be falling or vertically still, so jumping up through
                    // the head trigger does not count.
                    if(hateMonsterScript.heroController.thisRigidBody.velocity.y <= 0)
                    {
                        triggerActive = false;
                        hateMonsterScript.JumpOnHeadReactions();
                        return;
                    }

                }else if(triggerType == "feet" && thisCollider.tag == "Player" && !hateMonsterScript.rippingHerosHead)
                {
                    triggerActive = false;
                    // Integer Random.Range excludes the maximum, so the argument is 5 or 6.
                    hateMonsterScript.heroController.SpikesDeath(UnityEngine.Random.Range(5, 7));
                    hateMonsterScript.heroController.CollidersActive(false);
                    hateMonsterScript.hateState = HateMonster.HateStates.steppedOnHero;
                    return;
                }
                
            
            }

        }

        private void OnTriggerStay2D(Collider2D thisCollider)
        {
            // Runs each physics step while the hero stays inside, so the rip starts as soon as
            // every condition holds. The latch is cleared even when inkularityStarted blocks the
            // rip, and this trigger is never re-armed.
            if (triggerActive && !Menu.menuActive && triggerType == "rip_head" && thisCollider.tag == "Player" && hateMonsterScript.hateIsGrounded && !HeroController.heroDied && !hateMonsterScript.teleporting && !hateMonsterScript.OnHeadBumb() && !hateMonsterScript.heroController.InsideGoldenSonar)
            {
                triggerActive = false;
                if (!hateMonsterScript.inkularityStarted)
                {
                    hateMonsterScript.RippHerosHead();
                }
                
            }
        }

        void OnTriggerExit2D(Collider2D thisCollider)
        {
            if (triggerType == "head" && thisCollider.tag == "Player" && !triggerActive)
            {
                triggerActive = true;
            }
        }

        void CrushHate()
        {
            triggerActive = false;

            
            // The monster's body is made kinematic with zero velocity and its colliders under
            // thisTransform are disabled. This happens before it is flagged crushed and
            // deactivated, so it stops moving and colliding before the crush animation plays.
            hateMonsterScript.GetComponent<Rigidbody2D>().isKinematic = true;
            hateMonsterScript.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            hateMonsterScript.GetComponent<Rigidbody2D>().angularVelocity = 0f;
            myClasses.ColliderManager.EnableAll2DColliders(hateMonsterScript.thisTransform, false);

            hateMonsterScript.hateCrushed = true;
            hateMonsterScript.StopHate(40f);
            hateMonsterScript.PlayCrushAnimation();
            hateMonsterScript.DeactivateHateMonster();
 
        }

        void ChangeAmbientMusic()
        {
            //Music change
            AmbientAudioTrigger ambientScript = GetComponent<AmbientAudioTrigger>();
            // Music index 2 goes to the AmbientAudioTrigger on this same object, which must exist,
            // and music volume is then faded up at Menu.normalFadeSpeed.
            ambientScript.newMusicIndex = 2;
            ambientScript.PassNewMusicClipToMenu();
            Menu.MusicVolumeUp(true, Menu.normalFadeSpeed);
        }
    }
