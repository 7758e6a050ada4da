/*
 * AdjustTiling sets the trail material's horizontal texture scale to the half-width of the trail's
 * bounds divided by tilingMultiplicator, which Start fixes at 3; extents of 6 give a scale of 2.
 */
using UnityEngine;


public class TrailRendererTilingCorrection : MonoBehaviour 
{
    TrailRenderer myTrailrenderer;
    Material myMaterial;
    public float tilingMultiplicator;

    // Use this for initialization
	void Start () 
    {
        myTrailrenderer = GetComponent<TrailRenderer>();
        myMaterial = myTrailrenderer.material;

        tilingMultiplicator = 3.0f;

	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    float LineLength()
    {
        return myTrailrenderer.bounds.extents.x;
    }

    void AdjustTiling()
    {
        Vector2 tempMaterialVector = new Vector2();
        tempMaterialVector = myMaterial.mainTextureScale;
        tempMaterialVector.x = LineLength() / tilingMultiplicator;
        myMaterial.mainTextureScale = tempMaterialVector;
    }



}
