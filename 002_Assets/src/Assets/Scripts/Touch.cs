using UnityEngine;

public class Touch: MonoBehaviour
{
    public bool simulatingNintedoPlatform = false;
    bool touchBegin = false;

    void Awake()
    {
        touchBegin = false;
        // Any Inspector value is overwritten here, so the flag starts false.
        simulatingNintedoPlatform = false;
    }

    public bool TouchBegin()
    {
        bool touchedBegan = false;
        // Latches the flag: only the first call after Awake or TouchEnded returns true, and later
        // calls return false until TouchEnded clears it.
        if(!touchBegin)
        {
            touchBegin = true;
            touchedBegan = true;
        }

        return touchedBegan;
    }

    public void TouchEnded()
    {
        if(touchBegin)
            touchBegin = false;
    }
}
