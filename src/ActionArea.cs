using UnityEngine;

/// <summary>
/// Counts accepted material entering the area, one sub-task per unit, and completes its task once MaterialObjective is reached.
/// </summary>
public class ActionArea : MonoBehaviour {
	public int MaterialObjective;
	public ConstructionMaterialType[] AcceptedMaterials;

	private int _count;

	void OnTriggerEnter(Collider other) {
		Count(other.tag);
	}

	void OnParticleCollision(GameObject other) {
		Count(other.tag);
	}

	void Count(string tag) {
		// Nothing more is counted once the objective is reached.
		if (_count >= MaterialObjective || !IsAccepted(tag)) {
			return;
		}
		_count++;
		GameEvents.SubTaskCompleted();
		if (_count == MaterialObjective) {
			GameEvents.TaskCompleted();
		}
	}

	bool IsAccepted(string tag) {
		foreach (ConstructionMaterialType type in AcceptedMaterials) {
			if (tag == type.ToString()) {
				return true;
			}
		}
		return false;
	}
}
