/*
 * Per-phase flags for which monster attacks and which of three levers are enabled.
 */
using myClasses;

using UnityEngine;

using UnityEngine.UI;

public class FenrirFightPhase : MonoBehaviour 
{
    public bool hateEnabled;
    public bool doomEnabled;
    public bool fearEnabled;

    public bool firstLeverEnabled;
    public bool secondLeverEnabled;
    public bool thirdLeverEnabled;
}
