/*
 * Emit clones the given particle system the first time a ground transform is used, parents the
 * clone to that ground and emits on it at the given position converted into the clone's local
 * space. Later emits on the same ground reuse that clone. Dispose destroys the clones that still
 * exist and empties the map, so the next Emit creates fresh ones.
 */
using UnityEngine;
using System.Collections.Generic;

// Emits particles (footprints) that stay on the ground they were left on: one copy of the particle system per ground transform
public class ParticleSpawner
{
    private ParticleSystem mParticleSystem;
    /// <summary>
    /// Keyed by ground transform; the value is the clone that sits under that ground.
    /// </summary>
    private Dictionary<Transform, ParticleSystem> mGroundParticleSystems;

    public ParticleSpawner(ParticleSystem particleSystem)
    {
        mParticleSystem = particleSystem;
        mGroundParticleSystems = new Dictionary<Transform, ParticleSystem>();
    }

    public void Emit(int count, float aliveTime, Vector3 position, Transform ground)
    {
        ParticleSystem groundParticleSystem;
        if (!mGroundParticleSystems.TryGetValue(ground, out groundParticleSystem))
        {
            // Created at the ground's position with no rotation.
            groundParticleSystem = Object.Instantiate(mParticleSystem, ground.position, Quaternion.identity) as ParticleSystem;
            groundParticleSystem.transform.parent = ground;
            mGroundParticleSystems.Add(ground, groundParticleSystem);
        }

        ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();
        // Converted into the clone's space: a clone at (10,0,0), unrotated and unscaled, turns a
        // point at (12,1,0) into (2,1,0).
        emitParams.position = groundParticleSystem.transform.InverseTransformPoint(position);
        emitParams.startLifetime = aliveTime;
        groundParticleSystem.Emit(emitParams, count);
    }

    public void Dispose()
    {
        foreach (ParticleSystem groundParticleSystem in mGroundParticleSystems.Values)
        {
            // Unity's null check skips clones already destroyed, for example together with their
            // ground.
            if (groundParticleSystem)
            {
                Object.Destroy(groundParticleSystem.gameObject);
            }
        }
        mGroundParticleSystems.Clear();
    }
}
