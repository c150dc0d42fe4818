/*
 * Overrides the game's rendering and camera values with values from a config file, using Harmony
 * patches on game classes. It also builds an in-game menu of sliders and toggles that change those
 * values live. Static fields carry state between the patches: references captured when objects
 * wake, original values saved the first time they are seen so config multipliers always apply to
 * the originals, and flags such as forceRebuildGrass that a menu handler sets and a later
 * LateUpdate patch consumes. Awake loads assets and applies the patches, the UI is built when
 * ZNetScene wakes, and player input is blocked while the menu is open.
 */
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.PostProcessing;
using System.Collections.Generic;
using TelneRio.Gui;
using System.IO;
using System;

namespace TelneRio {
	/// <summary>
	/// BepInEx loads this class as a plugin only inside the process named in BepInProcess.
	/// </summary>
	[BepInPlugin(pluginGUID, pluginName, pluginVersion)]
	[BepInProcess("valheim.exe")]

	public class AlbeVo : BaseUnityPlugin {
		private const string pluginGUID = "Stoat.ValheimTweaksLite";
		private const string pluginName = "stoat Valheim Tweaks Lite";
		private const string pluginVersion = "0.21.2";
		private const string catClutter = "Clutter (Grass / Bushes)";
		private const string catPP = "Post Processing";
		private const string catVisual = "Visual";
		private const string catPlayer = "Player";

		/// <summary>
		/// Harmony instance keyed by the plugin GUID; Awake calls PatchAll on it, which applies
		/// every nested [HarmonyPatch] class in this assembly.
		/// </summary>
		private readonly Harmony harmony = new Harmony(pluginGUID);
		private static string assetPath = Path.Combine(Paths.PluginPath, "TelneRio", "Assets");
		/// <summary>
		/// Settings live in their own file under the BepInEx config folder, not in the plugin's
		/// default Config, and the true argument saves that file when it is created.
		/// </summary>
		private static ConfigFile cf = new ConfigFile(Path.Combine(Paths.ConfigPath, "Stoat.ValheimTweaksLite.cfg"), true);
		private static BVTConfig bvtConfig = new BVTConfig(cf);
		private static BVTAssets bvtAssets = new BVTAssets();
		/// <summary>
		/// CreateUI replaces this instance with a new BVTUI once ZNetScene wakes, after Awake has
		/// loaded the assets it is given.
		/// </summary>
		private static BVTUI bvtUI = new BVTUI(bvtAssets);

		/// <summary>
		/// Stays null until PostProcessingBehaviour.OnEnable finds all three components; the
		/// OnPreCull postfix copies it in only when it is set.
		/// </summary>
		private static PostProcess ppSettings;
		/// <summary>
		/// HandleCanvasDropDown reads a panel name from this list by dropdown index, so the list
		/// order must match the dropdown's options.
		/// </summary>
		private static List<string> Category = new List<string> { catClutter, catPP, catVisual, catPlayer };
		/// <summary>
		/// Original {scaleMin, scaleMax} per clutter entry, in m_clutter index order, so the config
		/// multipliers are applied to the original scales and do not compound.
		/// </summary>
		private static List<float[]> clutterScale = new List<float[]>();
		/// <summary>
		/// Set by the Apply button and cleared by the ClutterSystem LateUpdate prefix after one
		/// rebuild.
		/// </summary>
		public static bool forceRebuildGrass = false;
		public static EnvMan envMan;
		public static CamShaker camShaker;
		public static bool enableUpdateErrorMSG = false;
		public static int frameCounter = Time.frameCount;
		public static int reflectionUpdateDelay = 3;
		/// <summary>
		/// Original ambient colours by environment index, filled in Player_Awake and read by
		/// UpdateAmbientModifiers.
		/// </summary>
		public static List<Color> nightColors = new List<Color>();
		public static List<Color> dayColors = new List<Color>();
		public static float updateSupportDelay = 2f;
		public static float updateWearDelay = 2f;
		public static float updateSupportCounter = 0f;
		public static float updateWearCounter = 0f;
		public static float UpdateDelay = 1f;
		public static float UpdateTimer = 0f;
		public static float TesselationAmount = 1f;
		/// <summary>
		/// Captured in ParticleMist.Awake; HandleMistSlider does nothing while this is still null.
		/// </summary>
		private static ParticleSystem mistPS = null;
		private static Player player = null;
		public static GameObject ClockWidget = null;
		public static TextMeshProUGUI ClockText = null;

