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
    /// file found decides the asset: .prefab → GameObject, .json/.txt → TextAsset, .asset (JSON of
    /// public fields and properties) → ScriptableObject, .png → Sprite or Texture2D, .wav → AudioClip.
    /// Assets are cached per path and type; a missing file gives null.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> m_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            Type type = systemTypeInstance ?? typeof(Object);
            string file = FindFile(path, type);
            if (file == null)
            {
                return null;
            }
            bool texture = typeof(Texture).IsAssignableFrom(type);
            string key = file + (texture ? "|texture" : "");
            if (!m_Cache.TryGetValue(key, out Object asset) || asset == null)
            {
                asset = LoadFile(file, type, texture);
                if (asset == null)
                {
                    return null;
                }
                m_Cache[key] = asset;
            }
            if (asset is GameObject prefab && typeof(Component).IsAssignableFrom(type))
            {
                return prefab.GetComponent(type);
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>The folder assets are read from.</summary>
        internal static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>Reads a file as the asset its extension makes.</summary>
        private static Object LoadFile(string file, Type type, bool texture)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab":
                    asset = PrefabLoader.Load(file);
                    break;
                case ".json":
                case ".txt":
                    asset = new TextAsset(File.ReadAllText(file));
                    break;
                case ".asset":
                    asset = LoadScriptableObject(file, type);
                    break;
                case ".png":
                    asset = texture ? (Object)new Texture2D() : new Sprite();
                    break;
                case ".wav":
                    asset = new AudioClip();
                    break;
                default:
                    return null;
            }
            if (asset != null)
            {
                asset.name = name;
            }
            return asset;
        }

        /// <summary>The file for a path: the path itself if it names a file, else path plus an extension the type allows.</summary>
        private static string FindFile(string path, Type type)
        {
            string basePath = Path.Combine(Root, path.Replace('\\', '/'));
            if (Path.HasExtension(basePath) && File.Exists(basePath))
            {
                return basePath;
            }
            foreach (string extension in Extensions(type))
            {
                if (File.Exists(basePath + extension))
                {
                    return basePath + extension;
                }
            }
            return null;
        }

        private static string[] Extensions(Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                return new[] { ".prefab" };
            }
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                return new[] { ".json", ".txt" };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return new[] { ".asset" };
            }
            if (type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type))
            {
                return new[] { ".png" };
            }
            if (type == typeof(AudioClip))
            {
                return new[] { ".wav" };
            }
            return new[] { ".prefab", ".json", ".txt", ".png", ".wav" };
        }

        private static Object LoadScriptableObject(string file, Type type)
        {
            if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            JsonSerializerOptions options = new JsonSerializerOptions
            {
                IncludeFields = true,
                ReadCommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true,
            };
            options.Converters.Add(new JsonStringEnumConverter());
            options.Converters.Add(new AssetReferenceConverter());
            try
            {
                return (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, options);
            }
            catch (JsonException e)
            {
                throw new UnityException("Cannot read asset " + file + " as " + type.Name + ": " + e.Message);
            }
        }

        /// <summary>Reads a Resources path string as a reference to a sprite, texture, clip, text or prefab.</summary>
        private sealed class AssetReferenceConverter : JsonConverterFactory
        {
            public override bool CanConvert(Type typeToConvert)
            {
                return typeToConvert == typeof(Sprite) || typeToConvert == typeof(Texture) || typeToConvert == typeof(Texture2D)
                    || typeToConvert == typeof(AudioClip) || typeToConvert == typeof(TextAsset) || typeToConvert == typeof(GameObject);
            }

            public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
            {
                return (JsonConverter)Activator.CreateInstance(typeof(PathConverter<>).MakeGenericType(typeToConvert));
            }
        }

        private sealed class PathConverter<T> : JsonConverter<T> where T : Object
        {
            public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                string path = reader.GetString();
                return string.IsNullOrEmpty(path) ? null : Load<T>(path);
            }

            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
            {
                writer.WriteStringValue(value == null ? null : value.name);
            }
        }
    }
}
