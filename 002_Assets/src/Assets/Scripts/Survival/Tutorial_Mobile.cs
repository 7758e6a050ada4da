/*
 * Instance is whichever object woke last; StopActiveAnimation hides each tutorial animation that
 * is itself active and leaves inactive ones alone.
 */
using UnityEngine;

// The animated hints of the mobile tutorial.
public class Tutorial_Mobile : MonoBehaviour
{
    public static Tutorial_Mobile Instance;

    public GameObject[] tutorialAnimations;

    void Awake()
    {
        Instance = this;
    }

    public void StopActiveAnimation()
    {
        for (int i = 0; i < tutorialAnimations.Length; i++)
        {
            if (tutorialAnimations[i].activeSelf)
            {
                tutorialAnimations[i].SetActive(false);
            }
        }
    }
}