		[HarmonyPatch(typeof(Heightmap), nameof(Heightmap.OnEnable))]
		class Heightmap_OnEnable {
			static void Postfix(Heightmap __instance) {
				// Only heightmaps that render a mesh get the configured _Tess value when they are
				// enabled.
				if (__instance.m_renderMesh) {
					__instance.m_materialInstance.SetFloat("_Tess", bvtConfig.TesselationAmount.Value);
				}
			}
		}

		[HarmonyPatch(typeof(ParticleMist), nameof(ParticleMist.Awake))]
		class ParticleMist_Awake {
			static void Postfix(ParticleMist __instance) {
				mistPS = __instance.m_ps;
				// Only the alpha of the material's _Color is replaced, so the mist keeps its RGB
				// tint while its opacity follows the config value.
				Color pscol = mistPS.GetComponent<Renderer>().material.GetColor("_Color");
				pscol.a = bvtConfig.MistlandsMistOpacity.Value;
				mistPS.GetComponent<Renderer>().material.SetColor("_Color", pscol);
			}
		}

		[HarmonyPatch(typeof(GameCamera), nameof(GameCamera.AddShake))]
		class GameCamera_AddShake {
			[HarmonyPrefix]
			static bool Prefix(GameCamera __instance) {
				__instance.m_shakeFreq = bvtConfig.CameraShakeSpeed.Value;
				return true;
			}
		}

		[HarmonyPatch(typeof(GameCamera), nameof(GameCamera.UpdateCameraShake))]
		class GameCamera_UpdateCameraShake {
			[HarmonyPrefix]
			static bool Prefix(GameCamera __instance, float dt) {
				__instance.m_shakeMovement = 1f * bvtConfig.CameraShakeAmount.Value;

				__instance.m_shakeIntensity -= dt;
				// Once the intensity drops to zero it is pinned at 0 and no rotation is applied
				// this frame.
				if (__instance.m_shakeIntensity <= 0f) {
					__instance.m_shakeIntensity = 0f;
					return false;
				}
				float d = __instance.m_shakeIntensity * __instance.m_shakeIntensity * __instance.m_shakeIntensity;
				// Clamp01 slows the timer once the intensity falls below 1, so the oscillation
				// slows as the shake fades.
				__instance.m_shakeTimer += dt * Mathf.Clamp01(__instance.m_shakeIntensity) * __instance.m_shakeFreq;
				// The 0.9 factor gives the Y axis a slightly lower frequency than X, so the motion
				// does not trace a simple repeating circle.
				Quaternion rot = Quaternion.Euler(Mathf.Sin(__instance.m_shakeTimer) * d * __instance.m_shakeMovement, Mathf.Cos(__instance.m_shakeTimer * 0.9f) * d * __instance.m_shakeMovement, 0f);
				// Multiplied onto the current rotation, so the shake layers on top of whatever
				// rotation the camera already has.
				__instance.transform.rotation = __instance.transform.rotation * rot;
				return false;
			}
		}

		[HarmonyPatch(typeof(EnvMan), nameof(EnvMan.Awake))]
		class EnvMan_Awake {
			[HarmonyPostfix]
			static void Postfix(EnvMan __instance) {
				// Kept so that Player_Awake and UpdateAmbientModifiers can reach the environment
				// list.
				envMan = __instance;
			}
		}

