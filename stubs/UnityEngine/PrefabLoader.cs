// Stand-in for Unity's prefab asset reading (internal): a plain replacement so the game's scripts run on this machine; not Unity.
//
// Prefab file format (.prefab, UTF-8 text):
//   - One GameObject a line; two spaces of indentation a level make it a child of the line above
//     with one level less. The first line is the only root. A leading '-' marks the object inactive.
//   - After the name, ':' starts a comma-separated list of components: simple names of Component
//     types in the loaded assemblies ("RectTransform" makes the transform a RectTransform).
//   - A component may carry comma-separated name=value pairs in parentheses, setting public
//     properties: a string, a Vector2 as two space-separated numbers, a Color as #RRGGBB[AA].
// Example:
//   Panel: RectTransform(sizeDelta=300 80), RawImage(color=#00000080)
//     -Label: RectTransform, Text(text=Loading)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Reads a .prefab file into a GameObject asset: outside the scene, never sent messages.
    /// </summary>
    internal static class PrefabLoader
    {
        /// <summary>
        /// Turns a text prefab into a tree of GameObjects built as assets, so they stay out of the
        /// scene and AddComponent sends them no Awake or OnEnable. Load walks the lines with a
        /// stack whose entry at each depth is the last object read there: a line at depth d is
        /// attached under stack[d-1], and the deeper entries are dropped. ParseObject builds each
        /// object. It finds component types by simple name through FindComponentType, which caches
        /// each successful lookup in this dictionary for later loads, and it sets values through
        /// SetValue and Parse. A malformed line stops the load with a UnityException naming the
        /// file and line.
        /// </summary>
        private static readonly Dictionary<string, Type> m_Types = new Dictionary<string, Type>();

        internal static GameObject Load(string file)
        {
            GameObject root = null;
            List<GameObject> stack = new List<GameObject>();
            string[] lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd();
                string content = line.TrimStart(' ');
                if (content.Length == 0)
                {
                    continue;
                }
                string where = file + ":" + (i + 1) + ": ";
                int indent = line.Length - content.Length;
                if (indent % 2 != 0)
                {
                    throw new UnityException(where + "indentation must be two spaces a level");
                }
                int level = indent / 2;
                if (level > stack.Count || (level == 0 && root != null))
                {
                    throw new UnityException(where + "bad nesting (one root, children one level deeper than their parent)");
                }
                GameObject go = ParseObject(content, where);
                if (level == 0)
                {
                    root = go;
                }
                else
                {
                    go.transform.Attach(stack[level - 1].transform, -1);
                }
                stack.RemoveRange(level, stack.Count - level);
                stack.Add(go);
            }
            if (root == null)
            {
                throw new UnityException(file + ": empty prefab");
            }
            return root;
        }

        private static GameObject ParseObject(string content, string where)
        {
            bool inactive = content.StartsWith("-");
            if (inactive)
            {
                content = content.Substring(1);
            }
            int colon = content.IndexOf(':');
            string name = (colon < 0 ? content : content.Substring(0, colon)).Trim();
            GameObject go = new GameObject(name, true);
            go.m_ActiveSelf = !inactive;
            if (colon < 0)
            {
                return go;
            }
            foreach (string entry in Split(content.Substring(colon + 1)))
            {
                string text = entry.Trim();
                if (text.Length == 0)
                {
                    continue;
                }
                int open = text.IndexOf('(');
                string typeName = (open < 0 ? text : text.Substring(0, open)).Trim();
                Type type = FindComponentType(typeName);
                if (type == null)
                {
                    throw new UnityException(where + "unknown component type '" + typeName + "' (no Component type of that name in the loaded assemblies)");
                }
                Component component = go.AddComponent(type);
                if (open < 0)
                {
                    continue;
                }
                if (!text.EndsWith(")"))
                {
                    throw new UnityException(where + "missing ')' after the values of " + typeName);
                }
                foreach (string pair in Split(text.Substring(open + 1, text.Length - open - 2)))
                {
                    if (pair.Trim().Length > 0)
                    {
                        SetValue(component, pair, where);
                    }
                }
            }
            return go;
        }

        /// <summary>Finds a Component type by simple name in the loaded assemblies.</summary>
        private static Type FindComponentType(string typeName)
        {
            if (m_Types.TryGetValue(typeName, out Type cached))
            {
                return cached;
            }
            List<Type> matches = new List<Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                matches.AddRange(types.Where(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract));
            }
            if (matches.Count > 1)
            {
                throw new UnityException("component type name '" + typeName + "' is ambiguous (" + string.Join(", ", matches.Select(t => t.FullName)) + ")");
            }
            Type found = matches.FirstOrDefault();
            if (found != null)
            {
                m_Types[typeName] = found;
            }
            return found;
        }

        /// <summary>Sets one "name=value" on a public property of the component.</summary>
        private static void SetValue(Component target, string pair, string where)
        {
            int eq = pair.IndexOf('=');
            if (eq < 0)
            {
                throw new UnityException(where + "expected name=value, got '" + pair.Trim() + "'");
            }
            string member = pair.Substring(0, eq).Trim();
            string raw = pair.Substring(eq + 1).Trim();
            Type type = target.GetType();
            PropertyInfo property = type.GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
            if (property == null || property.GetSetMethod() == null)
            {
                throw new UnityException(where + type.Name + " has no settable public property '" + member + "'");
            }
            try
            {
                property.SetValue(target, Parse(raw, property.PropertyType));
            }
            catch (FormatException e)
            {
                throw new UnityException(where + "bad value '" + raw + "' for " + type.Name + "." + member + ": " + e.Message);
            }
        }

        /// <summary>
        /// Only strings, Color and Vector2 values can be written here, and they go through public
        /// property setters. Unity's prefabs instead store serialized fields of many more types,
        /// such as ints, floats and bools.
        /// </summary>
        private static object Parse(string raw, Type type)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            if (type == typeof(string))
            {
                return raw;
            }
            if (type == typeof(Color))
            {
                string hex = raw.Length == 7 ? raw + "FF" : raw;
                if (hex.Length != 9 || hex[0] != '#' || !uint.TryParse(hex.Substring(1), NumberStyles.HexNumber, c, out uint v))
                {
                    throw new FormatException("a colour is #RRGGBB or #RRGGBBAA");
                }
                return new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            }
            float[] n = raw.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, c)).ToArray();
            if (type == typeof(Vector2) && n.Length == 2)
            {
                return new Vector2(n[0], n[1]);
            }
            throw new FormatException("values of type " + type.Name + " cannot be written in a prefab");
        }

        /// <summary>Splits on commas outside parentheses.</summary>
        private static List<string> Split(string text)
        {
            List<string> parts = new List<string>();
            StringBuilder current = new StringBuilder();
            int depth = 0;
            foreach (char ch in text)
            {
                if (ch == '(')
                {
                    depth++;
                }
                else if (ch == ')')
                {
                    depth--;
                }
                if (ch == ',' && depth == 0)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                }
                else
                {
                    current.Append(ch);
                }
            }
            parts.Add(current.ToString());
            return parts;
        }
    }
}
