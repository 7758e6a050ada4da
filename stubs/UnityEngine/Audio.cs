// Stand-in for the Unity engine: audio (AudioSource, AudioClip, AudioListener). Nothing is heard: a source keeps
// its settings and whether it plays; a placeholder clip has length 0, so a source playing it plays until stopped.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public sealed class AudioClip : Object
    {
        int m_Samples, m_Channels = 1, m_Frequency = 44100;

        internal AudioClip() { }

        // The way to make a clip of a given length: length = lengthSamples / frequency seconds.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
        }

        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }

        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        float m_Volume = 1f, m_Pitch = 1f, m_SpatialBlend, m_Spread, m_DopplerLevel = 1f, m_MinDistance = 1f, m_MaxDistance = 500f;
        bool m_Loop, m_Mute, m_PlayOnAwake = true;
        AudioRolloffMode m_RolloffMode = AudioRolloffMode.Logarithmic;
        // Playback: m_Position seconds into the clip at unscaled time m_Since. Only a clip with a length advances.
        // A time set before Play is where Play starts (m_Seeked); otherwise Play starts from the beginning.
        [NonSerialized] bool m_Playing, m_Paused, m_Live, m_Seeked;
        [NonSerialized] float m_Position, m_Since;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }
        public float spread { get { return m_Spread; } set { m_Spread = value; } }
        public float dopplerLevel { get { return m_DopplerLevel; } set { m_DopplerLevel = value; } }
        public AudioRolloffMode rolloffMode { get { return m_RolloffMode; } set { m_RolloffMode = value; } }
        public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }
        public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && (m_Loop || ClipLength() <= 0f || Position() < ClipLength()); }
        }
        public float time
        {
            get
            {
                float length = ClipLength(), p = Position();
                return length <= 0f ? p : m_Loop ? p % length : Math.Min(p, length);
            }
            set { m_Seeked = !isPlaying; m_Position = value; m_Since = Time.unscaledTime; }
        }

        float ClipLength() { return m_Clip != null ? m_Clip.length : 0f; }
        float Position()
        {
            bool running = m_Playing && !m_Paused && ClipLength() > 0f;
            return running ? m_Position + Math.Max(0f, Time.unscaledTime - m_Since) * Math.Abs(m_Pitch) : m_Position;
        }

        public void Play() { StartPlaying(0f); }
        public void PlayDelayed(float delay) { StartPlaying(delay); }
        void StartPlaying(float delay)
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (m_Clip == null) return;
            if (!m_Seeked) m_Position = 0f;
            m_Seeked = false;
            m_Playing = true;
            m_Paused = false;
            m_Since = Time.unscaledTime + Math.Max(0f, delay);
        }
        // A one-shot is heard over what the source plays and does not change its state: nothing to keep.
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_Playing = m_Paused = m_Seeked = false; m_Position = 0f; }
        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_Position = Position();
            m_Paused = true;
        }
        public void UnPause()
        {
            if (!m_Paused) return;
            m_Paused = false;
            m_Since = Time.unscaledTime;
        }

        // As in Unity, a source with playOnAwake starts each time it becomes live, and stops when it is disabled
        // or its GameObject is deactivated.
        internal override void OnLiveChanged(bool live)
        {
            if (live == m_Live) return;
            m_Live = live;
            if (!live) Stop();
            else if (m_PlayOnAwake) Play();
        }
    }

    public sealed class AudioListener : Behaviour
    {
        static float s_Volume = 1f;

        public static float volume { get { return s_Volume; } set { s_Volume = Mathf.Clamp01(value); } }
        public static bool pause { get; set; }

        internal static void ResetState() { s_Volume = 1f; pause = false; }
    }
}
