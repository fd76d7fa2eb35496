using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// Reads a config table, Resources/Config/&lt;Xxx&gt;.json for a class XxxLO: a JSON array of rows.
/// </summary>
public static class ConfigLoader
{
    /// <summary>
    /// The JSON rules of tables and saves: public fields too, enums by name, and read-only
    /// collections filled in place.
    /// </summary>
    public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
    {
        IncludeFields = true,
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
        Converters = { new JsonStringEnumConverter() },
    };

    public static List<T> Load<T>()
    {
        string name = typeof(T).Name;
        if (name.EndsWith("LO"))
        {
            name = name.Substring(0, name.Length - 2);
        }
        TextAsset asset = Resources.Load<TextAsset>("Config/" + name);
        return JsonSerializer.Deserialize<List<T>>(asset.text, Options);
    }
}
