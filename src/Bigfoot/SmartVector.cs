using UnityEngine;

namespace Bigfoot {
	/// <summary>
	/// Copies of a vector with one component replaced.
	/// </summary>
	public static class SmartVector {
		public static Vector3 ReplaceX(Vector3 v, float value) {
			v.x = value;
			return v;
		}

		public static Vector3 ReplaceY(Vector3 v, float value) {
			v.y = value;
			return v;
		}

		public static Vector3 ReplaceZ(Vector3 v, float value) {
			v.z = value;
			return v;
		}
	}
}
