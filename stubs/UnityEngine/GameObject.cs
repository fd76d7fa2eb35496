// Stand-in for Unity's UnityEngine.GameObject: a plain replacement so the game's scripts run on this machine; not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object in the scene (or in a loaded prefab asset) holding a Transform and components.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_PendingDestroy;
        private int m_Layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
            Scene.AddRoot(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            if (components == null)
            {
                return;
            }
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        /// <summary>Creates an object outside the scene (prefab assets and copies being built).</summary>
        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            m_IsAsset = isAsset;
            Transform t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public int layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        /// <summary>True when this object and all its parents are active.</summary>
        public bool activeInHierarchy
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    if (!t.gameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                    t = t.m_Parent;
                }
                return true;
            }
        }

        /// <summary>True when the object lives in the scene (not a prefab asset, not destroyed).</summary>
        internal bool IsInScene
        {
            get { return !m_IsAsset && !m_Destroyed; }
        }

        /// <summary>Activates or deactivates the object, sending OnEnable/OnDisable (and first Awake).</summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            bool isActive = activeInHierarchy;
            if (wasActive != isActive && IsInScene)
            {
                if (isActive)
                {
                    Scene.ActivateTree(this);
                }
                else
                {
                    Scene.DeactivateTree(this);
                }
            }
        }

        #region Components

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T found && !c.m_Destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Every T on this object and its descendants, depth first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components)
            {
                if (c is T found && !c.m_Destroyed)
                {
                    list.Add(found);
                }
            }
            foreach (Transform child in go.transform.m_Children)
            {
                CollectInChildren(child.gameObject, includeInactive, list);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component (and the one it requires). On an active scene object Awake runs at once,
        /// then OnEnable.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: " + componentType + " is not a component type that can be added");
                return null;
            }
            if (componentType == typeof(Transform))
            {
                return transform;
            }
            if (componentType == typeof(RectTransform))
            {
                return MakeRectTransform();
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.Type) == null)
                {
                    AddComponent(require.Type);
                }
            }
            Component component = CreateComponent(componentType);
            if (IsInScene && activeInHierarchy)
            {
                Scene.ActivateComponent(component);
            }
            return component;
        }

        /// <summary>Creates and attaches a component without sending any message.</summary>
        internal Component CreateComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            return component;
        }

        /// <summary>Replaces the plain Transform by a RectTransform keeping its values and links.</summary>
        internal RectTransform MakeRectTransform()
        {
            if (transform is RectTransform rect)
            {
                return rect;
            }
            Transform old = transform;
            RectTransform created = new RectTransform();
            created.m_GameObject = this;
            created.CopyLinksFrom(old);
            m_Components[0] = created;
            old.m_Destroyed = true;
            return created;
        }

        #endregion
    }
}
