/*
 * Holds one set of bloom, ambient occlusion and antialiasing settings from Unity's post-processing
 * stack, kept as passed to the constructor.
 */
using HarmonyLib;
using UnityEngine;
using UnityEngine.PostProcessing;


namespace TelneRio
{
    internal class PostProcess
    {
        public BloomModel.Settings bloomSettings;
        public AmbientOcclusionModel.Settings aoSettings;
        public AntialiasingModel.Settings aaSettings;

        public PostProcess(BloomModel.Settings BloomSettings, AmbientOcclusionModel.Settings AOSettings, AntialiasingModel.Settings AASettings)
        {
            bloomSettings = BloomSettings;
            aoSettings = AOSettings;
            aaSettings = AASettings;
        }
    }
}
