/*
 * Writes messages prefixed "BVT: " to Unity's log when debug or force is set.
 */
using UnityEngine;

namespace TelneRio {
	class bLog {
		private static bool debugEnabled = true;
		public static void Log(string LogMessage, bool force = false) {
			if (debugEnabled || force) {
				Debug.Log("BVT: " + LogMessage);
			}
		}
	}
}
