// Stand-in for Unity's Object.Instantiate copying (internal): a plain replacement so the game's scripts run on this machine; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject tree the way Unity's serializer does: a new instance of each component
    /// (field initializers run), then its public fields and public auto-properties (all fields for
    /// the engine's own components) whose type is a primitive, string, enum, engine struct, engine
    /// object (remapped into the copy) or a new list/array of these.
    /// </summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> m_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool hasParent)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only a GameObject can be copied here, because a Component passed in fails this cast
            // with an InvalidCastException, whereas Unity's Instantiate copies the component's
            // whole GameObject and returns the matching component of the copy.
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyState(pair.Key, pair.Value, map);
                }
            }
            Transform t = copy.transform;
            if (hasParent && parent != null)
            {
                t.Attach(parent, -1);
            }
            else
            {
                t.Attach(null, -1);
                if (source.transform.m_Parent != null)
                {
                    t.localPosition = source.transform.position;
                    t.localEulerAngles = source.transform.eulerAngles;
                    t.localScale = source.transform.lossyScale;
                }
            }
            Scene.ActivateTree(copy);
            return copy;
        }

        /// <summary>Builds the copy of a hierarchy outside the scene, without messages.</summary>
        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            if (source.transform is RectTransform)
            {
                go.MakeRectTransform();
            }
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components)
            {
                if (!(c is Transform) && !c.m_Destroyed)
                {
                    map[c] = go.CreateComponent(c.GetType());
                }
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.Attach(go.transform, -1);
            }
            return go;
        }

        /// <summary>Copies the serializable state of one object onto its copy.</summary>
        private static void CopyState(Object source, Object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                if (TryCopyValue(field.GetValue(source), field.FieldType, map, out object value))
                {
                    field.SetValue(target, value);
                }
            }
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            if (m_Fields.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            Assembly engine = typeof(Object).Assembly;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
#pragma warning disable SYSLIB0050 // [NonSerialized] marks the engine's own bookkeeping fields.
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
#pragma warning restore SYSLIB0050
                    {
                        continue;
                    }
                    // For the game's own types this takes public fields and the backing fields of
                    // public auto-properties with a setter, unlike Unity, which copies public
                    // fields and private fields marked [SerializeField] but not auto-properties;
                    // so a private [SerializeField] field keeps its initializer value in the copy.
                    if (t.Assembly == engine || f.IsPublic || IsPublicAutoProperty(t, f))
                    {
                        list.Add(f);
                    }
                }
            }
            cached = list.ToArray();
            m_Fields[type] = cached;
            return cached;
        }

        private static bool IsPublicAutoProperty(Type declaring, FieldInfo field)
        {
            if (!field.IsDefined(typeof(CompilerGeneratedAttribute), false) || !field.Name.StartsWith("<"))
            {
                return false;
            }
            string name = field.Name.Substring(1, field.Name.IndexOf('>') - 1);
            PropertyInfo property = declaring.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            return property != null && property.GetSetMethod() != null;
        }

        /// <summary>Copies a value of a serializable type; false for a type that is not copied.</summary>
        private static bool TryCopyValue(object value, Type type, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (IsPlain(type))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value is Object obj && map.TryGetValue(obj, out Object mapped))
                {
                    copy = mapped;
                }
                return true;
            }
            Type element = ElementType(type);
            // Fields of the game's own structs or [Serializable] classes, and lists or arrays of
            // them, stay as the new instance's field initializers made them, whereas Unity copies
            // their contents too.
            if (element == null || !(IsPlain(element) || typeof(Object).IsAssignableFrom(element)))
            {
                return false;
            }
            if (value == null)
            {
                return true;
            }
            IList source = (IList)value;
            IList target = type.IsArray ? (IList)Array.CreateInstance(element, source.Count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < source.Count; i++)
            {
                TryCopyValue(source[i], element, map, out object item);
                if (type.IsArray)
                {
                    target[i] = item;
                }
                else
                {
                    target.Add(item);
                }
            }
            copy = target;
            return true;
        }

        private static bool IsPlain(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || (type.IsValueType && type.Assembly == typeof(Object).Assembly);
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }
    }
}
