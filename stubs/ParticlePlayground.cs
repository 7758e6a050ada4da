// Stand-in for Particle Playground (a store asset): particle systems the game makes from named presets and turns
// on and off. No particle is simulated. The game's own ParticlePlaygroundMainFileC.cs declares the package's
// enums and the OnPlaygroundParticle delegate in this namespace; they are not repeated here.
using UnityEngine;

namespace ParticlePlayground
{
    [RequireComponent(typeof(ParticleSystem))]
    public class PlaygroundParticlesC : MonoBehaviour
    {
        public bool emit = true;
        public int particleCount = 30;
        public int particleMask;
    }

    public class PlaygroundC : MonoBehaviour
    {
        // Makes a new GameObject named after the preset, holding the particle system (and its renderer) and the
        // PlaygroundParticlesC that drives it.
        public static PlaygroundParticlesC InstantiatePreset(string presetName)
        {
            var go = new GameObject(presetName);
            if (go.GetComponent<ParticleSystem>() == null) go.AddComponent<ParticleSystem>();
            if (go.GetComponent<ParticleSystemRenderer>() == null) go.AddComponent<ParticleSystemRenderer>();
            return go.AddComponent<PlaygroundParticlesC>();
        }
    }

    // What a particle event hands to its listeners (OnPlaygroundParticle); no event is ever raised here.
    public class PlaygroundEventParticle { }
}
