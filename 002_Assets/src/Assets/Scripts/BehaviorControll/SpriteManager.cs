/*
 * Changes the sorting and visibility of all SpriteRenderers on an object and its active children.
 */
using UnityEngine;

namespace myClasses
{
	public class SpriteManager : MonoBehaviour
	{
        public static void ChangeSpriteLayer(GameObject spriteContainer, string layerName, int indexToAddToLayerOrder)
        {
            SpriteRenderer[] renderers = spriteContainer.GetComponentsInChildren<SpriteRenderer>();

            foreach(SpriteRenderer spriteRenderer in renderers)
            {
                spriteRenderer.sortingLayerName = layerName;
                // The offset is added to each renderer's current order, not assigned, so order 3
                // with offset 5 becomes 8, and a second call makes it 13.
                spriteRenderer.sortingOrder += indexToAddToLayerOrder;
            }
        }
        public static void EnableAllSprites(bool condition, Transform myObject)
        {
            SpriteRenderer[] renderers = myObject.GetComponentsInChildren<SpriteRenderer>();

            for(int i = 0; i < renderers.Length; i++)
            {
                renderers[i].enabled = condition;
            }
        }
	}
}
