// Stand-in for NGUI, the UI kit: a small working replacement with the members the scripts and the scenes use.
// Nothing is drawn; labels keep their text, grids lay out their children, buttons run their click delegates,
// tweens move their value over their duration.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools {
	/// <summary>A copy of the prefab under parent, its local transform reset.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>Detaches the object from its parent at once, then destroys it.</summary>
	public static void Destroy(UnityEngine.Object obj) {
		GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
		go.transform.parent = null;
		UnityEngine.Object.Destroy(go);
	}
}

public class UILabel : MonoBehaviour {
	public string text;
}

public class UI2DSprite : MonoBehaviour {
	public Sprite sprite2D;
	public int width, height;

	/// <summary>Sizes the widget to its sprite.</summary>
	public void MakePixelPerfect() {
		width = (int)sprite2D.rect.width;
		height = (int)sprite2D.rect.height;
	}
}

public class UIGrid : MonoBehaviour {
	public float cellHeight = 60;

	/// <summary>Lays the active children out in one column.</summary>
	public void Reposition() {
		int row = 0;
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(0, -cellHeight * row++, 0);
		}
	}
}

[System.Serializable]
public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() { }

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute() { Engine.Send(target, methodName); }
}

public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Switches the object's collider, so a disabled button takes no clicks.</summary>
	public bool isEnabled {
		get { return GetComponent<Collider>().enabled; }
		set { GetComponent<Collider>().enabled = value; }
	}

	void OnClick() {
		foreach (EventDelegate d in onClick) d.Execute();
	}
}

/// <summary>Sets its target's active state when clicked.</summary>
public class UIButtonActivate : MonoBehaviour {
	public GameObject target;
	public bool state;

	void OnClick() { target.SetActive(state); }
}

public abstract class UITweener : MonoBehaviour {
	public float duration = 1;
	float _factor;
	bool _forward = true;

	void Update() {
		float step = duration > 0 ? Time.deltaTime / duration : 1;
		_factor = Mathf.Clamp01(_factor + (_forward ? step : -step));
		Apply(_factor);
		if (_forward ? _factor >= 1 : _factor <= 0) enabled = false;
	}

	protected abstract void Apply(float factor);

	public void ResetToBeginning() {
		_factor = _forward ? 0 : 1;
		Apply(_factor);
	}

	public void PlayForward() {
		_forward = true;
		enabled = true;
	}

	/// <summary>Plays towards the other end: forward from the start, back from the end, reversed midway.</summary>
	public void Toggle() {
		_forward = _factor <= 0 || (_factor < 1 && !_forward);
		enabled = true;
	}

	internal void Restart() {
		_factor = 0;
		_forward = true;
		enabled = true;
	}
}

public class TweenAlpha : UITweener {
	public float from = 1, to = 1, value = 1;

	protected override void Apply(float factor) { value = Mathf.Lerp(from, to, factor); }

	/// <summary>Fades the object from its current alpha to alpha over duration.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		tween.from = tween.value;
		tween.to = alpha;
		tween.duration = duration;
		tween.Restart();
		return tween;
	}
}

public class TweenPosition : UITweener {
	public Vector3 from, to;

	protected override void Apply(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}
