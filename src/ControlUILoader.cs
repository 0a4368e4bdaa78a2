using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Types;

/// <summary>
/// Touch and tilt input for the loader; lift buttons sit in the same chain as the drive buttons.
/// </summary>
public class ControlUILoader : ControlsUI
{
	public TouchScreenVal LiftUp;
	public TouchScreenVal LiftDown;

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

				// The single else-if chain means one touch triggers at most one of drive, brake or
				// lift.
				if (AccelerateButton.OnTouchPress(t))
				{
					MovementEvents.Accelerate(1);
				}
				else if (BrakeButton.OnTouchPress(t))
				{
					MovementEvents.Accelerate(-1);
				}
				else if (LiftUp.OnTouchPress(t))
				{
					MovementEvents.MoveLift(1);
				}
				else if (LiftDown.OnTouchPress(t))
				{
					MovementEvents.MoveLift(-1);
				}
				else
				{
					// A touch on no button steers the free camera by screen half.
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
			}
		}
		else
		{
			_freeCam.x = 0;
			MovementEvents.Accelerate(0);
		}

		Vector3 tilt = Vector3.zero;
		tilt.x = Input.acceleration.x;
		if (tilt.sqrMagnitude > 1.0f)
			tilt.Normalize();

		MovementEvents.Steer(tilt.x * TiltSensitivity);
	}

	/// <summary>
	/// Draws nothing while hidden, so pause and level end remove every button.
	/// </summary>
	public virtual void OnGUI()
	{
		if (_showControllers)
		{
			base.OnGUI();
			LiftUp.Draw();
			LiftDown.Draw();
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
	/// Takes the mission data only to match the event signature.
	/// </summary>
	void LevelOver(MissionDTO dto)
	{
		_showControllers = false;
	}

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
