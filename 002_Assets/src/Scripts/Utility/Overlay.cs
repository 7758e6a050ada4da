using UnityEngine;

// Paper overlay in front of a camera: lerps its effect sprite to the overlay color and shifts the light colors while the hero is poisoned
public class Overlay : MonoBehaviour
{
    public static float cinematicColorChangeSpeed = 1f;

    // color shifting speeds of the poison effect (red, green, blue), new ones for every hero
    private static float[] poSpeeds = new float[] { 0.5f, 0.5f, 0.5f };

    public Camera myCamera;
    public SpriteRenderer effectSpriteRenderer;
    public Color[] predefinedColors;
    public Color overlayColor;
    public float colorLerpSpeed;
    public bool outsideScriptIsChangingColor;

    // lerps the overlay to the center of a camera it was passed to
    public bool lerpToCero;
    public float lerpIndex;

    private Transform thisTransform;
    private Vector3 startScale;
    private float startOrthographicSize;

    void Awake()
    {
        thisTransform = transform;
        startScale = thisTransform.localScale;
        startOrthographicSize = myCamera.orthographicSize;
    }

    void Update()
    {
        if (!outsideScriptIsChangingColor && effectSpriteRenderer.color != overlayColor)
        {
            effectSpriteRenderer.color = Color.Lerp(effectSpriteRenderer.color, overlayColor, Time.deltaTime * colorLerpSpeed);
        }

        if (lerpToCero)
        {
            LerpToCameraCenter();
        }

        thisTransform.localScale = startScale * (myCamera.orthographicSize / startOrthographicSize);

        if (World.poisonColorEffectActive)
        {
            PoisonColorEffect();
        }
    }

    void LerpToCameraCenter()
    {
        lerpIndex = Mathf.Clamp(lerpIndex + Time.deltaTime, 0f, 1f);
        Vector3 centerPosition = new Vector3(0f, 0f, thisTransform.localPosition.z);
        thisTransform.localPosition = Vector3.Lerp(thisTransform.localPosition, centerPosition, lerpIndex);

        if (lerpIndex == 1f)
        {
            lerpToCero = false;
        }
    }

    void PoisonColorEffect()
    {
        float time = Time.time;
        RenderSettings.ambientLight = new Color(Mathf.PingPong(time * poSpeeds[0], 1f), Mathf.PingPong(time * poSpeeds[1], 1f), Mathf.PingPong(time * poSpeeds[2], 1f));
    }

    public void EndPoisonColorEffect()
    {
        World.poisonColorEffectActive = false;
        RenderSettings.ambientLight = Menu.GetDefaultChaptersBrightness();
    }

    public static void RandomizePOSpeeds()
    {
        for (int i = 0; i < poSpeeds.Length; i++)
        {
            poSpeeds[i] = Random.Range(0.2f, 1f);
        }
    }
}
