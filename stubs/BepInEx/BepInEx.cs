// Working replacement for the mod loader's API (BepInEx): the plug-in base class, its attributes and the
// folders. The game folder is the one the plug-ins are installed in; the config folder lies inside it.
using System;
using System.IO;
using UnityEngine;

namespace BepInEx
{
    public abstract class BaseUnityPlugin : MonoBehaviour { }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInProcess : Attribute
    {
        public BepInProcess(string ProcessName) { }
    }

    public static class Paths
    {
        public static string PluginPath => AppContext.BaseDirectory;
        public static string ConfigPath => Path.Combine(PluginPath, "config");
    }
}
