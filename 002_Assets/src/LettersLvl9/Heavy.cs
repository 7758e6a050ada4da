/*
 * Runs a Level 9 letter puzzle. Letters entering the first child trigger are recorded in two
 * parallel lists, parented to movingGround and made kinematic after half a second. Word crafts
 * among those letters, read from WordCraft's static horizontal word lists, switch the Animator
 * between heavy and light reactions, disable teleporters and toggle the press walls. Each frame
 * Update raycasts four rows: the first empty row moves the trigger to that row's height a second
 * later. When all four rows are filled, letters are censored a second later unless both entries of
 * bothWordcrafted are set. ResetHeavy clears this state for a retry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* In Level 9 */
    public class Heavy : MonoBehaviour
    {
        Transform thisTransform;


        //The heavy will read a word crafted composed of these words
        public string[] heavyWords;

        //either heavy nor light, neutral, it will be 2
        //it will censor letters once its animation ends,
        //and will react to the other column letters as well,
        //either heavy or neutral.
        string[] solidWords; 

        //Declare which wordcrafts are activated
        public bool[] bothWordcrafted;

        Animator myAnimator;

        //Letters that are in wordcraftTrigger
        //Clear everytime it's exited.
        List<Transform> lettersInTrigger; //Holds all the letters in the three lines
        /// <summary>
        /// Parallel to lettersInTrigger: the same index always names the same letter, and both
        /// lists are added to and removed from together.
        /// </summary>
        List<LetterBehaviour> letterBehaviours;

        //It will moves walls out of the way if solid world is crafted
        public Transform movingGround;

        //very important, to deactivate press walls animation events
        SolidWalls pressWalls;

        SolidWallsAnimationEvents solidWallsAnimationEvents;

        Collider2D wordCraftTrigger;
        float wCTriggerHalfWidth;

        bool[] heavyWordCrafts;

        WordCraft wordCraftScript;

        //Various positions so an algorithm knows where the
        //trigger should be positioned. 4 options.
        public Transform[] rayPositions; //four positions.

        bool checkRows; //If the four rows are all correct. To deactivate FixedUpdate checking


        BoxCollider2D heavyTrigger;
        /// <summary>
        /// Four local y offsets for heavyTrigger, one per rayPositions entry by index.
        /// </summary>
        float[] heavyTriggerPositions;

        bool censoringLetters; //To deactivate the Update() check for lettersInTrigger
        bool censoringStarted; //Wait for one second before censoring letters

        public Animator lightninCensorAnimator;
        public LightningAnimationEvents lightningAnimationEvents;

        TeleporterConfigurator myTeleporterConfig;

        void Start()
        {
            thisTransform = transform;
            myAnimator = GetComponent<Animator>();
            // solidWords refers to the same array as heavyWords, so the solid and heavy checks
            // match the same strings.
            solidWords = heavyWords;
            // Replaces any inspector value. Entry 0 is set by a heavy word craft and entry 1 by a
            // solid one; CensorLettersIn censors only when one of them is false.
            bothWordcrafted = new bool[2];
            lettersInTrigger = new List<Transform>();
            letterBehaviours = new List<LetterBehaviour>();

            //use coroutine to get press walls since we need to find by tag 
            //and it is late into the process.
            StartCoroutine(myClasses.Wait.CallMethodAtEndFrame("GetPressWalls", gameObject));

            wordCraftTrigger = thisTransform.GetChild(0).GetComponent<Collider2D>();
            wCTriggerHalfWidth = (wordCraftTrigger.bounds.size.x / 2);
            // WordCraft is fetched from the object tagged world, the same object that carries
            // World.
            wordCraftScript = GameObject.FindGameObjectWithTag("world").GetComponent<World>().GetComponent<WordCraft>();

            

            checkRows = true;
            // heavyTrigger is the same child collider as wordCraftTrigger, seen as a BoxCollider2D
            // so its offset can move between rows.
            heavyTrigger = wordCraftTrigger as BoxCollider2D;
            DefineHeavyTriggerPositions();

            censoringLetters = false;
            censoringStarted = false;

            // Gives the lightning animation events a reference back to this component.
            lightningAnimationEvents.heavyScript = this;

            myTeleporterConfig = GameObject.FindGameObjectWithTag("teleporter_steel").GetComponent<TeleporterConfigurator>();

        }

        void OnTriggerEnter2D(Collider2D thisCollider)
        { 
            //We collide with letters
            if (thisCollider.GetComponent<LetterBehaviour>())
            {
                LetterBehaviour thisLetterBehaviour = thisCollider.GetComponent<LetterBehaviour>();
                if (!lettersInTrigger.Contains(thisLetterBehaviour.thisTransform))
                {
                    // A letter whose horizontalListIndex is -1 is tracked by itself. Any other
                    // value indexes WordCraft's horizontal word lists, so the whole word is
                    // tracked and reacted to at once.
                    if(thisLetterBehaviour.letterScript.horizontalListIndex == -1)
                    {
                        lettersInTrigger.Add(thisLetterBehaviour.transform);
                        thisLetterBehaviour.ParentToMovingGround(movingGround, true);
                        thisLetterBehaviour.keepAlienParenthood = true;
                        letterBehaviours.Add(thisLetterBehaviour);

                        StartCoroutine(MakeLetterKinematik(thisLetterBehaviour));
                    }else
                    {
                        int wordIndex = thisLetterBehaviour.letterScript.horizontalListIndex;
                        AddWordCraftLetters(wordIndex);
                        CheckWordsAtCollision(wordIndex);
                    }

                }
            }
        }


        void Update()
        {
            // Once censoring has begun nothing here runs until ResetHeavy clears censoringLetters.
            if (!censoringLetters)
            {
                // Row checks pause while a trigger move is pending (checkRows false) and stop
                // after the censor countdown has started.
                if (checkRows && !censoringStarted)
                {
                    CheckRows();
                }

                if (lettersInTrigger.Count > 0)
                {
                    // Destroyed letters are dropped first, because CheckWordCrafts indexes
                    // letterBehaviours.
                    CheckNulls();
                    CheckWordCrafts();
                }
            }
        }


        IEnumerator MakeLetterKinematik(LetterBehaviour letterBehaviour)
        {
            // The letter stays non-kinematic for 0.5 s after being tracked, then is marked
            // absolute_fixed and forced kinematic.
            yield return new WaitForSeconds(0.5f);
            letterBehaviour.letterScript.specialDescription = "absolute_fixed";
            letterBehaviour.forceKinematic = true;
            letterBehaviour.MakeKinematic();
        }

        void CheckNulls()
        {
            for (int i = 0; i < lettersInTrigger.Count; i++)
            {
                // Destroyed Unity objects compare equal to null. After one entry is removed from
                // both lists the scan restarts by recursion because indexes have shifted: with
                // nulls at 1 and 3, the second pass removes the one now at 2.
                if (lettersInTrigger[i] == null)
                {
                    lettersInTrigger.RemoveAt(i);
                    letterBehaviours.RemoveAt(i);
                    CheckNulls();
                    break;
                }
            }
        }

        void GetPressWalls()
        {
            // Called at the end of the frame through the method name passed in Start. It needs an
            // object tagged heavy_press that has SolidWalls and a SolidWallsAnimationEvents child.
            GameObject pressWallsGameObject = GameObject.FindGameObjectWithTag("heavy_press");
            pressWalls = pressWallsGameObject.GetComponent<SolidWalls>();

            solidWallsAnimationEvents = pressWallsGameObject.GetComponentInChildren<SolidWallsAnimationEvents>();
        }

        void DefineHeavyTriggerPositions()
        {
            // Entry i is the trigger's y offset for row i of rayPositions; CheckRows passes the
            // index of the first empty row.
            heavyTriggerPositions = new float[4];

            heavyTriggerPositions[0] = 0.16f;
            heavyTriggerPositions[1] = 1.73f;
            heavyTriggerPositions[2] = 3.29f;
            heavyTriggerPositions[3] = 4.88f;
        }

        void GoToLightReaction() {
            myAnimator.SetTrigger("light");
        }

        void GoToHeavyReaction(bool condition) {
            // Writes the bool only when it differs from the current value: !condition equal to
            // GetBool means they differ.
            if (!condition == myAnimator.GetBool("heavy")) {
                myAnimator.SetBool("heavy", condition);
            }
        }

        void PressWallsActive(bool condition) {
            // Sets every GameObject listed in pressWalls.pressWalls active or inactive.
            foreach (GameObject o in pressWalls.pressWalls) {
                o.SetActive(condition);
            }
        }

        void AddWordCraftLetters(int wordIndex)
        {
            // Adds every letter of word wordIndex from WordCraft's static lists to both tracking
            // lists. Each gets the same parenting and delayed kinematic step as a lone letter.
            foreach(Letter thisLetter in WordCraft.horizontalWordsLetters[wordIndex])
            {
                
                Transform thisTransform = thisLetter.masterTransform;
                LetterBehaviour thisLetterBehaviour = thisLetter.letterBehaviour;

                lettersInTrigger.Add(thisTransform);
                letterBehaviours.Add(thisLetterBehaviour);

                thisLetterBehaviour.ParentToMovingGround(movingGround, true);
                thisLetterBehaviour.keepAlienParenthood = true;
                StartCoroutine(MakeLetterKinematik(thisLetterBehaviour));
            }
        }

        bool HeavyWordCrafted(string wordcraft)
        {
            // True if any entry of heavyWords equals the crafted string; false for an empty array.
            bool wordcraftHeavy = false;

            foreach (string heavyWord in heavyWords) {
                if (heavyWord == wordcraft)
                    wordcraftHeavy = true;
            }

            return wordcraftHeavy;
        }

        bool SolidWordCrafted(string wordcraft)
        {
            bool wordcraftHeavy = false;

            foreach (string solidWord in solidWords) {
                if (solidWord == wordcraft)
                    wordcraftHeavy = true;
            }

            return wordcraftHeavy;
        }

        void CheckWordsAtCollision(int wordIndex) {
            // This is the immediate reaction when a word letter enters. A solid word deactivates
            // the press walls, a heavy word starts the heavy reaction unless censoring, and any
            // other word fires the light trigger.
            string wordcraft = WordCraft.horizontalWordCrafts[wordIndex];
            //if it's a solid word
            if (SolidWordCrafted(wordcraft))
            {
                PressWallsActive(false);
            }


            //if its a heavy word
            if (HeavyWordCrafted(wordcraft))
            {
                if (!censoringLetters)
                {
                    GoToHeavyReaction(true);
                    // Along with the Animator switch, teleporters are disabled and the press
                    // walls' animation events are told heavy is active.
                    myTeleporterConfig.EnableTeleporters(false);
                    solidWallsAnimationEvents.HeavyActivated(true);
                }

            }
            else
            {
                //Light is emitted, not censored
                GoToLightReaction();

            }
        }

        /// <summary>
        /// Collects each distinct horizontalListIndex among tracked letters, skipping -1 and 101,
        /// into the caller's list in place.
        /// </summary>
        void GetWordCraftIndexes(List<int> wordcraftIndexes)
        {
            for (int i = 0; i < lettersInTrigger.Count; i++)
            {
                if (letterBehaviours[i].letterScript.horizontalListIndex != -1
                    && letterBehaviours[i].letterScript.horizontalListIndex != 101
                    && !wordcraftIndexes.Contains(letterBehaviours[i].letterScript.horizontalListIndex))
                {
                    wordcraftIndexes.Add(letterBehaviours[i].letterScript.horizontalListIndex);
                }
            }
        }

        float ThisTriggerBounds(string side)
        {
            float lastCollisionBound = 0;
            switch (side)
            {
                case ("left"):
                    lastCollisionBound = thisTransform.position.x - wCTriggerHalfWidth;
                    break;

                case ("right"):
                    lastCollisionBound = thisTransform.position.x + wCTriggerHalfWidth;
                    break;
            }
            return lastCollisionBound;
        }

        bool WordLettersAreInTrigger(Letter[] letters)
        {
            bool wordIsInTrigger = true;

            for(int i = 0; i < letters.Length;i++)
            {
                if(letters[i].TriggerBound(0,"right") < ThisTriggerBounds("left")
                    || letters[i].TriggerBound(0, "left") > ThisTriggerBounds("right"))
                {
                    wordIsInTrigger = false;
                }

            }

            return wordIsInTrigger;
        }

        void HeavyWordcraftsBool(int myIndex, bool condition, bool[] heavyWordCrafts)
        {
            // Effectively a plain assignment; the check only skips a redundant write.
            if(heavyWordCrafts[myIndex] != condition)
            {
                heavyWordCrafts[myIndex] = condition;
            }
        }

        bool OneWordCraftIsHeavy(bool[] heavyWordCrafts)
        {
            bool heavyFound = false;
            // Returns true at the first set entry; an empty array yields false.
            for(int i = 0; i < heavyWordCrafts.Length; i++)
            {
                if (heavyWordCrafts[i])
                {
                    heavyFound = true;
                    break;
                    
                }
            }

            return heavyFound;

        }

        void ActivateWcColliders(bool condition, Letter[] letters)
        {
           for(int i = 0; i < letters.Length; i++)
            {
                // Letters already in the requested state are skipped. Otherwise the flag is stored
                // and the word-craft collider moves to the ground layer when enabling, or to
                // ignoreCollisions when disabling.
                if (letters[i].letterBehaviour.activateWcCollider != condition)
                {
                    letters[i].letterBehaviour.activateWcCollider = condition;

                    if (condition)
                    {
                        letters[i].letterBehaviour.ChangeWcColliderLayer(World.layerIndexes[World.LayerNames.ground]);
                    }
                    else
                    {
                        letters[i].letterBehaviour.ChangeWcColliderLayer(World.layerIndexes[World.LayerNames.ignoreCollisions]);
                    }

                }
            }
            
        }

        void CheckWordCrafts()
        {
            // Rebuilt every frame from the tracked letters, e.g. letters from words 2 and 5 give
            // indexes [2, 5].
            List<int> wordcraftIndexes = new List<int>();
            GetWordCraftIndexes(wordcraftIndexes);

            //if there are any wordcrafts
            if (wordcraftIndexes.Count > 0)
            {
                // Entry i matches wordcraftIndexes[i], not the word index itself.
                bool[] heavyWordCrafts = new bool[wordcraftIndexes.Count];

                //for each wordcraft
                for (int i = 0; i < wordcraftIndexes.Count; i++)
                {
                    // Every word craft among the letters gets ground-layer word-craft colliders,
                    // heavy or not.
                    ActivateWcColliders(true, WordCraft.horizontalWordsLetters[wordcraftIndexes[i]].ToArray());

                    // Only the first two heavyWords are compared here, so heavyWords needs at
                    // least two entries. A match is tagged with the heavy special index, animated
                    // and recorded in bothWordcrafted[0].
                    if (WordCraft.horizontalWordCrafts[wordcraftIndexes[i]] == heavyWords[0]
                        || WordCraft.horizontalWordCrafts[wordcraftIndexes[i]] == heavyWords[1])
                    {
                        wordCraftScript.DefineSpecialLetterWordCraftIndex(
                            WordCraft.horizontalWordsLetters[wordcraftIndexes[i]].ToArray(),
                            wordCraftScript.specialIndexes[WordCraft.SpecialWcEnum.heavyIndex], false);
                        wordCraftScript.AnimateLetters(
                            WordCraft.horizontalWordsLetters[wordcraftIndexes[i]].ToArray(), "activate", 0f, false);
                        bothWordcrafted[0] = true;


                    }

                    // Because solidWords is the heavyWords array, any word that sets entry 0 above
                    // also sets entry 1.
                    if (WordCraft.horizontalWordCrafts[wordcraftIndexes[i]]
                        == solidWords[0]
                        || WordCraft.horizontalWordCrafts[wordcraftIndexes[i]]
                        == solidWords[1])
                    {

                        bothWordcrafted[1] = true;

                    }



                    //if this wordcraft is a heavy word
                    if (HeavyWordCrafted(WordCraft.horizontalWordCrafts[wordcraftIndexes[i]]))
                    {

                        HeavyWordcraftsBool(i, true, heavyWordCrafts);                    
                    }
                    else
                    {
                        HeavyWordcraftsBool(i, false, heavyWordCrafts);

                    }
                }

                //if there is one heavy word
                if (OneWordCraftIsHeavy(heavyWordCrafts))
                {
                    // One heavy word craft among the letters is enough to keep the heavy reaction;
                    // when none is heavy, the else branch turns off the heavy bool and the press
                    // walls' heavy state.
                    if(!censoringLetters)
                    {
                        GoToHeavyReaction(true);
                        myTeleporterConfig.EnableTeleporters(false);
                        solidWallsAnimationEvents.HeavyActivated(true);
                    }
                    
                }
                else {
                    GoToHeavyReaction(false);
                    solidWallsAnimationEvents.HeavyActivated(false);
                    

                }
            }

        }

        void ReactivatePressWalls()
        {
            // Activates the press wall objects before SolidWalls resets them.
            PressWallsActive(true);
            pressWalls.ReactivatePressWalls();
        }

        IEnumerator ChangeHeavyTriggerPosition(int positionIndex)
        {
            // After one second the trigger moves to row positionIndex's height if not already
            // there, e.g. index 2 gives offset.y 3.29, and row checking resumes.
            yield return new WaitForSeconds(1f);
            if (heavyTrigger.offset.y != heavyTriggerPositions[positionIndex])
            {
                Vector2 newOffset = heavyTrigger.offset;
                newOffset.y = heavyTriggerPositions[positionIndex];
                heavyTrigger.offset = newOffset;
            }
            if (!checkRows)
                checkRows = true;
        }

        public void ResetHeavy() {
            // Fresh empty lists replace the tracked letters, and SolidWalls' letter list is
            // cleared too; bothWordcrafted is left unchanged.
            lettersInTrigger = new List<Transform>();
            letterBehaviours = new List<LetterBehaviour>();
            pressWalls.letterBehaviourScripts = new List<LetterBehaviour>();

            censoringStarted = false;
            censoringLetters = false;
            checkRows = true;

            ReactivatePressWalls();
        }

        void CensorAllLetters() {
            // Starts the lightning censor animation; no letter is changed here directly.
            lightninCensorAnimator.SetTrigger("activate");
        }


        IEnumerator CensorLettersIn(float seconds)
        {
            // Teleporters are disabled and censoringStarted set at once, which stops CheckRows
            // during the delay. If both word-craft flags are set when it ends, nothing more
            // happens and censoringStarted stays true until ResetHeavy.
            myTeleporterConfig.EnableTeleporters(false);
            censoringStarted = true;
            yield return new WaitForSeconds(seconds);
            if (!bothWordcrafted[0] || !bothWordcrafted[1])
            {
                censoringLetters = true;
                CensorAllLetters();
                BothWordCraftedIsFalse();
  
            }
                
        }



        void CheckRows() {
            for (int i = 0; i < rayPositions.Length; i++) {
                // Casts from each row's point toward a point one unit to its right, with length 3,
                // against layer 10 only (mask 1 << 10).
                Transform hit = myClasses.Rays.RayHit(rayPositions[i].position, new Vector3(rayPositions[i].position.x + 1, rayPositions[i].position.y, rayPositions[i].position.z), 3, 1 << 10, true);
                // Rows are tested in order. A hit pauses later row checks, and a hit on the last
                // row starts the censor countdown. The first miss moves the trigger to that row
                // and ends the pass; a miss on row 0 also clears both word-craft flags. Example:
                // rows 0 and 1 hit, row 2 misses, so one second later the offset becomes 3.29.
                if (hit) {
                    checkRows = false;
                    if (i == rayPositions.Length - 1 && !censoringStarted) {
                        StartCoroutine(CensorLettersIn(1f));
                    }
                }else {
                    StartCoroutine(ChangeHeavyTriggerPosition(i));
                    if (i == 0) {
                        BothWordCraftedIsFalse();
                    }
                    break;
                }
            }
        }

        public void BothWordCraftedIsFalse()
        {
            // Clears both entries; the check only skips entries already false.
            for (int i = 0; i < 2; i++)
            {
                if (bothWordcrafted[i])
                    bothWordcrafted[i] = false;
            }
        }


    }
