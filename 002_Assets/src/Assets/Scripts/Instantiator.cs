/*
 * Execute clones prefab as a child at local origin and strips "(Clone)" so its name matches the
 * prefab.
 */
using UnityEngine;

public class Instantiator : MonoBehaviour {

    public GameObject prefab;

    public void Execute()
    {
        GameObject clone = Object.Instantiate<GameObject>(prefab);
        clone.transform.parent = gameObject.transform;

        clone.transform.localPosition = Vector2.zero;
        clone.name = clone.name.Replace("(Clone)", string.Empty);
    }
}
