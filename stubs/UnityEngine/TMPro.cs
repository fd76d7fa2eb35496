// Stand-in for the TextMeshPro text components (namespace TMPro): a plain replacement so the game's scripts run on this machine; not Unity.
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>Base of the TextMeshPro texts.</summary>
    public class TMP_Text : Graphic
    {
        private string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    /// <summary>A text in the world.</summary>
    public class TextMeshPro : TMP_Text
    {
    }
}
