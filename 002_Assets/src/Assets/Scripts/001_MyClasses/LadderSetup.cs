using UnityEngine;

/// <summary>
/// Holds data only; nothing here keeps grippSide to -1 or 1.
/// </summary>
public class LadderSetup : MonoBehaviour
{
    // side of the ladder the hero grips it from: -1 left, 1 right
    public int grippSide;
}
