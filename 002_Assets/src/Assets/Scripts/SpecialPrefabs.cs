using UnityEngine;
using System.Collections.Generic;

// Holds the special prefabs of the scene (wordcraft animation containers, monster build ups...) by their names
public class SpecialPrefabs : MonoBehaviour
{
    public GameObject[] specialPrefabs;

    public static Dictionary<string, GameObject> staticSpecialPrefabs;

    void Awake()
    {
        staticSpecialPrefabs = new Dictionary<string, GameObject>();
        for (int i = 0; i < specialPrefabs.Length; i++)
        {
            staticSpecialPrefabs.Add(specialPrefabs[i].name, specialPrefabs[i]);
        }
    }
}
