using UnityEngine;

// Sonar of a crafted word: golden and white bubble sonars follow the word they were passed, a wordcraft sonar stays where it was instantiated
public class Sonar : MonoBehaviour
{
    public int hWcI; // horizontal wordcraft index of the word this sonar belongs to
    public bool thisisWcSonar;

    private Transform thisTransform;

    void Awake()
    {
        thisTransform = transform;
        hWcI = -1;
    }

    void Update()
    {
        if (!thisisWcSonar && hWcI != -1 && WordCraft.DoesIndexStillExist(hWcI))
        {
            thisTransform.position = WordCraft.WordCenter(hWcI);
        }
    }

    public void PassHWcI(int index)
    {
        hWcI = index;
    }

    public void ResetHWcI()
    {
        hWcI = -1;
    }
}
