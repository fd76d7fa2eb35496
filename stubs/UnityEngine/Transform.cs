// Stand-in for Unity's UnityEngine.Transform and RectTransform: a plain replacement so the game's scripts run on this machine; not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, angles, scale and the parent/children links. World values compose the parents'
    /// position and scale; angles are stored and added, with no rotation maths.
    /// </summary>
    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition = Vector3.zero;
        private Vector3 m_LocalEulerAngles = Vector3.zero;
        private Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get
            {
                if (m_Parent == null)
                {
                    return m_LocalPosition;
                }
                // Parent rotation is left out here: the parent's world scale multiplies the local
                // position and the parent's position is added, whereas Unity also rotates the
                // local position by the parent's rotation. For example, a child at local (1, 0, 0)
                // under a parent at (5, 0, 0) with scale 2 and angle 90 on z is at (7, 0, 0) in
                // this stub but near (5, 2, 0) in Unity.
                return m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition);
            }
            set
            {
                if (m_Parent == null)
                {
                    m_LocalPosition = value;
                    return;
                }
                // The setter inverts the getter in the same way, without rotation. Unity also
                // undoes the parent's rotation, so the local position stored here differs from
                // Unity's under any rotated parent.
                m_LocalPosition = SafeDivide(value - m_Parent.position, m_Parent.lossyScale);
            }
        }

        /// <summary>Angles relative to the parent, in [0, 360).</summary>
        public Vector3 localEulerAngles
        {
            get { return NormalizeAngles(m_LocalEulerAngles); }
            set { m_LocalEulerAngles = value; }
        }

        /// <summary>World angles: the parents' angles added, in [0, 360).</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 sum = m_LocalEulerAngles;
                for (Transform p = m_Parent; p != null; p = p.m_Parent)
                {
                    sum += p.m_LocalEulerAngles;
                }
                return NormalizeAngles(sum);
            }
            set
            {
                Vector3 parentSum = Vector3.zero;
                for (Transform p = m_Parent; p != null; p = p.m_Parent)
                {
                    parentSum += p.m_LocalEulerAngles;
                }
                m_LocalEulerAngles = value - parentSum;
            }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        /// <summary>The world scale: the product of the local scales up the hierarchy.</summary>
        public Vector3 lossyScale
        {
            get
            {
                if (m_Parent == null)
                {
                    return m_LocalScale;
                }
                return Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
            }
        }

        #region Hierarchy

        public Transform parent
        {
            get { return m_Parent; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                throw new UnityException("Transform child out of bounds: " + index + " of " + m_Children.Count + " under " + name);
            }
            return m_Children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Moves the object under a new parent (null: scene root). With worldPositionStays the
        /// world position, angles and scale are kept; otherwise the local values are.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            for (Transform p = parent; p != null; p = p.m_Parent)
            {
                if (ReferenceEquals(p, this))
                {
                    Debug.LogError("SetParent: " + name + " cannot become a child of itself or of a descendant");
                    return;
                }
            }
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 worldPosition = position;
            Vector3 worldAngles = eulerAngles;
            Vector3 worldScale = lossyScale;

            Detach();
            Attach(parent, -1);

            if (worldPositionStays)
            {
                m_LocalScale = parent == null ? worldScale : SafeDivide(worldScale, parent.lossyScale);
                position = worldPosition;
                eulerAngles = worldAngles;
            }
            bool isActive = go.activeInHierarchy;
            if (wasActive != isActive && go.IsInScene)
            {
                if (isActive)
                {
                    Scene.ActivateTree(go);
                }
                else
                {
                    Scene.DeactivateTree(go);
                }
            }
        }

        /// <summary>Finds a direct child by name, or walks a path "a/b" of children; inactive ones too.</summary>
        public Transform Find(string n)
        {
            if (n == null)
            {
                return null;
            }
            return FindPath(this, n.Split('/'), 0);
        }

        private static Transform FindPath(Transform from, string[] segments, int index)
        {
            if (index == segments.Length)
            {
                return from;
            }
            if (segments[index].Length == 0)
            {
                return FindPath(from, segments, index + 1);
            }
            foreach (Transform child in from.m_Children)
            {
                if (child.gameObject.name == segments[index])
                {
                    Transform found = FindPath(child, segments, index + 1);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public void SetAsLastSibling()
        {
            List<Transform> siblings = m_Parent != null ? m_Parent.m_Children : (gameObject.IsInScene ? Scene.m_Roots : null);
            if (siblings != null && siblings.Remove(this))
            {
                siblings.Add(this);
            }
        }

        /// <summary>Takes the transform out of its parent's children (or the scene's roots).</summary>
        internal void Detach()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent = null;
            }
            else
            {
                Scene.m_Roots.Remove(this);
            }
        }

        /// <summary>Puts the transform under a parent (or among the scene's roots) at an index (-1: last).</summary>
        internal void Attach(Transform parent, int index)
        {
            m_Parent = parent;
            List<Transform> list = parent != null ? parent.m_Children : (gameObject.m_IsAsset ? null : Scene.m_Roots);
            if (list == null)
            {
                return;
            }
            if (index < 0 || index > list.Count)
            {
                list.Add(this);
            }
            else
            {
                list.Insert(index, this);
            }
        }

        /// <summary>Takes over another transform's values and its place in the hierarchy.</summary>
        internal void CopyLinksFrom(Transform old)
        {
            m_LocalPosition = old.m_LocalPosition;
            m_LocalEulerAngles = old.m_LocalEulerAngles;
            m_LocalScale = old.m_LocalScale;
            m_Parent = old.m_Parent;
            m_Children = old.m_Children;
            foreach (Transform child in m_Children)
            {
                child.m_Parent = this;
            }
            List<Transform> list = m_Parent != null ? m_Parent.m_Children : Scene.m_Roots;
            int index = list.IndexOf(old);
            if (index >= 0)
            {
                list[index] = this;
            }
            old.m_Children = new List<Transform>();
            old.m_Parent = null;
        }

        #endregion

        private static Vector3 SafeDivide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        private static Vector3 NormalizeAngles(Vector3 angles)
        {
            return new Vector3(NormalizeAngle(angles.x), NormalizeAngle(angles.y), NormalizeAngle(angles.z));
        }

        private static float NormalizeAngle(float angle)
        {
            float a = angle % 360f;
            if (a < 0)
            {
                a += 360f;
            }
            return a >= 360f ? 0f : a;
        }
    }

    /// <summary>
    /// The transform of a UI object, with a size.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }
    }

    /// <summary>
    /// The engine's error for misuse of its API.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
