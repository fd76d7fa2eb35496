// Not Unity API: the host's controls of this stand-in engine (frame loop, input, clicks, reset, dump), used by the player program and tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity player would do: run frames, feed the mouse, send UI clicks, and show the scene.
    /// </summary>
    public static class StandIn
    {
        /// <summary>Where Application.persistentDataPath points.</summary>
        public static string PersistentDataPath
        {
            set { Application.persistentDataPath = value; }
        }

        /// <summary>
        /// Runs one frame: time advances, new scripts get Start, FixedUpdate and Update run in
        /// hierarchy order, then destroys happen and the per-frame input flags clear.
        /// </summary>
        public static void Tick(float deltaTime)
        {
            Time.Advance(deltaTime);
            Scene.RunFrame();
            Input.EndFrame();
            Scene.m_PointerOverUI = false;
        }

        /// <summary>Moves the mouse to screen pixels (0, 0 at the bottom left).</summary>
        public static void SetMousePosition(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
        }

        /// <summary>Presses or releases a mouse button; the next frame sees GetMouseButtonDown/Up.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            Input.SetButton(button, down);
        }

        /// <summary>
        /// A UI click on an active object: the pointer counts as over UI until the end of the next
        /// frame, and every enabled IPointerClickHandler on the object gets OnPointerClick.
        /// </summary>
        public static void Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            Scene.m_PointerOverUI = true;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is IPointerClickHandler handler) || c.m_Destroyed || (c is Behaviour b && !b.enabled))
                {
                    continue;
                }
                try
                {
                    handler.OnPointerClick(new PointerEventData());
                }
                catch (Exception e)
                {
                    Debug.PrintException(e);
                }
            }
        }

        /// <summary>
        /// Destroys everything at once (OnDisable, OnDestroy), resets time, input, random seed and
        /// pointer, then creates a fresh "Main Camera".
        /// </summary>
        public static void Reset()
        {
            Scene.Clear();
            Time.Reset();
            Input.Reset();
            Random.Reseed();
            Scene.CreateMainCamera();
        }

        /// <summary>Sends OnApplicationQuit to the scripts of every active object.</summary>
        public static void Quit()
        {
            Scene.SendQuit();
        }

        /// <summary>
        /// Finds a scene object by path "Root/Child/Sub"; "Name[2]" is the third sibling of that name.
        /// Inactive objects are found too. Null when absent.
        /// </summary>
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            Scene.EnsureStarted();
            List<Transform> level = Scene.m_Roots;
            Transform current = null;
            foreach (string segment in path.Split('/'))
            {
                string name = segment;
                int index = 0;
                int open = segment.LastIndexOf('[');
                if (open > 0 && segment.EndsWith("]") && int.TryParse(segment.Substring(open + 1, segment.Length - open - 2), out int parsed))
                {
                    name = segment.Substring(0, open);
                    index = parsed;
                }
                current = null;
                foreach (Transform t in level)
                {
                    if (t.gameObject.name == name && index-- == 0)
                    {
                        current = t;
                        break;
                    }
                }
                if (current == null)
                {
                    return null;
                }
                level = current.m_Children;
            }
            return current.gameObject;
        }

        /// <summary>
        /// Lists the active hierarchy (of the scene, or of root), one line an object indented two
        /// spaces a level: name, [components], world position, and values worth reading.
        /// </summary>
        public static string Dump(GameObject root = null)
        {
            StringBuilder sb = new StringBuilder();
            if (root != null)
            {
                DumpObject(root.transform, 0, sb);
            }
            else
            {
                Scene.EnsureStarted();
                foreach (Transform t in Scene.m_Roots)
                {
                    if (t.gameObject.activeSelf)
                    {
                        DumpObject(t, 0, sb);
                    }
                }
            }
            return sb.ToString();
        }

        private static void DumpObject(Transform t, int depth, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            List<string> names = new List<string>();
            List<string> values = new List<string>();
            foreach (Component c in go.m_Components)
            {
                if (c.GetType() != typeof(Transform))
                {
                    names.Add(c.GetType().Name);
                }
                DescribeValues(c, values);
            }
            sb.Append(' ', depth * 2).Append(go.name);
            if (!go.activeSelf)
            {
                sb.Append(" (inactive)");
            }
            if (names.Count > 0)
            {
                sb.Append(" [").Append(string.Join(", ", names)).Append(']');
            }
            sb.Append(' ').Append(t.position.ToString());
            foreach (string v in values)
            {
                sb.Append(' ').Append(v);
            }
            sb.Append('\n');
            foreach (Transform child in t.m_Children)
            {
                if (child.gameObject.activeSelf)
                {
                    DumpObject(child, depth + 1, sb);
                }
            }
        }

        private static void DescribeValues(Component c, List<string> values)
        {
            switch (c)
            {
                case Text text:
                    values.Add("text=\"" + Escape(text.text) + "\"");
                    break;
                case TMPro.TMP_Text tmp:
                    values.Add("text=\"" + Escape(tmp.text) + "\"");
                    break;
                case Slider slider:
                    values.Add("value=" + slider.value.ToString("0.###", CultureInfo.InvariantCulture));
                    break;
                case SpriteRenderer sprite:
                    if (sprite.sprite != null)
                    {
                        values.Add("sprite=" + sprite.sprite.name);
                    }
                    string rgba = ColorUtility.ToHtmlStringRGB(sprite.color) + ColorUtility.ToByte(sprite.color.a).ToString("X2");
                    if (rgba != "FFFFFFFF")
                    {
                        values.Add("color=#" + rgba);
                    }
                    break;
                case Animator animator:
                    if (animator.State != null)
                    {
                        values.Add("state=" + animator.State);
                    }
                    break;
                case AudioSource audio:
                    if (audio.LastClipName != null)
                    {
                        values.Add("clip=" + audio.LastClipName);
                    }
                    break;
                case Canvas canvas:
                    values.Add("sortingOrder=" + canvas.sortingOrder);
                    break;
            }
        }

        private static string Escape(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\\\"");
        }
    }
}
