using UnityEngine;

// Blur image effect of the main camera: MainCamera switches it on and off (enabled) and fades blurSize, the spread of the blur
public class MyBlur : MonoBehaviour
{
    public float blurSize;
}
