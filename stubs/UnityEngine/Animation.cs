// Stand-in for the Unity engine: Animator (keeps its parameters, the state Play set on each layer, speed and layer
// weights), AnimatorStateInfo, AnimatorClipInfo and AnimationClip. Clips do not play and animation events are never
// fired: the host (a test) calls the game's event methods itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        float m_Length = 1f;

        public AnimationClip() { }
        internal AnimationClip(string name, float length) { this.name = name; m_Length = length; }

        public float length { get { return m_Length; } }
        public void SampleAnimation(GameObject go, float time) { }
    }

    public struct AnimatorClipInfo
    {
        readonly AnimationClip m_Clip;
        readonly float m_Weight;

        internal AnimatorClipInfo(AnimationClip clip, float weight) { m_Clip = clip; m_Weight = weight; }

        public AnimationClip clip { get { return m_Clip; } }
        public float weight { get { return m_Weight; } }
    }

    public struct AnimatorStateInfo
    {
        readonly string m_Name;
        readonly float m_NormalizedTime, m_Length, m_Speed;

        internal AnimatorStateInfo(string name, float normalizedTime, float length, float speed)
        {
            m_Name = name; m_NormalizedTime = normalizedTime; m_Length = length; m_Speed = speed;
        }

        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public int shortNameHash { get { return Animator.StringToHash(m_Name ?? ""); } }

        // True for the state's own name and for a full path that ends with it ("Base Layer.Idle").
        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(m_Name) || name == null) return false;
            return name == m_Name || name.EndsWith("." + m_Name, StringComparison.Ordinal);
        }
    }

    public class Animator : Behaviour
    {
        // Each state lasts this long (clips are not known), so normalizedTime grows by speed per second.
        const float StateLength = 1f;

        class Layer { public string state = ""; public float weight, time, since; }

        [NonSerialized] readonly Dictionary<string, float> m_Parameters = new Dictionary<string, float>();
        [NonSerialized] readonly List<Layer> m_Layers = new List<Layer>();
        [NonSerialized] float m_Speed = 1f;
        [NonSerialized] bool m_Live;

        public float speed { get { return m_Speed; } set { Rebase(); m_Speed = value; } }
        public int layerCount { get { return Math.Max(1, m_Layers.Count); } }

        // Parameters: one value per name, as in Unity; a trigger is a bool that stays set until ResetTrigger.
        public void SetBool(string name, bool value) { m_Parameters[name] = value ? 1f : 0f; }
        public bool GetBool(string name) { return Get(name) != 0f; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public float GetFloat(string name) { return Get(name); }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public int GetInteger(string name) { return (int)Get(name); }
        public void SetTrigger(string name) { m_Parameters[name] = 1f; }
        public void ResetTrigger(string name) { m_Parameters[name] = 0f; }
        float Get(string name) { float v; return m_Parameters.TryGetValue(name, out v) ? v : 0f; }

        public void SetLayerWeight(int layerIndex, float weight) { GetLayer(layerIndex).weight = weight; }
        public float GetLayerWeight(int layerIndex) { return GetLayer(layerIndex).weight; }

        // Makes stateName the current state of the layer (-1: the base layer); without a normalizedTime the state
        // starts from 0 unless it is already the current one.
        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Layer l = GetLayer(Math.Max(0, layer));
            string state = stateName == null ? "" : stateName.Substring(stateName.LastIndexOf('.') + 1);
            if (float.IsNegativeInfinity(normalizedTime) && state == l.state) return;
            l.state = state;
            l.time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            l.since = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Layer l = GetLayer(layerIndex);
            return new AnimatorStateInfo(l.state, NormalizedTime(l), StateLength, m_Speed);
        }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            Layer l = GetLayer(layerIndex);
            return new[] { new AnimatorClipInfo(new AnimationClip(l.state, StateLength), 1f) };
        }

        // Advances the states by deltaTime (as the engine would for one frame).
        public void Update(float deltaTime)
        {
            Rebase();
            foreach (Layer l in m_Layers) l.time += deltaTime * m_Speed / StateLength;
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        Layer GetLayer(int index)
        {
            if (index < 0) throw new IndexOutOfRangeException("Invalid layer index " + index);
            while (m_Layers.Count <= index) m_Layers.Add(new Layer { weight = m_Layers.Count == 0 ? 1f : 0f, since = Time.time });
            return m_Layers[index];
        }

        // Time runs for the states only while the animator is live (enabled in an active hierarchy).
        float NormalizedTime(Layer l) { return l.time + (m_Live ? Math.Max(0f, Time.time - l.since) * m_Speed / StateLength : 0f); }
        void Rebase()
        {
            foreach (Layer l in m_Layers) { l.time = NormalizedTime(l); l.since = Time.time; }
        }

        internal override void OnLiveChanged(bool live)
        {
            if (live == m_Live) return;
            Rebase();
            m_Live = live;
        }
    }
}
