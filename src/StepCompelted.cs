/*
 * On each step-completed event, toggles the position tween to show the banner, then toggles it
 * back after ShowTime seconds.
 */
using UnityEngine;
using Bigfoot;

public class StepCompelted : MonoBehaviour {

	public TweenPosition ShowTween;
	public float ShowTime;

	void OnEnable()
	{
		GameEvents.OnStepCompleted += StepCompleted;
	}
	
	void OnDisable()
	{
		GameEvents.OnStepCompleted -= StepCompleted;
	}

	void StepCompleted()
	{
		ShowTween.enabled = true;
		ShowTween.Toggle ();
		Invoke ("HideTween", ShowTime);
	}

	void HideTween()
	{
		ShowTween.Toggle ();
	}
}
