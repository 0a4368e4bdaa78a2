using UnityEngine;

namespace Bigfoot {
	/// <summary>
	/// Gives one shared instance of T: the live one, else one found in the scene, else a new one on its own object.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		private static T _instance;

		public static T Instance {
			get {
				// Unity's == treats a destroyed instance as null, so a stale one is replaced.
				if (_instance == null) {
					_instance = FindObjectOfType<T>();
					if (_instance == null) {
						_instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
				}
				return _instance;
			}
		}

		public virtual void Awake() {
			_instance = this as T;
		}
	}
}
