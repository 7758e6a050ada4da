/*
 * Makes a UI Text or Image flicker toward targetColor. SetHighlight sets an intensity that Update
 * lowers every frame, and while it is positive each frame picks a random blend between the
 * original and target colors. The original color is captured once in Start, and every flicker
 * frame blends from that stored value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorHighlight : MonoBehaviour
{
    public rendererTypes rendererType;
    Image myImage;
    Text myText;
    Material myMaterial;
    Color originalColor;
    public Color targetColor;
    bool highlight;
    float intensity;
    float decay;

    public enum rendererTypes
    {
        CANVAS_TEXT, CANVAS_IMAGE
    }

    void Start()
    {
        GetMaterial();
        highlight = false;
        intensity = 0;
        // Default fade rate until SetHighlight replaces it.
        decay = .05f;
    }

    void Update()
    {
        Highlight(Time.deltaTime);
    }

    void GetMaterial()
    {
        switch (rendererType)
        {
            case rendererTypes.CANVAS_TEXT:
                myText = GetComponent<Text>();
                originalColor = myText.color;
                break;

            case rendererTypes.CANVAS_IMAGE:
                myImage = GetComponent<Image>();
                originalColor = myImage.color;

                break;
            default:
                break;
        }

    }

    public void SetHighlight(float thisIntensity, float thisDecay)
    {
        intensity = thisIntensity;
        decay = thisDecay;
    }

    public void Highlight(float deltaTime)
    {
        if (intensity > 0)
        {
            // The blend never exceeds the current intensity, so the flicker narrows as intensity
            // fades.
            float mixValue = Random.Range(0f, 1f) * intensity;
            switch (rendererType)
            {
                case rendererTypes.CANVAS_TEXT:
                    myText.color = Color.Lerp(originalColor, targetColor, mixValue);
                    break;
                case rendererTypes.CANVAS_IMAGE:
                    myImage.color = Color.Lerp(originalColor, targetColor, mixValue);
                    break;
                default:
                    break;
            }

            // Example: intensity 1 with decay 0.5 reaches zero after about 2 seconds of frames.
            intensity -= decay * deltaTime;
        }

    }
}
