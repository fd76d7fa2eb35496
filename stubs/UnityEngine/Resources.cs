// Stand-in for Unity's UnityEngine.Resources: a plain replacement so the game's scripts run on this machine; not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets from the "Resources" folder beside the program. A path has no extension; the
    /// type decides the file: GameObject → .prefab, TextAsset → .json (else .txt), ScriptableObject → .asset
    /// (JSON of its public fields and properties), Sprite → .png, AudioClip → .wav.
    /// Assets are cached per file; a missing file gives null.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> m_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            string extension = Extension(typeof(T));
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path) + extension;
            if (extension == ".json" && !File.Exists(file))
            {
                file = Path.ChangeExtension(file, ".txt");
            }
            if (extension == null || !File.Exists(file))
            {
                return null;
            }
            if (!m_Cache.TryGetValue(file, out Object asset) || asset == null)
            {
                asset = LoadFile(file, typeof(T));
                asset.name = Path.GetFileNameWithoutExtension(file);
                m_Cache[file] = asset;
            }
            return asset as T;
        }

        private static string Extension(Type type)
        {
            if (type == typeof(GameObject))
            {
                return ".prefab";
            }
            if (type == typeof(TextAsset))
            {
                return ".json";
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return ".asset";
            }
            if (type == typeof(Sprite))
            {
                return ".png";
            }
            return type == typeof(AudioClip) ? ".wav" : null;
        }

        private static Object LoadFile(string file, Type type)
        {
            switch (Path.GetExtension(file))
            {
                case ".prefab":
                    return PrefabLoader.Load(file);
                case ".json":
                case ".txt":
                    return new TextAsset(File.ReadAllText(file));
                case ".asset":
                    return LoadScriptableObject(file, type);
                case ".png":
                    return new Sprite();
                default:
                    return new AudioClip();
            }
        }

        private static Object LoadScriptableObject(string file, Type type)
        {
            JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
            options.Converters.Add(new SpriteConverter());
            try
            {
                return (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, options);
            }
            catch (JsonException e)
            {
                throw new UnityException("Cannot read asset " + file + " as " + type.Name + ": " + e.Message);
            }
        }

        /// <summary>Reads a Resources path string as a sprite.</summary>
        private sealed class SpriteConverter : JsonConverter<Sprite>
        {
            public override Sprite Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                return Load<Sprite>(reader.GetString());
            }

            public override void Write(Utf8JsonWriter writer, Sprite value, JsonSerializerOptions options)
            {
                writer.WriteStringValue(value.name);
            }
        }
    }
}
