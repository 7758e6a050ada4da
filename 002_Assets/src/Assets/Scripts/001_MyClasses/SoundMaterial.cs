using UnityEngine;

// Tells the hero which footstep and landing sounds to play on this ground
public class SoundMaterial : MonoBehaviour
{
    public enum SoundMaterials
    {
        letter,
        metal,
        stone,
        wood
    }

    public SoundMaterials thisMaterial;
}
