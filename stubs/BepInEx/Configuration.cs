// Working replacement for the mod loader's API (BepInEx): settings kept in a config file. Its layout is this
// replacement's own: "[Section]", the description as a "## " comment, then "key = value", values written as
// culture-invariant text (floats, true/false, key names, Vector3 as "x, y, z").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace BepInEx.Configuration
{
    public class ConfigDescription
    {
        public string Description { get; }
        public ConfigDescription(string description) { Description = description; }
    }

    public abstract class ConfigEntryBase
    {
        internal ConfigFile file;
        internal string section, key;
        public object DefaultValue { get; internal set; }
        public ConfigDescription Description { get; internal set; }
        internal abstract object BoxedValue { get; set; }
    }

    public class ConfigEntry<T> : ConfigEntryBase
    {
        private T value;
        internal override object BoxedValue { get => value; set => this.value = (T)value; }

        /// <summary>Setting it saves the file.</summary>
        public T Value
        {
            get => value;
            // Saves even when the value is unchanged and raises no change event, unlike BepInEx,
            // which skips an equal value and raises SettingChanged.
            set { this.value = value; file.Save(); }
        }
    }

    public class ConfigFile
    {
        private readonly string path;
        private readonly Dictionary<(string, string), string> stored = new Dictionary<(string, string), string>();
        private readonly List<ConfigEntryBase> entries = new List<ConfigEntryBase>();

        /// <summary>Reads the file if it exists; saveOnInit writes it at once.</summary>
        public ConfigFile(string configPath, bool saveOnInit)
        {
            path = configPath;
            if (File.Exists(path))
            {
                string section = "";
                foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()))
                {
                    if (line.StartsWith("[") && line.EndsWith("]")) section = line.Substring(1, line.Length - 2);
                    else if (!line.StartsWith("#") && line.Contains('='))
                        stored[(section, line.Substring(0, line.IndexOf('=')).Trim())] = line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            if (saveOnInit) Save();
        }

        /// <summary>The entry holds the stored value, or the default when the key is absent or unreadable.</summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            ConfigEntry<T> entry = new ConfigEntry<T> { file = this, section = section, key = key, DefaultValue = defaultValue, Description = new ConfigDescription(description) };
            entry.BoxedValue = defaultValue;
            if (stored.TryGetValue((section, key), out string text))
            {
                try { entry.BoxedValue = Read(text, typeof(T)); }
                catch (FormatException) { }
                catch (ArgumentException) { }
            }
            // Binding the same section and key again adds a second entry here; BepInEx returns the
            // entry already bound.
            entries.Add(entry);
            Save();
            return entry;
        }

        public void Save()
        {
            foreach (ConfigEntryBase entry in entries) stored[(entry.section, entry.key)] = Write(entry.BoxedValue);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using StreamWriter writer = new StreamWriter(path);
            foreach (IGrouping<string, KeyValuePair<(string, string), string>> section in stored.GroupBy(s => s.Key.Item1))
            {
                writer.WriteLine("[" + section.Key + "]");
                foreach (KeyValuePair<(string, string), string> setting in section)
                {
                    ConfigEntryBase entry = entries.Find(e => (e.section, e.key) == setting.Key);
                    if (entry != null) writer.WriteLine("## " + entry.Description.Description);
                    writer.WriteLine(setting.Key.Item2 + " = " + setting.Value);
                }
                writer.WriteLine();
            }
        }

        private static string Write(object value) => value switch
        {
            float f => f.ToString(CultureInfo.InvariantCulture),
            bool b => b ? "true" : "false",
            Vector3 v => string.Join(", ", new[] { v.x, v.y, v.z }.Select(c => c.ToString(CultureInfo.InvariantCulture))),
            _ => value.ToString(),
        };

        private static object Read(string text, Type type)
        {
            if (type == typeof(float)) return float.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return bool.Parse(text);
            if (type == typeof(Vector3))
            {
                float[] c = text.Split(',').Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                return new Vector3(c[0], c[1], c[2]);
            }
            return Enum.Parse(type, text);
        }
    }
}
