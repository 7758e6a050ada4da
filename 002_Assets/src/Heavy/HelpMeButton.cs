/*
 * Component with an empty Start, so it adds no behaviour.
 */
using UnityEngine;

public class HelpMeButton : MonoBehaviour
{
    void Start()
    {
        
    }
}
