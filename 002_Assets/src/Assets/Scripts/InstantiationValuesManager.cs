/*
 * Only stores an inspector-set reset-on-death flag and an instantiation index.
 */
using UnityEngine;

public class InstantiationValuesManager : MonoBehaviour {

    public bool resetOnDeath;
    public int instantiationIndex;
}
