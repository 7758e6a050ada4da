using UnityEngine;

// The screen's aspect and drawing area. The game draws on the whole screen at the screen's own aspect: the area is
// the screen and the offsets are 0. The aspect tests sort the screen into the layouts the scenes are made for.
public static class AspectUtility
{
    const float ASPECT_16_9 = 16.0f / 9.0f;
    const float ASPECT_16_10 = 16.0f / 10.0f;
    const float ASPECT_2_1 = 1.9f;
    const float ASPECT_TOLERANCE = 0.05f;
    const float TABLET_ASPECT_MAX = 1.55f;

    public static float wantedAspectRatio
    {
        get { return (float)Screen.width / Screen.height; }
    }

    public static int screenWidth
    {
        get { return Screen.width; }
    }

    public static int screenHeight
    {
        get { return Screen.height; }
    }

    public static int xOffset
    {
        get { return 0; }
    }

    public static int yOffset
    {
        get { return 0; }
    }

    // the height a 16:9 picture has at the screen's width
    public static int WorldHeight
    {
        get { return (int)(Screen.width / ASPECT_16_9); }
    }

    // sizes made for 16:9 scaled to the screen's aspect
    public static float GetRatio()
    {
        return wantedAspectRatio / ASPECT_16_9;
    }

    public static bool Is2to1Aspect()
    {
        return wantedAspectRatio >= ASPECT_2_1;
    }

    public static bool IsAspect_16_9()
    {
        return Mathf.Abs(wantedAspectRatio - ASPECT_16_9) < ASPECT_TOLERANCE;
    }

    public static bool IsAspect_16_10()
    {
        return Mathf.Abs(wantedAspectRatio - ASPECT_16_10) < ASPECT_TOLERANCE;
    }

    public static bool IsTabletAspect()
    {
        return wantedAspectRatio < TABLET_ASPECT_MAX;
    }
}
