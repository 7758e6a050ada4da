/*
 * Exposes one scene camera through static members so other code can switch a full-screen display
 * on and off, along with its background sprite, button instructions and timer UI. Start caches
 * every object the static methods use, so those calls only work after Start has run on the
 * camera's object.
 */
using UnityEngine;

public class DisplayCamera : MonoBehaviour
{
    public static Camera displayCamera;
    public static Transform displayCameraTransform;
    static SpriteRenderer[] backGroundSprites;
    static GameObject buttonInstructions;
    static int[] textYPositions;
    static GameObject[] timerObjects;
    static Animator timerAnimator;
    public static bool forceGamePadCamera;

    // Use this for initialization
    void Start()
    {
        displayCamera = GetComponent<Camera>();
        displayCameraTransform = transform;
        // Renderers come from all descendants in hierarchy order, and displayTypeIndex in
        // EnableCamera indexes this array, so child order decides which background each index
        // shows.
        backGroundSprites = displayCameraTransform.GetComponentsInChildren<SpriteRenderer>();
        // Children are looked up by position, so reordering the camera's children in the scene
        // would cache the wrong objects.
        buttonInstructions = displayCameraTransform.GetChild(5).gameObject;

        Transform uiTimer = displayCameraTransform.GetChild(7);
        timerAnimator = uiTimer.GetComponentInChildren<Animator>();
        timerObjects = new GameObject[3];
        timerObjects[0] = uiTimer.GetChild(0).gameObject;
        // The other two timer parts sit one level deeper, under the timer's second child.
        timerObjects[1] = uiTimer.GetChild(1).GetChild(0).gameObject;
        timerObjects[2] = uiTimer.GetChild(1).GetChild(1).gameObject;
        forceGamePadCamera = false;

        textYPositions = new int[2];
    }

    static void EnableUITimer(bool condition)
    {
        for (int i = 0; i < timerObjects.Length; i++)
            timerObjects[i].SetActive(condition);
    }

    public static void EnableCamera(bool condition, int displayTypeIndex, bool usingTimer)
    {
        // SetUIVisible is called only when the enabled state really changes, so repeated calls
        // with the same value don't trigger it again.
        if (displayCamera.enabled != condition)
            // hide UI
            MobileManager.SetUIVisible(!condition, 0.1f);

        displayCamera.enabled = condition;
        backGroundSprites[displayTypeIndex].enabled = condition;

        // When disabling, every background is turned off, including ones enabled by earlier calls
        // with other indices.
        if (!condition) {
            foreach (SpriteRenderer backGroundSprite in backGroundSprites)
                backGroundSprite.enabled = false;
        }

        buttonInstructions.SetActive(condition);

        // With usingTimer false the timer objects keep whatever state an earlier call gave them.
        if (usingTimer)
            EnableUITimer(condition);
    }

    public static void setViewPort(Rect _rect)
    {
        displayCamera.rect = _rect;
    }

    public static void SetUITimer(string animatorState)
    {
        timerAnimator.SetTrigger(animatorState);
    }

    public static void SetUITimerSeconds(float seconds)
    {
        // Speed is inversely proportional to seconds: passing 2 gives half the speed of passing 1.
        timerAnimator.speed = 18.656717f / seconds;
    }

    void ConfigureDisplayOverlay(int displayindex)
    {

    }
}
