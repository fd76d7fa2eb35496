// Stand-in for Unity's UnityEngine.Vector2Int and RectInt: a plain replacement so the game's scripts run on this machine; not Unity.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A 2D vector of ints (grid cells), usable as a dictionary key.
    /// </summary>
    public struct Vector2Int : IEquatable<Vector2Int>
    {
        private int m_X;
        private int m_Y;

        public Vector2Int(int x, int y)
        {
            m_X = x;
            m_Y = y;
        }

        public int x
        {
            get { return m_X; }
            set { m_X = value; }
        }

        public int y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        public static Vector2Int zero { get { return new Vector2Int(0, 0); } }
        public static Vector2Int one { get { return new Vector2Int(1, 1); } }
        public static Vector2Int up { get { return new Vector2Int(0, 1); } }
        public static Vector2Int down { get { return new Vector2Int(0, -1); } }
        public static Vector2Int left { get { return new Vector2Int(-1, 0); } }
        public static Vector2Int right { get { return new Vector2Int(1, 0); } }

        public static float Distance(Vector2Int a, Vector2Int b)
        {
            float dx = a.m_X - b.m_X;
            float dy = a.m_Y - b.m_Y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        public static Vector2Int operator +(Vector2Int a, Vector2Int b) { return new Vector2Int(a.m_X + b.m_X, a.m_Y + b.m_Y); }
        public static bool operator ==(Vector2Int a, Vector2Int b) { return a.m_X == b.m_X && a.m_Y == b.m_Y; }
        public static bool operator !=(Vector2Int a, Vector2Int b) { return !(a == b); }

        public bool Equals(Vector2Int other)
        {
            return m_X == other.m_X && m_Y == other.m_Y;
        }

        public override bool Equals(object other)
        {
            return other is Vector2Int v && Equals(v);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(m_X, m_Y);
        }
    }

    /// <summary>
    /// An integer rectangle; xMax and yMax are exclusive.
    /// </summary>
    public struct RectInt
    {
        private int m_X;
        private int m_Y;
        private int m_Width;
        private int m_Height;

        public RectInt(int x, int y, int width, int height)
        {
            m_X = x;
            m_Y = y;
            m_Width = width;
            m_Height = height;
        }

        public int x { get { return m_X; } set { m_X = value; } }
        public int y { get { return m_Y; } set { m_Y = value; } }
        public int width { get { return m_Width; } set { m_Width = value; } }
        public int height { get { return m_Height; } set { m_Height = value; } }

        /// <summary>
        /// These four are read-only here, whereas Unity's RectInt also lets xMin, xMax, yMin and
        /// yMax be set, keeping the opposite edge where it was.
        /// </summary>
        public int xMin { get { return Math.Min(m_X, m_X + m_Width); } }
        public int xMax { get { return Math.Max(m_X, m_X + m_Width); } }
        public int yMin { get { return Math.Min(m_Y, m_Y + m_Height); } }
        public int yMax { get { return Math.Max(m_Y, m_Y + m_Height); } }

        /// <summary>True when the cell is inside: min inclusive, max exclusive.</summary>
        public bool Contains(Vector2Int position)
        {
            return position.x >= xMin && position.y >= yMin && position.x < xMax && position.y < yMax;
        }
    }
}
