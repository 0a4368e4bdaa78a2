using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Drives the CarController on this object with the last throttle and steer it was given.
/// </summary>
public class CarUserControl : MonoBehaviour {
	private CarController _car;
	private float _throttle;
	private float _steer;

	void Awake() {
		_car = GetComponent<CarController>();
	}

	void FixedUpdate() {
		// The throttle also feeds the foot brake, which brakes or reverses when it is negative.
		_car.Move(_steer, _throttle, _throttle, 0f);
	}

	protected void Accelerate(float vel) {
		_throttle = vel;
	}

	protected void Steer(float steer) {
		_steer = steer;
	}
}
