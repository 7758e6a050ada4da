/*
 * Each frame shows keyboard or joystick prompts according to MyInput.IsKeyboardInUse, reapplying
 * them only when the mode differs from the one last applied or nothing has been applied yet.
 * Applying a mode swaps every listed sprite renderer and UI image to the matching sprite set and
 * toggles the keyboard, joystick and PS4 object groups. The PS4 objects are switched off in both
 * modes.
 */
using UnityEngine;
using I2.Loc;

public class InputImageSwitcher : MonoBehaviour {

    private bool joyStickSpritesSet = false;
    public SpriteRenderer[] spriteRenderers;
    public UnityEngine.UI.Image[] canvasImages;

    public Sprite[] joyStickSprites;
    public Sprite[] keyboardSprites;
    public Sprite[] ps4Sprites;
    public Sprite[] ps4JPSprites;
    public GameObject[] enabledJoystickObjects;
    public GameObject[] enabledKeyboardObjects;
    public GameObject[] enabledPS4Objects;
    private bool initialized = false;

	// Use this for initialization
	void Start ()
    {
        initialized = false;
    }

    // Update is called once per frame
    void Update()
    {
        SetSprites();
    }

    private void SetSprites()
    {
        // The keyboard is checked first and wins while joystick sprites are shown or before the
        // first application. The return stops the joystick branch from also running in that frame.
        if (joyStickSpritesSet == true || initialized == false)
        {
            if (MyInput.IsKeyboardInUse())
            {
                SetKeyboardSprites();
                return;
            }
        }

        if (joyStickSpritesSet == false || initialized == false)
        {
            if (!MyInput.IsKeyboardInUse())
            {
                SetJoystickSprites();
            }
        }
    }

    private void SetJoyStickSprites(bool condition)
    {
        joyStickSpritesSet = condition;
    }

    private void Initialized()
    {
        if (!initialized)
        {
            initialized = true;
        }
    }

    public void SetKeyboardSprites()
    {
        // Renderers and images both index the same sprite array from 0, so that array must be at
        // least as long as the longer of the two. The object loop uses one index across all three
        // object arrays, so each must be at least as long as the array it loops over.
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].sprite = keyboardSprites[i];
        }

        for (int i = 0; i < canvasImages.Length; i++)
        {
            canvasImages[i].sprite = keyboardSprites[i];
        }

        for (int i = 0; i < enabledKeyboardObjects.Length; i++)
        {
            enabledJoystickObjects[i].SetActive(false);
            enabledKeyboardObjects[i].SetActive(true);
            enabledPS4Objects[i].SetActive(false);
        }

        SetJoyStickSprites(false);
        Initialized();
    }

    public void SetJoystickSprites()
    {
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].sprite = joyStickSprites[i];
        }

        for (int i = 0; i < canvasImages.Length; i++)
        {
            canvasImages[i].sprite = joyStickSprites[i];
        }

        for (int i = 0; i < enabledJoystickObjects.Length; i++)
        {
            enabledJoystickObjects[i].SetActive(true);
            enabledKeyboardObjects[i].SetActive(false);
            enabledPS4Objects[i].SetActive(false);
        }

        SetJoyStickSprites(true);
        Initialized();
    }
}
