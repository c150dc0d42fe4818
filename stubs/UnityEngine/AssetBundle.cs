// Stand-in for the game engine (Unity): asset bundles in a placeholder text format of this stand-in's own.
// The first line starts with "placeholder-bundle"; then "prefab NAME" starts a prefab, whose following lines
// each name one object by its path below the root and the UI components it carries ("Panel/TitleText Text"),
// and "shader NAME" adds a shader. Bytes in any other form are unreadable and give null, as the engine does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly List<Object> assets = new List<Object>();

        public static AssetBundle LoadFromFile(string path) => LoadFromMemory(File.ReadAllBytes(path));

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            string[] lines = Encoding.UTF8.GetString(binary).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            if (lines.Length == 0 || !lines[0].StartsWith("placeholder-bundle")) return null;
            AssetBundle bundle = new AssetBundle();
            GameObject prefab = null;
            foreach (string[] words in lines.Skip(1).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                if (words[0] == "shader") bundle.assets.Add(new Shader(words[1]));
                else if (words[0] == "prefab") bundle.assets.Add(prefab = new GameObject(words[1], false));
                else
                {
                    Transform t = prefab.transform;
                    foreach (string part in words[0].Split('/'))
                    {
                        Transform child = t.Find(part);
                        if (child == null) (child = new GameObject(part, false).transform).SetParent(t);
                        t = child;
                    }
                    foreach (string component in words.Skip(1))
                        t.gameObject.AddComponent(typeof(AssetBundle).Assembly.GetTypes().Single(type => type.Namespace == "UnityEngine.UI" && type.Name == component));
                }
            }
            return bundle;
        }

        public string[] GetAllAssetNames() => assets.Select(a => a.name).ToArray();

        public T LoadAsset<T>(string name) where T : Object =>
            assets.OfType<T>().FirstOrDefault(a => string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase));

        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
