/*
 * Prefixes messages with "BSO" and writes them to the Unity log when debug info is enabled or
 * force is passed.
 */
using UnityEngine;

namespace Badgers_Shading_Overhaul
{
    internal class bLog
    {
        /// <summary>
        /// Read once, when bLog is first used, so later config changes don't affect it.
        /// </summary>
        public static bool debugEnabled = Mod.config.DebugInfo.Value;
        public static string logLabel = "BSO";
        public static void Log(string LogMessage, bool force = false)
        {
            if (debugEnabled || force)
            {
                Debug.Log(logLabel + ": " + LogMessage);
            }
        }
    }
}