		[HarmonyPatch(typeof(Player), nameof(Player.Update))]
		class Player_Update {
			[HarmonyPrefix]
			static void Prefix(Player __instance) {
				// Player.Update runs for every player instance, so hotkey handling runs only for the
				// local player.
				if (__instance != Player.m_localPlayer) {
					return;
				}

				// The console and chat checks stop the hotkey from toggling the menu while the
				// player is typing.
				if (Input.GetKeyDown(bvtConfig.MenuHotkey.Value) && !Console.IsVisible() && !Chat.instance.IsChatDialogWindowVisible()) {
					bLog.Log("Showing menu");
					// Set only when the menu is about to open, before ToggleMenu flips showMenu.
					if (bvtUI.showMenu == false) {
						enableUpdateErrorMSG = true;
					}
					bvtUI.ToggleMenu();
				}
				// While the menu is open, post-process and shadow values are copied from config
				// every frame, so slider moves show at once; the OnPreCull postfix then pushes
				// ppSettings into the camera.
				if (bvtUI.showMenu) {
					ppSettings.bloomSettings.bloom.intensity = bvtConfig.BloomIntensity.Value;
					ppSettings.bloomSettings.lensDirt.intensity = bvtConfig.LensDirtIntensity.Value;
					ppSettings.aoSettings.intensity = bvtConfig.AOIntensity.Value;
					ppSettings.aoSettings.intensityFar = bvtConfig.AOFarIntensity.Value;
					ppSettings.aaSettings.taaSettings.jitterSpread = bvtConfig.TAAJitterSpread.Value;
					ppSettings.aaSettings.taaSettings.motionBlending = bvtConfig.TAAMotionBlending.Value;
					ppSettings.aaSettings.taaSettings.stationaryBlending = bvtConfig.TAAStationaryBlending.Value;
					ppSettings.aaSettings.taaSettings.sharpen = bvtConfig.TAASharpen.Value;
					QualitySettings.shadowDistance = bvtConfig.ShadowDrawDistance.Value;
				}
			}
		}

		[HarmonyPatch(typeof(Player), nameof(Player.TakeInput))]
		class Player_TakeInput {
			[HarmonyPrefix]
			static bool Prefix(ref bool __result) {
				if (bvtUI.showMenu) {
					__result = false;
					return false;
				}
				return true;
			}
		}

		[HarmonyPatch(typeof(Player), nameof(Player.Awake))]
		class Player_Awake {
			[HarmonyPostfix]
			static void Postfix(Player __instance) {
				// Players whose network view has no ZDO are skipped, so shadow distance and
				// ambient colours are set only when a networked player wakes.
				if (__instance.m_nview.GetZDO() == null) {
					return;
				}

				player = __instance;

				QualitySettings.shadowDistance = bvtConfig.ShadowDrawDistance.Value;

				if (envMan != null) {
					// nightColors and dayColors hold each index once, captured the first time a
					// player with a ZDO wakes, so later loads still read those colours.
					for (int i = 0; i < envMan.m_environments.Count; i++) {
						if (i >= nightColors.Count) {
							nightColors.Add(envMan.m_environments[i].m_ambColorNight);
							dayColors.Add(envMan.m_environments[i].m_ambColorDay);
						}
						// Unity's Color * float scales every channel, alpha included: original
						// night (0.2, 0.2, 0.3, 1) with modifier 1.5 becomes (0.3, 0.3, 0.45,
						// 1.5).
						envMan.m_environments[i].m_ambColorNight = nightColors[i] * bvtConfig.NightAmbientLightModifier.Value;
						envMan.m_environments[i].m_ambColorDay = dayColors[i] * bvtConfig.DayAmbientLightModifier.Value;
					}
					UpdateAmbientModifiers();
				}
			}
		}

