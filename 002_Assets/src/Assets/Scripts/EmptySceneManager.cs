using UnityEngine;

// What the empty scene (scene 6, scene 2 in the demo) holds: when it starts, the menu loaded with it goes on to the
// chapter's scene, or to the mini-games scene.
public class EmptySceneManager : MonoBehaviour
{
    void Start()
    {
        Menu.Instance.LoadSceneFromEmptyManager();
    }
}
