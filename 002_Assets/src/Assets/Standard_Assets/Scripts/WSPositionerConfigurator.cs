/*
 * Stores a left/right positioning choice and a bounding-box flag. On Start it caches its transform
 * and 2D collider, so HeroIsInBoundingBox can test whether the hero's position lies inside the
 * collider's bounds.
 */
using UnityEngine;


public class WSPositionerConfigurator : MonoBehaviour
{
    public enum PositioningDirections { LEFT, RIGHT };
    public Transform thisTransform;
    public PositioningDirections positioningDirection;
    public bool useBoundingBox;

    private Collider2D boundingBox;

    // Use this for initialization
    void Start()
    {
        thisTransform = transform;
        boundingBox = GetComponent<Collider2D>();
    }

    public bool HeroIsInBoundingBox()
    {
        return boundingBox.bounds.Contains(World.myHeroController.thisTransform.position);
    }
}
