// Stand-in for UnityEngine's physics types. No simulation: bodies keep the velocity their scripts set, contacts are
// sent by the host as trigger messages, and Physics.Raycast tests the scene's box colliders (axis-aligned).
using System;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool freezeRotation;
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class FixedJoint : Component {
		public Rigidbody connectedBody;
	}

	public class ParticleSystem : Component {
		bool _playing;

		public bool isPlaying { get { return _playing; } }
		public void Play() { _playing = true; }
		public void Stop() { _playing = false; }
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Vector3 point, normal;
	}

	public static class Physics {
		/// <summary>The nearest enabled box collider of an active object that the ray enters.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject go in Engine.Objects) {
				// Only the first BoxCollider of each object is tested and other collider shapes
				// are never hit, while Unity tests every collider; the hit holds only point and
				// normal.
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.isOn) continue;
				Vector3 centre = go.transform.position + box.center;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] min = { centre.x - box.size.x / 2, centre.y - box.size.y / 2, centre.z - box.size.z / 2 };
				float[] max = { centre.x + box.size.x / 2, centre.y + box.size.y / 2, centre.z + box.size.z / 2 };
				float enter = 0, exit = float.MaxValue;
				int axis = -1;
				for (int i = 0; i < 3 && enter <= exit; i++) {
					if (Math.Abs(d[i]) < 1e-6f) {
						if (o[i] < min[i] || o[i] > max[i]) enter = float.MaxValue;
						continue;
					}
					float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
					if (Math.Min(t1, t2) > enter) {
						enter = Math.Min(t1, t2);
						axis = i;
					}
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter > exit || enter >= nearest || axis < 0) continue;
				nearest = enter;
				float[] normal = new float[3];
				normal[axis] = d[axis] > 0 ? -1 : 1;
				hit = new RaycastHit { point = ray.origin + ray.direction * enter, normal = new Vector3(normal[0], normal[1], normal[2]) };
			}
			return nearest < float.MaxValue;
		}
	}
}
