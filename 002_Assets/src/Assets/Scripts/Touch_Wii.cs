/*
 * Tracks a single press: TouchBegin returns true only on its first call after TouchEnded. Awake
 * resets simulatingNintedoPlatform to false, overriding any Inspector value.
 */
using UnityEngine;

public class Touch_Wii : MonoBehaviour 
{
	public bool simulatingNintedoPlatform; 
    bool touchBegin;
    
    void Awake () 
    {
        touchBegin = false;
		simulatingNintedoPlatform = false;
	}
    
    
    public bool TouchBegin()
    {
        bool touchStarted = false;

        if (!touchBegin)
        { 
            touchBegin = true;
            touchStarted = true;
        }

        return touchStarted;
    }

    public void TouchEnded()
    {
        if (touchBegin)
        {
            touchBegin = false;
        }
    }


}
