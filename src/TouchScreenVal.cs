using System;
using UnityEngine;

/// <summary>
/// An on-screen button: a GUI rect, counted from the top left, and the texture drawn in it.
/// </summary>
[Serializable]
public class TouchScreenVal {
	public Rect Area;
	public Texture Texture;

	/// <summary>
	/// True while the touch is held inside the area.
	/// </summary>
	public bool OnTouchPress(Touch t) {
		return t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled && Contains(t.position);
	}

	/// <summary>
	/// True in the frame a touch ends inside the area.
	/// </summary>
	public bool OnTouchRelease() {
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.GetTouch(i);
			if (t.phase == TouchPhase.Ended && Contains(t.position)) {
				return true;
			}
		}
		return false;
	}

	public void Draw() {
		GUI.DrawTexture(Area, Texture);
	}

	bool Contains(Vector2 position) {
		// Touches count from the bottom left, so y is flipped into GUI space.
		return Area.Contains(new Vector2(position.x, Screen.height - position.y));
	}
}
