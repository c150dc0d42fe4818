/*
 * Checks the shading plug-in end to end through the Play helpers: its patches and bundles at load,
 * what happens when a player wakes, the menu's hotkeys and widgets, and how each setting reaches
 * the deferred shader, a shader global, the environment lights and the post-process material. Each
 * test begins with Play.Start, which puts every config entry back to its default and builds a new
 * Host. The plug-ins keep static state between tests, so tests run one at a time.
 */
using System.Linq;
using Badgers_Shading_Overhaul;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

public class BadgersShadingOverhaulTests
{
    /// <summary>
    /// The engine's deferred-lighting shader, which the mod toggle swaps between Mod.OriginalShader
    /// and Mod.ReplacementShader.
    /// </summary>
    private static Shader Deferred => GraphicsSettings.GetCustomShader(BuiltinShaderType.DeferredShading);

    /// <summary>
    /// Three methods carry patches under the plug-in's owner id. Play.Settings counts only lines
    /// containing " = ", and the written file has seven of them. The bundle flag is read through
    /// Traverse.
    /// </summary>
    [Fact]
    public void B1_LoadAppliesThePatchesAndLoadsTheBundles()
    {
        Play.Start();
        Assert.Equal(3, Play.PatchedMethods("Badgers.ShadingOverhaul"));
        Assert.Equal("Internal-DeferredShading", Mod.ReplacementShader.name);
        Assert.Equal("PostProcess", Mod.PostProcessShader.name);
        Assert.Equal("Hidden/Internal-DeferredShading", Mod.OriginalShader.name);
        Assert.True(Traverse.Create(typeof(Mod)).Field("bvtAssets").Field("assetsLoaded").GetValue<bool>());
        Assert.Equal(7, Play.Settings("BadgersShadingOverhaul.cfg").Length);
    }

    /// <summary>
    /// The shader is put back to the original and the command table emptied before the second Host
    /// is built. The asserts therefore pass only if waking the new player installs the replacement
    /// shader and registers setambientlight again.
    /// </summary>
    [Fact]
    public void B2_PlayerAwakeSetsUpShaderCommandMenuAndPostProcess()
    {
        Host host = Play.Start();
        Mod.config.ColorTemp.Value = 0.5f;
        Mod.config.ColorSaturation.Value = 1.5f;
        Mod.config.SpecularIntensity.Value = 1f;
        Terminal.commands.Clear();
        GraphicsSettings.SetCustomShader(BuiltinShaderType.DeferredShading, Mod.OriginalShader);
        host = new Host();
        Assert.Same(Mod.ReplacementShader, Deferred);
        Assert.True(Terminal.commands.ContainsKey("setambientlight"));
        GameObject canvas = Play.BadgersCanvas;
        Assert.Equal("Shading Overhaul Configuration", canvas.transform.Find("Panel/TitleText").GetComponent<Text>().text);
        Assert.Equal(new[] { "Mod Config" }, canvas.transform.Find("Panel/CatSelector").GetComponent<Dropdown>().options.Select(o => o.text));
        Assert.Equal("Mod Enabled", canvas.GetComponentsInChildren<Toggle>(true).Single().transform.Find("Label").GetComponent<Text>().text);
        Assert.Equal(4, canvas.GetComponentsInChildren<Slider>(true).Length);
        Transform[] widgets = canvas.GetComponentsInChildren<Slider>(true).Select(s => s.transform.parent).Append(canvas.GetComponentsInChildren<Toggle>(true).Single().transform.parent).ToArray();
        // The four sliders and the mod toggle sit in rows with five different localPosition.y
        // values, so no two rows share a height.
        Assert.Equal(5, widgets.Select(t => t.localPosition.y).Distinct().Count());
        // A player that is not the local one also wakes, yet the camera must still hold exactly
        // one CameraPostProcess.
        new GameObject("Remote player").AddComponent<ZNetView>().gameObject.AddComponent<Player>();
        Assert.Single(host.camera.gameObject.GetComponentsInChildren<CameraPostProcess>());
        Assert.Equal(0.5f, Mod.PostProcessMaterial.GetFloat("_Temperature"));
        Assert.Equal(1.5f, Mod.PostProcessMaterial.GetFloat("_Saturation"));
        // Specular 1 gives 1.05 here, and -1 gives 0.95 in B5; both fit 1 + 0.05 × setting.
        Assert.Equal(1.05f, Shader.GetGlobalFloat("_BSOSpecularIntensity"));
    }

