/*
 * Loads the mod's UI prefabs from an asset bundle file named bvtassets in a given folder and hands
 * them out through one getter per prefab type. LoadAssets must run before any getter. It keeps
 * each GameObject whose name matches one of the known prefab names, ignores the rest, and sets
 * assetsLoaded once the bundle has been read.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TelneRio
{
    class BVTAssets
    {
        private Dictionary<string, Mesh> bvtMeshes = new Dictionary<string, Mesh>();

        private AssetBundle bvtAssetBundle;
        private string assetFile;
        // Widgets
        private GameObject BVTCanvas = null;
        private GameObject BVTSliderWidget = null;
        private GameObject BVTButtonWidget = null;
        private GameObject BVTLabelWidget = null;
        private GameObject BVTToggleWidget = null;
        private GameObject ClockWidget = null;

        /// <summary>
        /// BVTUI reads this to decide whether to build the UI; it is set after the bundle is read,
        /// whether or not every prefab was found.
        /// </summary>
        public bool assetsLoaded = false;

        public BVTAssets()
        {

        }

        public void LoadAssets(string AssetPath)
        {
            // The folder is supplied by the caller; the file name inside it is fixed.
            assetFile = Path.Combine(AssetPath, "bvtassets");
            bLog.Log("Loading BVT assets");
            if (File.Exists(assetFile))
            {
                bLog.Log("Found asset file");
                bvtAssetBundle = AssetBundle.LoadFromFile(assetFile);

                foreach (string assetName in bvtAssetBundle.GetAllAssetNames())
                {
                    GameObject asset = bvtAssetBundle.LoadAsset<GameObject>(assetName);
                    // Matching uses the loaded object's name, not its path in the bundle, so a
                    // later asset with the same name replaces an earlier one.
                    switch (asset.name)
                    {
                        case "Canvas":
                            BVTCanvas = asset;
                            break;
                        case "SliderWidget":
                            BVTSliderWidget = asset;
                            break;
                        case "ButtonWidget":
                            BVTButtonWidget = asset;
                            break;
                        case "LabelWidget":
                            BVTLabelWidget = asset;
                            break;
                        case "ToggleWidget":
                            BVTToggleWidget = asset;
                            break;
                        case "ClockHolder":
                            bLog.Log("Adding Clock Widgets");
                            ClockWidget = asset;
                            break;
                    }
                }
                assetsLoaded = true;
                // Unload(false) releases the bundle but keeps the already loaded prefabs, so the
                // stored references stay usable.
                bvtAssetBundle.Unload(false);
            }
            else
            {
                // With no file, every getter returns null and assetsLoaded stays false.
                bLog.Log("Asset file not found");
            }
        }

        /// <summary>
        /// Each getter returns the stored prefab, or null when LoadAssets did not find it; callers
        /// clone the result with Instantiate rather than using it directly.
        /// </summary>
        public GameObject GetCanvas()
        {
            if (BVTCanvas != null)
            {
                return BVTCanvas;
            }
            return null;
        }

        public GameObject GetSliderWidget()
        {
            if (BVTSliderWidget != null)
            {
                return BVTSliderWidget;
            }
            return null;
        }

        public GameObject GetButtonWidget()
        {
            if(BVTButtonWidget != null)
            {
                return BVTButtonWidget;
            }
            return null;
        }

        public GameObject GetLabelWidget()
        {
            if(BVTLabelWidget != null)
            {
                return BVTLabelWidget;
            }
            return null;
        }

        public GameObject GetToggleWidget()
        {
            if(BVTToggleWidget != null)
            {
                return BVTToggleWidget;
            }
            return null;
        }

        public GameObject GetClockWidget()
        {
            if(ClockWidget != null)
            {
                return ClockWidget;
            }
            return null;
        }

    }
}
