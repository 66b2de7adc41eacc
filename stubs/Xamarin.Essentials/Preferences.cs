// Stand-in for Xamarin.Essentials.Preferences, whose served build throws off a phone: the values
// are kept in one file, read and written on every call, so they outlast the process.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        /// <summary>Where the file lives: under the user's local application data, unless set.</summary>
        public static string Folder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FreshRelease");

        static string FilePath => Path.Combine(Folder, "preferences.json");

        static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        static void Write(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }

        public static string Get(string key, string defaultValue)
        {
            return Read().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static bool Get(string key, bool defaultValue)
        {
            return Read().TryGetValue(key, out var value) ? bool.Parse(value) : defaultValue;
        }

        public static void Set(string key, string value)
        {
            var values = Read();
            values[key] = value;
            Write(values);
        }

        public static void Set(string key, bool value)
        {
            Set(key, value.ToString());
        }

        public static void Remove(string key)
        {
            var values = Read();
            values.Remove(key);
            Write(values);
        }
    }
}
