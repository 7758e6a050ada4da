/*
 * Swaps one slot of the spawn lists kept by the WorldTriggers of the current segment, chosen by
 * Menu.segmentNumber, for this component's prefab, position and reset flag. assetType picks the
 * normal or the Wc lists, and assetArrayIndex picks the slot, which must already exist in those
 * arrays.
 */
using UnityEngine;

public class ReplaceInstantiationAsset : MonoBehaviour
{
    World worldScript;

    public AssetTypes assetType;

    public GameObject prefab;

    public Transform position;

    public bool resetAsset;

    public int assetArrayIndex;

    public enum AssetTypes
    {
        NORMAL_ASSET,
        WC_ASSET
    }

    void Start()
    {
        worldScript = FindObjectOfType<World>();
    }

    bool IsNormalAsset()
    {
        return assetType == AssetTypes.NORMAL_ASSET;
    }

    bool IsWCAsset()
    {
        return assetType == AssetTypes.WC_ASSET;
    }

    public void ReplaceAsset()
    {
        WorldTriggers worldTriggers = worldScript.worldTriggers[Menu.segmentNumber].GetComponent<WorldTriggers>();

        // Before being stored, the position transform is moved under the WorldTriggers object and
        // renamed after the prefab.
        position.parent = worldTriggers.transform;
        position.name = "position_" + prefab.name;

        if (IsNormalAsset())
        {
            worldTriggers.spawnPrefabs[assetArrayIndex] = prefab;
            worldTriggers.spawnPositions[assetArrayIndex] = position;
            worldTriggers.objectsReset[assetArrayIndex] = resetAsset;
        }
        else
        {
            worldTriggers.spawnWcPrefabs[assetArrayIndex] = prefab;
            worldTriggers.spawnWcPositions[assetArrayIndex] = position;
            worldTriggers.wcObjectsReset[assetArrayIndex] = resetAsset;
        }
    }
}
