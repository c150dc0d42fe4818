// The host's part, played here since the game can't be had: the mod loader adds the plug-ins, then the
// game's scene load builds a small world. The example and the tests both start here.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public class Host
{
    private static GameObject manager;

    public EnvMan envMan;
    public ClutterSystem clutterSystem;
    public Heightmap heightmap;
    public ParticleMist mist;
    public Camera camera;
    public GameCamera gameCamera;
    public CameraEffects cameraEffects;
    public PostProcessingBehaviour postProcessing;
    public Minimap minimap;
    public Player player;

    /// <summary>As the mod loader: adds each [BepInPlugin] class of the two plug-ins to one kept object, once.</summary>
    public static void LoadPlugins()
    {
        if (manager) return;
        manager = new GameObject("BepInEx_Manager");
        Object.DontDestroyOnLoad(manager);
        foreach (Assembly plugin in new[] { typeof(TelneRio.AlbeVo).Assembly, typeof(Badgers_Shading_Overhaul.Badgers_Shading_Overhaul).Assembly })
            foreach (System.Type type in plugin.GetTypes().Where(t => t.GetCustomAttribute<BepInPlugin>() != null))
                manager.AddComponent(type);
    }

    /// <summary>Loads the plug-ins if needed, then loads a new scene: each object built inactive, its fields set, then activated.</summary>
    public Host()
    {
        LoadPlugins();
        EngineHost.LoadScene();

        // The net scene wakes first: the menu it builds reads the environments only once a player has woken.
        new GameObject("_NetScene").AddComponent<ZNetScene>();
        GameObject go = Inactive("EnvMan");
        envMan = go.AddComponent<EnvMan>();
        envMan.m_environments = new List<EnvSetup>
        {
            new EnvSetup { m_name = "Clear", m_ambColorDay = new Color(0.6f, 0.6f, 0.5f, 1f), m_ambColorNight = new Color(0.2f, 0.2f, 0.3f, 1f), m_lightIntensityDay = 1.2f, m_lightIntensityNight = 0.6f },
            new EnvSetup { m_name = "Misty", m_ambColorDay = new Color(0.4f, 0.5f, 0.5f, 1f), m_ambColorNight = new Color(0.1f, 0.1f, 0.2f, 1f), m_lightIntensityDay = 0.8f, m_lightIntensityNight = 0.4f },
        };
        envMan.m_currentEnv = envMan.m_environments[0];
        go.SetActive(true);

        GameObject grass = new GameObject("grass");
        grass.AddComponent<InstanceRenderer>();
        go = Inactive("ClutterSystem");
        clutterSystem = go.AddComponent<ClutterSystem>();
        clutterSystem.m_clutter.Add(new ClutterSystem.Clutter { m_prefab = grass, m_instanced = true, m_scaleMin = 0.8f, m_scaleMax = 1.2f });
        clutterSystem.m_clutter.Add(new ClutterSystem.Clutter { m_prefab = new GameObject("bush"), m_scaleMin = 0.5f, m_scaleMax = 1f });
        go.SetActive(true);

        go = Inactive("Heightmap");
        heightmap = go.AddComponent<Heightmap>();
        heightmap.m_renderMesh = true;
        heightmap.m_materialInstance = new Material(null);
        go.SetActive(true);

        go = Inactive("Mist");
        go.AddComponent<ParticleSystem>();
        go.AddComponent<Renderer>().material = new Material(null);
        go.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
        mist = go.AddComponent<ParticleMist>();
        go.SetActive(true);

        go = Inactive("Main Camera");
        camera = go.AddComponent<Camera>();
        gameCamera = go.AddComponent<GameCamera>();
        cameraEffects = go.AddComponent<CameraEffects>();
        postProcessing = go.AddComponent<PostProcessingBehaviour>();
        postProcessing.profile = new PostProcessingProfile();
        go.SetActive(true);

        go = Inactive("Minimap");
        minimap = go.AddComponent<Minimap>();
        minimap.m_mapImageLarge = go.AddComponent<RawImage>();
        minimap.m_mapImageLarge.material = new Material(null);
        minimap.m_mapImageSmall = go.AddComponent<RawImage>();
        minimap.m_mapImageSmall.material = new Material(null);
        go.SetActive(true);

        new GameObject("Chat").AddComponent<Chat>();

        go = Inactive("Player");
        go.AddComponent<ZNetView>().m_zdo = new ZDO();
        go.AddComponent<PlayerController>();
        player = go.AddComponent<Player>();
        Player.m_localPlayer = player;
        go.SetActive(true);
    }

    public static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
