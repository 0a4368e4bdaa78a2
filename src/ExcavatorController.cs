/*
 * Applies MovementEvents to an excavator as frame-rate-scaled rotations. Turn events spin Base
 * about local y. Lean events tilt Arm1 about z. The expand and contract events tilt Arm2 about z.
 * The Aux events rotate Shovel about z. Throttle and steer go to the handlers inherited from
 * CarUserControl. None of the rotations are clamped.
 */
using UnityEngine;
using UnityEngine.Types;

public class ExcavatorController : CarUserControl
{
	public float ArmSpeed;

	public float RotationSpeed;
    /// <summary>
    /// Degrees per second. Over one second, a pressed shovel button turns the shovel 30 degrees.
    /// </summary>
    public float ShovelSpeed = 30.0f;

	public GameObject Base;
	public GameObject Arm1;
	public GameObject Arm2;
	public GameObject Shovel;

	public Material TrackMaterial;

	void OnEnable()
	{
		MovementEvents.OnAccelerate += Accelerate;
		MovementEvents.OnSteer += Steer;
		MovementEvents.OnTurnLeft += TurnLeft;
		MovementEvents.OnTurnRight += TurnRight;

		MovementEvents.OnLeanForward += LeanForward;
		MovementEvents.OnLeanBackwards += LeanBackwards;
		// For this machine, expand and contract tilt Arm2 instead of lengthening anything.
		MovementEvents.OnExpandArm += LeanArmF;
		MovementEvents.OnContractArm += LeanArmB;

		MovementEvents.OnExpandArmAux += LeanArmFAux;
		MovementEvents.OnContractArmAux += ContractArmAux;
	}
	void OnDisable()
	{
		MovementEvents.OnAccelerate -= Accelerate;
		MovementEvents.OnSteer -= Steer;
		MovementEvents.OnTurnLeft -= TurnLeft;
		MovementEvents.OnTurnRight -= TurnRight;

		MovementEvents.OnLeanForward -= LeanForward;
		MovementEvents.OnLeanBackwards -= LeanBackwards;
		MovementEvents.OnExpandArm -= LeanArmF;
		MovementEvents.OnContractArm -= LeanArmB;

		MovementEvents.OnExpandArmAux -= LeanArmFAux;
		MovementEvents.OnContractArmAux -= ContractArmAux;
	}

    void ContractArmAux()
    {
        Vector3 angle = Shovel.transform.localEulerAngles;
        // Raising z with ContractArmAux and lowering it with LeanArmFAux matches the arm methods.
        // Each "back" action adds and each "forward" action subtracts.
        Vector3 newAngle = new Vector3(angle.x, angle.y, angle.z += Time.deltaTime * ShovelSpeed);
        Shovel.transform.localEulerAngles = newAngle;
    }

    void LeanArmFAux()
    {
        Vector3 angle = Shovel.transform.localEulerAngles;
        Vector3 newAngle = new Vector3(angle.x, angle.y, angle.z -= Time.deltaTime * ShovelSpeed);
        Shovel.transform.localEulerAngles = newAngle;
    }

	void LeanArmB()
	{
		Vector3 angle = Arm2.transform.localEulerAngles;
		// ArmSpeed is shared with the Arm1 lean methods, so both arm parts turn at the same rate.
		Vector3 newAngle = new Vector3(angle.x, angle.y, angle.z += Time.deltaTime * ArmSpeed);
		Arm2.transform.localEulerAngles = newAngle;
	}

	void LeanArmF()
	{
		Vector3 angle = Arm2.transform.localEulerAngles;
		Vector3 newAngle = new Vector3(angle.x, angle.y, angle.z -= Time.deltaTime * ArmSpeed);
		Arm2.transform.localEulerAngles = newAngle;
	}

	void LeanForward()
	{
		Vector3 angle = Arm1.transform.localEulerAngles;
		Vector3 newAngle = new Vector3(angle.x, angle.y, angle.z -= Time.deltaTime * ArmSpeed);
		Arm1.transform.localEulerAngles = newAngle;
	}

	void LeanBackwards()
	{
		Vector3 angle = Arm1.transform.localEulerAngles;
		Vector3 newAngle = new Vector3(angle.x, angle.y, angle.z += Time.deltaTime * ArmSpeed);
		Arm1.transform.localEulerAngles = newAngle;
	}

	void TurnLeft()
	{
		Vector3 angle = Base.transform.localEulerAngles;
		// Only the local y angle changes. x and z are written back unchanged.
		Vector3 newAngle = new Vector3(angle.x, angle.y -= Time.deltaTime * RotationSpeed, angle.z);
		Base.transform.localEulerAngles = newAngle;
	}

	void TurnRight()
	{
		Vector3 angle = Base.transform.localEulerAngles;
		Vector3 newAngle = new Vector3(angle.x, angle.y += Time.deltaTime * RotationSpeed, angle.z);
		Base.transform.localEulerAngles = newAngle;
	}
}
