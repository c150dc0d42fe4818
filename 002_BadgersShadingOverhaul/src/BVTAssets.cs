/*
 * Loads the GUI prefabs from an asset bundle embedded in the assembly's resources and hands them
 * to the UI code. LoadAssets reads the bundle bytes and keeps each GameObject whose name matches
 * one of five known widget names. It then unloads the bundle while keeping the loaded objects.
 * assetsLoaded becomes true once the bundle has opened, and BVTUI checks it before building
 * anything; the getters return the stored prefabs for instantiation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Badgers_Shading_Overhaul
{
    internal class BVTAssets
    {
        private AssetBundle GUIAssetBundle;
        private Dictionary<string, Mesh> bvtMeshes = new Dictionary<string, Mesh>();
        private GameObject BVTCanvas = null;
        private GameObject BVTSliderWidget = null;
        private GameObject BVTButtonWidget = null;
        private GameObject BVTLabelWidget = null;
        private GameObject BVTToggleWidget = null;
        private GameObject ClockWidget = null;
        public bool assetsLoaded = false;

        /// <summary>
        /// Loading happens at construction, so the prefabs are ready as soon as Mod's static fields
        /// are initialised.
        /// </summary>
        public BVTAssets()
        {
            LoadAssets();
        }

        public void LoadAssets()
        {
            byte[] assetBytes = Properties.Resources.guiassets;
            // LoadFromMemory returns null when the bytes aren't a valid bundle; then every prefab
            // stays null and assetsLoaded stays false.
            GUIAssetBundle = AssetBundle.LoadFromMemory(assetBytes);
            if (GUIAssetBundle != null)
            {
                bLog.Log("Loading GUI Assets", true);
                foreach (string assetName in GUIAssetBundle.GetAllAssetNames())
                {
                    GameObject asset = GUIAssetBundle.LoadAsset<GameObject>(assetName);
                    // Matching is on the loaded object's name, not the bundle path; an asset with
                    // any other name is loaded and then dropped.
                    switch (asset.name)
                    {
                        case "Canvas": BVTCanvas = asset; break;
                        case "SliderWidget": BVTSliderWidget = asset; break;
                        case "ButtonWidget": BVTButtonWidget = asset; break;
                        case "LabelWidget": BVTLabelWidget = asset; break;
                        case "ToggleWidget": BVTToggleWidget = asset; break;
                        default: break;
                    }
                }
                assetsLoaded = true;
                // Unload(false) frees the bundle but keeps the prefabs already loaded, so the
                // stored references stay usable.
                GUIAssetBundle.Unload(false);
            }
        }

        /// <summary>
        /// Each getter returns its stored prefab, or null when the bundle held no asset of that
        /// name, so callers must check for null.
        /// </summary>
        public GameObject GetCanvas()
        {
            if (BVTCanvas != null)
                return BVTCanvas;
            else
                return null;
        }

        public GameObject GetSliderWidget()
        {
            if (BVTSliderWidget != null)
                return BVTSliderWidget;
            else
                return null;
        }

        public GameObject GetButtonWidget()
        {
            if (BVTButtonWidget != null)
                return BVTButtonWidget;
            else
                return null;
        }

        public GameObject GetLabelWidget()
        {
            if (BVTLabelWidget != null)
                return BVTLabelWidget;
            else
                return null;
        }

        public GameObject GetToggleWidget()
        {
            if (BVTToggleWidget != null)
                return BVTToggleWidget;
            else
                return null;
        }

        public GameObject GetClockWidget()
        {
            if (ClockWidget != null)
                return ClockWidget;
            else
                return null;
        }
    }
}
