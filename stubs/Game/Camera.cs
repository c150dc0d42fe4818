// Stand-in for the game's own classes: the game camera with its shake, the camera effects and the helper
// that finds the main camera.
using System.Runtime.CompilerServices;
using UnityEngine;

public class CamShaker : MonoBehaviour { }

public class GameCamera : MonoBehaviour
{
    public static GameCamera instance;
    public float m_shakeFreq = 10f;
    public float m_shakeMovement = 1f;
    public float m_shakeIntensity;
    public float m_shakeTimer;

    private void Awake()
    {
        instance = this;
    }

    private void LateUpdate()
    {
        UpdateCameraShake(Time.deltaTime);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddShake(float intensity)
    {
        m_shakeIntensity += intensity;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateCameraShake(float dt)
    {
        m_shakeIntensity = Mathf.Clamp01(m_shakeIntensity - dt);
    }
}

public class CameraEffects : MonoBehaviour
{
    public float m_dofMinDistance = 5f;

    private void LateUpdate()
    {
        UpdateDOF();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateDOF() { }
}

public static class Utils
{
    public static Camera GetMainCamera() => Camera.main;
}
