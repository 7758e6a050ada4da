using UnityEngine;
using System.Collections;

/// <summary>
/// Each strike schedules the next one, so one chain of flashes runs for the whole life of the
/// object. Every flash fades this sprite and every lightning mask together.
/// </summary>
public class Lightning : MonoBehaviour
{
    private Transform thisTransform;                //Cache Transform of attached gameobject
    private SpriteRenderer spriterenderer;          //Cache SpriteRenderer of attached gameobject
    private GameObject[] lightningMasks;

    public float lightningIntensity;                //Intensity of lightning effect e.g. alpha of the color
    public string lightMaskLayer;                   //Sprite layer name of the lightningMasks layers
    public int lightMaskSortingOrder;               //Sprite sorting order of the lightningMasks 
    public float lightMaskIntensity;                //Alpha multiplier value of the color for the lightningMasks 
    public Color color;                             //Color default color is white

    private float originalAlpha;                    //Base alpha necessary to get lightning effect
    private float intensity;
    private float decay;

    public Vector2 testLightningValues;
    public float distanceForLightning;

    public bool lightningActive;

    Audio audioScript;


    // -------------------------------------

	// Use this for initialization
	void Start () 
    {
        // Cached once because thisTransform is read each time DistanceToHero runs.
        thisTransform = transform; //For performance issues with the Update and FixedUpdate
        if(GetComponent<SpriteRenderer>()) //If gameobject is sprite renderer
            spriterenderer = GetComponent<SpriteRenderer>(); //Cache SpriteRenderer
        originalAlpha = 0; //Set Base Alpha 0 in the beginning
        audioScript = GetComponent<Audio>();

        // The 1.5 s delay is longer than the 0.1 s delay of the mask lookup below, so the mask
        // array should be filled before the first flash iterates it.
        RandomLightning(1.5f); //First lightning 1.5 seconds after the start

         // The method is called by name, so renaming GetLigtMasks breaks this call without a
         // compile error.
         StartCoroutine(myClasses.Wait.CallMethod(0.1f, "GetLigtMasks", gameObject)); //Get all lightning masks
     // Overrides any inspector value.
     distanceForLightning = 75;
     lightningActive = true;
	}

         
    void FixedUpdate()
    {
        // Intensity drops by decay every fixed step, so a flash lasts about intensity / decay
        // steps. For example, 1.0 / 0.08 gives about 13 steps.
        if (intensity > 0) //If Lightning is possible then make some lightning
            MakeLightning();
    }

    /// <summary>
    /// Changes the sprite rendering layer for a renderer
    /// </summary>
    /// <param name="lightMaskRenderer">Renderer that needs to be changed</param>
    private void ChangeLightningMaskLayer(Renderer lightMaskRenderer)
    {
        lightMaskRenderer.sortingLayerName = lightMaskLayer;
        lightMaskRenderer.sortingOrder = lightMaskSortingOrder;
    }

    private void GetLigtMasks()
    {
        lightningMasks = GameObject.FindGameObjectsWithTag("lightning_mask"); //Get all lightning masks with appropriate tag
        World.lightningMasks = lightningMasks;
        foreach (GameObject lightningMask in lightningMasks)  //For every lightning mask
        {
            SpriteRenderer lightningMaskSpriteRenderer = lightningMask.GetComponent<SpriteRenderer>(); //get spriteRenderer component
            // Reading .material gives each mask its own material instance, so tinting it does not
            // change the shared material.
            lightningMaskSpriteRenderer.material.color = new Color(color.r, color.g, color.b, color.a); //Change the color to that of the lightning
            // White vertex color keeps the sprite color from darkening the material tint.
            lightningMaskSpriteRenderer.color = new Color(1f, 1f, 1f, 1); //Change the color of the mask to white for it to create a white lightning
            ChangeLightningMaskLayer(lightningMaskSpriteRenderer.GetComponent<Renderer>()); //Change sprite rendering layer for it to appear above the background and below the background_image
        }
    }

