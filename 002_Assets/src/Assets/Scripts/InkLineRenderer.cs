/*
 * Animates a two-point LineRenderer: both points start at the origin, and the second moves right
 * by half a unit per second. The material's x tiling is kept at the line length divided by
 * tilingMultiplicator.
 */
using UnityEngine;

public class InkLineRenderer : MonoBehaviour {
    private LineRenderer myLineRenderer;
    private Material myMaterial;
    private Vector3[] vertices;
    public float tilingMultiplicator;
	// Use this for initialization
	void Start () {
        myLineRenderer = GetComponent<LineRenderer>();
        myMaterial = myLineRenderer.material;
        InitilizeVertices();
        // Overrides any inspector value, so one texture repeat spans 5 units. For example, after 4
        // s the line is 2 units long and tiling.x is 0.4.
        tilingMultiplicator = 5;
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 secondVertex = vertices[1];
        secondVertex.x += Time.deltaTime / 2.0f;
        vertices[1] = secondVertex;

        for (int i = 0; i < vertices.Length; i++)
        {
            myLineRenderer.SetPosition(i, vertices[i]);
        }

        AdjustTiling();
    }

    private void InitilizeVertices()
    {
        vertices = new Vector3[2];

        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = Vector3.zero;
        }
    }

    private float LineLength()
    {
        float totalLength = 0;

        for (int i = 1; i < vertices.Length; i++)
        {
            totalLength = Vector3.Distance(vertices[i-1], vertices[i]);
        }


        return totalLength;
    }

    private void AdjustTiling()
    {
        Vector2 tiling = myMaterial.mainTextureScale;
        tiling.x = LineLength() / tilingMultiplicator;
        myMaterial.mainTextureScale = tiling;
    }
}
