/*
 * Moves this object in a straight line between two local positions captured from the editor's
 * context menu. Start snaps it to the first position, and MoveArm places it a given fraction of
 * the way toward the second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraneArm : MonoBehaviour {
	public Vector3 InitialPosition;
	public Vector3 EndPosition;

	[ContextMenu("Set Initial Pos")]
	public void SetInitialPosition() {
		InitialPosition = transform.localPosition; 
	}
	
	[ContextMenu("Set End Pos")]
	public void SetEndPosition() {
		EndPosition = transform.localPosition;
	}

	// Use this for initialization
	void Start () {
		
		transform.localPosition = InitialPosition;
	}
	
	/// <summary>
	/// Raises t by deltaTime/10 each frame, so it reaches 1 after about ten seconds of frame time,
	/// then falls back to 0.
	/// </summary>
	IEnumerator Test() {
		
		float t = 0;
		
		while (t < 1) {
			
			t += Time.deltaTime/10;
			
			MoveArm(t);
			
			yield return new WaitForEndOfFrame();
		}
		
		while (t > 0) {
			
			t -= Time.deltaTime/10;
			
			MoveArm(t);
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Unclamped interpolation: 0.5 between (0,0,0) and (0,10,0) gives (0,5,0).
	/// </summary>
	public void MoveArm(float percentage) {
		var diff = EndPosition - InitialPosition;
		Vector3 result = diff * percentage;
		result += InitialPosition;
		transform.localPosition = result;
		
	}

	
	// Update is called once per frame
	void Update () {
		
	}
}
