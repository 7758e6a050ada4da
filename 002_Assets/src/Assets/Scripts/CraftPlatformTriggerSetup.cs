/*
 * On Awake, once the menu's tutorial flag is set, switches to the first camera focus script and
 * disables the second and the zoom trigger; ActivateTriggersAfterCinematic turns on the held
 * trigger object.
 */
using UnityEngine;

public class CraftPlatformTriggerSetup : MonoBehaviour
{
    public GameObject triggerAfterCinematic;
    public ChangeCameraFocus[] changeCameraFocusScripts;
    public DynamicZoomTrigger dynamicZoomTriggerScript;

    void Awake()
    {
        if (Menu.wordScramblerTutButtonTextShownDone)
        {
            changeCameraFocusScripts[0].enabled = true;
            changeCameraFocusScripts[1].enabled = false;
            dynamicZoomTriggerScript.enabled = false;
        }
    }

    public void ActivateTriggersAfterCinematic()
    {
        triggerAfterCinematic.SetActive(true);
    }
}
