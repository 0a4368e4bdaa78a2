/*
 * Reads touches and tilt for the cement mixer truck. The throttle, brake and two mixer buttons are
 * tested per touch in a fixed order, and a touch that hits none of them pans the free camera.
 * Visibility is switched by pause, resume and level events, and it gates both input and drawing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Types;

public class ControlUIMixer : ControlsUI
{
	public TouchScreenVal ActivateMixer;
	public TouchScreenVal StopMixer;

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

				// The order of the chain sets priority. A touch that OnTouchPress matches for more
				// than one button only fires the first one in this list.
				if (AccelerateButton.OnTouchPress(t))
				{
					MovementEvents.Accelerate(1);
				}
				else if (BrakeButton.OnTouchPress(t))
				{
					MovementEvents.Accelerate(-1);
				}
				else if (ActivateMixer.OnTouchPress(t))
				{
					// This is sent on every frame in which OnTouchPress reports a match for this
					// touch, not once per press.
					MovementEvents.ActivateMixer();
				}
				else if (StopMixer.OnTouchPress(t))
				{
					MovementEvents.StopMixer();
				}
				else
				{
					// Any other touch pans the free camera towards the touched half.
					float xPos = t.position.x;
					// Integer halving: on a 1080-wide screen, x = 540 counts as left.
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

		// Tilt on x is capped at ±1 by the normalize, then scaled by TiltSensitivity.
		Vector3 tilt = Vector3.zero;
		tilt.x = Input.acceleration.x;
		if (tilt.sqrMagnitude > 1.0f)
			tilt.Normalize();

		MovementEvents.Steer(tilt.x * TiltSensitivity);
	}

	public virtual void OnGUI()
	{
		if (_showControllers)
		{
			// The base controls are drawn first, then the two mixer buttons.
			base.OnGUI();
			ActivateMixer.Draw();
			StopMixer.Draw();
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
