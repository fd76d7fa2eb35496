// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour: a plain replacement so the game's scripts run on this machine; not Unity.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Something attached to a GameObject.
    /// </summary>
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        /// <summary>A component shares its GameObject's name.</summary>
        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set
            {
                if (m_GameObject != null)
                {
                    m_GameObject.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>The first T on this object or an ancestor; active objects only.</summary>
        public T GetComponentInParent<T>()
        {
            Transform t = transform;
            while (t != null)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
                t = t.m_Parent;
            }
            return default(T);
        }
    }

    /// <summary>
    /// A component that can be enabled or disabled.
    /// </summary>
    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        /// <summary>Disabled behaviours get no Update; a MonoBehaviour gets OnEnable/OnDisable.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour mono && m_GameObject != null && m_GameObject.IsInScene && !m_Destroyed)
                {
                    if (value && m_GameObject.activeInHierarchy)
                    {
                        Scene.ActivateComponent(mono);
                    }
                    else if (!value)
                    {
                        Scene.DeactivateComponent(mono);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// Base of the game's scripts; the scene finds their messages (Awake, Start, ...) by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_EnableSent;
    }
}
