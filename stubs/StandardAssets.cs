// Stand-in for Unity's Standard Assets: small working replacements of the cameras, the car and the image-effect base
// that the scripts use, written from how the scripts call them.
using UnityEngine;

namespace UnityStandardAssets.Cameras {
	/// <summary>Follows its target; x is the turn input, in turns of TurnSpeed degrees a second.</summary>
	public class FreeLookCam : MonoBehaviour {
		public float x;
		public float TurnSpeed = 90;
		Transform _target;

		public Transform Target { get { return _target; } }

		public void SetTarget(Transform newTransform) { _target = newTransform; }

		void LateUpdate() {
			if (_target == null) return;
			transform.position = _target.position;
			transform.Rotate(Vector3.up, x * TurnSpeed * Time.deltaTime);
		}
	}

	/// <summary>While enabled, sits on its target, or on the object tagged Player when it has none.</summary>
	public class AutoCam : MonoBehaviour {
		public Transform Target;

		void LateUpdate() {
			if (Target == null) {
				GameObject player = GameObject.FindGameObjectWithTag("Player");
				if (player == null) return;
				Target = player.transform;
			}
			transform.position = Target.position;
			transform.rotation = Target.rotation;
		}
	}
}

namespace UnityStandardAssets.Vehicles.Car {
	/// <summary>Drives straight from the inputs: no wheels, no inertia.</summary>
	public class CarController : MonoBehaviour {
		public float MaxSpeed = 10;
		public float MaxSteerAngle = 30;

		/// <summary>Turns by steering while moving, moves at accel times MaxSpeed, stops on the handbrake.</summary>
		public void Move(float steering, float accel, float footbrake, float handbrake) {
			float drive = handbrake > 0 ? 0 : Mathf.Clamp(accel, -1, 1);
			transform.Rotate(Vector3.up, Mathf.Clamp(steering, -1, 1) * MaxSteerAngle * drive * Time.deltaTime);
			Vector3 velocity = transform.forward * (drive * MaxSpeed);
			transform.position = transform.position + velocity * Time.deltaTime;
			Rigidbody body = GetComponent<Rigidbody>();
			if (body != null) body.velocity = velocity;
		}
	}
}

namespace UnityStandardAssets.CrossPlatformInput {
	/// <summary>Only the namespace is used (by PlaceTargetWithMouse's using).</summary>
	public static class CrossPlatformInputManager { }
}

/// <summary>Base of the image effects: the material made from its shader.</summary>
public class ImageEffectBase : MonoBehaviour {
	public Shader shader;
	[System.NonSerialized] Material _material;

	protected Material material {
		get {
			if (_material == null) _material = new Material(shader);
			return _material;
		}
	}
}
