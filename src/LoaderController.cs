/*
 * Moves a loader's lift between fixed limits. Each MoveLift call steps Y and Z by a fixed amount
 * in direction dir, clamps them, and places Lift at x = 0. It also starts the hydraulics sound.
 * Update fires the stop sound once no lift move has come for 0.1 s.
 */
using UnityEngine;
using UnityEngine.Types;

public class LoaderController : CarUserControl
{
	public GameObject Lift;

	public float minY = 0.5f, maxY = 2.13f;
	public float minZ = -1.68f, maxZ = -1.558f;

	public float MoveSpeedY;
	public float MoveSpeedZ;

	private float _currentY;
	private float _currentZ;

    private float liftingStartingTime;

	// Use this for initialization
	void Start ()
	{
		// The lift starts at its lowest limits. Lift's transform is first written on the first
		// MoveLift call.
		_currentY = minY;
		_currentZ = minZ;
	}

	void MoveLift(float dir)
	{
		// The step is per call, not scaled by deltaTime. With MoveSpeedY 0.05 and dir 1, Y goes
		// from 2.10 to 2.15, which the clamp below sets back to 2.13.
		_currentY += MoveSpeedY * dir;
		_currentZ += MoveSpeedZ * dir;

		if (_currentY > maxY)
			_currentY = maxY;
		if (_currentY < minY)
			_currentY = minY;
		if (_currentZ > maxZ)
			_currentZ = maxZ;
		if (_currentZ < minZ)
			_currentZ = minZ;

		Lift.transform.localPosition = new Vector3(0, _currentY, _currentZ);

        DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("HydraulicsOn", Vector3.zero);
        liftingStartingTime = Time.time;
	}

    private void Update()
    {
        // This stays true on every frame after the 0.1 s gap, so the stop event is fired on each
        // of those frames until the next MoveLift.
        if (Time.time - liftingStartingTime > 0.1f)
        {
            DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("HydraulicsOff", Vector3.zero);            
        }
    }

	void OnEnable()
	{
		MovementEvents.OnAccelerate += Accelerate;
		MovementEvents.OnSteer += Steer;
		MovementEvents.OnMoveLift += MoveLift;
	}

	void OnDisable()
	{
		MovementEvents.OnAccelerate -= Accelerate;
		MovementEvents.OnSteer -= Steer;
		MovementEvents.OnMoveLift -= MoveLift;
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
