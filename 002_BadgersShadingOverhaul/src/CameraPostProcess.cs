/*
 * Applies the colour post-process material to the main camera's image when smooth shading is on,
 * and otherwise passes the image through unchanged.
 */
using UnityEngine;

namespace Badgers_Shading_Overhaul
{
    public class CameraPostProcess : MonoBehaviour
    {
        RenderTexture rt = null;
        void OnPreRender()
        {
            Mod.mainCamera.targetTexture = rt;
        }
        void OnRenderImage(RenderTexture src, RenderTexture dest)
        {
            if (Mod.PostProcessMaterial != null && Mod.config.CleanShadingOn.Value)
            {
                Mod.mainCamera.targetTexture = null;
                // A null destination makes Blit draw to the screen, so the camera's target is
                // cleared first.
                Graphics.Blit(src, null, Mod.PostProcessMaterial);
            }
            else
                Graphics.Blit(src, dest);
        }
    }
}
