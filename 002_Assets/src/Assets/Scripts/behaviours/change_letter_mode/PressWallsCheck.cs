/*
 * Detects when a hero or letter is squeezed between two sides and destroys it. Each check casts
 * one horizontal ray right and one left over the static ground layer. A hit counts on a side if it
 * is a press wall, or a letter that is itself pressed on that same side, so pressure passes along
 * a row of letters. When both sides press, or spikes touched a solid steel press, the object gets
 * PressDestroy. Letters in a solid or steel word survive, and the whole word is parented to the
 * wall instead. The hero checks itself each LateUpdate while transformIsInWallPress is set;
 * CheckPressWalls is public for other callers.
 */
using UnityEngine;

public class PressWallsCheck : MonoBehaviour
{
    public enum AssetType {hero, letter}

    public AssetType assetType;

    Transform thisTransform;
    public SolidWalls solidWallsScript;
    LetterBehaviour myLetterBehaviour;

    /// <summary>
    /// Gates the hero's per-frame check; cleared once PressDestroy has been sent.
    /// </summary>
    public bool transformIsInWallPress = false;
    /// <summary>
    /// Written through ref by CheckWallConditions and read by neighbouring letters to pass pressure
    /// along; only Awake sets them back to false.
    /// </summary>
    public bool leftWallPressing = false;
    public bool rightWallPressing = false;

    /// <summary>
    /// When set, touching a press wall sets spikesTouchedLetter, which triggers destruction without
    /// needing both sides.
    /// </summary>
    public bool solidSteelPress = false;
    bool spikesTouchedLetter = false;

    public bool solidWordCrafted = false;

    void Awake()
    {
        thisTransform = transform;
        transformIsInWallPress = false;
        leftWallPressing = false;
        rightWallPressing = false;

        solidSteelPress = false;
        spikesTouchedLetter = false;

        solidWordCrafted = false;
    }

    void Start()
    {
        if(assetType == AssetType.letter)
            myLetterBehaviour = GetComponent<LetterBehaviour>();
    }

    void LateUpdate()
    {
        if(assetType == AssetType.hero && transformIsInWallPress)
            CheckPressWalls();
    }

    /// <summary>
    /// Direction is 1 for right and -1 for left; the hero's ray starts 0.8 units higher.
    /// </summary>
    Transform WallHit(int direction, float rayDistance)
    {
        Vector3 localPosition = thisTransform.position;

        if(assetType == AssetType.hero)
            localPosition.y += 0.8f;

        return myClasses.Rays.RayHit(localPosition, localPosition + Vector3.right * direction, rayDistance, World.staticGroundLayer, true);
    }


    /// <summary>
    /// Skipping letters already flagged keepAlienParenthood parents each letter of the word only
    /// once.
    /// </summary>
    void ParentWordCraftLetters(Transform wall)
    {
        int wcIndex = myLetterBehaviour.letterScript.horizontalWCIndex;                
        foreach(Letter letter in WordCraft.horizontalWordsLetters[wcIndex])
        {
            if(letter.letterBehaviour.keepAlienParenthood != true)
            {
                letter.masterTransform.parent = wall;
                letter.letterBehaviour.keepAlienParenthood = true;
                letter.letterBehaviour.absoluteFixed = true;
            }
        }
    }

    void SetWallHitConditions(Transform myRayHit, ref bool wallSideHit)
    {
        wallSideHit = true;
        if(assetType == AssetType.letter && !SolidWordCraft())
            myLetterBehaviour.ParentTo(myRayHit);
    }

    /// <summary>
    /// wallPosition is 1 for the right ray and -1 for the left; it must match the flag passed by
    /// ref.
    /// </summary>
    void CheckWallConditions(Transform myRayHit, ref bool wallSideHit, int wallPosition)
    {
        if (myRayHit)
        {
            PressWallsCheck currentPressWallsCheck = null;

            switch (myRayHit.transform.tag)
            {
                case "wall_press":

                    if (solidSteelPress)
                    {
                        spikesTouchedLetter = true;
                    }

                    wallSideHit = true;
                    if(assetType == AssetType.letter)
                    {
                        if(!SolidWordCraft())
                        {
                            myLetterBehaviour.ParentTo(myRayHit);
                        }
                        else
                        {
                            ParentWordCraftLetters(myRayHit);
                        }
                    }
                    break;
                case "letter":
                case "moving_letter":
                    currentPressWallsCheck = myRayHit.GetComponent<PressWallsCheck>();
                    // A letter passes pressure only if it is pressed on the same side, e.g. a left
                    // ray hitting a letter whose leftWallPressing is true.
                    if (wallPosition == -1 && currentPressWallsCheck.leftWallPressing)
                    {
                        SetWallHitConditions(myRayHit, ref wallSideHit);
                    }
                    else
                    if (wallPosition == 1 && currentPressWallsCheck.rightWallPressing)
                    {
                        SetWallHitConditions(myRayHit, ref wallSideHit);
                    }
                    break;
            }
        }
    }

    bool SolidWordCraft()
    {
        bool returnValue = false;
        int index = myLetterBehaviour.letterScript.horizontalWCIndex;
    
        // Indexes -1 and 101 are treated as no horizontal word, so the solidWordCrafted flag
        // decides instead.
        if(index != -1 && index != 101)
        {
            if(WordCraft.horizontalWordCrafts[index] == "solid" || WordCraft.horizontalWordCrafts[index] == "steel")
            {
                returnValue = true;
            }
        }
        else if (solidWordCrafted)
        {
            returnValue = true;
        }
        return returnValue;
    }

    public void CheckPressWalls()
    {
        float rayDistance = 0;
        float rayDistanceOpposite = 0;

        // A destroyed or lifted letter keeps both distances at 0.
        if (assetType == AssetType.letter && !myLetterBehaviour.letterDestroyed && !myLetterBehaviour.letterLifted)
        {
            float margeOff = 0.2f;
            // The trigger offset shifts reach between sides: half size 0.5 and offset 0.1 give 0.4
            // to the right and 0.2 to the left.
            rayDistance = myLetterBehaviour.letterScript.triggersHalfSize[0].x + myLetterBehaviour.letterScript.wcTriggers[0].offset.x - margeOff;
            rayDistanceOpposite = myLetterBehaviour.letterScript.triggersHalfSize[0].x - myLetterBehaviour.letterScript.wcTriggers[0].offset.x - margeOff;
        }
        else if(assetType == AssetType.hero)
        {
            float heroReach = 1f;
            rayDistance = heroReach;
            rayDistanceOpposite = heroReach;
        }
        
        Transform myRayHit = WallHit(1, rayDistance);
        Transform myRayHitOpposite = WallHit(-1, rayDistanceOpposite);

        CheckWallConditions(myRayHit, ref rightWallPressing, 1);
        CheckWallConditions(myRayHitOpposite, ref leftWallPressing, -1);

        if( (rightWallPressing && leftWallPressing) || spikesTouchedLetter)
        {
            // Letters in a solid or steel word are never destroyed by pressing.
            if(assetType == AssetType.hero || ( assetType == AssetType.letter && !SolidWordCraft()))
            {
                // Calls PressDestroy on every component of this GameObject that defines it.
                SendMessage("PressDestroy");

                transformIsInWallPress = false;

                if(assetType == AssetType.hero)
                    solidWallsScript.ResetLetters();
            }
        }
    }   
}
