using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using TelneRio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Both plug-ins keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the plug-ins through the example's host and reaches into their menus.</summary>
static class Play
{
    static Play()
    {
        if (Directory.Exists(Paths.ConfigPath)) Directory.Delete(Paths.ConfigPath, true);
    }

    public static Traverse Telne => Traverse.Create(typeof(AlbeVo));
    public static BVTConfig Cfg => Telne.Field("bvtConfig").GetValue<BVTConfig>();
    public static GameObject TelneCanvas => Telne.Field("bvtUI").Field("BVTCanvas").GetValue<GameObject>();
    public static GameObject BadgersCanvas => Traverse.Create(Badgers_Shading_Overhaul.Mod.UI).Field("BVTCanvas").GetValue<GameObject>();

    /// <summary>Loads the plug-ins once, puts every setting back to its default, then loads a new world.</summary>
    public static Host Start()
    {
        Host.LoadPlugins();
        foreach (object config in new object[] { Cfg, Badgers_Shading_Overhaul.Mod.config })
            foreach (FieldInfo field in config.GetType().GetFields())
                if (field.GetValue(config) is ConfigEntryBase entry) entry.GetType().GetProperty("Value").SetValue(entry, entry.DefaultValue);
        Console.m_visible = false;
        return new Host();
    }

    public static int PatchedMethods(string owner) => Harmony.GetAllPatchedMethods().Count(m => Harmony.GetPatchInfo(m).Owners.Contains(owner));

    public static string[] Settings(string file) => File.ReadAllLines(Path.Combine(Paths.ConfigPath, file)).Where(l => l.Contains(" = ")).ToArray();

    public static GameObject Panel(object ui, string name) =>
        Traverse.Create(Traverse.Create(ui).Field("UIPanels").GetValue<IDictionary>()[name]).Field("panel").GetValue<GameObject>();

    public static Slider Slider(GameObject canvas, string description) => canvas.GetComponentsInChildren<Slider>(true)
        .Single(s => s.transform.parent.Find("Title").GetComponent<Text>().text.StartsWith(description + ", Default Value: "));

    public static void Type(Slider slider, string text)
    {
        InputField input = slider.transform.parent.Find("TextInput").GetComponent<InputField>();
        input.text = text;
        input.onEndEdit.Invoke(text);
    }

    /// <summary>Where the panel follows the pointer in Drag, grab offset (10, 20): at each move, then dropped.</summary>
    public static readonly Vector3[] Dragged = { new Vector3(140f, 110f, 0f), new Vector3(160f, 80f, 0f), new Vector3(190f, 180f, 0f) };

    /// <summary>Drags the menu's panel from its place at (100, 100), grabbed at (110, 120); gives where it stood at each step.</summary>
    public static Vector3[] Drag(GameObject canvas)
    {
        GameObject panel = canvas.transform.Find("Panel").gameObject;
        panel.transform.position = new Vector3(100f, 100f, 0f);
        panel.GetComponent<IBeginDragHandler>().OnBeginDrag(new PointerEventData { position = new Vector2(110f, 120f) });
        panel.GetComponent<IDragHandler>().OnDrag(new PointerEventData { position = new Vector2(150f, 130f) });
        Vector3 first = panel.transform.position;
        panel.GetComponent<IDragHandler>().OnDrag(new PointerEventData { position = new Vector2(170f, 100f) });
        Vector3 second = panel.transform.position;
        panel.GetComponent<IEndDragHandler>().OnEndDrag(new PointerEventData { position = new Vector2(200f, 200f) });
        return new[] { first, second, panel.transform.position };
    }
}
