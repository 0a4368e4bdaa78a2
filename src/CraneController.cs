/*
 * Applies MovementEvents to a crane. Turn events spin Crane about local y at RotationSpeed degrees
 * per second. Lean events tilt Crane1 about local z. Expand and contract events drive the two
 * CraneArm stages one after the other. Each stage has an expansion value from 0 to about 1, and
 * the value is passed to MoveArm. Throttle and steer go straight through to CarUserControl.
 */
using UnityEngine;
using UnityEngine.Types;

public class CraneController : CarUserControl
{
	public float ArmSpeed;

	public float RotationSpeed;

	public GameObject Crane;
	public GameObject Crane1;
	public CraneArm Arm1;
	public CraneArm Arm2;

	public float TurningSpeed;

	/// <summary>
	/// Both start at 0. Steps scale with deltaTime, so a value can pass slightly beyond 0 or 1:
	/// with ArmSpeed 2 and a 0.02 s frame, 0.98 becomes 1.02, because the bound is tested before
	/// the step.
	/// </summary>
	private float _arm1Expansion;
	private float _arm2Expansion;

	// Use this for initialization
	void Start ()
	{
		
	}

	void OnEnable()
	{
		MovementEvents.OnAccelerate += Accelerate;
		MovementEvents.OnSteer += Steer;
		MovementEvents.OnExpandArm += ExpandArm;
		MovementEvents.OnContractArm += ContractArm;
		MovementEvents.OnTurnRight += TurnRight;
		MovementEvents.OnTurnLeft += TurnLeft;
		MovementEvents.OnLeanForward += LeanForward;
		MovementEvents.OnLeanBackwards += LeanBackwards;
	}

	void OnDisable()
	{
		MovementEvents.OnAccelerate -= Accelerate;
		MovementEvents.OnSteer -= Steer;
		MovementEvents.OnExpandArm -= ExpandArm;
		MovementEvents.OnContractArm -= ContractArm;
		MovementEvents.OnTurnRight -= TurnRight;
		MovementEvents.OnTurnLeft -= TurnLeft;
		MovementEvents.OnLeanForward -= LeanForward;
		MovementEvents.OnLeanBackwards -= LeanBackwards;
	}

	void LeanForward()
	{
		Vector3 angle = Crane1.transform.localEulerAngles;
		// The compound assignment only changes the local copy. What matters is the new z, the old
		// z minus RotationSpeed × deltaTime degrees.
		Vector3 newAngle = new Vector3(angle.x, angle.y, angle.z -= Time.deltaTime * RotationSpeed);
		Crane1.transform.localEulerAngles = newAngle;
	}

	void LeanBackwards()
	{
		Vector3 angle = Crane1.transform.localEulerAngles;
		Vector3 newAngle = new Vector3(angle.x, angle.y, angle.z += Time.deltaTime * RotationSpeed);
		Crane1.transform.localEulerAngles = newAngle;
	}

	void TurnLeft()
	{
		Vector3 angle = Crane.transform.localEulerAngles;
		// TurnLeft lowers y and TurnRight raises it. Unity re-expresses the written angle when it
		// is read back, so turning can continue without limit.
		Vector3 newAngle = new Vector3(angle.x, angle.y -= Time.deltaTime * RotationSpeed, angle.z);
		Crane.transform.localEulerAngles = newAngle;
	}

	void TurnRight()
	{
		Vector3 angle = Crane.transform.localEulerAngles;
		Vector3 newAngle = new Vector3(angle.x, angle.y += Time.deltaTime * RotationSpeed, angle.z);
		Crane.transform.localEulerAngles = newAngle;
	}

	/// <summary>
	/// The second stage retracts first, and the first stage only once the second reaches 0 or
	/// below. From arm1 = 1 and arm2 = 0.3, the first contract calls shrink only arm2.
	/// </summary>
	void ContractArm()
	{
		if (_arm2Expansion > 0)
		{
			_arm2Expansion -= Time.deltaTime * ArmSpeed;
			Arm2.MoveArm(_arm2Expansion);
		}
		else if (_arm1Expansion > 0)
		{
			_arm1Expansion -= Time.deltaTime * ArmSpeed;
			Arm1.MoveArm(_arm1Expansion);
		}
	}

	/// <summary>
	/// Expansion runs in the opposite order: arm1 fills to 1 before arm2 starts.
	/// </summary>
	void ExpandArm()
	{
		if (_arm1Expansion < 1)
		{
			_arm1Expansion += Time.deltaTime * ArmSpeed;
			Arm1.MoveArm(_arm1Expansion);
		}
		else if (_arm2Expansion < 1)
		{
			_arm2Expansion += Time.deltaTime * ArmSpeed;
			Arm2.MoveArm(_arm2Expansion);
		}
	}

	/// <summary>
	/// This passes the value to the CarUserControl version, which is the handler registered in
	/// OnEnable.
	/// </summary>
	void Accelerate(float vel)
	{
		base.Accelerate(vel);
	}
	void Steer(float steer)
	{
		base.Steer(steer);
	}
}
