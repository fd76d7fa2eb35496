// Stand-in for Unity's UnityEngine.Application, Time, Input and Screen: a plain replacement so the game's scripts run on this machine; not Unity.
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// The running program.
    /// </summary>
    public static class Application
    {
        private static string m_PersistentDataPath;

        /// <summary>Where saves go: set by the host (StandIn.PersistentDataPath); default ./saves.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (m_PersistentDataPath == null)
                {
                    m_PersistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "saves");
                }
                Directory.CreateDirectory(m_PersistentDataPath);
                return m_PersistentDataPath;
            }
            internal set { m_PersistentDataPath = value; }
        }
    }

    /// <summary>
    /// Frame timing, advanced by StandIn.Tick; simulated, not wall-clock.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            time = 0f;
        }
    }

    /// <summary>
    /// The mouse, as the host sets it. Down and up are true only in the frame after the change.
    /// </summary>
    public static class Input
    {
        private const int ButtonCount = 3;
        private static readonly bool[] m_Held = new bool[ButtonCount];
        private static readonly bool[] m_Down = new bool[ButtonCount];
        private static readonly bool[] m_Up = new bool[ButtonCount];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            return Valid(button) && m_Down[button];
        }

        public static bool GetMouseButton(int button)
        {
            return Valid(button) && m_Held[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return Valid(button) && m_Up[button];
        }

        internal static void SetButton(int button, bool down)
        {
            if (!Valid(button) || m_Held[button] == down)
            {
                return;
            }
            m_Held[button] = down;
            if (down)
            {
                m_Down[button] = true;
            }
            else
            {
                m_Up[button] = true;
            }
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < ButtonCount; i++)
            {
                m_Down[i] = false;
                m_Up[i] = false;
            }
        }

        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < ButtonCount; i++)
            {
                m_Held[i] = false;
            }
            mousePosition = Vector3.zero;
        }

        private static bool Valid(int button)
        {
            return button >= 0 && button < ButtonCount;
        }
    }

    /// <summary>
    /// The window size in pixels: 1280x720.
    /// </summary>
    public static class Screen
    {
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
    }
}
