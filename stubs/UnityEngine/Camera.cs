// Stand-in for Unity's UnityEngine.Camera: a plain replacement so the game's scripts run on this machine; not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera looking along +z. Screen (0, 0) is the bottom-left corner; the view
    /// is 2 * orthographicSize world units high, centred on the camera's position.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> m_All = new List<Camera>();

        private float m_OrthographicSize = 5f;

        public Camera()
        {
            m_All.Add(this);
        }

        /// <summary>The first enabled camera in the scene (the scene's "Main Camera").</summary>
        public static Camera main
        {
            get
            {
                Scene.EnsureStarted();
                m_All.RemoveAll(c => c.m_Destroyed);
                foreach (Camera camera in m_All)
                {
                    GameObject go = camera.gameObject;
                    if (go != null && go.IsInScene && camera.isActiveAndEnabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>Half the view height in world units.</summary>
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        /// <summary>Screen pixels to world; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float unitsPerPixel = PixelsPerUnit == 0f ? 0f : 1f / PixelsPerUnit;
            Vector3 c = transform.position;
            return new Vector3(
                c.x + (screen.x - Screen.width * 0.5f) * unitsPerPixel,
                c.y + (screen.y - Screen.height * 0.5f) * unitsPerPixel,
                c.z + screen.z);
        }

        private float PixelsPerUnit
        {
            get { return m_OrthographicSize == 0f ? 0f : Screen.height * 0.5f / m_OrthographicSize; }
        }
    }
}
