/*
 * Types out the prologue's opening text and lets the player skip it. The first key press completes
 * the text and the next one starts the fade-out. The fade-out enables the intro animator and
 * activates the World's second spawn object.
 */
using MyTextManager;

using UnityEngine;

public class QuoteTextManager_Prologue : QuoteTextManager {
    Coroutine writeText;
    public Animator introGroupAnimator;
    GameObject oblivionMachine;
    bool prologueStarted;

    void Start()
    {
        myTextMesh = GetComponent<TextMesh>();
        myTextMesh.text = string.Empty;
        meshtext = MyXmlManager.GetTextByElement("Prologue_Start", Resources.Load("Quotes/Quotes") as TextAsset)[0];
        writeText = StartCoroutine(WriteText());
        oblivionMachine = FindObjectOfType<World>().spawnObjects[1];
        prologueStarted = false;
    }

    void Update()
    {
        // Skipping requires more than three characters on screen and a key that is not the menu
        // key, pressed while the menu was not active.
        if (!Menu.menuWasActive && !MyInput.MenuActivationKeyDown() && Input.anyKeyDown  && myTextMesh.text.Length > 3)
        {
            Skiptext();
        }
        if (fadeAllOut)
        {
            FadeAllOut();
            if (!prologueStarted)
            {
                StartPrologue();
            }
        }
    }
    void Skiptext()
    {
        if (myTextMesh.text.Length != meshtext.Length)
        {
            // Once the coroutine is stopped, WriteText never sets fadeAllOut, so a second key
            // press is needed to fade out.
            StopCoroutine(writeText);
            myTextMesh.text = meshtext;
        }
        else
        {
            fadeAllOut = true;
        }
    }

    void StartPrologue()
    {
        introGroupAnimator.enabled = true;
        oblivionMachine.SetActive(true);
        prologueStarted = true;
    }
}
