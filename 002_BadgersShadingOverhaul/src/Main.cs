/*
 * The plugin class loads the replacement deferred shader and the post-process shader at startup.
 * Once a local player exists, it turns the menu key and Escape into ToggleMenu calls. The static
 * Mod class holds the shared state: config, shaders, the post-process material, the main camera,
 * the EnvMan and the stored original light intensities for each environment. Harmony postfixes and
 * the UI handlers call into Mod, and each handler writes a config value or material property and
 * then reapplies it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using Badgers_Shading_Overhaul.Gui;
using Object = UnityEngine.Object;
using Badgers_Shading_Overhaul.Gui.GUIScriptComponents;
using BepInEx;

namespace Badgers_Shading_Overhaul
{
    [BepInPlugin("Badgers.ShadingOverhaul", "Badgers Shading Overhaul", "0.3.4")]
    [BepInProcess("valheim.exe")]
    public class Badgers_Shading_Overhaul : BaseUnityPlugin
    {
        private HarmonyPatches harmonyPatches;

        private byte[] abBytes;
        private AssetBundle ab;

        /// <summary>
        /// Touching Mod here runs its static initializers, which load the config and the GUI
        /// assets.
        /// </summary>
        private void Awake()
        {
            harmonyPatches = new HarmonyPatches();
            abBytes = Properties.Resources.deferredshaders;
            ab = AssetBundle.LoadFromMemory(abBytes);
            Mod.ReplacementShader = ab.LoadAsset<Shader>("Internal-DeferredShading");
            Mod.PostProcessShader = ab.LoadAsset<Shader>("PostProcess");
            ab.Unload(false);
            abBytes = null;
            // The game's own deferred shader is saved so that UpdateShader can restore it when
            // smooth shading is off.
            Mod.OriginalShader = UnityEngine.Rendering.GraphicsSettings.GetCustomShader(UnityEngine.Rendering.BuiltinShaderType.DeferredShading);
        }

        private void Update()
        {
            // Nothing reacts to keys before a local player exists, unless DevMode is set.
            if ((Player.m_localPlayer == null) && !Mod.DevMode)
            {
                return;
            }

            if (Input.GetKeyDown(Mod.config.ModToggleKey.Value))
            {
                Mod.UI.ToggleMenu();
            }

            // Escape only closes the menu; it never opens it.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (Mod.UI.showMenu)
                {
                    Mod.UI.ToggleMenu();
                }
            }
        }
    }

    internal static class Mod
    {
        public static string ConfigPath = Paths.ConfigPath;
        public static string PluginPath = Paths.PluginPath;
        public static string ConfigFile = Path.Combine(ConfigPath, "BadgersShadingOverhaul.cfg");


        /// <summary>
        /// config must stay declared before bvtAssets. Constructing BVTAssets logs through bLog,
        /// whose static initializer reads Mod.config, and static fields initialise in textual
        /// order.
        /// </summary>
        public static Config config = new Config();
        private static BVTAssets bvtAssets = new BVTAssets();
        public static BVTUI UI;
        public static Shader ReplacementShader;
        public static Shader OriginalShader;
        public static Shader PostProcessShader;
        public static Material PostProcessMaterial;
        /// <summary>
        /// These names fill the dropdown and select which panel CreateUI builds; only "Mod Config"
        /// has a builder.
        /// </summary>
        private static List<string> Category = new List<string> { "Mod Config" };
        public static Camera mainCamera;
        public static EnvMan envMan;
        /// <summary>
        /// Keyed by EnvSetup reference and filled in EnvMan.Awake, they hold the intensities from
        /// before any scaling, so UpdateEnvs can reapply the modifier without compounding.
        /// </summary>
        public static Dictionary<EnvSetup, float> dayIntensities = new Dictionary<EnvSetup, float>();
        public static Dictionary<EnvSetup, float> nightIntensities = new Dictionary<EnvSetup, float>();
        public static bool DevMode = false;

        public static void AddConsoleCommands()
        {
            new Terminal.ConsoleCommand("setambientlight", "Set the ambient light modifier", (Terminal.ConsoleEventArgs args) =>
            {
                // Index 1 is the first argument after the command name, and an unparsable value is
                // ignored. The new value reaches the environment the next time UpdateEnvs runs.
                if (args.TryParameterFloat(1, out float ambientLightModifier))
                    config.AmbientLight.Value = ambientLightModifier;
            }, isCheat: false, isNetwork: false, onlyServer: false);
        }

        public static void UpdateEnvs(EnvMan instance)
        {
            // envMan is null until EnvMan wakes, and environments missing from the tables are left
            // as they are.
            if (instance != null)
            {
                if (dayIntensities.ContainsKey(instance.m_currentEnv))
                {
                    if (config.CleanShadingOn.Value)
                    {
                        // Scaling always starts from the stored original, so a stored day
                        // intensity of 1.2 with AmbientLight 0.9 gives 1.08 however often this
                        // runs.
                        instance.m_currentEnv.m_lightIntensityDay = dayIntensities[instance.m_currentEnv] * config.AmbientLight.Value;
                        instance.m_currentEnv.m_lightIntensityNight = nightIntensities[instance.m_currentEnv] * config.AmbientLight.Value;
                    }
                    else
                    {
                        instance.m_currentEnv.m_lightIntensityDay = dayIntensities[instance.m_currentEnv];
                        instance.m_currentEnv.m_lightIntensityNight = nightIntensities[instance.m_currentEnv];
                    }
                }
            }

        }

        public static void SetShaderProperties()
        {
            // The slider range of -1 to 1 maps to a factor of 0.95 to 1.05, and the default of 0
            // gives 1.
            Shader.SetGlobalFloat("_BSOSpecularIntensity", 1f + config.SpecularIntensity.Value * 0.05f);
        }

        public static void UpdateShader()
        {
            bLog.Log("Updating Shader");
            if (config.CleanShadingOn.Value)
            {
                bLog.Log("Using New Shader");
                UnityEngine.Rendering.GraphicsSettings.SetCustomShader(UnityEngine.Rendering.BuiltinShaderType.DeferredShading, ReplacementShader);
            }
            else
            {
                UnityEngine.Rendering.GraphicsSettings.SetCustomShader(UnityEngine.Rendering.BuiltinShaderType.DeferredShading, OriginalShader);
            }
        }

        public static void CreateUI()
        {
            UI = new BVTUI(bvtAssets);
            if (UI.UICreated)
            {
                bLog.Log("Creating UI Panels", true);
                UI.SetupMainPanel(HandleCanvasDropDown, Category, "Shading Overhaul Configuration");

                foreach (string Panel in Category)
                {
                    switch (Panel)
                    {
                        case "Mod Config": CreateModConfig(Panel); break;
                        default: break;
                    }
                }

            }

        }

        private static void CreateModConfig(string PanelName)
        {
            UIPanel ModConfigPanel = UI.CreateUIPanel(PanelName);

            if (ModConfigPanel != null)
            {
                ModConfigPanel.AddToggleWidget("Mod Enabled", Mod.config.CleanShadingOn.Value, HandleModToggle);
                // Each slider gets its config entry by reference along with a range and a change
                // handler; AmbientLight, for example, runs from 0 to 2.
                ModConfigPanel.AddSliderWidget(ref config.SpecularIntensity, -1f, 1f, HandleSpecIntensity, "0.00");
                ModConfigPanel.AddSliderWidget(ref config.AmbientLight, 0, 2f, HandleAmbientLight, "0.00");
                ModConfigPanel.AddSliderWidget(ref config.ColorTemp, -1f, 1f, HandleColorTemp, "0.00");
                ModConfigPanel.AddSliderWidget(ref config.ColorSaturation, 0f, 2f, HandleColorSaturation, "0.00");

                UI.AddUIPanel(ModConfigPanel, true);
            }
        }

        /// <summary>
        /// The colour sliders write straight into the material; while there is no material, the
        /// value is dropped here.
        /// </summary>
        private static void HandleColorSaturation(float value, string title)
        {
            if (PostProcessMaterial != null)
                PostProcessMaterial.SetFloat("_Saturation", value);
        }

        private static void HandleColorTemp(float value, string title)
        {
            if (PostProcessMaterial != null)
                PostProcessMaterial.SetFloat("_Temperature", value);
        }

        private static void HandleAmbientLight(float value, string title)
        {
            // The value is stored first because UpdateEnvs reads it from config.
            config.AmbientLight.Value = value;
            UpdateEnvs(envMan);
        }

        private static void HandleSpecIntensity(float value, string title)
        {
            config.SpecularIntensity.Value = value;
            SetShaderProperties();
        }

        private static void HandleModToggle(Toggle t)
        {
            config.CleanShadingOn.Value = t.isOn;
            // Rebinding the deferred shader applies the toggle, and CameraPostProcess reads the
            // same flag on each frame.
            UpdateShader();
        }

        private static void HandleCanvasDropDown(Dropdown dd)
        {
            // dd.value is used as an index into Category, the list the dropdown was filled from.
            bLog.Log("setting " + Category[dd.value] + " panel active");
            UI.SetActiveUIPanel(Category[dd.value]);
        }

        public static void AddCameraComponents()
        {
            // If no main camera exists yet, no post-process component is attached and the colour
            // effect never runs. A camera that already has one keeps it, so the effect runs once.
            mainCamera = Utils.GetMainCamera();
            if (mainCamera != null && mainCamera.GetComponent<CameraPostProcess>() == null)
            {
                mainCamera.gameObject.AddComponent<CameraPostProcess>();
            }
        }

        public static void CreatePostProcessShader()
        {
            // The material of an earlier Player.Awake is kept from unloading, so it is destroyed here.
            if (PostProcessMaterial != null)
                Object.Destroy(PostProcessMaterial);
            PostProcessMaterial = new Material(PostProcessShader);
            PostProcessMaterial.name = "BSOPostProcessMaterial";
            PostProcessMaterial.hideFlags = HideFlags.HideAndDontSave;
            // The two colour values start from config, and later changes come from the slider
            // handlers.
            PostProcessMaterial.SetFloat("_Temperature", config.ColorTemp.Value);
            PostProcessMaterial.SetFloat("_Saturation", config.ColorSaturation.Value);
        }
    }
}
