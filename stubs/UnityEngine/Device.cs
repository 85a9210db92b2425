// Stand-in for the engine's device services (PlayerPrefs in a JSON file, SystemInfo, Handheld, WWW.EscapeURL); not the engine itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string k_FileName = "PlayerPrefs.json";
        static readonly object s_Lock = new object();
        // Each value keeps its kind: a boxed int, float or string.
        static Dictionary<string, object> s_Values;
        static string s_LoadedFrom;

        static PlayerPrefs()
        {
            Engine.ResetHooks += () =>
            {
                lock (s_Lock)
                {
                    s_Values = null;
                    s_LoadedFrom = null;
                }
            };
        }

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath ?? string.Empty, k_FileName); }
        }

        // Loads on first use, and again whenever persistentDataPath has moved.
        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values == null || s_LoadedFrom != path)
                {
                    s_Values = Load(path);
                    s_LoadedFrom = path;
                }
                return s_Values;
            }
        }

        static Dictionary<string, object> Load(string path)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!File.Exists(path))
            {
                return values;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        string kind = p.Value.GetProperty("type").GetString();
                        JsonElement v = p.Value.GetProperty("value");
                        if (kind == "int")
                        {
                            values[p.Name] = v.GetInt32();
                        }
                        else if (kind == "float")
                        {
                            values[p.Name] = v.ValueKind == JsonValueKind.String
                                ? float.Parse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture)
                                : v.GetSingle();
                        }
                        else if (kind == "string")
                        {
                            values[p.Name] = v.GetString() ?? string.Empty;
                        }
                    }
                }
            }
            catch (Exception e) when (e is JsonException || e is IOException || e is InvalidOperationException
                || e is KeyNotFoundException || e is FormatException || e is UnauthorizedAccessException)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
            }
            return values;
        }

        static void Write()
        {
            string path = FilePath;
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(folder);
                using (MemoryStream stream = new MemoryStream())
                {
                    using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                    {
                        w.WriteStartObject();
                        foreach (KeyValuePair<string, object> kv in s_Values)
                        {
                            w.WriteStartObject(kv.Key);
                            if (kv.Value is int i)
                            {
                                w.WriteString("type", "int");
                                w.WriteNumber("value", i);
                            }
                            else if (kv.Value is float f)
                            {
                                w.WriteString("type", "float");
                                if (float.IsFinite(f))
                                {
                                    w.WriteNumber("value", f);
                                }
                                else
                                {
                                    w.WriteString("value", f.ToString("R", CultureInfo.InvariantCulture));
                                }
                            }
                            else
                            {
                                w.WriteString("type", "string");
                                w.WriteString("value", (string)kv.Value);
                            }
                            w.WriteEndObject();
                        }
                        w.WriteEndObject();
                    }
                    string temp = path + ".tmp";
                    File.WriteAllBytes(temp, stream.ToArray());
                    File.Move(temp, path, true);
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.LogError("PlayerPrefs: could not write " + path + ": " + e.Message);
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock)
            {
                object v;
                return key != null && Values.TryGetValue(key, out v) && v is T t ? t : defaultValue;
            }
        }

        static void Set(string key, object value)
        {
            lock (s_Lock)
            {
                Values[key ?? string.Empty] = value;
                // Unity holds changes in memory until Save or quit, while here each Set rewrites
                // the whole file before returning.
                Write();
            }
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return Get(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key)
        {
            return Get(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                return key != null && Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (key != null && Values.Remove(key))
                {
                    Write();
                }
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values.Clear();
                Write();
            }
        }

        // Every change is written at once, so Save only has to make sure the file exists.
        public static void Save()
        {
            lock (s_Lock)
            {
                _ = Values;
                if (!File.Exists(FilePath))
                {
                    Write();
                }
            }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// deviceModel and operatingSystem give these fixed strings, or whatever the internal
        /// fields were set to before the next reset. Unity reports the running device.
        /// </summary>
        const string k_DefaultDeviceModel = "Generic Android Phone";
        const string k_DefaultOperatingSystem = "Android OS 13 / API-33";
        internal static string s_DeviceModel = k_DefaultDeviceModel;
        internal static string s_OperatingSystem = k_DefaultOperatingSystem;

        static SystemInfo()
        {
            Engine.ResetHooks += () =>
            {
                s_DeviceModel = k_DefaultDeviceModel;
                s_OperatingSystem = k_DefaultOperatingSystem;
            };
        }

        public static string deviceModel
        {
            get { return s_DeviceModel; }
        }

        public static string operatingSystem
        {
            get { return s_OperatingSystem; }
        }

        // Stable for one machine: a hash of its name, in the engine's 32 hex digit form.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full,
        Minimal,
        CancelOnInput,
        Hidden
    }

    public static class Handheld
    {
        // A device's vibration; nothing happens here.
        public static void Vibrate()
        {
        }

        // A device's movie player; nothing is shown here.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            return true;
        }
    }

    public class WWW
    {
        // Form encoding: UTF-8, spaces as '+', other reserved bytes as %XX.
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}
