// Stand-in for UnityEngine's AudioSource and AudioClip: state and game-time playback only, no sound (Unity is not on these machines).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float m_Length;

        /// <summary>
        /// Unity's AudioClip has no public constructor, and clips come from assets or
        /// AudioClip.Create; here new works.
        /// </summary>
        public AudioClip() { }

        // Seconds. The host sets it (a .wav from Resources gets its real length).
        public float length { get { return m_Length; } set { m_Length = value; } }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool m_Loop;
        float m_Volume = 1f;
        [NonSerialized] bool m_Playing;
        [NonSerialized] double m_StartedAt;   // game time at which position 0 would have played

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        float Elapsed { get { return (float)(World.time - m_StartedAt); } }

        // True after Play() until the clip's length has passed in game time (forever when looping).
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Clip == null) return false;
                return m_Loop || Elapsed < m_Clip.length;
            }
        }

        public float time
        {
            get
            {
                if (!m_Playing || m_Clip == null) return 0f;
                float e = Elapsed;
                if (m_Loop && m_Clip.length > 0f) return e % m_Clip.length;
                return Math.Min(e, m_Clip.length);
            }
            set { m_StartedAt = World.time - value; }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartedAt = World.time;
        }

        public void Stop() { m_Playing = false; }
    }
}
