// Stand-in for Plugin.Settings (not served by NuGet here): typed values by key, kept in a JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);
        bool AddOrUpdateValue<T>(string key, T value);
        void Remove(string key);
    }
}

namespace Plugin.Settings
{
    using Plugin.Settings.Abstractions;

    public static class CrossSettings
    {
        /// <summary>The file the values are kept in; a test may point it elsewhere.</summary>
        public static string FilePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Plugin.Settings", "settings.json");

        public static ISettings Current { get; } = new FileSettings();

        class FileSettings : ISettings
        {
            readonly object _gate = new object();

            public T GetValueOrDefault<T>(string key, T defaultValue)
            {
                lock (_gate)
                {
                    if (!Load().TryGetValue(key, out var text)) return defaultValue;
                    if (typeof(T) == typeof(DateTime))
                        return (T)(object)DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
                }
            }

            public bool AddOrUpdateValue<T>(string key, T value)
            {
                lock (_gate)
                {
                    var values = Load();
                    if (value == null) values.Remove(key);
                    else values[key] = value is DateTime date
                        ? date.ToString("o", CultureInfo.InvariantCulture)
                        : Convert.ToString(value, CultureInfo.InvariantCulture);
                    Save(values);
                    return true;
                }
            }

            public void Remove(string key)
            {
                lock (_gate)
                {
                    var values = Load();
                    if (values.Remove(key)) Save(values);
                }
            }

            /// <summary>
            /// Plugin.Settings keeps values in the platform's preference store (SharedPreferences
            /// on Android), but this stub turns every value into invariant-culture text in one JSON
            /// file, which each call reads whole and each change rewrites.
            /// </summary>
            static Dictionary<string, string> Load() => File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();

            static void Save(Dictionary<string, string> values)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }
        }
    }
}
