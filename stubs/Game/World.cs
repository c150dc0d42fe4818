// Stand-in for the game's own classes: terrain, mist, clutter, the minimap and the scene's network objects.
// Each keeps the values it would use where they can be read; nothing is drawn.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class Heightmap : MonoBehaviour
{
    public static List<Heightmap> Instances = new List<Heightmap>();
    public bool m_renderMesh = true;
    public Material m_materialInstance;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnEnable()
    {
        Instances.Add(this);
    }

    private void OnDisable()
    {
        Instances.Remove(this);
    }
}

public class ParticleMist : MonoBehaviour
{
    public ParticleSystem m_ps;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Awake()
    {
        m_ps = GetComponent<ParticleSystem>();
    }
}

public class InstanceRenderer : MonoBehaviour
{
    public bool m_useLod = true;
    public bool m_useXZLodDistance = true;
}

public class ClutterSystem : MonoBehaviour
{
    public class Clutter
    {
        public GameObject m_prefab;
        public bool m_instanced;
        public float m_scaleMin = 1f;
        public float m_scaleMax = 1f;
    }

    public List<Clutter> m_clutter = new List<Clutter>();
    public float m_distance = 40f;
    public float m_grassPatchSize = 8f;
    public float m_amountScale = 1f;
    /// <summary>The patches built so far; ClearAll destroys them and the next LateUpdate builds them anew.</summary>
    public List<GameObject> m_patches = new List<GameObject>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Awake() { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LateUpdate()
    {
        if (m_patches.Count == 0) m_patches.Add(new GameObject("clutter patch"));
    }

    public void ClearAll()
    {
        foreach (GameObject patch in m_patches) Object.Destroy(patch);
        m_patches.Clear();
    }
}

public class ZNetScene : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Awake() { }
}

public class Minimap : MonoBehaviour
{
    public RawImage m_mapImageLarge;
    public RawImage m_mapImageSmall;
    private float m_largeZoom = 0.1f;
    private float m_smallZoom = 0.01f;

    private void LateUpdate()
    {
        CenterMap();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CenterMap()
    {
        m_mapImageLarge.material.SetFloat("_zoom", m_largeZoom);
        m_mapImageSmall.material.SetFloat("_zoom", m_smallZoom);
    }
}
