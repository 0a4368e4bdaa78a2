/*
 * Drives a steamroller. Each throttle event also spins RollingThing about its z axis by
 * TurningSpeed × vel before passing the value to CarUserControl.
 */
using UnityEngine;
using UnityEngine.Types;

public class SteamrollerController : CarUserControl
{

	public GameObject RollingThing;

	public float TurningSpeed;

	private float _zRotation;

	void OnEnable()
	{
		MovementEvents.OnAccelerate += Accelerate;
		MovementEvents.OnSteer += Steer;
	}

	void OnDisable()
	{
		MovementEvents.OnAccelerate -= Accelerate;
		MovementEvents.OnSteer -= Steer;
	}

	void Accelerate(float vel)
	{
		// With TurningSpeed 5, a brake value of -1 turns the drum back by 5 degrees, and a value
		// of 0 leaves it still.
		_zRotation += TurningSpeed * vel;
		RollingThing.transform.localRotation = Quaternion.Euler(new Vector3(0, -90, _zRotation));
		base.Accelerate(vel);
	}
	void Steer(float steer)
	{
		base.Steer(steer);
	}
}