		[HarmonyPatch(typeof(ClutterSystem), nameof(ClutterSystem.Awake))]
		class ClutterSystem_AwakePatch {
			[HarmonyPostfix]
			[HarmonyPriority(Priority.Last)]
			static void Postfix(ClutterSystem __instance) {
				for (int i = 0; i < __instance.m_clutter.Count; i++) {
					clutterScale.Add(new float[] { __instance.m_clutter[i].m_scaleMin, __instance.m_clutter[i].m_scaleMax });
					// The original is stored before it is multiplied: scaleMin 0.8 with
					// ClutterScaleMin 1.5 becomes 1.2.
					__instance.m_clutter[i].m_scaleMin = clutterScale[i][0] * bvtConfig.ClutterScaleMin.Value;
					__instance.m_clutter[i].m_scaleMax = clutterScale[i][1] * bvtConfig.ClutterScaleMax.Value;
					// Instanced clutter prefabs have LOD switched off on their InstanceRenderer.
					if (__instance.m_clutter[i].m_instanced) {
						__instance.m_clutter[i].m_prefab.GetComponent<InstanceRenderer>().m_useLod = false;
						__instance.m_clutter[i].m_prefab.GetComponent<InstanceRenderer>().m_useXZLodDistance = false;
					}
				}
				__instance.m_distance = bvtConfig.ClutterdrawDistance.Value;
				__instance.m_grassPatchSize = bvtConfig.ClutterPatchSize.Value;
				__instance.m_amountScale = bvtConfig.ClutterPatchAmountMultiplier.Value;
			}
		}

		[HarmonyPatch(typeof(ClutterSystem), nameof(ClutterSystem.LateUpdate))]
		class ClutterSystem_LateUpdatePatch {
			[HarmonyPrefix]
			static void Prefix(ClutterSystem __instance) {
				// Draw distance is rewritten before every LateUpdate, so its slider works without
				// Apply; scales, amount and patch size wait for the rebuild flag.
				__instance.m_distance = bvtConfig.ClutterdrawDistance.Value;
				if (forceRebuildGrass) {
					for (int i = 0; i < __instance.m_clutter.Count; i++) {
						__instance.m_clutter[i].m_scaleMin = clutterScale[i][0] * bvtConfig.ClutterScaleMin.Value;
						__instance.m_clutter[i].m_scaleMax = clutterScale[i][1] * bvtConfig.ClutterScaleMax.Value;
					}
					__instance.m_amountScale = bvtConfig.ClutterPatchAmountMultiplier.Value;
					__instance.m_grassPatchSize = bvtConfig.ClutterPatchSize.Value;
					// The flag is cleared so that one Apply click causes one rebuild, and ClearAll
					// is then called on the clutter system.
					forceRebuildGrass = false;
					__instance.ClearAll();
					bLog.Log("Rebuilding Grass");
				}
			}
		}

		[HarmonyPatch(typeof(ZNetScene), nameof(ZNetScene.Awake))]
		class ZNetScene_Awake {
			[HarmonyPostfix]
			static void Postfix(ZNetScene __instance) {
				// The menu is rebuilt each time a ZNetScene wakes.
				CreateUI();
			}
		}

		[HarmonyPatch(typeof(Minimap), "CenterMap")]
		class Minimap_CenterMap {
			[HarmonyPostfix]
			static void Postfix(Minimap __instance, ref float ___m_largeZoom, ref float ___m_smallZoom) {
				//We shouldn't adjust these zoom only bool can be used to enable/disable this setting.
				if (bvtConfig.hdMapEnable.Value) {
					// With the HD map on, a _zoom of 1 is written to both map materials whenever
					// CenterMap runs; otherwise the current zoom fields are passed through.
					__instance.m_mapImageLarge.material.SetFloat("_zoom", 1f);
					__instance.m_mapImageSmall.material.SetFloat("_zoom", 1f);
				} 
				else
				{
					__instance.m_mapImageLarge.material.SetFloat("_zoom", ___m_largeZoom);
					__instance.m_mapImageSmall.material.SetFloat("_zoom", ___m_smallZoom);
				}
			}
		}

