/*
 * Checks the tweaks plug-in through the Play helpers: its config file and patches at load, the
 * menu with one panel per category, the hotkey rules, and how each setting reaches clutter,
 * post-processing, depth of field, camera shake, ambient colours, shadows, mist, terrain
 * tessellation and the map. Settings changed on Play.Cfg before a new Host is built test what is
 * read when objects wake. Slider changes test what is applied at once, on a later frame, or only
 * on Apply or the menu key.
 */
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Configuration;
using TelneRio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TelneRioTests
{
    [Fact]
    public void T1_LoadReadsTheBundleAppliesThePatchesAndWritesTheConfig()
    {
        Play.Start();
        Assert.True(Play.Telne.Field("bvtAssets").Field("assetsLoaded").GetValue<bool>());
        // Fifteen methods carry patches under the plug-in's owner id. The 24 config entries give
        // 24 " = " lines, so each entry is written once.
        Assert.Equal(15, Play.PatchedMethods("Stoat.ValheimTweaksLite"));
        Assert.Equal(24, typeof(BVTConfig).GetFields().Count(f => f.GetValue(Play.Cfg) is ConfigEntryBase));
        Assert.Equal(24, Play.Settings("Stoat.ValheimTweaksLite.cfg").Length);
        // A second BVTConfig read from a copy of the file finds every entry at its default, T
        // hotkey included, which shows the defaults were saved. The copy is deleted before the
        // asserts.
        string copy = Path.Combine(Paths.ConfigPath, "copy.cfg");
        File.Copy(Path.Combine(Paths.ConfigPath, "Stoat.ValheimTweaksLite.cfg"), copy, true);
        BVTConfig read = new BVTConfig(new ConfigFile(copy, false));
        File.Delete(copy);
        Assert.All(typeof(BVTConfig).GetFields().Select(f => f.GetValue(read)).OfType<ConfigEntryBase>(),
            e => Assert.Equal(e.DefaultValue, e.GetType().GetProperty("Value").GetValue(e)));
        Assert.Equal(KeyCode.T, read.MenuHotkey.Value);
    }

    [Fact]
    public void T2_MenuIsBuiltAtNetSceneAwake()
    {
        Play.Start();
        object ui = Play.Telne.Field("bvtUI").GetValue();
        GameObject canvas = Play.TelneCanvas;
        // The canvas starts hidden. Its four category panels hold 5, 9, 5 and 2 sliders, and only
        // the first panel is shown.
        Assert.False(canvas.activeSelf);
        GameObject clutter = Play.Panel(ui, "Clutter (Grass / Bushes)"), pp = Play.Panel(ui, "Post Processing"), visual = Play.Panel(ui, "Visual"), player = Play.Panel(ui, "Player");
        Assert.Equal(new[] { 5, 9, 5, 2 }, new[] { clutter, pp, visual, player }.Select(p => p.GetComponentsInChildren<Slider>(true).Length));
        // Within each panel, the direct children all have different localPosition.y values, so no
        // two widgets share a row.
        Assert.All(new[] { clutter, pp, visual, player }.Select(p => p.GetComponentsInChildren<Transform>(true).Where(t => t.parent == p.transform).ToArray()),
            widgets => Assert.Equal(widgets.Length, widgets.Select(t => t.localPosition.y).Distinct().Count()));
        Assert.Equal("Apply Clutter Settings", clutter.GetComponentsInChildren<Button>(true).Single().transform.Find("Text").GetComponent<Text>().text);
        Assert.Single(visual.GetComponentsInChildren<Toggle>(true));
        Assert.Equal(new[] { true, false, false, false }, new[] { clutter, pp, visual, player }.Select(p => p.activeSelf));
        Dropdown dropdown = canvas.transform.Find("Panel/CatSelector").GetComponent<Dropdown>();
        Assert.Equal(new[] { "Clutter (Grass / Bushes)", "Post Processing", "Visual", "Player" }, dropdown.options.Select(o => o.text));
        Slider patchSize = Play.Slider(canvas, "Clutter Patch Size");
        // A slider's title reads "<description>, Default Value: <default>", the pattern
        // Play.Slider matches. Its text box shows the value with two decimals, so 8 appears as
        // "8.00".
        Assert.Equal("Clutter Patch Size, Default Value: 8", patchSize.transform.parent.Find("Title").GetComponent<Text>().text);
        Assert.Equal("8.00", patchSize.transform.parent.Find("TextInput").GetComponent<InputField>().text);
        // Dropdown value 2 is the third option, Visual, and only that panel is shown.
        dropdown.value = 2;
        Assert.Equal(new[] { false, false, true, false }, new[] { clutter, pp, visual, player }.Select(p => p.activeSelf));
    }

    [Fact]
    public void T3_MenuKeyOpensAndClosesTheMenu()
    {
        Host host = Play.Start();
        // With a remote player also present, T still acts on the local player. Open means the
        // cursor is shown and unlocked, and the camera, controller and TakeInput are off; closed
        // is the reverse, with the cursor Locked.
        new GameObject("Remote player").AddComponent<ZNetView>().gameObject.AddComponent<Player>();
        foreach (bool open in new[] { true, false })
        {
            EngineHost.Frame(KeyCode.T);
            Assert.Equal(open, Play.TelneCanvas.activeSelf);
            Assert.Equal(open, Cursor.visible);
            Assert.Equal(open ? CursorLockMode.None : CursorLockMode.Locked, Cursor.lockState);
            Assert.Equal(!open, host.gameCamera.enabled);
            Assert.Equal(!open, host.player.GetComponent<PlayerController>().enabled);
            Assert.Equal(!open, host.player.TakeInput());
        }
    }

    [Fact]
    public void T3_MenuKeyDoesNothingWhileTheConsoleOrChatIsOpen()
    {
        Play.Start();
        // While the console or the chat dialog is visible, T leaves the menu closed. The console
        // flag is cleared before the chat case so each condition is tested alone.
        Console.m_visible = true;
        EngineHost.Frame(KeyCode.T);
        Assert.False(Play.TelneCanvas.activeSelf);
        Console.m_visible = false;
        Chat.instance.m_dialogVisible = true;
        EngineHost.Frame(KeyCode.T);
        Assert.False(Play.TelneCanvas.activeSelf);
    }

    [Fact]
    public void T4_EditingASettingSavesIt()
    {
        Play.Start();
        Slider slider = Play.Slider(Play.TelneCanvas, "Clutter Patch Size");
        // A slider change is stored and written to the file at once. Typed text takes the same
        // path, and a new BVTConfig over the live file reads 15.5.
        slider.value = 12f;
        Assert.Equal(12f, Play.Cfg.ClutterPatchSize.Value);
        Assert.Contains("Patch Size = 12", Play.Settings("Stoat.ValheimTweaksLite.cfg"));
        Play.Type(slider, "15.5");
        Assert.Equal(15.5f, Play.Cfg.ClutterPatchSize.Value);
        Assert.Equal(15.5f, new BVTConfig(new ConfigFile(Path.Combine(Paths.ConfigPath, "Stoat.ValheimTweaksLite.cfg"), false)).ClutterPatchSize.Value);
    }

    [Fact]
    public void T4_TypedNumbersAreClampedAndOtherTextIsIgnored()
    {
        Play.Start();
        Slider slider = Play.Slider(Play.TelneCanvas, "Clutter Patch Size");
        // Typed numbers are clamped to the slider range, 50 to 20 and 1 to 5. "many" does not
        // parse and leaves 5.
        Play.Type(slider, "50");
        Assert.Equal(20f, Play.Cfg.ClutterPatchSize.Value);
        Play.Type(slider, "1");
        Assert.Equal(5f, Play.Cfg.ClutterPatchSize.Value);
        Play.Type(slider, "many");
        Assert.Equal(5f, Play.Cfg.ClutterPatchSize.Value);
    }

    [Fact]
    public void T5_ClutterIsScaledAtAwakeAndRebuiltOnApply()
    {
        Play.Start();
        Play.Cfg.ClutterScaleMin.Value = 1.5f;
        Play.Cfg.ClutterScaleMax.Value = 2f;
        Play.Cfg.ClutterdrawDistance.Value = 90f;
        Play.Cfg.ClutterPatchSize.Value = 10f;
        Play.Cfg.ClutterPatchAmountMultiplier.Value = 3f;
        // The settings were set before this Host, so they apply when clutter wakes. Entry 0, with
        // its own scale 0.8 to 1.2, becomes 1.2 to 2.4, and entry 1's minimum of 0.5 becomes 0.75.
        ClutterSystem clutter = new Host().clutterSystem;
        Assert.Equal(0.8f * 1.5f, clutter.m_clutter[0].m_scaleMin);
        Assert.Equal(1.2f * 2f, clutter.m_clutter[0].m_scaleMax);
        Assert.Equal(0.5f * 1.5f, clutter.m_clutter[1].m_scaleMin);
        Assert.False(clutter.m_clutter[0].m_prefab.GetComponent<InstanceRenderer>().m_useLod);
        Assert.False(clutter.m_clutter[0].m_prefab.GetComponent<InstanceRenderer>().m_useXZLodDistance);
        Assert.Equal(new[] { 90f, 10f, 3f }, new[] { clutter.m_distance, clutter.m_grassPatchSize, clutter.m_amountScale });

        EngineHost.Frame();
        GameObject patch = clutter.m_patches.Single();
        // After one frame there is one patch. Draw distance takes effect on the next frame, but
        // the new minimum scale and patch size do not: the scale stays 1.2 and the same patch
        // remains.
        Play.Slider(Play.TelneCanvas, "Clutter Draw Distance").value = 120f;
        Play.Slider(Play.TelneCanvas, "Minimum scale for clutter objects").value = 0.5f;
        Play.Slider(Play.TelneCanvas, "Clutter Patch Size").value = 6f;
        EngineHost.Frame();
        Assert.Equal(120f, clutter.m_distance);
        Assert.Equal(0.8f * 1.5f, clutter.m_clutter[0].m_scaleMin);
        Assert.Same(patch, clutter.m_patches.Single());

        // Apply, then a frame, rescales from each entry's own values (0.8 × 0.5 = 0.4 and 0.5 ×
        // 0.5 = 0.25) and sets patch size 6. It also destroys the old patch, which then tests
        // false, and the new single patch survives a further frame.
        Play.TelneCanvas.GetComponentsInChildren<Button>(true).Single().onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal(0.8f * 0.5f, clutter.m_clutter[0].m_scaleMin);
        Assert.Equal(0.5f * 0.5f, clutter.m_clutter[1].m_scaleMin);
        Assert.Equal(6f, clutter.m_grassPatchSize);
        Assert.False(patch);
        patch = clutter.m_patches.Single();
        EngineHost.Frame();
        Assert.Same(patch, clutter.m_patches.Single());
    }

    [Fact]
    public void T6_PostProcessingSettingsReachTheCamera()
    {
        Host host = Play.Start();
        EngineHost.Frame();
        var profile = host.postProcessing.profile;
        // The defaults reach the profile on the first frame.
        Assert.Equal(new[] { 0.3f, 10.4f, 1f, 1.5f }, new[] { profile.bloom.settings.bloom.intensity, profile.bloom.settings.lensDirt.intensity, profile.ambientOcclusion.settings.intensity, profile.ambientOcclusion.settings.intensityFar });
        var taa = profile.antialiasing.settings.taaSettings;
        Assert.Equal(new[] { 0.2f, 0.85f, 1f, 0.3f }, new[] { taa.jitterSpread, taa.motionBlending, taa.stationaryBlending, taa.sharpen });

        Play.Slider(Play.TelneCanvas, "Intensity of the Bloom effect").value = 0.7f;
        Play.Slider(Play.TelneCanvas, "Amount of TAA sharpening").value = 1.5f;
        Play.Slider(Play.TelneCanvas, "Shadow Draw Distance").value = 60f;
        EngineHost.Frame();
        // An ordinary frame leaves bloom at 0.3. Bloom 0.7 and sharpening 1.5 reach the profile on
        // the frame where T is pressed, which opens the menu, and shadow distance is 60 by then.
        Assert.Equal(0.3f, profile.bloom.settings.bloom.intensity);
        EngineHost.Frame(KeyCode.T);
        Assert.Equal(0.7f, profile.bloom.settings.bloom.intensity);
        Assert.Equal(1.5f, profile.antialiasing.settings.taaSettings.sharpen);
        Assert.Equal(60f, QualitySettings.shadowDistance);
    }

    [Fact]
    public void T7_DepthOfFieldStrengthSetsTheMinimumDistance()
    {
        Host host = Play.Start();
        EngineHost.Frame();
        // The default strength gives a minimum distance of 35; strength 30 gives 70 after the next
        // frame.
        Assert.Equal(35f, host.cameraEffects.m_dofMinDistance);
        Play.Slider(Play.TelneCanvas, "Depth of Field Strength").value = 30f;
        EngineHost.Frame();
        Assert.Equal(70f, host.cameraEffects.m_dofMinDistance);
    }

    [Fact]
    public void T8_CameraShakeUsesTheConfigAndFades()
    {
        Host host = Play.Start();
        Play.Cfg.CameraShakeSpeed.Value = 50f;
        Play.Cfg.CameraShakeAmount.Value = 2f;
        GameCamera camera = host.gameCamera;
        camera.AddShake(0.5f);
        Assert.Equal(50f, camera.m_shakeFreq);
        EngineHost.Frame();
        // One frame lowers the intensity by Time.deltaTime, which the stub fixes at 0.02, so 0.5
        // becomes 0.48.
        Assert.Equal(0.5f - Time.deltaTime, camera.m_shakeIntensity, 5);
        Assert.Equal(2f, camera.m_shakeMovement);
        // The expected rotation uses the cube of the intensity (0.48³ ≈ 0.1106) times 2, the shake
        // amount set above, on sin of the timer for x and cos of 0.9 × timer for y.
        float d = camera.m_shakeIntensity * camera.m_shakeIntensity * camera.m_shakeIntensity;
        Quaternion expected = Quaternion.Euler(Mathf.Sin(camera.m_shakeTimer) * d * 2f, Mathf.Cos(camera.m_shakeTimer * 0.9f) * d * 2f, 0f);
        Assert.Equal(expected, camera.transform.rotation);

        // An intensity below one frame's decay (0.01 < 0.02) ends at 0 rather than going negative,
        // and the rotation stays as the previous frame left it.
        camera.m_shakeIntensity = 0.01f;
        EngineHost.Frame();
        Assert.Equal(0f, camera.m_shakeIntensity);
        Assert.Equal(expected, camera.transform.rotation);
    }

    [Fact]
    public void T9_AmbientColoursAreScaledFromTheGamesOwn()
    {
        EnvSetup own = Play.Start().envMan.m_environments[1];
        Play.Cfg.DayAmbientLightModifier.Value = 1.5f;
        Play.Cfg.NightAmbientLightModifier.Value = 0.5f;
        // "own" comes from a host built with defaults. A host built after the modifiers change
        // scales that environment's day and night colours by 1.5 and 0.5, and the slider applies
        // 0.8 to it at once.
        EnvSetup env = new Host().envMan.m_environments[1];
        Assert.Equal(own.m_ambColorDay * 1.5f, env.m_ambColorDay);
        Assert.Equal(own.m_ambColorNight * 0.5f, env.m_ambColorNight);
        Play.Slider(Play.TelneCanvas, "Day Ambient Light Modifier").value = 0.8f;
        Assert.Equal(own.m_ambColorDay * 0.8f, env.m_ambColorDay);
    }

    [Fact]
    public void T9_AmbientRules_NoCompoundingAndNoPlayerWithoutZdo()
    {
        EnvSetup own = Play.Start().envMan.m_environments[0];
        EnvSetup env = new Host().envMan.m_environments[0];
        Slider night = Play.Slider(Play.TelneCanvas, "Night Ambient Light Modifier");
        // Setting 0.5 then 2 gives own × 2, not own × 1, so each change scales from the original
        // colour.
        night.value = 0.5f;
        night.value = 2f;
        Assert.Equal(own.m_ambColorNight * 2f, env.m_ambColorNight);

        Play.Cfg.DayAmbientLightModifier.Value = 1.5f;
        // A Player activated on an object that received its ZNetView while inactive must not
        // rescale, so the day colour stays at own even though the modifier is now 1.5.
        GameObject stranger = Host.Inactive("Stranger");
        stranger.AddComponent<ZNetView>();
        stranger.AddComponent<Player>();
        stranger.SetActive(true);
        Assert.Equal(own.m_ambColorDay, env.m_ambColorDay);
    }

    [Fact]
    public void T10_ShadowDistanceIsSetWhenThePlayerWakes()
    {
        Play.Start();
        QualitySettings.shadowDistance = 0f;
        Play.Cfg.ShadowDrawDistance.Value = 90f;
        new Host();
        // The shadow distance is read from the config when the new Host is built, so 0 becomes 90.
        Assert.Equal(90f, QualitySettings.shadowDistance);
    }

    [Fact]
    public void T11_MistOpacityIsTheMaterialsAlpha()
    {
        Play.Start();
        Play.Cfg.MistlandsMistOpacity.Value = 0.4f;
        Material material = new Host().mist.GetComponent<Renderer>().material;
        // The mist colour is white with alpha equal to the opacity: 0.4 at wake, then 0.25 on the
        // same material instance after the slider moves.
        Assert.Equal(new Color(1f, 1f, 1f, 0.4f), material.GetColor("_Color"));
        Play.Slider(Play.TelneCanvas, "Opacity of Mistlands Mist").value = 0.25f;
        Assert.Equal(new Color(1f, 1f, 1f, 0.25f), material.GetColor("_Color"));
    }

    [Fact]
    public void T12_TessellationOnHeightmapsThatRenderAMesh()
    {
        Host host = Play.Start();
        Assert.Equal(4f, host.heightmap.m_materialInstance.GetFloat("_Tess"));
        GameObject go = Host.Inactive("Heightmap without mesh");
        Heightmap bare = go.AddComponent<Heightmap>();
        bare.m_renderMesh = false;
        bare.m_materialInstance = new Material(null);
        go.SetActive(true);
        // A heightmap with m_renderMesh set false before it wakes reads 0, the stub's value for a
        // float never set. The slider at 2 then sets both heightmaps.
        Assert.Equal(0f, bare.m_materialInstance.GetFloat("_Tess"));
        Play.Slider(Play.TelneCanvas, "Tesselation Amount").value = 2f;
        Assert.Equal(new[] { 2f, 2f }, new[] { host.heightmap, bare }.Select(h => h.m_materialInstance.GetFloat("_Tess")));
    }

    [Fact]
    public void T13_HdMapSetsTheZoomOfBothMapImages()
    {
        Host host = Play.Start();
        RawImage[] images = { host.minimap.m_mapImageLarge, host.minimap.m_mapImageSmall };
        EngineHost.Frame();
        // With the HD map off, the large and small images have zoom 0.1 and 0.01. The toggle saves
        // "Enable HD Map = true", and the next frame sets both zooms to 1.
        Assert.Equal(new[] { 0.1f, 0.01f }, images.Select(i => i.material.GetFloat("_zoom")));
        Play.TelneCanvas.GetComponentsInChildren<Toggle>(true).Single().isOn = true;
        Assert.True(Play.Cfg.hdMapEnable.Value);
        Assert.Contains("Enable HD Map = true", Play.Settings("Stoat.ValheimTweaksLite.cfg"));
        EngineHost.Frame();
        Assert.Equal(new[] { 1f, 1f }, images.Select(i => i.material.GetFloat("_zoom")));
    }

    [Fact]
    public void T14_DraggingMovesTheMenu()
    {
        Play.Start();
        // Same path as the shading menu's drag, with grab offset (10, 20).
        Assert.Equal(Play.Dragged, Play.Drag(Play.TelneCanvas));
    }
}
