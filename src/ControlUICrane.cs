/*
 * Turns touches and device tilt into MovementEvents calls each frame for a crane that has two
 * modes: driving (throttle, brake, camera pan and a lock button) and locked to the ground (arm
 * length, rotation, lift and drop). The isOnGround flag chooses which buttons Update tests and
 * which ones OnGUI draws. The lock and unlock buttons flip that flag and fire SwitchMode together.
 * _showControllers is set by game events that are subscribed in OnEnable, and it gates both touch
 * handling and drawing. Tilt steering is sent on every frame, whatever the mode or visibility.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Types;

public class ControlUICrane : ControlsUI
{
	public TouchScreenVal LockToGround;
	public TouchScreenVal UnlockFromGround;

    public TouchScreenVal RotateLeft;
    public TouchScreenVal RotateRight;

    public TouchScreenVal Expand;
    public TouchScreenVal Contract;

    public TouchScreenVal Lift;
    public TouchScreenVal Drop;

    /// <summary>
    /// Starts false, so the crane begins in driving mode. Only the lock and unlock branches change
    /// it, and each does so right after SwitchMode, which keeps the flag in step with the mode
    /// switches sent out.
    /// </summary>
    private bool isOnGround = false;

    private bool _showControllers = true;

	// Update is called once per frame
	void Update ()
	{

		// Hidden controls take no touches.
		if (_showControllers && Input.touchCount > 0)
		{
			// Camera and throttle rest unless a touch this frame sets them, so a lifted finger stops them.
			_freeCam.x = 0;
			MovementEvents.Accelerate(0);
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);

				if (isOnGround)
				{
					// This test sits inside the touch loop, so it runs once for every active
					// touch. After it clears isOnGround, the arm checks below still run for this
					// touch, and later touches in the same frame go to the driving branch.
					if (UnlockFromGround.OnTouchRelease())
					{
						MovementEvents.SwitchMode();
						isOnGround = false;
					}

                    // Each pair is an else-if, so one touch fires at most one side of a pair. A
                    // second touch can still fire the other side in the same frame.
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

                    // Lift and Drop reuse the lean events. CraneController handles these by
                    // tilting its second arm part about z.
                    if (Lift.OnTouchPress(t))
                    {
                        MovementEvents.LeanForward();
                    }
                    else if (Drop.OnTouchPress(t))
                    {
                        MovementEvents.LeanBackwards();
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
						// The screen width is halved in integer arithmetic. On a 1080-wide screen,
						// x = 540 counts as left (-1) and x = 541 counts as right. When there are
						// several such touches, the last one in the loop sets _freeCam.x.
						float xPos = t.position.x;
						if (xPos > Screen.width / 2)
						{
							_freeCam.x = 1;
						}
						else
						{
							_freeCam.x = -1;
						}
					}

					// This is checked after the throttle chain, so a touch that pressed accelerate
					// does not stop the lock check from running.
					if (LockToGround.OnTouchRelease())
					{
						MovementEvents.SwitchMode();
						isOnGround = true;
					}
				}
			}
		}
		else
		{
			// With no touches, or the controls hidden, the camera and throttle both reset to zero.
			_freeCam.x = 0;
			MovementEvents.Accelerate(0);
		}

		// Only the accelerometer's x is used. With y and z at zero, normalizing simply clamps x to
		// -1..1 (1.3 becomes 1), so the steer value stays within ±TiltSensitivity.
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

		if (!isOnGround)
		{
			AccelerateButton.Draw();
			BrakeButton.Draw();
			LockToGround.Draw();
		}
        else
        {
            UnlockFromGround.Draw();

            RotateLeft.Draw();
            RotateRight.Draw();

            Expand.Draw();
            Contract.Draw();

            Lift.Draw();
            Drop.Draw();
        }

	}

	void HideControllers()
	{
		_showControllers = false;
	}
	void ShowControllers()
	{
		_showControllers = true;
	}
	/// <summary>
	/// The mission data is ignored. Completing a level hides the controls the same way a lost level
	/// does.
	/// </summary>
	void LevelOver(MissionDTO dto)
	{
		_showControllers = false;
	}

	/// <summary>
	/// Each subscription is removed in OnDisable, so a disabled component gets no more pause,
	/// resume or level events.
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
