/*
 * Runs a cement mixer truck. A coroutine started in Start spins the drum on every frame. The
 * activate and stop events start and stop the pouring particles and their sounds, and throttle and
 * steer are passed to CarUserControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Types;

public class MixerController : CarUserControl
{

	public GameObject MixingThing;
	public ParticleSystem FallingCement;

	public float TurningSpeed;

	/// <summary>
	/// This is the drum's starting angle on x, in degrees.
	/// </summary>
	private float _xRotation = 65;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(TurnMixer());
	}

	void ActivateMixer()
	{
		FallingCement.Play();
		DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("CementPourStart", Vector3.zero);
	}

	void StopMixer()
	{
		FallingCement.Stop();
		DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("CementPourStop", Vector3.zero);
	}

	IEnumerator TurnMixer()
	{
		while (true)
		{
			// TurningSpeed is added once per frame, not scaled by time. At 60 frames per second
			// and TurningSpeed 2, the drum turns 120 degrees per second.
			_xRotation += TurningSpeed;
			// Only x changes. y and z are rebuilt each frame at -90 and -165.
			MixingThing.transform.localRotation = Quaternion.Euler(new Vector3(_xRotation, -90, -165));
			yield return new WaitForEndOfFrame();
		}
	}

	void OnEnable()
	{
		MovementEvents.OnAccelerate += Accelerate;
		MovementEvents.OnSteer += Steer;
		MovementEvents.OnActivateMixer += ActivateMixer;
		MovementEvents.OnStopMixer += StopMixer;

	}

	void OnDisable()
	{
		MovementEvents.OnAccelerate -= Accelerate;
		MovementEvents.OnSteer -= Steer;
		MovementEvents.OnActivateMixer -= ActivateMixer;
		MovementEvents.OnStopMixer -= StopMixer;

	}

	void Accelerate(float vel)
	{
		base.Accelerate(vel);
	}
	void Steer(float steer)
	{
		base.Steer(steer);
	}
}
