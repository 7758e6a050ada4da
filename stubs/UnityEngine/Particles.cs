// Stand-in for the Unity engine: particle systems (ParticleSystem and its renderer, the legacy ParticleEmitter).
// No particle is simulated: they keep their settings and their play state.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Play, Stop and Pause set a stored state on the system, and on its child systems unless told
    /// otherwise. The particle count rises only through Emit and drops to zero only on Clear:
    /// particles never expire and no maximum caps the count, unlike Unity, where lifetimes and
    /// maxParticles bound it.
    /// </summary>
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        enum State { Untouched, Playing, Paused, Stopped }

        float m_Duration = 5f, m_Time;
        bool m_Loop = true, m_PlayOnAwake = true, m_EmissionEnabled = true;
        MinMaxCurve m_Rate = new MinMaxCurve(10f);
        ParticleSystemSimulationSpace m_SimulationSpace = ParticleSystemSimulationSpace.Local;
        [NonSerialized] State m_State;
        [NonSerialized] int m_ParticleCount;

        // Until the game plays, pauses or stops it, a system with playOnAwake plays whenever its GameObject is active.
        public bool isPlaying
        {
            get { return m_State == State.Playing || (m_State == State.Untouched && m_PlayOnAwake && gameObject != null && gameObject.activeInHierarchy); }
        }
        public bool isPaused { get { return m_State == State.Paused; } }
        public bool isStopped { get { return !isPlaying && !isPaused; } }

        public float duration { get { return m_Duration; } }
        public float time { get { return m_Time; } set { m_Time = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool enableEmission { get { return m_EmissionEnabled; } set { m_EmissionEnabled = value; } }
        public ParticleSystemSimulationSpace simulationSpace { get { return m_SimulationSpace; } set { m_SimulationSpace = value; } }
        public int particleCount { get { return m_ParticleCount; } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        // As in Unity, Play, Stop, Pause and Clear act on the child systems too unless told otherwise.
        public void Play() { Play(true); }
        public void Play(bool withChildren) { ForEach(withChildren, ps => ps.m_State = State.Playing); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { ForEach(withChildren, ps => ps.m_State = State.Stopped); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { ForEach(withChildren, ps => ps.m_State = State.Paused); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { ForEach(withChildren, ps => ps.m_ParticleCount = 0); }
        public void Emit(int count) { m_ParticleCount += Math.Max(0, count); }
        /// <summary>
        /// The parameters are ignored here; in Unity they override the system's start values for
        /// the emitted particles.
        /// </summary>
        public void Emit(EmitParams emitParams, int count) { Emit(count); }

        void ForEach(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren) { action(this); return; }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) action(ps);
        }

        // A view onto the system's emission settings: setting its members sets the system's.
        public struct EmissionModule
        {
            readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
            public MinMaxCurve rate { get { return m_System.m_Rate; } set { m_System.m_Rate = value; } }
        }

        public struct MinMaxCurve
        {
            float m_ConstantMin, m_ConstantMax;

            public MinMaxCurve(float constant) { m_ConstantMin = m_ConstantMax = constant; }
            public MinMaxCurve(float min, float max) { m_ConstantMin = min; m_ConstantMax = max; }

            public float constant { get { return m_ConstantMax; } set { m_ConstantMin = m_ConstantMax = value; } }
            public float constantMin { get { return m_ConstantMin; } set { m_ConstantMin = value; } }
            public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startLifetime { get; set; }
            public float startSize { get; set; }
            public Color startColor { get; set; }
            public bool applyShapeToPosition { get; set; }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer { }

    // The legacy (Unity 4) emitter.
    public class ParticleEmitter : Component
    {
        bool m_Emit = true;
        Vector3 m_WorldVelocity;
        float m_MinEmission = 50f, m_MaxEmission = 50f;

        public bool emit { get { return m_Emit; } set { m_Emit = value; } }
        public Vector3 worldVelocity { get { return m_WorldVelocity; } set { m_WorldVelocity = value; } }
        public float minEmission { get { return m_MinEmission; } set { m_MinEmission = value; } }
        public float maxEmission { get { return m_MaxEmission; } set { m_MaxEmission = value; } }
        /// <summary>
        /// Does nothing here; Unity's removes all of the emitter's particles.
        /// </summary>
        public void ClearParticles() { }
    }
}
