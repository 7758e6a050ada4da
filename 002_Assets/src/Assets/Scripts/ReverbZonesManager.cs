/*
 * Activates only the reverb zone at the given index and deactivates the rest; an index outside the
 * array deactivates every zone.
 */
using UnityEngine;

public class ReverbZonesManager : MonoBehaviour
{
    public GameObject[] reverbZones;

    public void ActivateReverZone(int index)
    {
        for (int i = 0; i < reverbZones.Length; i++)
        {
            if (i == index)
            {
                reverbZones[i].SetActive(true);
            }
            else
            {
                reverbZones[i].SetActive(false);
            }
        }
    }
}