    [Fact]
    public void B3_PageDownOpensAndClosesTheMenu()
    {
        Host host = Play.Start();
        EngineHost.Frame(KeyCode.PageDown);
        Assert.True(Play.BadgersCanvas.activeSelf);
        Assert.True(Cursor.visible);
        Assert.False(host.player.GetComponent<PlayerController>().enabled);
        Assert.False(host.gameCamera.enabled);
        EngineHost.Frame(KeyCode.PageDown);
        Assert.False(Play.BadgersCanvas.activeSelf);
        Assert.False(Cursor.visible);
        Assert.True(host.player.GetComponent<PlayerController>().enabled);
        Assert.True(host.gameCamera.enabled);
    }

    /// <summary>
    /// Escape on a closed menu leaves it closed, and Escape after PageDown closes it. Once
    /// Player.m_localPlayer is null, PageDown no longer opens the menu.
    /// </summary>
    [Fact]
    public void B3_MenuKeyRules_EscapeOnlyClosesAndNoLocalPlayerIgnoresKeys()
    {
        Play.Start();
        EngineHost.Frame(KeyCode.Escape);
        Assert.False(Play.BadgersCanvas.activeSelf);
        EngineHost.Frame(KeyCode.PageDown);
        EngineHost.Frame(KeyCode.Escape);
        Assert.False(Play.BadgersCanvas.activeSelf);
        Player.m_localPlayer = null;
        EngineHost.Frame(KeyCode.PageDown);
        Assert.False(Play.BadgersCanvas.activeSelf);
    }

    /// <summary>
    /// Turning the toggle off writes the setting to the file at once and restores the original
    /// deferred shader; turning it on brings the replacement back.
    /// </summary>
    [Fact]
    public void B4_ModToggleSwitchesTheDeferredShader()
    {
        Play.Start();
        Toggle toggle = Play.BadgersCanvas.GetComponentsInChildren<Toggle>(true).Single();
        toggle.isOn = false;
        Assert.False(Mod.config.CleanShadingOn.Value);
        Assert.Contains("Enable Smooth Shading = false", Play.Settings("BadgersShadingOverhaul.cfg"));
        Assert.Same(Mod.OriginalShader, Deferred);
        toggle.isOn = true;
        Assert.Same(Mod.ReplacementShader, Deferred);
    }

    /// <summary>
    /// A fresh ConfigFile over Mod.ConfigFile, bound with default 0, reads -1 only if the slider
    /// change was saved to disk.
    /// </summary>
    [Fact]
    public void B5_SpecularSliderSetsTheGlobal()
    {
        Play.Start();
        Play.Slider(Play.BadgersCanvas, "Specular Intensity").value = -1f;
        Assert.Equal(-1f, Mod.config.SpecularIntensity.Value);
        Assert.Equal(-1f, new ConfigFile(Mod.ConfigFile, false).Bind("Visual", "Specular Intensity", 0f, "Specular Intensity").Value);
        Assert.Equal(0.95f, Shader.GetGlobalFloat("_BSOSpecularIntensity"));
    }

