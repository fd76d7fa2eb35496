// Stand-in for Unity's asset types (Sprite, Texture, Texture2D, TextAsset, AudioClip, ScriptableObject): a plain replacement so the game's scripts run on this machine; not Unity.
using System;

namespace UnityEngine
{
    /// <summary>A sprite; only its name (loaded from a blank placeholder .png).</summary>
    public sealed class Sprite : Object
    {
    }

    /// <summary>A texture; type only.</summary>
    public class Texture : Object
    {
    }

    /// <summary>A 2D texture; type only (loaded from a .png).</summary>
    public class Texture2D : Texture
    {
    }

    /// <summary>A text file loaded from Resources (.json or .txt).</summary>
    public class TextAsset : Object
    {
        private string m_Text = "";

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            m_Text = text ?? "";
        }

        public string text
        {
            get { return m_Text; }
        }

        public override string ToString()
        {
            return m_Text;
        }
    }

    /// <summary>A sound; only its name (loaded from a placeholder .wav).</summary>
    public sealed class AudioClip : Object
    {
    }

    /// <summary>
    /// A data object outside the scene; loaded from a .asset file or made with CreateInstance.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }
}