    /// <summary>
    /// Engine of the lightning effect uses the current intensity to make a flash of lightning
    /// </summary>
    private void MakeLightning()
    {
        // The absolute x of a point in the unit sphere lies in [0, 1), so alpha stays in
        // [originalAlpha, originalAlpha + intensity) and changes every step to flicker.
        color.a = originalAlpha + Mathf.Abs(UnityEngine.Random.insideUnitSphere.x) * intensity; //Get an unique alpha value for every lightning effect it differs
        if(spriterenderer) //In case the gameobject is a SpriteRenderer effect occurs only one time
            spriterenderer.material.color = color; //change color of the sprite

        foreach (GameObject lightMask in lightningMasks) //for every lightning mask set color of it
        {
             SpriteRenderer lightningMaskSpriteRenderer = lightMask.GetComponent<SpriteRenderer>(); //Get the SpriteRenderer
             Color lightningMaskColor=lightningMaskSpriteRenderer.material.color; //Get the mask color
             // Only alpha changes here. RGB keeps the tint set in GetLigtMasks. For example, 0.6 ×
             // 0.5 gives mask alpha 0.3.
             lightningMaskColor.a = color.a * lightMaskIntensity; //Multiply the alpha with lightMaskIntensity to get the intensity for the mask
             lightningMaskSpriteRenderer.material.color = lightningMaskColor; //Change the mask color
        }
        
        intensity -= decay; //Decay of lightning, 
    }

    /// <summary>
    /// Plays appropriate audio clip with appropriate randomness
    /// </summary>
    private void PlayThunderAudio()
    {
        // The integer Range excludes its upper bound, so only clips 0 to 2 are chosen.
        int rnd = UnityEngine.Random.Range(0, 3);
        float[] pitches = new float[] { 0.9f, 0.95f, 1.0f, 1.05f };
        if(audioScript != null)
        {
         myClasses.Sound.ReplaceClipAndPlayAudio(audioScript.audioSources[0], audioScript.audioClips[rnd], audioScript.volumes[rnd], false,0.5f, true);
         float pitch = pitches[UnityEngine.Random.Range(0, 4)];
         // Bumping the pitch keeps two thunders in a row from sounding the same. A repeat of 1.05
         // becomes 1.10, which is outside the table.
         if (pitch == audioScript.audioSources[0].pitch)
             pitch += 0.05f;
         audioScript.audioSources[0].pitch = pitch;
         audioScript.audioSources[0].Play();
        }
    }

    public IEnumerator StartLightning(float waitTime, float thisIntensity, float thisDecay)
    {
        yield return new WaitForSeconds(waitTime); //Standard coroutine wait method
        // With no hero, DistanceToHero returns exactly distanceForLightning, which fails this
        // test, so there is no flash. Thunder still plays and the next strike is still scheduled.
        if (lightningActive && DistanceToHero()<distanceForLightning)
        {
            originalAlpha = 0.0f;
            intensity = thisIntensity;
            decay = thisDecay;
        }
        PlayThunderAudio(); //Lightning sound effect with some sound and lightning randomness
        // Integer Range gives whole seconds from 10 to 19.
        RandomLightning(UnityEngine.Random.Range(10, 20)); //Calls for a new lightning after random seconds
    }

    /// <summary>
    /// Calls for a lightning after the given seconds with a random decay
    /// </summary>
    /// <param name="waitTime">Time before the lightning</param>
    private void RandomLightning(float waitTime)
    {
        // Decay is drawn per strike from 0.06 to 0.1. The float Range includes both ends.
        StartCoroutine(StartLightning(waitTime, lightningIntensity, UnityEngine.Random.Range(0.06f,0.1f))); //Starts coroutine
    }

    /// <summary>
    /// Debug method for lightning, press L to test Lightning effects
    /// TestLightning values are the testLigthingValues -intensity and decay starting from the actual point of the camera
    /// </summary>
    private void DebugLightning()
    {
        if(Input.GetKeyDown(KeyCode.L))
        {
            StartCoroutine(StartLightning(0.0f, testLightningValues.x, testLightningValues.y));
        }
    }

    private float DistanceToHero()
    {
        float distanceToReturn = distanceForLightning;
        if (World.hero)
            distanceToReturn = Vector3.Distance( thisTransform.position,World.hero.transform.position );
        return distanceToReturn;
    }

}
