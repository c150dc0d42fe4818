/*
 * Hooks game startup through Harmony. When a Player wakes, the shader, console command, UI, camera
 * component, post-process material and shader globals are set up. When EnvMan wakes, the original
 * light intensity of each environment is recorded, so that later SetEnv calls can rescale the
 * current environment from those stored values.
 */
using HarmonyLib;

namespace Badgers_Shading_Overhaul
{
    internal class HarmonyPatches
    {
        private readonly Harmony harmony = new Harmony("Badgers.ShadingOverhaul");

        public HarmonyPatches()
        {
            // PatchAll applies every [HarmonyPatch] class in this assembly.
            harmony.PatchAll();
        }

        [HarmonyPatch(typeof(Player), "Awake")]
        private class Player_Awake
        {
            /// <summary>
            /// Runs each time a Player wakes, so console command, UI and material are created again
            /// for each one; the camera component is added once per camera.
            /// </summary>
            private static void Postfix(Player __instance)
            {
                Mod.UpdateShader();
                Mod.AddConsoleCommands();
                Mod.CreateUI();
                Mod.AddCameraComponents();
                // The material is made after the UI and camera component exist; until then, both
                // check for a null material and skip it.
                Mod.CreatePostProcessShader();
                Mod.SetShaderProperties();
            }
        }

        [HarmonyPatch(typeof(EnvMan), "Awake")]
        private class EnvMan_Awake
        {
            /// <summary>
            /// Priority.Last runs this postfix after the other postfixes on EnvMan.Awake, so any
            /// intensities they change are what gets recorded.
            /// </summary>
            [HarmonyPriority(Priority.Last)]
            private static void Postfix(EnvMan __instance)
            {
                Mod.envMan = __instance;
                bLog.Log("Preparing envs");
                // Clearing first keeps entries from an earlier EnvMan out of the tables.
                Mod.dayIntensities.Clear();
                Mod.nightIntensities.Clear();
                bLog.Log("Existing envs");
                foreach (var env in __instance.m_environments)
                {
                    bLog.Log("Preparing env " + env.m_name);
                    if (!Mod.dayIntensities.ContainsKey(env))
                    {
                        Mod.dayIntensities.Add(env, env.m_lightIntensityDay);
                        Mod.nightIntensities.Add(env, env.m_lightIntensityNight);
                    }
                    else
                    {
                        bLog.Log("Couldn't add environment " + env.m_name + " as it has already been added.");
                    }
                }
            }
        }

        [HarmonyPatch(typeof(EnvMan), "SetEnv")]
        private class EnvMan_SetEnv
        {
            private static void Postfix(EnvMan __instance)
            {
                Mod.UpdateEnvs(__instance);
            }
        }
    }
}
