/*
 * Animates a quotation. A white line fades in beside the text, the text is typed out one character
 * at a time, and after a pause the line and text fade out together before the object is destroyed.
 * One shared color, textAndLineColor, carries the alpha for both fades. Update runs the fade-in
 * first and starts the fade-out only after the fade-in has finished and WriteText has set
 * fadeAllOut.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class QuoteTextManager : MonoBehaviour {
    [HideInInspector]
    public TextMesh myTextMesh;
    [HideInInspector]
    public string meshtext;

    public float textWriteSpeed;

    public float whiteLineFadeInSeconds;
    public SpriteRenderer whiteLineSprite;
    public float whiteLineWidth;
    public float whiteLineDistanceToText;

    public Color textAndLineColor;

    bool writingTextWhiteLineIn;


    public float allFadeOutTime;
    public float allFadeOutSeconds;

    [HideInInspector]
    public bool fadeAllOut;

    void Start()
    {
        myTextMesh = GetComponent<TextMesh>();
        if (LanguageManager.GetInstance().IsAsianLanguage())
        {
            if (Menu.Instance != null)
            {
                myTextMesh.font = Menu.Instance.mStandardAsianFont;
                MeshRenderer meshRenderer = GetComponentInChildren<MeshRenderer>();
                meshRenderer.material = myTextMesh.font.material;
            }
        }
        fadeAllOut = false;
        // The coroutine runs up to its first wait right here, so the text color is set before
        // SetupWhiteLine sets the shared alpha to 0.
        StartCoroutine(WriteText());
        SetupWhiteLine();
    }

    void Update()
    {

        if (writingTextWhiteLineIn)
        {
            FadeWhiteLineIn(whiteLineFadeInSeconds);
        }
        else if (fadeAllOut)
        {
            FadeAllOut();
        }
    }

    public void SetMeshText(string text)
    {
        meshtext = text;
    }

    void SetupWhiteLine()
    {
        Transform lineTransform = transform.GetChild(0);
        Vector3 newLinePos = lineTransform.localPosition;
        newLinePos.x = -whiteLineDistanceToText;
        lineTransform.localPosition = newLinePos;

        whiteLineSprite = lineTransform.GetComponentInChildren<SpriteRenderer>();
        writingTextWhiteLineIn = true;
        textAndLineColor.a = 0;
        
        int lines = 1;
        for (int i = 0; i < meshtext.Length; i++)
        {
            if (meshtext.Substring(i, 1) == "\n")
            {
                lines += 1;
            }
        }

        Vector3 newScale = lineTransform.localScale;
        newScale.x = whiteLineWidth;
        // The line's height scales with line count and font size. Two newlines give three lines,
        // and with font size 100 the scale is 3 * 0.00345 * 100 = 1.035.
        newScale.y = lines * 0.00345f * myTextMesh.fontSize;
        lineTransform.localScale = newScale;
    }

    public IEnumerator WriteText()
    {
        myTextMesh.color = textAndLineColor;
        // The field is changed in place into a per-character delay: a speed of 2 gives 0.05
        // seconds per character. Running this coroutine twice would change it again.
        textWriteSpeed = 0.1f / textWriteSpeed;
        yield return new WaitForSeconds(whiteLineFadeInSeconds);
        int i = 0;
        while (i < meshtext.Length)
        {
                myTextMesh.text += meshtext.Substring(i, 1);
                yield return new WaitForSeconds(textWriteSpeed);
                i++;
        }
        yield return new WaitForSeconds(allFadeOutTime);
        fadeAllOut = true;
    }

    void FadeWhiteLineIn(float seconds)
    {
        // Alpha rises by deltaTime divided by seconds, so it reaches 1 after that many seconds.
        // Clamp lets the equality check match exactly.
        textAndLineColor.a = Mathf.Clamp(textAndLineColor.a + 1 * Time.deltaTime / seconds, 0, 1);
        whiteLineSprite.color = textAndLineColor;

        if (writingTextWhiteLineIn && textAndLineColor.a == 1)
        {
            writingTextWhiteLineIn = false;
        }
    }

    public void FadeAllOut()
    {
        textAndLineColor.a = Mathf.Clamp(textAndLineColor.a - 1 * Time.deltaTime / allFadeOutSeconds, 0, 1);

        if (whiteLineSprite)
        {
            whiteLineSprite.color = textAndLineColor;
        }
        myTextMesh.color = textAndLineColor;
        if (textAndLineColor.a == 0)
        {
            // The object is destroyed once alpha reaches exactly 0, which Clamp guarantees.
            Destroy(gameObject);
        }
    }
}
