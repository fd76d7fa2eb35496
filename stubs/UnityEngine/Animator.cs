// Stand-in for Unity's UnityEngine.Animator: a plain replacement so the game's scripts run on this machine; not Unity.

namespace UnityEngine
{
    /// <summary>
    /// Remembers the state played; animates nothing.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        private string m_State;

        /// <summary>The last state played, or null.</summary>
        internal string State
        {
            get { return m_State; }
        }

        public void Play(string stateName)
        {
            m_State = stateName;
        }

        /// <summary>Nothing is animated, so there is nothing to advance.</summary>
        public void Update(float deltaTime)
        {
        }
    }
}
