// Stand-in for Unity's asset types (Sprite, TextAsset, AudioClip, ScriptableObject): a plain replacement so the game's scripts run on this machine; not Unity.

namespace UnityEngine
{
    /// <summary>A sprite; only its name (loaded from a blank placeholder .png).</summary>
    public sealed class Sprite : Object
    {
    }

    /// <summary>A text file loaded from Resources (.json).</summary>
    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset(string text)
        {
            m_Text = text;
        }

        public string text
        {
            get { return m_Text; }
        }
    }

    /// <summary>A sound; only its name (loaded from a .wav).</summary>
    public sealed class AudioClip : Object
    {
    }

    /// <summary>A data object outside the scene, loaded from a .asset file.</summary>
    public class ScriptableObject : Object
    {
    }
}
