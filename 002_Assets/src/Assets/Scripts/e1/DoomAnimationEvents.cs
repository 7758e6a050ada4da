/*
 * Adds a doomWall reference to the SimpleAnimationEvents behaviour.
 */
using UnityEngine;

public class DoomAnimationEvents : SimpleAnimationEvents
{
    public GameObject doomWall;

    void DeactivateDoomWall()
    {
    }
}
