// Stand-in for the game's own classes: the environments and the manager that holds the current one.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class EnvSetup
{
    public string m_name;
    public Color m_ambColorDay;
    public Color m_ambColorNight;
    public float m_lightIntensityDay;
    public float m_lightIntensityNight;
}

public class EnvMan : MonoBehaviour
{
    public List<EnvSetup> m_environments = new List<EnvSetup>();
    public EnvSetup m_currentEnv;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Awake() { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetEnv(EnvSetup env)
    {
        m_currentEnv = env;
    }
}
