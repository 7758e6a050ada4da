/*
 * Scrolls a stack of parallax layers behind the camera, each layer made of a left, center and
 * right tile 60 units apart, plus three sign-flipped foreground tiles driven from layer 2. Each
 * physics step, while the menu is closed, BackGroundParallax eases every layer's master position
 * toward a camera-driven target. ParallaxGroundHorizontalPosition then leapfrogs any tile more
 * than 90 units from the camera by 180 and swaps its sprite three steps along that layer's prefab
 * sequence. Prefabs are either loaded up front in Start or, with loadingTimeOptimization, fetched
 * per slot from Resources on first use. Once every layer settles in range, DefineStartParallax
 * places the layers once from the camera position.
 */
using UnityEngine;
using myClasses;

public class BackgroundParallax : MonoBehaviour
{
    public string backGroundsPath;
    /// <summary>
    /// Entry i is the number of prefabs in group background_(i+1), which sizes backgrounds[i].
    /// </summary>
    public int[] backGroundsCount;

    public int foregroundCount;

    /// <summary>
    /// Left, center and right roots are indexed by the same layer counter, so each array must be at
    /// least as long as centerBackgrounds, whose length sets the layer count. The last entry of
    /// each array becomes masterBackgroundsCero.
    /// </summary>
    public Transform[] leftBackgrounds;
    public Transform[] centerBackgrounds;
    public Transform[] rightBackgrounds;
    /// <summary>
    /// Prefab cache per resource group. SwitchBackGrounds reads it in reverse order of the screen
    /// layer counter.
    /// </summary>
    Transform[][] backgrounds;

    public Transform[] foregrounds;
    Transform[] foregroundsPrefabs;
    /// <summary>
    /// Accumulated 180-unit shifts of the three foreground tiles. They pass through the same sign
    /// flip as the foreground positions.
    /// </summary>
    int[] foregroundGPositionIndex;

    /// <summary>
    /// Three tiles that copy masterBackgroundsCero[0..2] each step, offset 60 units vertically by
    /// VerticalOffsetSlaveBGCero.
    /// </summary>
    public Transform[] backGroundsCero;
    Transform[] masterBackgroundsCero;
    /// <summary>
    /// Per-layer accumulated horizontal shift of each tile column, changed in steps of 180 by
    /// ParallaxGroundHorizontalPosition and added to the master x.
    /// </summary>
    private int[] leftBGPositionIndex;
    private int[] centerBGPositionIndex;
    private int[] rightBGPositionIndex;

    /// <summary>
    /// Eased anchor per layer; tiles sit at this x plus -60, 0 or +60 plus their shift. Start
    /// reallocates it, so inspector values are discarded.
    /// </summary>
    public Vector3[] masterBGPositions;
    Vector3[] backgroundsPosition;
    Vector3[] foreGroundPosition;
    Vector3[] backGroundsCeroPositions;

    public float parallaxScale;
    public float parallaxReductionFactor;
    public float xParallaxPower;
    public float yParallaxPower;
    public float smoothing;

    /// <summary>
    /// Static, so every instance shares it. Awake and Start assign it from Camera.main.
    /// </summary>
    public static Transform mainCamera;
    /// <summary>
    /// Starts at zero, so the first steps treat the whole camera offset as movement until
    /// DefineStartParallax repositions the layers.
    /// </summary>
    public static Vector3 previousCamPos;


    public Texture2D overlay;

    public static bool verticalBackGrounds;

    Vector3 backgroundTargetPos;
    float backgroundTargetPosX;
    float backgroundTargetPosY;
    Vector2 minMaxMasterPosition;
    /// <summary>
    /// One half-range pair per layer, x for horizontal and y for vertical. With seven entries,
    /// DefineStartParallax can handle at most eight layers.
    /// </summary>
    static Vector2[] parallaxIndexes;

    /// <summary>
    /// Static flag that Start clears. Once it is set, start placement is not repeated.
    /// </summary>
    public static bool startParallaxDefined;

    /// <summary>
    /// True for a layer when its last checked tile lies within 90 units of the camera.
    /// AllBackGroundsSwitched gates start placement on these flags.
    /// </summary>
    bool[] backGroundsSwitched;
    bool[] foregroundsSwitched;

