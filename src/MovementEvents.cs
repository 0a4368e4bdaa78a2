/*
 * Relays driving commands to the vehicle as static events: each field holds the handlers that code
 * has subscribed, and the matching method invokes them with its argument. A raise with no handlers
 * does nothing, because each method checks its field for null first. With several handlers, all
 * run in the order they were added, and one that throws keeps the later ones from running. The
 * fields are public, so any code can also overwrite or clear them by plain assignment, which drops
 * the other subscribers.
 */
using System;

namespace UnityEngine.Types {
	/// <summary>
	/// Commands from the control screens to the vehicle being driven.
	/// </summary>
	public static class MovementEvents {
		/// <summary>
		/// The three float events pass the caller's value through unchanged; no range is enforced
		/// here.
		/// </summary>
		public static Action<float> OnAccelerate;
		public static Action<float> OnSteer;
		public static Action<float> OnMoveLift;
		public static Action OnSwitchMode;
		public static Action OnExpandArm;
		public static Action OnContractArm;
		public static Action OnExpandArmAux;
		public static Action OnContractArmAux;
		public static Action OnTurnLeft;
		public static Action OnTurnRight;
		public static Action OnLeanForward;
		public static Action OnLeanBackwards;
		public static Action OnActivateMixer;
		public static Action OnStopMixer;

		public static void Accelerate(float vel) {
			if (OnAccelerate != null) {
				OnAccelerate(vel);
			}
		}

		public static void Steer(float steer) {
			if (OnSteer != null) {
				OnSteer(steer);
			}
		}

		public static void MoveLift(float dir) {
			if (OnMoveLift != null) {
				OnMoveLift(dir);
			}
		}

		public static void SwitchMode() {
			if (OnSwitchMode != null) {
				OnSwitchMode();
			}
		}

		public static void ExpandArm() {
			if (OnExpandArm != null) {
				OnExpandArm();
			}
		}

		public static void ContractArm() {
			if (OnContractArm != null) {
				OnContractArm();
			}
		}

		public static void ExpandArmAux() {
			if (OnExpandArmAux != null) {
				OnExpandArmAux();
			}
		}

		public static void ContractArmAux() {
			if (OnContractArmAux != null) {
				OnContractArmAux();
			}
		}

		public static void TurnLeft() {
			if (OnTurnLeft != null) {
				OnTurnLeft();
			}
		}

		public static void TurnRight() {
			if (OnTurnRight != null) {
				OnTurnRight();
			}
		}

		public static void LeanForward() {
			if (OnLeanForward != null) {
				OnLeanForward();
			}
		}

		public static void LeanBackwards() {
			if (OnLeanBackwards != null) {
				OnLeanBackwards();
			}
		}

		public static void ActivateMixer() {
			if (OnActivateMixer != null) {
				OnActivateMixer();
			}
		}

		public static void StopMixer() {
			if (OnStopMixer != null) {
				OnStopMixer();
			}
		}
	}
}
