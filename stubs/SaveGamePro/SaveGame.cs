// Stand-in for Bayat Games' Save Game Pro: each identifier is a JSON file of that name in Application.persistentDataPath.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
    public static class SaveGame
    {
        // Fields as the engine's serializer sees them; read-only properties (such as Vector3.normalized) are left out.
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

        static string PathOf(string identifier)
        {
            return Path.Combine(Application.persistentDataPath, identifier);
        }

        public static void Save<T>(string identifier, T value)
        {
            string path = PathOf(identifier);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(value, s_Options));
        }

        // The default when nothing readable is saved under the identifier.
        public static T Load<T>(string identifier, T defaultValue)
        {
            string path = PathOf(identifier);
            if (!File.Exists(path))
            {
                return defaultValue;
            }
            try
            {
                return JsonSerializer.Deserialize<T>(File.ReadAllText(path), s_Options);
            }
            catch (Exception e) when (e is JsonException || e is IOException || e is NotSupportedException || e is UnauthorizedAccessException)
            {
                Debug.LogWarning("SaveGame: could not read " + identifier + ": " + e.Message);
                return defaultValue;
            }
        }

        public static void Delete(string identifier)
        {
            string path = PathOf(identifier);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static bool Exists(string identifier)
        {
            return File.Exists(PathOf(identifier));
        }
    }
}
