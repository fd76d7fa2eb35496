// Stand-in for Unity's UnityEngine.AudioSource: a plain replacement so the game's scripts run on this machine; not Unity.

namespace UnityEngine
{
    /// <summary>
    /// Plays nothing audible; remembers what was played. A played clip counts as playing until Stop.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private bool m_Loop;
        private bool m_IsPlaying;
        private string m_LastClipName;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public bool isPlaying
        {
            get { return m_IsPlaying; }
        }

        /// <summary>The name of the last clip played (Play or PlayOneShot), or null.</summary>
        internal string LastClipName
        {
            get { return m_LastClipName; }
        }

        public void Play()
        {
            if (m_Clip == null)
            {
                return;
            }
            m_IsPlaying = true;
            m_LastClipName = m_Clip.name;
        }

        public void Stop()
        {
            m_IsPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                m_LastClipName = clip.name;
            }
        }
    }
}
