/*
 * Bursts particles briefly: EmitParticles turns on every emitter in funks and the dust object,
 * waits emmiterDeactivationTime, then turns them all off.
 */
using UnityEngine;
using System.Collections;

public class CrushAnimationEvents : MonoBehaviour
{
    public ParticleEmitter[] funks;
    public float emmiterDeactivationTime;
    public GameObject dustParticles;

	void Start()
    {
        // Overrides any inspector value, so the burst always lasts half a second.
        emmiterDeactivationTime = .5f;
    }

    void EmitFunk(ParticleEmitter funk, bool emit)
    {
        funk.emit = emit;
    }

    IEnumerator EmitParticles()
    {
        foreach (ParticleEmitter funk in funks)
        {
            EmitFunk(funk, true);
        }

        dustParticles.SetActive(true);

        yield return new WaitForSeconds(emmiterDeactivationTime);

        foreach (ParticleEmitter funk in funks)
        {
            EmitFunk(funk, false);
        }

        dustParticles.SetActive(false);

    }

}
