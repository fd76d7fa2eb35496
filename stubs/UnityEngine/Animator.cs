// Stand-in for Unity's UnityEngine.Animator: a plain replacement so the game's scripts run on this machine; not Unity.

namespace UnityEngine
{
    /// <summary>
    /// Remembers the state played and the time spent in it; animates nothing.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        private string m_State;
        private float m_Speed = 1f;
        private float m_StateTime;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        /// <summary>The last state played, or null.</summary>
        internal string State
        {
            get { return m_State; }
        }

        public void Play(string stateName)
        {
            m_State = stateName;
            m_StateTime = 0f;
        }

        /// <summary>Advances the state's time by deltaTime times speed.</summary>
        public void Update(float deltaTime)
        {
            m_StateTime += deltaTime * m_Speed;
        }
    }
}
