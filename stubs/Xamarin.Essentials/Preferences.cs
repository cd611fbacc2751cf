// Stand-in for Xamarin.Essentials' Preferences (Android shared preferences):
// the values live in a JSON file under the user's home folder, read again on every call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object gate = new object();

        static string FilePath
        {
            get
            {
                string home = Environment.GetEnvironmentVariable("HOME");
                if (string.IsNullOrEmpty(home))
                    home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                // Every program this user runs shares this one file, whereas Android keeps shared
                // preferences separately for each app.
                return Path.Combine(home, ".xamarin-essentials", "preferences.json");
            }
        }

        static Dictionary<string, string> Load(string path)
        {
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }

        static void Save(string path, Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(values));
            File.Move(temp, path, true);
        }

        public static bool ContainsKey(string key)
        {
            lock (gate)
                return Load(FilePath).ContainsKey(key);
        }

        public static string Get(string key, string defaultValue)
        {
            lock (gate)
                return Load(FilePath).TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            lock (gate)
            {
                string path = FilePath;
                var values = Load(path);
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Save(path, values);
            }
        }

        public static void Remove(string key)
        {
            lock (gate)
            {
                string path = FilePath;
                var values = Load(path);
                if (values.Remove(key))
                    Save(path, values);
            }
        }
    }
}