		[HarmonyPatch(typeof(PostProcessingBehaviour), nameof(PostProcessingBehaviour.OnEnable))]
		class PostProcessingBehaviour_OnEnable {
			[HarmonyPostfix]
			static void Postfix(
				PostProcessingBehaviour __instance,
				ref BloomComponent ___m_Bloom,
				ref AmbientOcclusionComponent ___m_AmbientOcclusion,
				ref TaaComponent ___m_Taa) {

				// All three components must exist; otherwise ppSettings keeps whatever it held
				// before, which is null on first run.
				if (__instance != null && ___m_Bloom != null && ___m_AmbientOcclusion != null && ___m_Taa != null) {
					bLog.Log("Creating ppsettings");
					// Get default settings
					var bloomSettings = __instance.profile.bloom.settings;
					var aoSettings = __instance.profile.ambientOcclusion.settings;
					var taaSettings = __instance.profile.antialiasing.settings;

					// Create a custom version of settings
					ppSettings = new PostProcess(bloomSettings, aoSettings, taaSettings);
					// The profile's values are overridden with config values right away, before
					// the menu is ever opened.
					ppSettings.bloomSettings.bloom.intensity = bvtConfig.BloomIntensity.Value;
					ppSettings.bloomSettings.lensDirt.intensity = bvtConfig.LensDirtIntensity.Value;
					ppSettings.aoSettings.intensity = bvtConfig.AOIntensity.Value;
					ppSettings.aoSettings.intensityFar = bvtConfig.AOFarIntensity.Value;
					ppSettings.aaSettings.taaSettings.jitterSpread = bvtConfig.TAAJitterSpread.Value;
					ppSettings.aaSettings.taaSettings.motionBlending = bvtConfig.TAAMotionBlending.Value;
					ppSettings.aaSettings.taaSettings.sharpen = bvtConfig.TAASharpen.Value;
					ppSettings.aaSettings.taaSettings.stationaryBlending = bvtConfig.TAAStationaryBlending.Value;
				}
				else {
					bLog.Log("Error creating ppsettings");
				}

			}
		}

		[HarmonyPatch(typeof(PostProcessingBehaviour), nameof(PostProcessingBehaviour.OnPreCull))]
		class PostProcessingBehaviour_OnPreCull {
			[HarmonyPostfix]
			static void Postfix(
				ref BloomComponent ___m_Bloom, 
				ref AmbientOcclusionComponent ___m_AmbientOcclusion, 
				ref TaaComponent ___m_Taa) {

				if (ppSettings != null) {
					// Every pre-cull, the camera's bloom, AO and TAA models are assigned
					// ppSettings' settings, replacing whatever the profile holds.
					___m_Bloom.model.settings = ppSettings.bloomSettings;
					___m_AmbientOcclusion.model.settings = ppSettings.aoSettings;
					___m_Taa.model.settings = ppSettings.aaSettings;
				}
			}
		}

		[HarmonyPatch(typeof(CameraEffects), nameof(CameraEffects.UpdateDOF))]
		class CameraEffects_UpdateDOF {
			[HarmonyPrefix]
			static void Prefix(CameraEffects __instance) {
				// Inverts the slider: strength 100 gives a minimum DOF distance of 0, and strength
				// 30 gives 70.
				__instance.m_dofMinDistance = 100f - bvtConfig.DOFStrength.Value;
			}
		}

		private void Awake() {
			// Assets load before the patches are applied, and bvtAssets is passed to every BVTUI
			// created in this class.
			bvtAssets.LoadAssets(assetPath);

			harmony.PatchAll();
		}