    public Instantiator[] instantiations;

    /// <summary>
    /// Layer index passed to ReplaceSprites to select the foreground_1 resource path instead of a
    /// background one.
    /// </summary>
    const int FOREGROUND_LAYER_INDEX = -1;

    /// <summary>
    /// When set, prefab slots start empty and are filled from Resources one at a time as tiles need
    /// them, instead of all being loaded in Start.
    /// </summary>
    public bool loadingTimeOptimization;
    /// <summary>
    /// Setting isUnloading from outside stops FixedUpdate from moving tiles.
    /// </summary>
    [HideInInspector]
    public bool isUnloading;
    bool initAfterFirst;

    /// <summary>
    /// Runs before Start and resets the static state shared by all instances.
    /// </summary>
    void Awake() {
        isUnloading = false;
        verticalBackGrounds = false;
        DefineParallaxIndexes();
        mainCamera = Camera.main.transform;
    }

    /// <summary>
    /// Sizes the per-layer arrays from centerBackgrounds.Length and the foreground arrays at a
    /// fixed 3, zeroes the shifts, then prepares prefab slots according to loadingTimeOptimization.
    /// </summary>
    void Start ()
    {
        masterBGPositions = new Vector3[centerBackgrounds.Length];
        backgroundsPosition = new Vector3[masterBGPositions.Length];
        backGroundsCeroPositions = new Vector3[3];
        foreGroundPosition = new Vector3[3];
        backgroundTargetPos = Vector3.zero;
        backgroundTargetPosX = 0;
        backgroundTargetPosY = 0;
        if(!mainCamera)
        {
            mainCamera = Camera.main.transform;
        }
        leftBGPositionIndex = new int[centerBackgrounds.Length];
        centerBGPositionIndex = new int[centerBackgrounds.Length];
        rightBGPositionIndex = new int[centerBackgrounds.Length];
        foregroundGPositionIndex = new int[3];
        DefinePositionIndexes(leftBGPositionIndex);
        DefinePositionIndexes(centerBGPositionIndex);
        DefinePositionIndexes(rightBGPositionIndex);
        DefinePositionIndexes(foregroundGPositionIndex);
        // The optimized path leaves prefab slots null, and ReplaceSprites fills them later with
        // asynchronous loads.
        if (loadingTimeOptimization)
        {
            AllocateBackGrounds();
            AllocateForegrounds();
            ReplacePlaceboBackgroundsAndForegrounds();
        }
        else
        {
            LoadBackGrounds();
            LoadForegrounds();
        }
        previousCamPos = Vector3.zero;
        startParallaxDefined = false;
        backGroundsSwitched = new bool[centerBackgrounds.Length];
        foregroundsSwitched = new bool[3];
    }

