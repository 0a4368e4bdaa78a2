/*
 * Drives an excavator from touch and tilt input. In driving mode it sends throttle, camera pan and
 * a lock-to-ground switch. In ground mode it sends turns, two lean pairs for the arm parts and a
 * shovel pair sent as the Aux arm events. isOnGround picks the branch in Update and the button set
 * in OnGUI, and the lock and unlock buttons flip it while firing SwitchMode. _showControllers,
 * toggled by the game events subscribed in OnEnable, is tested only in OnGUI. Update reads touches
 * whether or not the controls are drawn. Tilt steering is sent every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Types;

public class ControlUIExcavator : ControlsUI
{

	public TouchScreenVal LockToGround;
	public TouchScreenVal UnlockFromGround;

    public TouchScreenVal RotateLeft;
    public TouchScreenVal RotateRight;

    public TouchScreenVal Expand;
    public TouchScreenVal Contract;

    public TouchScreenVal LeanForward;
    public TouchScreenVal LeanBackwards;

    public TouchScreenVal ShovelUp;
    public TouchScreenVal ShovelDown;

    /// <summary>
    /// Starts in driving mode. It changes only in the lock and unlock branches, right after
    /// SwitchMode.
    /// </summary>
    private bool isOnGround = false;

    private bool _showControllers = true;

	// Update is called once per frame
	void Update ()
	{

		if (Input.touchCount > 0)
		{
			// No reset happens before this loop. _freeCam.x keeps the last value a touch set until
			// a non-button touch changes it or all touches end.
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);

                // The mode is read again for each touch. If the first touch unlocks or locks, the
                // touches after it in the same frame take the other branch.
                if (isOnGround)
                {
                    if (UnlockFromGround.OnTouchRelease())
                    {
                        MovementEvents.SwitchMode();
                        isOnGround = false;
                    }

                    // In each else-if pair, one touch triggers at most one direction. Separate
                    // touches can fire both.
                    if (Expand.OnTouchPress(t))
                    {
                        MovementEvents.ExpandArm();
                    }
                    else if (Contract.OnTouchPress(t))
                    {
                        MovementEvents.ContractArm();
                    }

                    if (RotateLeft.OnTouchPress(t))
                    {
                        MovementEvents.TurnLeft();
                    }
                    else if (RotateRight.OnTouchPress(t))
                    {
                        MovementEvents.TurnRight();
                    }

                    if (LeanForward.OnTouchPress(t))
                    {
                        MovementEvents.LeanForward();
                    }
                    else if (LeanBackwards.OnTouchPress(t))
                    {
                        MovementEvents.LeanBackwards();
                    }

                    // The shovel buttons send the Aux arm events. ExcavatorController turns these
                    // into shovel rotation.
                    if (ShovelUp.OnTouchPress(t))
                    {
                        MovementEvents.ExpandArmAux();
                    }
                    else if (ShovelDown.OnTouchPress(t))
                    {
                        MovementEvents.ContractArmAux();
                    }
                }
                else
                {
                    if (AccelerateButton.OnTouchPress(t))
                    {
                        MovementEvents.Accelerate(1);
                    }
                    else if (BrakeButton.OnTouchPress(t))
                    {
                        MovementEvents.Accelerate(-1);
                    }
                    else
                    {
                        // Every touch off the buttons sends its own zero, so the last touch in the
                        // loop decides the final throttle call. A press on AccelerateButton at
                        // index 0 and a free touch at index 1 send 1 and then 0 in the same frame.
                        MovementEvents.Accelerate(0);
                        float xPos = t.position.x;
                        // Screen.width / 2 is integer division. On a 1080-wide screen, x = 540
                        // pans left and x = 541 pans right.
                        if (xPos > Screen.width / 2)
                        {
                            _freeCam.x = 1;
                        }
                        else
                        {
                            _freeCam.x = -1;
                        }
                    }

                    // This runs after the throttle chain, so a touch that hit accelerate or brake
                    // is still tested for the lock release.
                    if (LockToGround.OnTouchRelease())
                    {
                        Debug.Log("LOCK TO GROUND BIATCH!!!");
                        MovementEvents.SwitchMode();
                        isOnGround = true;
                    }
                }
			}
		}
		else
		{
			// With no touches, both the camera pan and the throttle go back to zero.
			_freeCam.x = 0;
			MovementEvents.Accelerate(0);
		}

		// Only tilt on x is kept. Normalizing a vector that has only x set caps it at ±1, so
		// steering never exceeds ±TiltSensitivity.
		Vector3 tilt = Vector3.zero;
		tilt.x = Input.acceleration.x;
		if (tilt.sqrMagnitude > 1.0f)
			tilt.Normalize();

		MovementEvents.Steer(tilt.x * TiltSensitivity);
	}

	public override void OnGUI()
	{
		// Nothing is drawn while paused or after the level ends.
		if (!_showControllers)
			return;

		if (isOnGround)
		{
            UnlockFromGround.Draw();

            RotateLeft.Draw();
            RotateRight.Draw();

            Expand.Draw();
            Contract.Draw();
            LeanForward.Draw();
            LeanBackwards.Draw();

            ShovelUp.Draw();
            ShovelDown.Draw();
		}
		else
		{
            // In driving mode the base class draws first, then the lock button is drawn on top. In
            // ground mode the base drawing is skipped entirely.
            base.OnGUI();
            LockToGround.Draw();
		}
	}

	/// <summary>
	/// These flags are set by game events and tested by OnGUI.
	/// </summary>
	void HideControllers()
	{
		_showControllers = false;
	}
	void ShowControllers()
	{
		_showControllers = true;
	}
	void LevelOver(MissionDTO dto)
	{
		_showControllers = false;
	}

	/// <summary>
	/// These pair one-to-one with the removals in OnDisable.
	/// </summary>
	void OnEnable()
	{
		GameEvents.OnPause += HideControllers;
		GameEvents.OnResume += ShowControllers;
		GameEvents.OnLevelCompleted += LevelOver;
		GameEvents.OnLevelLost += HideControllers;
	}
	void OnDisable()
	{
		GameEvents.OnPause -= HideControllers;
		GameEvents.OnResume -= ShowControllers;
		GameEvents.OnLevelCompleted -= LevelOver;
		GameEvents.OnLevelLost -= HideControllers;
	}
}
