/*
 * Switches the camera between AutoCam while the Free target's Rigidbody moves faster than 0.2 and
 * FreeLookCam when it moves slower. Only one rig is enabled at a time.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

public class CameraController : MonoBehaviour
{
    public FreeLookCam Free;
    public AutoCam Auto;
    private Rigidbody _targetRb;

    void Start()
    {
        _targetRb = Free.Target.GetComponent<Rigidbody>();
    }
	
	void Update ()
	{
	    // The lookup is retried every frame until the target has a Rigidbody. Until then, neither
	    // camera is switched.
	    if (_targetRb == null)
	    {
            _targetRb = Free.Target.GetComponent<Rigidbody>();
	    }
	    if (_targetRb != null)
	    {
            // At exactly 0.2, neither branch runs, so the current camera stays.
            if (_targetRb.velocity.magnitude > 0.2f && !Auto.enabled)
            {
                Auto.enabled = true;
                Free.enabled = false;
            }
            else if(_targetRb.velocity.magnitude < 0.2f && !Free.enabled)
            {
                Auto.enabled = false;
                Free.enabled = true;
            }
	    }
	}
}
