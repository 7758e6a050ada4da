/*
 * Tests points against the box between the positions of min and max, edges included, and picks
 * random points inside it at min's z.
 */
using UnityEngine;

// An area between two transforms (min = bottom left, max = top right)
public class Intervall : MonoBehaviour
{
    public Transform min;
    public Transform max;

    public bool ContainsHorizontally(float x)
    {
        // Needs min left of and below max; if they are swapped, no x or y passes.
        return x >= min.position.x && x <= max.position.x;
    }

    public bool ContainsVertically(float y)
    {
        return y >= min.position.y && y <= max.position.y;
    }

    public bool Contains(Vector3 position)
    {
        return ContainsHorizontally(position.x) && ContainsVertically(position.y);
    }

    public bool DoesNotContain(Vector3 position)
    {
        return !Contains(position);
    }

    public Vector3 GetRandomPosition()
    {
        return new Vector3(Random.Range(min.position.x, max.position.x), Random.Range(min.position.y, max.position.y), min.position.z);
    }
}
