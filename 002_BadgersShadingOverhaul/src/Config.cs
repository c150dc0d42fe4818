/*
 * Binds the mod's settings to a BepInEx config file at Mod.ConfigFile. Each entry takes its value
 * from the file when present, or else the default given here, and other code reads and writes
 * .Value directly.
 */
using UnityEngine;

namespace Badgers_Shading_Overhaul
{
    internal class Config
    {
        public BepInEx.Configuration.ConfigEntry<float> AmbientLight;
        public BepInEx.Configuration.ConfigEntry<bool> CleanShadingOn;
        public BepInEx.Configuration.ConfigEntry<KeyCode> ModToggleKey;
        public BepInEx.Configuration.ConfigEntry<bool> DebugInfo;
        public BepInEx.Configuration.ConfigEntry<float> SpecularIntensity;
        public BepInEx.Configuration.ConfigEntry<float> ColorTemp;
        public BepInEx.Configuration.ConfigEntry<float> ColorSaturation;

        /// <summary>
        /// This initializer reads Mod.ConfigFile, which Mod sets before it constructs its Config.
        /// </summary>
        private BepInEx.Configuration.ConfigFile cf = new BepInEx.Configuration.ConfigFile(Mod.ConfigFile, true);

        public Config()
        {
            CleanShadingOn = cf.Bind<bool>("Mod", "Enable Smooth Shading", true, "Enable Smooth Shading");
            ModToggleKey = cf.Bind<KeyCode>("Mod", "Key to enable/disable mod", KeyCode.PageDown, "Mod Toggle Key");
            DebugInfo = cf.Bind<bool>("Mod", "Enable debug information", false, "Enable debug information");
            // The default of 0 gives a shader factor of 1 in SetShaderProperties, and
            // AmbientLight's 0.9 scales environment light to 90%.
            SpecularIntensity = cf.Bind<float>("Visual", "Specular Intensity", 0f, "Specular Intensity");
            AmbientLight = cf.Bind<float>("Visual", "Ambient Light Modifier", 0.9f, "Ambient Light Modifier");
            ColorTemp = cf.Bind<float>("Visual", "Colour Temperature", 0f, "Colour Temperature");
            ColorSaturation = cf.Bind<float>("Visual", "Colour Saturation", 1f, "Colour Saturation");
        }


    }
}
