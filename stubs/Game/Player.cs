// Stand-in for the game's own classes: the player, its controls and its network view.
using System.Runtime.CompilerServices;
using UnityEngine;

public class ZDO { }

public class ZNetView : MonoBehaviour
{
    /// <summary>Null for an object that has no network data.</summary>
    public ZDO m_zdo;
    public ZDO GetZDO() => m_zdo;
}

public class PlayerController : MonoBehaviour { }

public class Player : MonoBehaviour
{
    /// <summary>Set by the game when it spawns the player of this machine.</summary>
    public static Player m_localPlayer;
    public ZNetView m_nview;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Awake()
    {
        m_nview = GetComponent<ZNetView>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Update() { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool TakeInput() => true;
}
