using UnityEngine;
using UnityEngine.Types;
using UnityStandardAssets.Cameras;

/// <summary>
/// Touch and tilt driving controls; the base of the vehicle control screens and the steamroller's own.
/// </summary>
public class ControlsUI : MonoBehaviour {
	public TouchScreenVal AccelerateButton;
	public TouchScreenVal BrakeButton;
	public float TiltSensitivity = 1;

	protected FreeLookCam _freeCam;
	private bool _showControllers = true;

	void Start() {
		_freeCam = FindObjectOfType<FreeLookCam>();
	}

	void Update() {
		// Hidden controls take no touches.
		if (_showControllers && Input.touchCount > 0) {
			// Camera and throttle rest unless a touch this frame sets them, so a lifted finger stops them.
			_freeCam.x = 0;
			MovementEvents.Accelerate(0);
			for (int i = 0; i < Input.touchCount; i++) {
				Touch t = Input.GetTouch(i);

				if (AccelerateButton.OnTouchPress(t)) {
					MovementEvents.Accelerate(1);
				} else if (BrakeButton.OnTouchPress(t)) {
					MovementEvents.Accelerate(-1);
				} else {
					// A touch on no button pans the free camera towards the touched half.
					if (t.position.x > Screen.width / 2) {
						_freeCam.x = 1;
					} else {
						_freeCam.x = -1;
					}
				}
			}
		} else {
			_freeCam.x = 0;
			MovementEvents.Accelerate(0);
		}

		Vector3 tilt = Vector3.zero;
		tilt.x = Input.acceleration.x;
		if (tilt.sqrMagnitude > 1.0f) {
			tilt.Normalize();
		}

		MovementEvents.Steer(tilt.x * TiltSensitivity);
	}

	/// <summary>
	/// Hidden while paused or after a level ends, as on the other control screens.
	/// </summary>
	public virtual void OnGUI() {
		if (_showControllers) {
			AccelerateButton.Draw();
			BrakeButton.Draw();
		}
	}

	void HideControllers() {
		_showControllers = false;
	}

	void ShowControllers() {
		_showControllers = true;
	}

	void LevelOver(MissionDTO dto) {
		_showControllers = false;
	}

	/// <summary>
	/// The subclasses' own OnEnable and OnDisable replace these, so only the steamroller's screen uses them.
	/// </summary>
	void OnEnable() {
		GameEvents.OnPause += HideControllers;
		GameEvents.OnResume += ShowControllers;
		GameEvents.OnLevelCompleted += LevelOver;
		GameEvents.OnLevelLost += HideControllers;
	}

	void OnDisable() {
		GameEvents.OnPause -= HideControllers;
		GameEvents.OnResume -= ShowControllers;
		GameEvents.OnLevelCompleted -= LevelOver;
		GameEvents.OnLevelLost -= HideControllers;
	}
}
