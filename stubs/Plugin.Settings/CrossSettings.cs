// Stand-in for the Plugin.Settings package (Xam.Plugins.Settings), written from the app's caller in src/
// (Helpers/Settings.cs). Values persist in one JSON file: the path in NORRALIX_SETTINGS, else
// NorraLix/settings.json under the user's application-data folder. The file holds the default store and any
// store named through Clear(fileName); the path is read on each access.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        /// <summary>
        /// Values live in one JSON file that is read, and rewritten, on each call, unlike
        /// Plugin.Settings, which keeps them in the platform's own preferences (SharedPreferences
        /// on Android).
        /// </summary>
        public static ISettings Current { get; } = new FileSettings();
    }

    class FileSettings : ISettings
    {
        const string DefaultStore = "";

        public string GetValueOrDefault(string key, string defaultValue) =>
            Load().TryGetValue(DefaultStore, out var store) && store.TryGetValue(key, out var value) ? value : defaultValue;

        public bool AddOrUpdateValue(string key, string value)
        {
            if (value == null)
            {
                Remove(key);
                return true;
            }
            var stores = Load();
            if (!stores.TryGetValue(DefaultStore, out var store))
                stores[DefaultStore] = store = new Dictionary<string, string>();
            store[key] = value;
            Save(stores);
            return true;
        }

        public void Remove(string key)
        {
            var stores = Load();
            if (stores.TryGetValue(DefaultStore, out var store) && store.Remove(key))
                Save(stores);
        }

        public void Clear(string fileName = null)
        {
            var stores = Load();
            if (stores.Remove(fileName ?? DefaultStore))
                Save(stores);
        }

        static string FilePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("NORRALIX_SETTINGS");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "NorraLix", "settings.json")
                    : path;
            }
        }

        static Dictionary<string, Dictionary<string, string>> Load()
        {
            var path = FilePath;
            return (File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path)) : null)
                ?? new Dictionary<string, Dictionary<string, string>>();
        }

        static void Save(Dictionary<string, Dictionary<string, string>> stores)
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonConvert.SerializeObject(stores, Formatting.Indented));
        }
    }
}

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Plugin.Settings' get, add and remove methods also take an optional fileName naming the
    /// store. Here only Clear takes one, and the others always use the default store.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool AddOrUpdateValue(string key, string value);
        void Remove(string key);
        void Clear(string fileName = null);
    }
}
