// Stand-in for the Unity engine's player loop, the part a host program drives: scenes built in code, frames,
// script messages by reflection, coroutines, Invoke, end-of-frame destruction and Instantiate's copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Engine {
		class Routine {
			public MonoBehaviour Owner;
			public IEnumerator Body;
			public int Frame;
			public float Until;
			public bool EndOfFrame;
		}

		class Invocation {
			public MonoBehaviour Owner;
			public string Method;
			public float At;
		}

		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<Object> _toDestroy = new List<Object>();
		static readonly List<Routine> _routines = new List<Routine>();
		static readonly List<Invocation> _invocations = new List<Invocation>();
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly RenderTexture _source = new RenderTexture(1280, 720, 24), _destination = new RenderTexture(1280, 720, 24);
		static bool _building;
		static string _pendingScene;
		static int _frame;

		/// <summary>The scene loaded last.</summary>
		public static string CurrentScene { get; private set; }

		/// <summary>The live scene objects, in creation order.</summary>
		public static IEnumerable<GameObject> Objects { get { return _objects.ToArray(); } }

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

		/// <summary>Takes a hierarchy built in a scene builder out of the scene: it gets no messages and only its copies live.</summary>
		public static GameObject Prefab(GameObject root) {
			root.live = false;
			_objects.Remove(root);
			foreach (Transform child in root.transform.children) Prefab(child.gameObject);
			return root;
		}

		/// <summary>Ends everything, the kept objects too, and starts afresh with prefs and files in the given folder.</summary>
		public static void Reset(string persistentDataPath) {
			foreach (GameObject go in Objects) {
				if (go.transform.parent == null) DestroyNow(go);
			}
			_toDestroy.Clear();
			_routines.Clear();
			_invocations.Clear();
			_pendingScene = CurrentScene = null;
			_frame = 0;
			Directory.CreateDirectory(persistentDataPath);
			Application.persistentDataPath = persistentDataPath;
			Time.Reset();
			Input.Reset();
			Social.localUser = new LocalUser();
			GUI.Drawn.Clear();
		}

		public static void Run(float seconds) {
			// Frames are fixed at 60 a second: Run(0.5f) gives 30 frames, and each frame's
			// deltaTime is timeScale / 60 however long the host takes, unlike Unity, where
			// deltaTime follows real time.
			for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
		}

		public static void Frame() {
			if (_pendingScene != null) LoadPendingScene();
			_frame++;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			List<Behaviour> scripts = new List<Behaviour>();
			foreach (GameObject go in Objects) {
				if (go.activeInHierarchy) scripts.AddRange(go.components.OfType<Behaviour>());
			}
			foreach (Behaviour b in scripts) {
				if (b.isOn && !b.destroyed && !b.started) {
					b.started = true;
					Send(b, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame here, just before Update, while Unity calls
			// it zero or more times per frame on its own fixed time step.
			Call(scripts, "FixedUpdate");
			Call(scripts, "Update");
			foreach (Invocation invocation in _invocations.Where(i => i.At <= Time.time).ToArray()) {
				_invocations.Remove(invocation);
				if (!invocation.Owner.destroyed) Send(invocation.Owner, invocation.Method);
			}
			Resume(false);
			Call(scripts, "LateUpdate");
			Graphics.Blitted.Clear();
			// Every enabled script on an enabled camera gets OnRenderImage with the same two fixed
			// 1280x720 textures, so effects are not chained one into the next as in Unity.
			foreach (Camera camera in scripts.OfType<Camera>().Where(c => c.isOn).ToArray()) {
				foreach (Behaviour effect in camera.gameObject.components.OfType<Behaviour>().ToArray()) {
					if (effect.isOn) Send(effect, "OnRenderImage", _source, _destination);
				}
			}
			GUI.Drawn.Clear();
			Call(scripts, "OnGUI");
			Resume(true);
			// Destroyed objects go only here, after OnGUI and the end-of-frame coroutines, whereas
			// Unity destroys them after the update loop and before rendering.
			foreach (Object obj in _toDestroy.ToArray()) {
				_toDestroy.Remove(obj);
				if (obj is GameObject go) {
					DestroyNow(go);
				} else if (obj is Component c && !c.destroyed) {
					Stop(c);
					c.gameObject.components.Remove(c);
				}
			}
			Input.EndFrame();
		}

		static void Call(List<Behaviour> scripts, string message) {
			foreach (Behaviour b in scripts) {
				if (b.isOn && b.started && !b.destroyed) Send(b, message);
			}
		}

		internal static void LoadScene(string name) {
			// An unregistered name throws at once in this stub, while Unity's LoadScene only logs
			// an error for a scene it cannot load.
			if (!_scenes.ContainsKey(name)) throw new ArgumentException("No scene registered as " + name);
			_pendingScene = name;
		}

		static void LoadPendingScene() {
			foreach (GameObject go in Objects) {
				if (go.transform.parent == null && !go.persistent) DestroyNow(go);
			}
			CurrentScene = _pendingScene;
			_pendingScene = null;
			_building = true;
			try {
				_scenes[CurrentScene]();
			} finally {
				_building = false;
			}
			foreach (GameObject go in Objects) {
				if (go.transform.parent == null) Refresh(go);
			}
		}

		internal static void Add(GameObject go) {
			go.live = true;
			_objects.Add(go);
		}

		/// <summary>Sends Awake, OnEnable and OnDisable where an object's active state or a script's enabled state changed.</summary>
		internal static void Refresh(GameObject go) {
			if (!go.live || _building || go.destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray()) {
				if (active && !c.awoken) {
					c.awoken = true;
					Send(c, "Awake");
				}
				if (c is Behaviour b && b.isOn != (active && b.enabled && !b.destroyed)) {
					b.isOn = !b.isOn;
					Send(b, b.isOn ? "OnEnable" : "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void QueueDestroy(Object obj) {
			if (obj != null && !_toDestroy.Contains(obj)) _toDestroy.Add(obj);
		}

		static void DestroyNow(GameObject go) {
			if (go.destroyed) return;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			Teardown(go);
		}

		static void Teardown(GameObject go) {
			foreach (Component c in go.components.ToArray()) Stop(c);
			go.destroyed = true;
			go.live = false;
			_objects.Remove(go);
			foreach (Transform child in go.transform.children.ToArray()) Teardown(child.gameObject);
		}

		static void Stop(Component c) {
			if (c is Behaviour b && b.isOn) {
				b.isOn = false;
				Send(b, "OnDisable");
			}
			if (c.awoken) Send(c, "OnDestroy");
			c.destroyed = true;
		}

		/// <summary>Calls a script method by name, private and inherited ones included; the most derived one wins.</summary>
		internal static bool Send(Component c, string name, params object[] args) {
			Type type = c.GetType();
			if (!_methods.TryGetValue((type, name), out MethodInfo method)) {
				for (Type t = type; t != null && method == null; t = t.BaseType) {
					method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= args.Length);
				}
				_methods[(type, name)] = method;
			}
			if (method == null) return false;
			try {
				method.Invoke(c, args.Take(method.GetParameters().Length).ToArray());
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Step(new Routine { Owner = owner, Body = body });
			return new Coroutine();
		}

		static void Step(Routine routine) {
			if (!routine.Body.MoveNext()) return;
			object wait = routine.Body.Current;
			routine.Frame = _frame;
			routine.EndOfFrame = wait is WaitForEndOfFrame;
			routine.Until = wait is WaitForSeconds seconds ? Time.time + seconds.seconds : float.MinValue;
			_routines.Add(routine);
		}

		static void Resume(bool endOfFrame) {
			foreach (Routine routine in _routines.ToArray()) {
				if (routine.Owner.destroyed || !routine.Owner.gameObject.activeInHierarchy) {
					_routines.Remove(routine);
				} else if (routine.EndOfFrame == endOfFrame && (endOfFrame || routine.Frame < _frame && routine.Until <= Time.time)) {
					_routines.Remove(routine);
					Step(routine);
				}
			}
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay) {
			_invocations.Add(new Invocation { Owner = owner, Method = method, At = Time.time + delay });
		}

		/// <summary>
		/// Copies a hierarchy as Unity's Instantiate does: public fields (and the stand-ins' own state) are copied, references
		/// into the copied hierarchy point to the copies, serializable values, arrays and lists are copied, not shared.
		/// </summary>
		internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool building = _building;
			_building = true;
			GameObject copy = CopyHierarchy(source, map);
			foreach (var pair in map.ToArray()) {
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, true);
			}
			copy.name = source.name + "(Clone)";
			copy.transform.local = position ?? source.transform.position;
			copy.transform.localRot = position.HasValue ? rotation : source.transform.rotation;
			_building = building;
			Refresh(copy);
			return (T)map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map) {
			var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.local = source.transform.local;
			copy.transform.localRot = source.transform.localRot;
			copy.transform.scale = source.transform.scale;
			foreach (Component c in source.components.Skip(1)) {
				var component = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(component);
				map[c] = component;
			}
			foreach (Transform child in source.transform.children) {
				Transform childCopy = CopyHierarchy(child.gameObject, map).transform;
				childCopy.SetParent(copy.transform, false);
			}
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map, bool withOwnState) {
			for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					bool own = withOwnState && t.Assembly == typeof(Engine).Assembly;
					if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || own)) continue;
					f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map));
				}
			}
		}

		static object CopyValue(object value, Type type, Dictionary<object, object> map) {
			if (value == null) return IsSerializable(type) ? Activator.CreateInstance(type, true) : null;
			if (value is Object obj) return map.TryGetValue(obj, out object copy) ? copy : obj;
			Type valueType = value.GetType();
			if (value is Array array) {
				Type element = valueType.GetElementType();
				Array result = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), element, map), i);
				return result;
			}
			if (value is IList list && valueType.IsGenericType) {
				var result = (IList)Activator.CreateInstance(valueType);
				foreach (object item in list) result.Add(CopyValue(item, valueType.GetGenericArguments()[0], map));
				return result;
			}
			if (IsSerializable(valueType)) {
				object result = Activator.CreateInstance(valueType, true);
				CopyFields(value, result, map, false);
				return result;
			}
			return value;
		}

		static bool IsSerializable(Type type) {
			return type.IsClass && type.IsSerializable && !type.IsArray && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type)
				&& !typeof(Object).IsAssignableFrom(type) && !typeof(IEnumerable).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
		}
	}
}
