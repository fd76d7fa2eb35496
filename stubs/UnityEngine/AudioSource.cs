// Stand-in for Unity's UnityEngine.AudioSource: a plain replacement so the game's scripts run on this machine; not Unity.

namespace UnityEngine
{
    /// <summary>
    /// Plays nothing audible; remembers the last clip played.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        private string m_LastClipName;

        /// <summary>The name of the last clip played, or null.</summary>
        internal string LastClipName
        {
            get { return m_LastClipName; }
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
