/*
 * Moves a dirt pile in Steps equal stages along the straight line from InitialPosition to
 * EndPosition. Each NextStep call animates one stage over frames at Speed per second. Calls made
 * during an animation, or after the last stage, do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DirtMountain : MonoBehaviour
{

    public int Steps;

    public float Speed;

    public Vector3 InitialPosition;
    public Vector3 EndPosition;

    private int _currentStep;
    private float _currentPerc;

    private bool _isAnimating;

    public void NextStep()
    {
        StartCoroutine(AnimateStep());
    }

    IEnumerator AnimateStep()
    {
        if (_currentStep < Steps && _isAnimating == false)
        {
            _isAnimating = true;
            // The 1.0f forces float division. With Steps = 4, the second call targets 2/4 = 0.5.
            // If Steps is 0, the guard above skips everything.
            float targetPerc = (_currentStep + 1.0f) / (Steps);
            _currentStep++;

            // Move runs before each increment, so the final position drawn may fall short of
            // targetPerc. The overshoot left in _currentPerc becomes the starting point of the
            // next stage.
            while (_currentPerc <= targetPerc)
            {
                Move(_currentPerc);
                _currentPerc += Time.deltaTime * Speed;
                yield return new WaitForEndOfFrame();
            }
            _isAnimating = false;
        }
    }

    [ContextMenu("Set Initial Pos")]
    public void SetInitialPosition()
    {
        InitialPosition = transform.localPosition;
    }

    [ContextMenu("Set End Pos")]
    public void SetEndPosition()
    {
        EndPosition = transform.localPosition;
    }

    void Start()
    {
        // Snaps to the start point, so a pile placed elsewhere in the editor begins from
        // InitialPosition.
        transform.localPosition = InitialPosition;
    }

    public void Move(float percentage)
    {
        // This is a linear interpolation: 0 gives InitialPosition, 1 gives EndPosition, and 0.5
        // the midpoint.
        Vector3 diff = EndPosition - InitialPosition;
        Vector3 diffMove = diff * percentage;
        diffMove += InitialPosition;
        transform.localPosition = diffMove;
    }

}
