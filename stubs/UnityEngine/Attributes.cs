// Stand-in for Unity's script attributes and small enums (TextAnchor, SpriteMaskInteraction): a plain replacement so the game's scripts run on this machine; not Unity.
using System;

namespace UnityEngine
{
    /// <summary>Marks a script that also runs in the editor; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>AddComponent first adds the component named here when it is missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
            Type = requiredComponent;
        }

        internal Type Type { get; }
    }

    /// <summary>Where text sits in its box.</summary>
    public enum TextAnchor
    {
        MiddleCenter
    }

    /// <summary>How a sprite reacts to sprite masks.</summary>
    public enum SpriteMaskInteraction
    {
        None,
        VisibleInsideMask
    }
}