    [Fact]
    public void B6_AmbientScalesTheCurrentEnvironmentFromItsOriginals()
    {
        Host host = Play.Start();
        // Environment index 1 has its own intensities of 0.8 by day and 0.4 by night. SetEnv
        // scales both by the default modifier of 0.9.
        EnvSetup misty = host.envMan.m_environments[1];
        host.envMan.SetEnv(misty);
        Assert.Equal(0.8f * 0.9f, misty.m_lightIntensityDay);
        Assert.Equal(0.4f * 0.9f, misty.m_lightIntensityNight);
        Slider ambient = Play.Slider(Play.BadgersCanvas, "Ambient Light Modifier");
        // Setting 1.5 then 0.5 leaves day at 0.8 × 0.5 = 0.4, not 0.8 × 0.9 × 1.5 × 0.5. Each
        // change rescales the current environment from its original values, without a SetEnv.
        ambient.value = 1.5f;
        ambient.value = 0.5f;
        Assert.Equal(0.8f * 0.5f, misty.m_lightIntensityDay);
        // With the mod off, the next SetEnv restores the unscaled 0.8 and 0.4.
        Mod.config.CleanShadingOn.Value = false;
        host.envMan.SetEnv(misty);
        Assert.Equal(0.8f, misty.m_lightIntensityDay);
        Assert.Equal(0.4f, misty.m_lightIntensityNight);
    }

    [Fact]
    public void B7_ColourSlidersSetTheMaterial()
    {
        Play.Start();
        Play.Slider(Play.BadgersCanvas, "Colour Temperature").value = -0.4f;
        Play.Slider(Play.BadgersCanvas, "Colour Saturation").value = 1.6f;
        Assert.Equal(-0.4f, Mod.PostProcessMaterial.GetFloat("_Temperature"));
        Assert.Equal(1.6f, Mod.PostProcessMaterial.GetFloat("_Saturation"));
    }

    /// <summary>
    /// With the mod on, the frame's last blit uses the post-process material. With it off, the last
    /// blit has no material and no destination, which the Graphics stub records as an unchanged
    /// copy to the screen.
    /// </summary>
    [Fact]
    public void B8_FramesAreDrawnThroughThePostProcessOnlyWhenOn()
    {
        Play.Start();
        EngineHost.Frame();
        Assert.Same(Mod.PostProcessMaterial, Graphics.lastMaterial);
        Mod.config.CleanShadingOn.Value = false;
        EngineHost.Frame();
        Assert.Null(Graphics.lastMaterial);
        Assert.Null(Graphics.lastDestination);
    }

    /// <summary>
    /// The command with no argument, or with text that is not a number, leaves the modifier at 1.2.
    /// The next SetEnv then applies it: 0.8 × 1.2.
    /// </summary>
    [Fact]
    public void B9_ConsoleCommandSetsTheAmbientModifier()
    {
        Host host = Play.Start();
        Terminal.TryRunCommand("setambientlight 1.2");
        Terminal.TryRunCommand("setambientlight");
        Terminal.TryRunCommand("setambientlight abc");
        Assert.Equal(1.2f, Mod.config.AmbientLight.Value);
        host.envMan.SetEnv(host.envMan.m_environments[1]);
        Assert.Equal(0.8f * 1.2f, host.envMan.m_environments[1].m_lightIntensityDay);
    }

    [Fact]
    public void B10_TypedNumberGoesThroughTheSliderAndDragMovesTheMenu()
    {
        Play.Start();
        Slider ambient = Play.Slider(Play.BadgersCanvas, "Ambient Light Modifier");
        Play.Type(ambient, "1.7");
        Assert.Equal(1.7f, Mod.config.AmbientLight.Value);
        // Typed "5" ends as 2, the slider's upper bound, so typed text is clamped by the slider
        // before it reaches the config.
        Play.Type(ambient, "5");
        Assert.Equal(2f, Mod.config.AmbientLight.Value);
        // Play.Drag grabs the panel at (110, 120) while it stands at (100, 100), an offset of (10,
        // 20). The pointer at (150, 130) therefore puts the panel at (140, 110), and the drop at
        // (200, 200) puts it at (190, 180).
        Assert.Equal(Play.Dragged, Play.Drag(Play.BadgersCanvas));
    }
}
