/*
 * Declares the mod's settings as BepInEx config entries and binds each one in the constructor,
 * grouped by section. Bind returns the entry already stored in the config file under that section
 * and key, or creates it with the given default and description. The description text is what
 * SliderWidgetController shows as a slider's title, followed by the default value. Float entries
 * edited through a slider widget are written back into the same entry object.
 */
using BepInEx.Configuration;
using UnityEngine;

namespace TelneRio
{
    public class BVTConfig
    {
        /// <summary>
        /// The backing file; every entry bound here is read from it and saved to it.
        /// </summary>
        public ConfigFile config;

        //Hotkeys
        public ConfigEntry<KeyCode> MenuHotkey;
        // Mod Settings
        public ConfigEntry<Vector3> LastWindowPosition;
        //Clutter Settings
        public ConfigEntry<float> ClutterPatchSize;
        public ConfigEntry<float> ClutterdrawDistance;
        public ConfigEntry<float> ClutterPatchAmountMultiplier;
        public ConfigEntry<float> ClutterScaleMin;
        public ConfigEntry<float> ClutterScaleMax;
        //Player Settings
        public ConfigEntry<float> CameraShakeSpeed;
        public ConfigEntry<float> CameraShakeAmount;
        //Visual
        public ConfigEntry<bool> hdMapEnable;
        /// <summary>
        /// Bind applies no range to these values; only edits made through a slider widget are
        /// clamped to that widget's minimum and maximum.
        /// </summary>
        public ConfigEntry<float> NightAmbientLightModifier;
        public ConfigEntry<float> DayAmbientLightModifier;
        public ConfigEntry<float> ShadowDrawDistance;
        public ConfigEntry<float> MistlandsMistOpacity;
        public ConfigEntry<float> TesselationAmount;
        // Post Processing
        public ConfigEntry<float> LensDirtIntensity;
        public ConfigEntry<float> BloomIntensity;
        public ConfigEntry<float> AOIntensity;
        public ConfigEntry<float> AOFarIntensity;
        public ConfigEntry<float> DOFStrength;
        public ConfigEntry<float> TAAJitterSpread;
        public ConfigEntry<float> TAAMotionBlending;
        public ConfigEntry<float> TAASharpen;
        public ConfigEntry<float> TAAStationaryBlending;


        /// <summary>
        /// Each entry is found by its section and key pair, so renaming either makes Bind look up a
        /// different entry and the value stored under the old name is no longer read.
        /// </summary>
        public BVTConfig(ConfigFile ConfigFile)
        {
            config = ConfigFile;

            //Hotkeys
            MenuHotkey = config.Bind("Mod General", "enable/disable key", KeyCode.T, "Key to show/hide menu");
            //Mod Settings
            LastWindowPosition = config.Bind("Mod General", "Last Window Position", new Vector3(0, 0, 0), "Last window position");

            //Clutter
            ClutterPatchSize = config.Bind("Clutter Settings", "Patch Size", 8f, "Clutter Patch Size");
            // Through a slider widget this description becomes the title "Clutter Draw Distance,
            // Default Value: 40".
            ClutterdrawDistance = config.Bind("Clutter Settings", "Draw Distance", 40f, "Clutter Draw Distance");
            ClutterPatchAmountMultiplier = config.Bind("Clutter Settings", "Patch Amount Multiplier", 1f, "Patch clutter content multiplier");
            ClutterScaleMin = config.Bind("Clutter Settings", "Clutter Minimum Scale", 1f, "Minimum scale for clutter objects");
            ClutterScaleMax = config.Bind("Clutter Settings", "Clutter Max Scale", 1f, "Maximum scale for clutter objects");

            //Player
            CameraShakeSpeed = config.Bind("Player", "Camera Shake Speed", 100f, "Camera Shake Speed");
            CameraShakeAmount = config.Bind("Player", "Camera Shake Amount", 1f, "Camera Shake Amount");

            //Visual
            hdMapEnable = config.Bind("Visual", "Enable HD Map", false, "Enable HD Map");
            NightAmbientLightModifier = config.Bind("Visual", "Night Ambient Light Modifier", 1f, "Night Ambient Light Modifier");
            DayAmbientLightModifier = config.Bind("Visual", "Day Ambient Light Modifier", 1f, "Day Ambient Light Modifier");
            ShadowDrawDistance = config.Bind("Visual", "Shadow Draw Distance", 150f, "Shadow Draw Distance");
            MistlandsMistOpacity = config.Bind("Visual", "Opacity of Mistlands Mist", 1f, "Opacity of Mistlands Mist");
            TesselationAmount = config.Bind("Visual", "Tesselation Amount", 4f, "Tesselation Amount");

            //Post Processing
            BloomIntensity = config.Bind("Post Processing", "Bloom Intensity", 0.3f, "Intensity of the Bloom effect");
            // Bound after BloomIntensity although declared before it; lookups depend on section
            // and key, not on the order of Bind calls.
            LensDirtIntensity = config.Bind("Post Processing", "Lens Dirt Intensity", 10.4f, "Intensity of camera lens dirt");
            AOIntensity = config.Bind("Post Processing", "AO Intensity", 1f, "Intensity of Ambient Occlusion");
            AOFarIntensity = config.Bind("Post Processing", "AO Far Intensity", 1.5f, "Intensity of far Ambient Occlusion");
            DOFStrength = config.Bind("Post Processing", "Depth of Field Strength", 65f, "Depth of Field Strength");
            TAAJitterSpread = config.Bind("Post Processing", "TAA Jitter Spread", 0.2f, "Amount of TAA jitter spread");
            TAAMotionBlending = config.Bind("Post Processing", "TAA Motion Blending", 0.85f, "Amount of TAA motion blending");
            TAASharpen = config.Bind("Post Processing", "TAA Sharpening", 0.3f, "Amount of TAA sharpening");
            // All post-processing entries share the Post Processing section, so they are grouped
            // together in the config file.
            TAAStationaryBlending = config.Bind("Post Processing", "TAA Stationary Blending", 1f, "Amount of TAA stationary blending");


        }
    }
}
