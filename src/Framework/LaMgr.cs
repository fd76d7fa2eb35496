using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Language strings by key, read from Resources/Language/&lt;LanguageType&gt;.json on first use.
/// </summary>
public static class LaMgr
{
    private static Dictionary<string, string> s_Strings;

    public static LanguageType LanguageType
    {
        get { return LanguageType.EN; }
    }

    /// <summary>
    /// A key with no text gives the key itself, so a missing string shows where it is used.
    /// </summary>
    public static string GetLa(string key)
    {
        if (s_Strings == null)
        {
            TextAsset asset = Resources.Load<TextAsset>("Language/" + LanguageType);
            s_Strings = JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text);
        }
        string text;
        return key != null && s_Strings.TryGetValue(key, out text) ? text : key;
    }
}
