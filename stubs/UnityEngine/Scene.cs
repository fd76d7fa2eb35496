// Stand-in for Unity's scene and script message loop (internal): a plain replacement so the game's scripts run on this machine; not Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The one scene: its root objects, pending destroys, and the script messages (Awake, OnEnable,
    /// Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit), found by name on the
    /// script's class or a base class, public or private, without parameters.
    /// </summary>
    internal static class Scene
    {
        internal static readonly List<Transform> m_Roots = new List<Transform>();
        internal static bool m_PointerOverUI;

        private static readonly List<Object> m_PendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> m_Messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool m_Started;

        #region Scene contents

        /// <summary>Creates the initial "Main Camera" the first time the scene is used.</summary>
        internal static void EnsureStarted()
        {
            if (m_Started)
            {
                return;
            }
            m_Started = true;
            CreateMainCamera();
        }

        internal static void CreateMainCamera()
        {
            GameObject go = new GameObject("Main Camera");
            go.transform.position = new Vector3(0f, 0f, -10f);
            go.AddComponent<Camera>();
        }

        /// <summary>Puts a new object among the scene's roots.</summary>
        internal static void AddRoot(GameObject go)
        {
            EnsureStarted();
            m_Roots.Add(go.transform);
        }

        /// <summary>Every scene object, depth first in hierarchy order (inactive ones too).</summary>
        internal static List<GameObject> AllObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (Transform root in m_Roots.ToArray())
            {
                Collect(root, list);
            }
            return list;
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.m_Children)
            {
                Collect(child, list);
            }
        }

        #endregion

        #region Messages

        /// <summary>Calls a message on a script if its class declares it; an exception is printed, not thrown.</summary>
        internal static void Send(MonoBehaviour target, string message)
        {
            MethodInfo method = FindMessage(target.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, null);
            }
            catch (Exception e)
            {
                Debug.PrintException(e);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            if (m_Messages.TryGetValue((type, message), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            m_Messages[(type, message)] = found;
            return found;
        }

        /// <summary>Sends Awake (first time) and OnEnable (when enabled) to a script on an active object.</summary>
        internal static void ActivateComponent(Component component)
        {
            if (!(component is MonoBehaviour mono) || mono.m_Destroyed)
            {
                return;
            }
            if (!mono.m_Awoken)
            {
                mono.m_Awoken = true;
                Send(mono, "Awake");
            }
            if (mono.enabled && !mono.m_EnableSent && !mono.m_Destroyed && mono.gameObject.activeInHierarchy)
            {
                mono.m_EnableSent = true;
                Send(mono, "OnEnable");
            }
        }

        /// <summary>Sends OnDisable to a script that had OnEnable.</summary>
        internal static void DeactivateComponent(Component component)
        {
            if (component is MonoBehaviour mono && mono.m_EnableSent)
            {
                mono.m_EnableSent = false;
                Send(mono, "OnDisable");
            }
        }

        /// <summary>Activates the scripts of an object that became active and of its active descendants, parents first.</summary>
        internal static void ActivateTree(GameObject go)
        {
            if (!go.IsInScene || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                ActivateComponent(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (ReferenceEquals(child.m_Parent, go.transform))
                {
                    ActivateTree(child.gameObject);
                }
            }
        }

        /// <summary>Sends OnDisable to the scripts of an object that became inactive and of its descendants.</summary>
        internal static void DeactivateTree(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(go.transform, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    DeactivateComponent(c);
                }
            }
        }

        #endregion

        #region Frame

        /// <summary>One frame: Start for new scripts, then FixedUpdate, Update, LateUpdate, then destroys.</summary>
        internal static void RunFrame()
        {
            EnsureStarted();
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (c is MonoBehaviour mono)
                    {
                        scripts.Add(mono);
                    }
                }
            }
            foreach (MonoBehaviour mono in scripts)
            {
                EnsureStarted(mono);
            }
            RunPass(scripts, "FixedUpdate");
            RunPass(scripts, "Update");
            RunPass(scripts, "LateUpdate");
            ProcessDestroys();
        }

        private static void RunPass(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour mono in scripts)
            {
                if (EnsureStarted(mono))
                {
                    Send(mono, message);
                }
            }
        }

        /// <summary>Sends Start once before a script's first update; false when it should not run now.</summary>
        private static bool EnsureStarted(MonoBehaviour mono)
        {
            if (mono.m_Destroyed || !mono.m_Awoken || !mono.isActiveAndEnabled || !mono.gameObject.IsInScene)
            {
                return false;
            }
            if (!mono.m_Started)
            {
                mono.m_Started = true;
                Send(mono, "Start");
            }
            return !mono.m_Destroyed && mono.isActiveAndEnabled;
        }

        /// <summary>Sends OnApplicationQuit to the scripts of every active object.</summary>
        internal static void SendQuit()
        {
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mono && mono.m_Awoken && !mono.m_Destroyed)
                    {
                        Send(mono, "OnApplicationQuit");
                    }
                }
            }
        }

        #endregion

        #region Destroy

        /// <summary>Marks an object to be destroyed at the end of the current (or next) frame.</summary>
        internal static void QueueDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            GameObject owner = obj is Component c ? c.m_GameObject : obj as GameObject;
            if (owner != null && owner.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted: " + owner.name);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead");
                return;
            }
            if (obj is GameObject go)
            {
                if (go.m_PendingDestroy)
                {
                    return;
                }
                go.m_PendingDestroy = true;
            }
            else if (m_PendingDestroy.Contains(obj))
            {
                return;
            }
            m_PendingDestroy.Add(obj);
        }

        /// <summary>Destroys every pending object; destroys queued meanwhile are processed too.</summary>
        internal static void ProcessDestroys()
        {
            while (m_PendingDestroy.Count > 0)
            {
                Object[] pending = m_PendingDestroy.ToArray();
                m_PendingDestroy.Clear();
                foreach (Object obj in pending)
                {
                    DestroyNow(obj);
                }
            }
        }

        /// <summary>Destroys an object at once: OnDisable and OnDestroy, children with their parent.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go.transform, tree);
                DeactivateTree(go);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mono && mono.m_Awoken && !mono.m_Destroyed && g.IsInScene)
                        {
                            Send(mono, "OnDestroy");
                        }
                    }
                }
                go.transform.Detach();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components)
                    {
                        c.m_Destroyed = true;
                    }
                    g.m_Destroyed = true;
                }
            }
            else if (obj is Component component)
            {
                GameObject owner = component.m_GameObject;
                DeactivateComponent(component);
                if (component is MonoBehaviour mono && mono.m_Awoken && owner != null && owner.IsInScene)
                {
                    Send(mono, "OnDestroy");
                }
                if (owner != null)
                {
                    owner.m_Components.Remove(component);
                }
                component.m_Destroyed = true;
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        #endregion

        /// <summary>Destroys everything at once and empties the scene; the caller recreates the camera.</summary>
        internal static void Clear()
        {
            m_PendingDestroy.Clear();
            for (int pass = 0; pass < 10 && m_Roots.Count > 0; pass++)
            {
                foreach (Transform root in m_Roots.ToArray())
                {
                    DestroyNow(root.gameObject);
                }
            }
            m_Roots.Clear();
            m_PendingDestroy.Clear();
            m_PointerOverUI = false;
            m_Started = true;
        }
    }
}