		private static void CreateUI() {
			// Panels are added only if the new UI reports UICreated.
			bvtUI = new BVTUI(bvtAssets);
			if (bvtUI.UICreated) {
				bLog.Log("Creating UI Panels");
				//First create the main panel with a handler for its canvas dropdown, and then create a panel for each category listed. 

				bvtUI.SetupMainPanel(HandleCanvasDropDown, Category);
				foreach (string PanelName in Category) {
					// Each case matches one of the Category constants, so a new category needs
					// both a list entry and a case here.
					switch (PanelName) {
						case catClutter:
							SetClutterUI(PanelName);
							break;
						case catPP:
							SetPostProcessUI(PanelName);
							break;
						case catVisual:
							SetVisualUI(PanelName);
							break;
						case catPlayer:
							SetPlayerUI(PanelName);
							break;
					}
				}
			}
		}

		private static void SetClutterUI(string PanelName) {
			var clutterPanel = bvtUI.CreateUIPanel(PanelName);
			if (clutterPanel != null) {
				bLog.Log("Created " + PanelName + " UI Panel");
				// Sliders bind the ConfigEntry by ref with a min and max. Scale, patch size and
				// amount reach ClutterSystem only after Apply sets the rebuild flag.
				clutterPanel.AddSliderWidget(ref bvtConfig.ClutterScaleMin, 0, 2);
				clutterPanel.AddSliderWidget(ref bvtConfig.ClutterScaleMax, 0, 2);
				clutterPanel.AddSliderWidget(ref bvtConfig.ClutterPatchSize, 5, 20);
				clutterPanel.AddSliderWidget(ref bvtConfig.ClutterPatchAmountMultiplier, 0, 20);
				clutterPanel.AddSliderWidget(ref bvtConfig.ClutterdrawDistance, 0, 200);
				clutterPanel.AddButtonWidget("Apply Clutter Settings", HandleClutterApply);
			}
			bvtUI.AddUIPanel(clutterPanel, true);
		}
		private static void SetPostProcessUI(string PanelName) {
			var postProcessPanel = bvtUI.CreateUIPanel(PanelName);
			if (postProcessPanel != null) {
				bLog.Log("Created " + PanelName + " UI Panel");

				// None of these sliders has a callback. Their values reach the renderer through
				// the per-frame copy in Player_Update, or through the UpdateDOF prefix for DOF.
				postProcessPanel.AddSliderWidget(ref bvtConfig.BloomIntensity, 0, 1);
				postProcessPanel.AddSliderWidget(ref bvtConfig.LensDirtIntensity, 0, 20);
				postProcessPanel.AddSliderWidget(ref bvtConfig.AOIntensity, 0, 5);
				postProcessPanel.AddSliderWidget(ref bvtConfig.AOFarIntensity, 0, 5);
				postProcessPanel.AddSliderWidget(ref bvtConfig.DOFStrength, 0, 100);
				postProcessPanel.AddSliderWidget(ref bvtConfig.TAAJitterSpread, 0, 2);
				postProcessPanel.AddSliderWidget(ref bvtConfig.TAAMotionBlending, 0, 2);
				postProcessPanel.AddSliderWidget(ref bvtConfig.TAAStationaryBlending, 0, 1f);
				postProcessPanel.AddSliderWidget(ref bvtConfig.TAASharpen, 0, 2);
			}
			bvtUI.AddUIPanel(postProcessPanel, false);
		}

		private static void SetVisualUI(string PanelName) {
			var visualPanel = bvtUI.CreateUIPanel(PanelName);
			if (visualPanel != null) {
				bLog.Log("Created " + PanelName + " UI Panel");

				// The toggle starts from the stored config value, and HandleHDMapEnable writes
				// changes back to it.
				visualPanel.AddToggleWidget("Enable high resolution map", bvtConfig.hdMapEnable.Value, HandleHDMapEnable);
				// The ambient sliders recompute environment colours at once through their
				// handlers, while shadow distance relies on the per-frame copy.
				visualPanel.AddSliderWidget(ref bvtConfig.NightAmbientLightModifier, 0.1f, 2, HandleNightAmbient);
				visualPanel.AddSliderWidget(ref bvtConfig.DayAmbientLightModifier, 0.1f, 2, HandleDayAmbient);
				visualPanel.AddSliderWidget(ref bvtConfig.ShadowDrawDistance, 10, 200);
				visualPanel.AddSliderWidget(ref bvtConfig.MistlandsMistOpacity, 0f, 1f, HandleMistSlider);
				visualPanel.AddSliderWidget(ref bvtConfig.TesselationAmount, 0.1f, 4f, HandleTesselationAmount);
			}
			bvtUI.AddUIPanel(visualPanel, false);
		}

