/*
 * Holds an inspector-set array of 2D colliders and has no behaviour of its own.
 */
using UnityEngine;

public class WCDistanceTrigger : MonoBehaviour
{
    public Collider2D[] volumeTriggers;
}
