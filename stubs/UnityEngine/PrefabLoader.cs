// Stand-in for Unity's prefab asset reading (internal): a plain replacement so the game's scripts run on this machine; not Unity.
//
// Prefab file format (.prefab, UTF-8 text):
//   - One GameObject a line; two spaces of indentation per level make it a child of the line above
//     with one level less. The first line is the root (level 0); there is exactly one root.
//   - A leading '-' before the name marks the object inactive.
//   - After the name, ':' starts a comma-separated list of components, in order. Each is a type's
//     simple name (e.g. Text, BuildProxy, ActorChatPop) or full name (e.g. Actor.ActorChatPop),
//     looked up among the loaded assemblies' Component types. An unknown type is an error.
//   - "RectTransform" makes the object's transform a RectTransform; "Transform" names the existing
//     transform; "GameObject" names the object itself (for layer= and tag=).
//   - A component may carry values in parentheses, comma-separated name=value pairs setting public
//     fields or properties: string (quote with "..." to keep commas or parentheses), int, float,
//     bool, enum name, Vector2/Vector3/Vector2Int as space-separated numbers, Color as #RRGGBB or
//     #RRGGBBAA; for a Sprite, Texture, AudioClip, TextAsset or GameObject the value is a Resources
//     path loaded as that asset.
//   - Blank lines and lines starting with '#' (after indentation) are ignored.
// Example:
//   Build_Proxy: BuildProxy
//     TextureContainer: SpriteRenderer(sprite=Textures/Blank, color=#FFFFFF80, sortingOrder=2)
//     -DisableRender
//     Label: RectTransform(sizeDelta=300 80), Text(text="Loading, please wait", fontSize=20)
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
                if (content.Length == 0 || content.StartsWith("#"))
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
            foreach (string entry in Split(content.Substring(colon + 1), ','))
            {
                string text = entry.Trim();
                if (text.Length == 0)
                {
                    continue;
                }
                int open = text.IndexOf('(');
                string typeName = (open < 0 ? text : text.Substring(0, open)).Trim();
                object target = AddNamed(go, typeName, where);
                if (open < 0)
                {
                    continue;
                }
                if (!text.EndsWith(")"))
                {
                    throw new UnityException(where + "missing ')' after the values of " + typeName);
                }
                foreach (string pair in Split(text.Substring(open + 1, text.Length - open - 2), ','))
                {
                    if (pair.Trim().Length > 0)
                    {
                        SetValue(target, pair, where);
                    }
                }
            }
            return go;
        }

        private static object AddNamed(GameObject go, string typeName, string where)
        {
            if (typeName == "GameObject")
            {
                return go;
            }
            if (typeName == "Transform")
            {
                return go.transform;
            }
            Type type = FindComponentType(typeName);
            if (type == null)
            {
                throw new UnityException(where + "unknown component type '" + typeName + "' (no Component type of that name in the loaded assemblies)");
            }
            Component component = go.AddComponent(type);
            if (component == null)
            {
                throw new UnityException(where + "cannot add component " + typeName);
            }
            return component;
        }

        /// <summary>Finds a Component type by full or simple name in the loaded assemblies.</summary>
        internal static Type FindComponentType(string typeName)
        {
            if (m_Types.TryGetValue(typeName, out Type cached))
            {
                return cached;
            }
            Type found = Search(typeName);
            if (found == null)
            {
                LoadReferencedAssemblies();
                found = Search(typeName);
            }
            if (found != null)
            {
                m_Types[typeName] = found;
            }
            return found;
        }

        private static Type Search(string typeName)
        {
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
                foreach (Type t in types)
                {
                    if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
                    {
                        continue;
                    }
                    if (t.FullName == typeName)
                    {
                        return t;
                    }
                    if (t.Name == typeName)
                    {
                        matches.Add(t);
                    }
                }
            }
            if (matches.Count > 1)
            {
                throw new UnityException("component type name '" + typeName + "' is ambiguous (" + string.Join(", ", matches.Select(t => t.FullName)) + "); use the full name");
            }
            return matches.Count == 1 ? matches[0] : null;
        }

        private static void LoadReferencedAssemblies()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry == null)
            {
                return;
            }
            foreach (AssemblyName name in entry.GetReferencedAssemblies())
            {
                try
                {
                    Assembly.Load(name);
                }
                catch (Exception)
                {
                    // An assembly that cannot load holds no component we could use.
                }
            }
        }

        /// <summary>Sets one "name=value" on a field or property of the target.</summary>
        private static void SetValue(object target, string pair, string where)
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
            FieldInfo field = property == null ? type.GetField(member, BindingFlags.Instance | BindingFlags.Public) : null;
            if ((property == null || property.GetSetMethod() == null) && field == null)
            {
                throw new UnityException(where + type.Name + " has no settable public field or property '" + member + "'");
            }
            Type valueType = property != null ? property.PropertyType : field.FieldType;
            object value;
            try
            {
                value = Parse(raw, valueType);
            }
            catch (FormatException e)
            {
                throw new UnityException(where + "bad value '" + raw + "' for " + type.Name + "." + member + ": " + e.Message);
            }
            if (property != null)
            {
                property.SetValue(target, value);
            }
            else
            {
                field.SetValue(target, value);
            }
        }

        private static object Parse(string raw, Type type)
        {
            if (raw.Length >= 2 && raw.StartsWith("\"") && raw.EndsWith("\""))
            {
                raw = raw.Substring(1, raw.Length - 2);
            }
            CultureInfo c = CultureInfo.InvariantCulture;
            if (type == typeof(string))
            {
                return raw;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, raw, true);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(raw);
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(raw, type, c);
            }
            if (type == typeof(Color))
            {
                if (!ColorUtility.TryParseHtmlString(raw, out Color color))
                {
                    throw new FormatException("a colour is #RRGGBB or #RRGGBBAA");
                }
                return color;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object asset = Resources.Load(raw, type);
                if (asset == null)
                {
                    throw new FormatException("no " + type.Name + " at Resources/" + raw);
                }
                return asset;
            }
            float[] n = raw.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, c)).ToArray();
            if (type == typeof(Vector2) && n.Length == 2)
            {
                return new Vector2(n[0], n[1]);
            }
            if (type == typeof(Vector3) && (n.Length == 2 || n.Length == 3))
            {
                return new Vector3(n[0], n[1], n.Length == 3 ? n[2] : 0f);
            }
            if (type == typeof(Vector2Int) && n.Length == 2)
            {
                return new Vector2Int((int)n[0], (int)n[1]);
            }
            throw new FormatException("values of type " + type.Name + " cannot be written in a prefab");
        }

        /// <summary>Splits on a separator outside parentheses and quotes.</summary>
        private static List<string> Split(string text, char separator)
        {
            List<string> parts = new List<string>();
            StringBuilder current = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            foreach (char ch in text)
            {
                if (ch == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && ch == '(')
                {
                    depth++;
                }
                else if (!quoted && ch == ')')
                {
                    depth--;
                }
                if (ch == separator && depth == 0 && !quoted)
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
