using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Saves: one JSON file a cache name in Application.persistentDataPath.
/// </summary>
public class UserCacheMananger : Singleton<UserCacheMananger>
{
    private string GetPath(string key)
    {
        return Path.Combine(Application.persistentDataPath, key + ".json");
    }

    /// <summary>
    /// The saved data, or null when nothing is saved under that name.
    /// </summary>
    public T GetCacheStore<T>(string key) where T : class
    {
        string path = GetPath(key);
        if (!File.Exists(path))
        {
            return null;
        }
        return JsonSerializer.Deserialize<T>(File.ReadAllText(path), ConfigLoader.Options);
    }

    /// <summary>
    /// Writes the data, then calls onSaved when one is given.
    /// </summary>
    public void SaveCache(string key, Action onSaved, object data)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(GetPath(key), JsonSerializer.Serialize(data, ConfigLoader.Options));
        if (onSaved != null)
        {
            onSaved();
        }
    }

    public void RemoveCache(string key)
    {
        File.Delete(GetPath(key));
    }
}
