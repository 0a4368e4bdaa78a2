// Stand-ins for Master Audio (an audio stand-in: it logs the custom events it is sent) and Smart Localization (only
// its namespace is used, by GameController's using).
using UnityEngine;

namespace DarkTonic.MasterAudio {
	public class MasterAudio {
		/// <summary>The last event fired.</summary>
		public static string LastEvent { get; private set; }

		/// <summary>Logs the event when it differs from the last one, as a repeated start or stop changes no sound.</summary>
		public static void FireCustomEvent(string customEventName, Vector3 originPosition) {
			if (customEventName != LastEvent) Debug.Log("Audio: " + customEventName);
			LastEvent = customEventName;
		}
	}
}

namespace SmartLocalization {
	public class LanguageManager { }
}