		private static void SetPlayerUI(string PanelName) {
			var playerPanel = bvtUI.CreateUIPanel(PanelName);
			if (playerPanel != null) {
				bLog.Log("Created " + PanelName + " UI Panel");
				// Both shake values are read by the camera patches on the next AddShake and
				// UpdateCameraShake.
				playerPanel.AddSliderWidget(ref bvtConfig.CameraShakeSpeed, 0, 100);
				playerPanel.AddSliderWidget(ref bvtConfig.CameraShakeAmount, 0, 2);
			}
			bvtUI.AddUIPanel(playerPanel, false);
		}

		private static void HandleTesselationAmount(float value, string title) {
			// Pushes the slider value straight to the material of every heightmap in
			// Heightmap.Instances.
			foreach (Heightmap currentHeightmap in Heightmap.Instances) {
				currentHeightmap.m_materialInstance.SetFloat("_Tess", value);
			}
		}

		/// <summary>
		/// Recomputes from the saved originals so changes do not compound: a day modifier of 0.5
		/// and then 2 gives original × 2, not original × 1. Relies on Player_Awake having filled
		/// the colour lists first.
		/// </summary>
		private static void UpdateAmbientModifiers() {
			if (envMan != null) {
				for (int i = 0; i < envMan.m_environments.Count; i++) {
					envMan.m_environments[i].m_ambColorNight = nightColors[i] * bvtConfig.NightAmbientLightModifier.Value;
					envMan.m_environments[i].m_ambColorDay = dayColors[i] * bvtConfig.DayAmbientLightModifier.Value;
				}
			}
		}
		private static void HandleDayAmbient(float value, string title) {
			// Config is written first because UpdateAmbientModifiers reads the modifier from
			// config, not from value.
			bvtConfig.DayAmbientLightModifier.Value = value;
			UpdateAmbientModifiers();
		}

		private static void HandleNightAmbient(float value, string title) {
			bvtConfig.NightAmbientLightModifier.Value = value;
			UpdateAmbientModifiers();
		}

		private static void HandleMistSlider(float value, string title) {
			// The mist system is only known after ParticleMist.Awake has run, so until then this
			// slider changes nothing.
			if (mistPS != null) {
				Color pscol = mistPS.GetComponent<Renderer>().material.GetColor("_Color");
				pscol.a = value;
				mistPS.GetComponent<Renderer>().material.SetColor("_Color", pscol);
			}
		}

		private static void HandleClutterApply() {
			// Consumed by the ClutterSystem LateUpdate prefix on its next call.
			forceRebuildGrass = true;
		}

		private static void HandleCanvasDropDown(Dropdown dd) {
			// dd.value is used as an index into Category.
			bLog.Log("setting " + Category[dd.value] + " panel active");
			bvtUI.SetActiveUIPanel(Category[dd.value]);
		}

		/// <summary>
		/// Copies the toggle state into config, and the Minimap CenterMap postfix reads it the next
		/// time it runs.
		/// </summary>
		private static void HandleHDMapEnable(Toggle t){
			if (t.isOn)
			{
				bLog.Log("HD map enabled");
				bvtConfig.hdMapEnable.Value = true;
			}
			else
			{
				bLog.Log("HD map disabled");
				bvtConfig.hdMapEnable.Value = false;
			}
		}
	}
}
