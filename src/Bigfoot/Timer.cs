using System;
using UnityEngine;

namespace Bigfoot {
	/// <summary>
	/// Counts down in scaled time, shows mm:ss on the UILabel of its object and calls the end action once at zero.
	/// </summary>
	public class Timer : MonoBehaviour {
		public TimeSpan TimeLeft { get; private set; }

		private Action _onEnd;
		private bool _isRunning;
		private UILabel _label;

		public void StartTimer(TimeSpan time, Action onEnd) {
			TimeLeft = time;
			_onEnd = onEnd;
			_isRunning = true;
			_label = GetComponent<UILabel>();
			ShowTime();
		}

		private void Update() {
			if (!_isRunning) {
				return;
			}
			TimeLeft -= TimeSpan.FromSeconds(Time.deltaTime);
			if (TimeLeft <= TimeSpan.Zero) {
				TimeLeft = TimeSpan.Zero;
				_isRunning = false;
			}
			ShowTime();
			if (!_isRunning) {
				_onEnd();
			}
		}

		private void ShowTime() {
			// Total minutes, so an hour and a half shows as 90:00.
			if (_label != null) {
				_label.text = string.Format("{0:00}:{1:00}", (int)TimeLeft.TotalMinutes, TimeLeft.Seconds);
			}
		}
	}
}