    /// <summary>
    /// Time.deltaTime inside FixedUpdate returns the fixed step, so the easing in
    /// BackGroundParallax advances once per physics step.
    /// </summary>
    void FixedUpdate()
    {
        if (mainCamera && !Menu.menuActive && !isUnloading)
        {
            BackGroundParallax();
            if (!startParallaxDefined)
            {
                // Start placement waits for a step in which no layer's tile had to leapfrog, then
                // uses the camera position at that moment.
                if (AllBackGroundsSwitched())
                {
                    DefineStartParallax(new Vector2(mainCamera.position.x, mainCamera.position.y));
                    startParallaxDefined = true;
                }
            }
        }
    }
    /// <summary>
    /// Does the same setup as LoadBackGrounds without loading anything, so each backgrounds[i]
    /// stays an array of nulls of length backGroundsCount[i].
    /// </summary>
    void AllocateBackGrounds()
    {
        masterBackgroundsCero = new Transform[3];
        masterBackgroundsCero[0] = leftBackgrounds[leftBackgrounds.Length - 1];
        masterBackgroundsCero[1] = centerBackgrounds[centerBackgrounds.Length - 1];
        masterBackgroundsCero[2] = rightBackgrounds[rightBackgrounds.Length - 1];
        backgrounds = new Transform[backGroundsCount.Length][];
        for (int backGroundIndex = 0; backGroundIndex < backGroundsCount.Length; backGroundIndex++)
        {
            backgrounds[backGroundIndex] = new Transform[backGroundsCount[backGroundIndex]];
        }
    }
    /// <summary>
    /// Walks every slot of every resource group and passes each one to
    /// ResourceManager.UnloadSpriteRecursive.
    /// </summary>
    public void UnloadBackgrounds()
    {
        foreach(Transform[] backgroundLayer in backgrounds)
        {
            foreach(Transform background in backgroundLayer)
            {
                ResourceManager.UnloadSpriteRecursive(background);
            }
        }
    }
    public void UnloadForegrounds()
    {
        foreach(Transform foreground in foregroundsPrefabs)
        {
            ResourceManager.UnloadSpriteRecursive(foreground);
        }
    }
    /// <summary>
    /// Asks ResourceManager.LoadTransforms to fill backgrounds[i] with group background_(i+1) from
    /// backGroundsPath.
    /// </summary>
    void LoadBackGrounds()
    {
        masterBackgroundsCero = new Transform[3];
        masterBackgroundsCero[0] = leftBackgrounds[leftBackgrounds.Length - 1];
        masterBackgroundsCero[1] = centerBackgrounds[centerBackgrounds.Length - 1];
        masterBackgroundsCero[2] = rightBackgrounds[rightBackgrounds.Length - 1];
        backgrounds = new Transform[backGroundsCount.Length][];
        for (int backGroundIndex = 0; backGroundIndex < backGroundsCount.Length; backGroundIndex++)
        {
            backgrounds[backGroundIndex] = new Transform[backGroundsCount[backGroundIndex]];
            ResourceManager.LoadTransforms("background_" + (backGroundIndex + 1), backGroundsPath, backgrounds[backGroundIndex]);
        }
    }
    /// <summary>
    /// Only segment 0, or segment 1 of chapter 2, swaps placeholders, and every entry except the
    /// last of each tile array and of foregrounds is handled. The Instantiator list runs in every
    /// segment.
    /// </summary>
    void ReplacePlaceboBackgroundsAndForegrounds()
    {
        if (Menu.segmentNumber == 0 || (Menu.chapterNumber == 2 && Menu.segmentNumber == 1))
        {
            for (int foreGroundIndex = 0; foreGroundIndex < foregrounds.Length - 1; foreGroundIndex++)
            {
                ReplacePlaceboForegroundWithRealForeground(foregrounds[foreGroundIndex]);
            }
            for (int backGroundIndex = 0; backGroundIndex < leftBackgrounds.Length - 1; backGroundIndex++)
            {
                ReplacePlaceboBackgroundWithRealBackground(leftBackgrounds[backGroundIndex]);
            }
            for (int backGroundIndex = 0; backGroundIndex < centerBackgrounds.Length - 1; backGroundIndex++)
            {
                ReplacePlaceboBackgroundWithRealBackground(centerBackgrounds[backGroundIndex]);
            }
            for (int backGroundIndex = 0; backGroundIndex < rightBackgrounds.Length - 1; backGroundIndex++)
            {
                ReplacePlaceboBackgroundWithRealBackground(rightBackgrounds[backGroundIndex]);
            }
        }
        foreach (Instantiator instantiation in this.instantiations)
        {
            instantiation.Execute();
        }
    }
    void ReplacePlaceboBackgroundWithRealBackground(Transform backgroundRoot)
    {
        ReplacePlaceboParalaxWithRealParalax(backgroundRoot, false);
    }
    void ReplacePlaceboForegroundWithRealForeground(Transform backgroundRoot)
    {
        ReplacePlaceboParalaxWithRealParalax(backgroundRoot, true);
    }
    /// <summary>
    /// Parses the placeholder child's name. A placeholder named background_3_2 gives group index 2
    /// and position 2, so backGroundsPath + "background_3_2" is loaded synchronously and cached in
    /// backgrounds[2][2]. The copy is instantiated under the root and the placeholder destroyed.
    /// Foregrounds always use the foreground_1 group and the foregroundsPrefabs cache.
    /// </summary>
    void ReplacePlaceboParalaxWithRealParalax(Transform backgroundRoot, bool isForeground)
    {
        Transform placebo = backgroundRoot.GetChild(0);
        string backgroundName = placebo.name;
        string[] splittedBackgroundName = backgroundName.Split('_');
        int backGroundIndex = int.Parse(splittedBackgroundName[1]) - 1;
        int backGroundPositionIndex = int.Parse(splittedBackgroundName[2]);
        string backgroundPath = isForeground ? this.backGroundsPath + "foreground_1_" + backGroundPositionIndex : this.backGroundsPath + "background_" + (backGroundIndex + 1) + "_" + backGroundPositionIndex;
        Transform[] parallaxLayer = isForeground ? this.foregroundsPrefabs : this.backgrounds[backGroundIndex];
        parallaxLayer[backGroundPositionIndex] = Resources.Load<Transform>(backgroundPath);
        GameObject realBackground = parallaxLayer[backGroundPositionIndex].gameObject;
        GameObject spawn = Instantiate(realBackground, backgroundRoot.position, Quaternion.identity);
        spawn.transform.parent = backgroundRoot;
        // The copy keeps the placeholder's name, so BackGroundLastNumber later finds the same
        // position suffix.
        spawn.name = backgroundName;
        Destroy(placebo.gameObject);
    }
    void AllocateForegrounds()
    {
        this.foregroundsPrefabs = new Transform[this.foregroundCount];
    }
    void LoadForegrounds()
    {
        this.foregroundsPrefabs = new Transform[this.foregroundCount];
        ResourceManager.LoadTransforms("foreground_1", this.backGroundsPath, this.foregroundsPrefabs);
    }
    void DefinePositionIndexes(int[] indexArray)
    {
        for (int positionIndex = 0; positionIndex < indexArray.Length; positionIndex++)
        {
            indexArray[positionIndex] = 0;
        }
    }
    /// <summary>
    /// Returns the index of the first child whose name contains background or foreground. If none
    /// matches, it falls back to 0, the first child.
    /// </summary>
    int GetBackgroundIndex(Transform masterTransform) {
        int backgroundIndex = 0;
        for (int childIndex = 0; childIndex < masterTransform.childCount; childIndex++)
        {
            if (masterTransform.GetChild(childIndex).name.Contains("background") || masterTransform.GetChild(childIndex).name.Contains("foreground"))
            {
                backgroundIndex = childIndex;
                break;
            }
        }
        return backgroundIndex;
    }
    /// <summary>
    /// Advances the tile's position number by direction with a single wrap. With 8 prefabs in the
    /// layer, 5+3=8 wraps to 0 and 1-3=-2 wraps to 6. The sprite child is renamed to the new number
    /// first, so a switch that happens while an asynchronous load is pending reads the advanced
    /// number.
    /// </summary>
    void ReplaceSprites(Transform masterTransform, int backgroundLayerIndex, Transform[] backgroundLayer, int lastDigit, int direction)
    {
        lastDigit = lastDigit + direction;
        if(lastDigit >= backgroundLayer.Length)
        {
            lastDigit = lastDigit - backgroundLayer.Length;
        }
        else if (lastDigit < 0)
        {
            lastDigit = lastDigit + backgroundLayer.Length;
        }
        Transform background = masterTransform.GetChild(GetBackgroundIndex(masterTransform));
        string[] splittedName = background.name.Split('_');
        splittedName[splittedName.Length - 1] = lastDigit.ToString();
        background.name = string.Join("_",splittedName);
        if (this.loadingTimeOptimization)
        {
            // On first use of a slot, the prefab is loaded asynchronously and cached. The old
            // sprite child is destroyed and replaced only when the request completes, so the old
            // sprite stays in place meanwhile.
            if (backgroundLayer[lastDigit] == null)
            {
                string backgroundPath = backgroundLayerIndex == FOREGROUND_LAYER_INDEX ? this.backGroundsPath + "foreground_1_" + lastDigit : this.backGroundsPath + "background_" + (backgroundLayerIndex + 1) + "_" + lastDigit;
                ResourceRequest request = Resources.LoadAsync<Transform>(backgroundPath);
                
                StartCoroutine(Wait.UntilResourceRequestIsDone(request, () =>
                {
                    backgroundLayer[lastDigit] = request.asset as Transform;
                    Destroy(masterTransform.GetChild(GetBackgroundIndex(masterTransform)).gameObject);
                    InstantiateBackground(backgroundLayer[lastDigit], masterTransform);
                }));
            }
            else
            {
                Destroy(masterTransform.GetChild(GetBackgroundIndex(masterTransform)).gameObject);
                InstantiateBackground(backgroundLayer[lastDigit], masterTransform);
            }
        }
        else
        {
            Destroy(masterTransform.GetChild(GetBackgroundIndex(masterTransform)).gameObject);
            Transform spawn = Instantiate(backgroundLayer[lastDigit], masterTransform.position, Quaternion.identity);
            // Removes the 7-character "(Clone)" suffix Unity adds to instantiated objects, leaving
            // the prefab name with its position number for later parsing.
            spawn.name = spawn.name.Substring(0, spawn.name.Length - 7);
            spawn.parent = masterTransform;
            spawn.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// Optimized-mode instantiate step: places the child at the master's world position and strips
    /// the clone suffix from its name.
    /// </summary>
    void InstantiateBackground(Transform background, Transform masterTransform)
    {
        Transform spawn = Instantiate(background, masterTransform.position, Quaternion.identity);
        spawn.name = spawn.name.Substring(0, spawn.name.Length - 7);
        spawn.parent = masterTransform;
    }
    /// <summary>
    /// Parses a one- or two-digit trailing number: background_2_7 gives "_7" and so 7, and
    /// background_2_12 gives "12" and so 12. A three-digit suffix yields only its last two digits.
    /// </summary>
    int BackGroundLastNumber(string backgroundName)
    {
        int number = 0;
        string lastChars = backgroundName.Substring(backgroundName.Length - 2);
        if (lastChars.Substring(0, 1) == "_")
        {
            number = int.Parse(lastChars.Substring(lastChars.Length - 1));
        }
        else
        {
            number = int.Parse(lastChars.Substring(lastChars.Length - 2));
        }
        return number;
    }
    /// <summary>
    /// Maps the screen layer counter to a resource group in reverse. With four groups, counter 0
    /// uses backgrounds[3] (background_4) and counter 3 uses backgrounds[0]. Counters at or past
    /// the group count leave the sprite unchanged.
    /// </summary>
    void SwitchBackGrounds(Transform masterTransform, int arrayIndex, int direction) {
        if (this.loadingTimeOptimization)
        {
            string backgroundName = masterTransform.GetChild(GetBackgroundIndex(masterTransform)).name;
            int lastBackgroundNumber = BackGroundLastNumber(backgroundName);
            if (arrayIndex < this.backgrounds.Length)
            {
                int backGroundIndex = this.backgrounds.Length - arrayIndex - 1;
                ReplaceSprites(masterTransform, backGroundIndex, this.backgrounds[backGroundIndex], lastBackgroundNumber, direction);
            }
        }
        else
        {
            string backgroundName = masterTransform.GetChild(GetBackgroundIndex(masterTransform)).name;
            int lastBackgroundNumber = BackGroundLastNumber(backgroundName);
            if (arrayIndex < this.backgrounds.Length)
            {
                int backGroundIndex = this.backgrounds.Length - arrayIndex - 1;
                ReplaceSprites(masterTransform, backGroundIndex, this.backgrounds[backGroundIndex], lastBackgroundNumber, direction);
            }
        }
    }
    /// <summary>
    /// In optimized mode, the swap is handed to Wait.UntilCondition with a non-zero child-count
    /// test and runs in its callback. Otherwise it happens immediately.
    /// </summary>
    void SwitchforeGrounds(Transform masterTransform, int arrayIndex, int direction) {
        if (this.loadingTimeOptimization)
        {
            StartCoroutine(Wait.UntilCondition(masterTransform.childCount, i => (i != 0),
                () =>
                {
                    string backgroundName = masterTransform.GetChild(GetBackgroundIndex(masterTransform)).name;
                    int lastBackgroundNumber = BackGroundLastNumber(backgroundName);
                    ReplaceSprites(masterTransform, FOREGROUND_LAYER_INDEX, this.foregroundsPrefabs, lastBackgroundNumber, direction);
                }
            ));
        }
        else
        {
            string backgroundName = masterTransform.GetChild(GetBackgroundIndex(masterTransform)).name;
            int lastBackgroundNumber = BackGroundLastNumber(backgroundName);
            ReplaceSprites(masterTransform, FOREGROUND_LAYER_INDEX, this.foregroundsPrefabs, lastBackgroundNumber, direction);
        }
    }
    /// <summary>
    /// Places each backGroundsCero tile on its master with a 60-unit vertical offset. A positive
    /// difference (the zero layer above the camera) puts it 60 below; otherwise it goes 60 above.
    /// </summary>
    void VerticalOffsetSlaveBGCero(float verticalPosDifference)
    {
        int offset = 0;
        if (verticalPosDifference > 0)
        {
            offset = -60;
        }
        else if (verticalPosDifference < 30)
        {
            offset = 60;
        }
        for (int counter = 0; counter < 3; counter++)
        {
            backGroundsCeroPositions[counter] = masterBackgroundsCero[counter].position;
            backGroundsCeroPositions[counter].y = masterBackgroundsCero[counter].position.y + offset;
            backGroundsCero[counter].position = backGroundsCeroPositions[counter];
        }
    }
    /// <summary>
    /// Returns a 120-unit correction for the zero layer's master y. A center zero tile more than 61
    /// above the camera gives -120, one more than 60 below gives +120, and otherwise the result is
    /// 0; for example, a tile 70 above the camera gives -120. The three copies are also
    /// repositioned from the same difference.
    /// </summary>
    int BackGroundCeroVerticalPosition()
    {
        int offset = 0;
        float verticalPosDifference = centerBackgrounds[(centerBackgrounds.Length - 1)].position.y - mainCamera.position.y;
        if (verticalPosDifference > 61)
        {
            offset = -120;
        }
        else if (verticalPosDifference < -60)
        {
            offset = 120;
        }
        VerticalOffsetSlaveBGCero(verticalPosDifference);
        return offset;
    }
    /// <summary>
    /// When a tile leapfrogs by 180, its children tagged continuousBgAnimation are pre-shifted by
    /// the opposite amount. The tile moves afterwards and carries them back, so they keep their
    /// world x. Tiles with a single child are skipped.
    /// </summary>
    void KeepBgAnimationPositions(Transform background, int offsetDistance)
    {
        if (background.childCount > 1)
        {
            for (int childCounter = 0; childCounter < background.childCount; childCounter++)
            {
                if (background.GetChild(childCounter).tag == "continuousBgAnimation")
                {
                    Transform backgroundAnimation = background.GetChild(childCounter).transform;
                    Vector3 position = backgroundAnimation.position;
                    position.x = position.x + offsetDistance;
                    backgroundAnimation.position = position;
                }
            }
        }

    }
    /// <summary>
    /// True only if every layer's flag is set; an empty array returns true.
    /// </summary>
    bool AllBackGroundsSwitched()
    {
        bool allSwitched = true;
        for(int x = 0; x < backGroundsSwitched.Length; x++)
        {
            if (!backGroundsSwitched[x])
            {
                allSwitched = false;
                break;
            }
        }
        return allSwitched;
    }
    /// <summary>
    /// Leapfrogs a tile that has drifted more than 90 units (half of the 180-unit three-tile span)
    /// from the camera. For example, a camera x of 200 and a tile x of 105 give 110 &gt; 105, so a
    /// background's shift grows by 180 and its sprite advances 3 steps. Returns the layer's updated
    /// shift, which the caller adds to the master x.
    /// </summary>
    int ParallaxGroundHorizontalPosition(Transform parallaxGround, bool[] parallaxGroundsSwitched, int[] positionIndexArray, int arrayIndex)
    {
        int offsetDistance = 180;
        if (mainCamera.position.x - 90 > parallaxGround.position.x)
        {
            parallaxGroundsSwitched[arrayIndex] = false;
            if (parallaxGround.name.Contains("background"))
            {
                positionIndexArray[arrayIndex] += offsetDistance;
                SwitchBackGrounds(parallaxGround, arrayIndex, 3);
                KeepBgAnimationPositions(parallaxGround, -offsetDistance);
            }
            else if (parallaxGround.name.Contains("foreground"))
            {
                // Foreground shifts go the opposite way because BackGroundParallax negates the
                // whole foreground position. Subtracting 180 here moves the tile +180 in the
                // scene.
                positionIndexArray[arrayIndex] -= offsetDistance;
                SwitchforeGrounds(parallaxGround, arrayIndex, 3);
            }
        }
        else if (parallaxGround.position.x - mainCamera.position.x > 90)
        {
            parallaxGroundsSwitched[arrayIndex] = false;
            if (parallaxGround.name.Contains("background"))
            {
                positionIndexArray[arrayIndex] -= offsetDistance;
                SwitchBackGrounds(parallaxGround, arrayIndex, -3);
                KeepBgAnimationPositions(parallaxGround, offsetDistance);
            }
            else if (parallaxGround.name.Contains("foreground"))
            {
                positionIndexArray[arrayIndex] += offsetDistance;
                SwitchforeGrounds(parallaxGround, arrayIndex, -3);
            }
        }
        else
        {
            // Within range, so the layer counts as settled for AllBackGroundsSwitched.
            parallaxGroundsSwitched[arrayIndex] = true;
        }
        return positionIndexArray[arrayIndex];
    }
    /// <summary>
    /// Returns a copy of the layer's master position with x shifted. backgroundsPosition is scratch
    /// storage reused for the left, center and right tiles of the layer.
    /// </summary>
    Vector3 OffsetBackGrounds(float positionX, int index)
    {
        backgroundsPosition[index] = masterBGPositions[index];
        backgroundsPosition[index].x = masterBGPositions[index].x + positionX;
        return backgroundsPosition[index];
    }
    /// <summary>
    /// Same as OffsetBackGrounds, but built on the given master layer and stored in the
    /// foreground's own slot.
    /// </summary>
    Vector3 OffsetForeGrounds(float positionX, int masterIndex, int fgIndex)
    {
        foreGroundPosition[fgIndex] = masterBGPositions[masterIndex];
        foreGroundPosition[fgIndex].x = masterBGPositions[masterIndex].x + positionX;
        return foreGroundPosition[fgIndex];
    }
    /// <summary>
    /// Each layer's target moves by camera delta x parallaxScale x (layer+1)^power x
    /// parallaxReductionFactor, and the master eases toward it. For example, a camera move of +2 in
    /// x with scale 1, xParallaxPower 1 and factor 0.5 gives layer 2 a target x of master x - 2 x 3
    /// x 0.5 = master x - 3. Tiles are then placed at -60, 0 and +60 plus their shifts.
    /// </summary>
    void BackGroundParallax()
    {
        float offsetDistance = 60f;
        float parallaxX = (previousCamPos.x - mainCamera.position.x) * parallaxScale;
        float parallaxY = (previousCamPos.y - mainCamera.position.y) * parallaxScale;
        for (int counter = 0; counter < masterBGPositions.Length; counter++)
        {
            backgroundTargetPosX = masterBGPositions[counter].x + parallaxX * (Mathf.Pow(((float)(counter + 1)), xParallaxPower) * parallaxReductionFactor);
            backgroundTargetPosY = masterBGPositions[counter].y + parallaxY * (Mathf.Pow(((float)(counter + 1)), yParallaxPower) * parallaxReductionFactor);
            backgroundTargetPos = new Vector3(backgroundTargetPosX, backgroundTargetPosY, masterBGPositions[counter].z);
            // The easing factor is smoothing x step time: a smoothing of 5 with a 0.02 s step
            // covers 10% of the remaining distance per step.
            masterBGPositions[counter] = Vector3.Lerp(masterBGPositions[counter], backgroundTargetPos, smoothing * Time.deltaTime);

            leftBackgrounds[counter].position = OffsetBackGrounds(-offsetDistance + ParallaxGroundHorizontalPosition(leftBackgrounds[counter], backGroundsSwitched, leftBGPositionIndex, counter), counter);
            centerBackgrounds[counter].position = OffsetBackGrounds(ParallaxGroundHorizontalPosition(centerBackgrounds[counter], backGroundsSwitched, centerBGPositionIndex, counter), counter);
            rightBackgrounds[counter].position = OffsetBackGrounds(offsetDistance + ParallaxGroundHorizontalPosition(rightBackgrounds[counter], backGroundsSwitched, rightBGPositionIndex, counter), counter);

            // Only the last (zero) layer gets the 120-unit vertical correction. It is applied to
            // its master after its tiles are placed for this step.
            if (counter == masterBGPositions.Length - 1)
            {
                masterBGPositions[counter].y += BackGroundCeroVerticalPosition();
            }
            // Foregrounds follow layer 2's master, and the whole vector is negated, so x, y and z
            // all change sign. This needs at least three layers.
            if (counter == 2)
            {
                foregrounds[0].position = OffsetForeGrounds(-offsetDistance + ParallaxGroundHorizontalPosition(foregrounds[0], foregroundsSwitched, foregroundGPositionIndex, 0), counter, 0) * -1;
                foregrounds[1].position = OffsetForeGrounds(ParallaxGroundHorizontalPosition(foregrounds[1], foregroundsSwitched, foregroundGPositionIndex, 1), counter, 1) * -1;
                foregrounds[2].position = OffsetForeGrounds(offsetDistance + ParallaxGroundHorizontalPosition(foregrounds[2], foregroundsSwitched, foregroundGPositionIndex, 2), counter, 2) * -1;
            }
        }
        // Stored after all layers, so the next step's delta covers exactly one step of camera
        // motion.
        previousCamPos = mainCamera.position;

    }
    /// <summary>
    /// The master input range is -10000 to 10000 on both axes. Each parallaxIndexes entry holds one
    /// layer's output half-range, x for horizontal and y for vertical.
    /// </summary>
    void DefineParallaxIndexes()
    {
        minMaxMasterPosition = new Vector2(-10000, 10000);
        parallaxIndexes = new Vector2[7];
        parallaxIndexes[0] = new Vector2(800f, 799.8f);
        parallaxIndexes[1] = new Vector2(1714.8f, 1599.6f);
        parallaxIndexes[2] = new Vector2(2678.7f, 2399.5f);
        parallaxIndexes[3] = new Vector2(3675.8f, 3199.3f);
        parallaxIndexes[4] = new Vector2(4698.5f, 3999.2f);
        parallaxIndexes[5] = new Vector2(5741.9f, 9959);
        parallaxIndexes[6] = new Vector2(9921.3f, 2400);
    }
    /// <summary>
    /// Straight-line interpolation through (x1, y1) and (x2, y2), evaluated at startPosition.
    /// </summary>
    float ParallaxPosition(float x1, float x2, float y1, float y2, float startPosition)
    {
        float position;
        position = y1 + (y2 - y1) / (x2 - x1) * (startPosition - x1);
        return position;
    }
    /// <summary>
    /// Maps the camera position linearly from [-10000, 10000] onto [-h, h] for every layer but the
    /// last. For example, layer 0 with half-range 800 and camera x 500 gives -800 + 1600/20000 x
    /// 10500 = 40. Only the center tiles move here; the left and right tiles follow on the next
    /// step.
    /// </summary>
    void DefineStartParallax(Vector2 startPosition)
    {
        
        for (int counter = 0; counter < masterBGPositions.Length - 1; counter++)
        {
            masterBGPositions[counter].x = ParallaxPosition(minMaxMasterPosition.x, minMaxMasterPosition.y,
                                                -parallaxIndexes[counter].x, parallaxIndexes[counter].x, startPosition.x);
            masterBGPositions[counter].y = ParallaxPosition(minMaxMasterPosition.x, minMaxMasterPosition.y,
                                                -parallaxIndexes[counter].y, parallaxIndexes[counter].y, startPosition.y);
            centerBackgrounds[counter].position = masterBGPositions[counter];
        }
        // The center foreground is set straight to the last layer's master position until the next
        // step repositions it.
        foregrounds[1].position = masterBGPositions[masterBGPositions.Length - 1];
    }
    void DebugMasterBgPositions()
    {
        for(int counter = 0; counter < masterBGPositions.Length; counter++)
        {
        }
    }

}
