// Stand-in for the Unity engine's player loop, which these machines lack: it holds the scene, runs
// the components' lifecycle messages (found by name, private ones and base classes' included),
// frames with a fixed time step, coroutines, trigger messages, Instantiate and Destroy, and level
// loads. The members marked public here are the host's (the example and the tests), not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Seconds a frame.</summary>
		public const float FrameTime = 1f / 30f;

		/// <summary>Builds a level, by name; called while Awake and OnEnable are held back.</summary>
		public static Action<string> SceneBuilder;

		/// <summary>The levels in build order: index to name.</summary>
		public static List<string> LevelNames = new List<string>();

		/// <summary>Every line that Debug printed, errors and warnings with their level.</summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>The name of every clip that an AudioSource started.</summary>
		public static readonly List<string> Sounds = new List<string>();

		private static readonly List<GameObject> _objects = new List<GameObject>();
		private static readonly List<Object> _pendingDestroy = new List<Object>();
		private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		private static bool _loading;
		private static string _pendingLevel;

		public static IEnumerable<GameObject> SceneObjects {
			get { return _objects.Where(go => !go.destroyed && !go.IsPrefab).ToList(); }
		}

		/// <summary>Empties the world: objects, prefabs, saved values, time, input and logs.</summary>
		public static void Reset() {
			foreach (GameObject go in _objects.Where(go => go.transform.parent == null).ToList()) {
				DestroyNow(go);
			}
			_objects.Clear();
			_pendingDestroy.Clear();
			_pendingLevel = null;
			Resources.registered.Clear();
			PlayerPrefs.values.Clear();
			Physics.contacts.Clear();
			Time.time = 0;
			Time.frameCount = 0;
			Input.Clear();
			Random.generator = new System.Random(0);
			Log.Clear();
			Sounds.Clear();
		}

		/// <summary>Loads a level now: the scene goes, but for objects kept on load, and the builder
		/// makes the new one, which then wakes as a loaded scene does.</summary>
		public static void Load(string levelName) {
			foreach (GameObject go in SceneObjects.Where(go => go.transform.parent == null && !go.persistent)) {
				DestroyNow(go);
			}
			_loading = true;
			try {
				SceneBuilder(levelName);
			} finally {
				_loading = false;
			}
			WakeAll(SceneObjects);
		}

		internal static void RequestLevel(string levelName) { _pendingLevel = levelName; }

		public static GameObject CreatePrefab(string name) {
			GameObject prefab = new GameObject(name);
			prefab.prefab = true;
			return prefab;
		}

		public static void RegisterPrefab(string path, Object prefab) { Resources.registered[path] = prefab; }

		public static void Step(int frames = 1) {
			for (int i = 0; i < frames; i++) {
				Frame();
			}
		}

		public static void Wait(float seconds) { Step((int)Math.Ceiling(seconds / FrameTime - 0.001f)); }

		/// <summary>The key goes down during the next frame, which is stepped.</summary>
		public static void PressKey(KeyCode key) {
			Input.pressed.Add(key);
			Frame();
		}

		/// <summary>The mouse moves to the point and its button goes down during the next frame.</summary>
		public static void Click(Vector3 screenPoint) {
			Input.mouse = screenPoint;
			Input.lastMouse = screenPoint;
			Input.clicked = true;
			Frame();
		}

		/// <summary>Moves the mouse by delta, spread over the frames, which are stepped.</summary>
		public static void MoveMouse(Vector3 delta, int frames) {
			for (int i = 0; i < frames; i++) {
				Input.mouse += delta / frames;
				Frame();
			}
		}

		private static void Frame() {
			// What the host's actions destroyed between frames is gone before the frame starts.
			FlushDestroy();
			Time.frameCount++;
			// Every frame advances time by the fixed FrameTime, so deltaTime never varies, unlike
			// Unity's, which follows the real frame time.
			Time.time += FrameTime;
			Time.deltaTime = FrameTime;
			Input.BeginFrame();
			bool starting = true;
			while (starting) {
				starting = false;
				foreach (MonoBehaviour behaviour in Behaviours().OfType<MonoBehaviour>()) {
					if (behaviour.awakened && !behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled) {
						behaviour.started = true;
						starting = true;
						Call(behaviour, "Start");
					}
				}
			}
			// Trigger messages are sent once a frame, before Update, and no FixedUpdate or
			// LateUpdate is ever sent; Unity runs physics in its own fixed steps and sends both.
			Physics.Simulate();
			foreach (Behaviour behaviour in Behaviours()) {
				if (!behaviour.destroyed && behaviour.isActiveAndEnabled) {
					MonoBehaviour script = behaviour as MonoBehaviour;
					if (script == null) {
						behaviour.EngineUpdate();
					} else if (script.started) {
						Call(script, "Update");
					}
				}
			}
			foreach (MonoBehaviour script in Behaviours().OfType<MonoBehaviour>()) {
				foreach (Coroutine coroutine in script.coroutines.ToList()) {
					if (!coroutine.finished && !script.destroyed && coroutine.lastFrame < Time.frameCount && Time.time >= coroutine.resumeTime - 0.0001f) {
						Advance(script, coroutine);
					}
				}
			}
			FlushDestroy();
			Input.EndFrame();
			if (_pendingLevel != null) {
				string level = _pendingLevel;
				_pendingLevel = null;
				Load(level);
			}
		}

		private static List<Behaviour> Behaviours() {
			return SceneObjects.SelectMany(go => go.components.OfType<Behaviour>()).ToList();
		}

		internal static void Advance(MonoBehaviour script, Coroutine coroutine) {
			coroutine.lastFrame = Time.frameCount;
			bool more = false;
			try {
				more = coroutine.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
			}
			if (!more || coroutine.finished) {
				coroutine.finished = true;
				script.coroutines.Remove(coroutine);
				return;
			}
			WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds, a nested coroutine or WaitForEndOfFrame
			// among them, resumes on the next frame here; Unity waits for a nested coroutine to
			// finish.
			coroutine.resumeTime = wait != null ? Time.time + wait.seconds : Time.time;
		}

		internal static void Register(GameObject go) { _objects.Add(go); }

		internal static void ComponentAdded(Component component) {
			if (!_loading) {
				Wake(component);
			}
		}

		private static void WakeAll(IEnumerable<GameObject> objects) {
			foreach (Component component in objects.SelectMany(go => go.components).ToList()) {
				Wake(component);
			}
		}

		/// <summary>Awake once the object is active, then OnEnable while it is enabled.</summary>
		private static void Wake(Component component) {
			Behaviour behaviour = component as Behaviour;
			if (behaviour == null || component.destroyed || component.gameObject.IsPrefab || !component.gameObject.activeInHierarchy) {
				return;
			}
			MonoBehaviour script = behaviour as MonoBehaviour;
			if (script != null && !script.awakened) {
				script.awakened = true;
				Call(script, "Awake");
			}
			if (behaviour.enabledField && !behaviour.enableCalled && !component.destroyed && component.gameObject.activeInHierarchy) {
				behaviour.enableCalled = true;
				if (script != null) {
					Call(script, "OnEnable");
				}
			}
		}

		private static void Sleep(Behaviour behaviour) {
			if (behaviour.enableCalled) {
				behaviour.enableCalled = false;
				behaviour.EngineDisable();
				if (behaviour is MonoBehaviour) {
					Call((MonoBehaviour)behaviour, "OnDisable");
				}
			}
		}

		internal static void ActivationChanged(List<GameObject> affected, List<GameObject> wasActive) {
			if (_loading || affected[0].IsPrefab) {
				return;
			}
			foreach (GameObject go in affected) {
				bool active = go.activeInHierarchy;
				if (wasActive.Contains(go) && !active) {
					foreach (Behaviour behaviour in go.components.OfType<Behaviour>().ToList()) {
						Sleep(behaviour);
						if (behaviour is MonoBehaviour) {
							((MonoBehaviour)behaviour).StopAllCoroutines();
						}
					}
				} else if (!wasActive.Contains(go) && active) {
					foreach (Component component in go.components.ToList()) {
						Wake(component);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour behaviour) {
			if (_loading || behaviour.gameObject.IsPrefab || !behaviour.gameObject.activeInHierarchy) {
				return;
			}
			if (behaviour.enabledField) {
				Wake(behaviour);
			} else {
				Sleep(behaviour);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (!_methods.TryGetValue(key, out found)) {
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				}
				_methods[key] = found;
			}
			return found;
		}

		/// <summary>Calls a script's method by name, as the engine sends its messages; what it throws
		/// is logged, as Unity does.</summary>
		internal static bool Call(MonoBehaviour script, string name, object value = null) {
			MethodInfo method = FindMethod(script.GetType(), name);
			if (method == null) {
				return false;
			}
			try {
				method.Invoke(script, method.GetParameters().Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static void Destroy(Object obj) {
			if (!ReferenceEquals(obj, null) && !_pendingDestroy.Contains(obj)) {
				_pendingDestroy.Add(obj);
			}
		}

		private static void FlushDestroy() {
			while (_pendingDestroy.Count > 0) {
				Object obj = _pendingDestroy[0];
				_pendingDestroy.RemoveAt(0);
				if (obj is GameObject) {
					DestroyNow((GameObject)obj);
				} else if (obj is Component && !obj.destroyed) {
					DestroyComponent((Component)obj);
				}
			}
		}

		private static void DestroyComponent(Component component) {
			if (component is Behaviour) {
				Sleep((Behaviour)component);
			}
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null && script.awakened) {
				Call(script, "OnDestroy");
			}
			component.destroyed = true;
			component.gameObject.components.Remove(component);
		}

		private static void DestroyNow(GameObject go) {
			if (go.destroyed) {
				return;
			}
			List<GameObject> hierarchy = new List<GameObject>();
			go.transform.CollectHierarchy(hierarchy);
			foreach (GameObject part in hierarchy) {
				foreach (Component component in part.components.ToList()) {
					if (!(component is Transform)) {
						DestroyComponent(component);
					}
				}
			}
			go.transform.SetParent(null, false);
			foreach (GameObject part in hierarchy) {
				part.destroyed = true;
				part.transform.destroyed = true;
				_objects.Remove(part);
			}
		}

		internal static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			bool loading = _loading;
			_loading = true;
			GameObject copy = CloneHierarchy(source, null, copies);
			foreach (KeyValuePair<Object, Object> pair in copies.ToList()) {
				if (pair.Key is Component) {
					CopyFields((Component)pair.Key, (Component)pair.Value, copies);
				}
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			_loading = loading;
			if (!_loading) {
				List<GameObject> hierarchy = new List<GameObject>();
				copy.transform.CollectHierarchy(hierarchy);
				WakeAll(hierarchy);
			}
			return copies[original];
		}

		private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> copies) {
			GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelfField = source.activeSelf;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			if (parent != null) {
				copy.transform.SetParent(parent, false);
			}
			foreach (Component component in source.components.Skip(1).Where(c => !c.destroyed)) {
				copies[component] = copy.AddComponent(component.GetType());
			}
			foreach (Transform child in source.transform.children) {
				CloneHierarchy(child.gameObject, copy.transform, copies);
			}
			return copy;
		}

		private static bool IsEngineType(Type type) { return type.Assembly == typeof(Object).Assembly; }

		private static bool IsSerialized(FieldInfo field) {
			return !field.IsStatic && !field.IsInitOnly && !field.IsNotSerialized
				&& (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
				&& !typeof(Delegate).IsAssignableFrom(field.FieldType);
		}

		private static IEnumerable<FieldInfo> CopiedFields(Type type) {
			bool engine = IsEngineType(type);
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (engine ? !field.IsNotSerialized : IsSerialized(field)) {
						yield return field;
					}
				}
			}
		}

		private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies) {
			foreach (FieldInfo field in CopiedFields(source.GetType())) {
				field.SetValue(copy, CloneValue(field.GetValue(source), copies));
			}
			if (source is Behaviour) {
				((Behaviour)copy).enabledField = ((Behaviour)source).enabledField;
			}
		}

		/// <summary>References into the copied hierarchy point at the copy's parts; lists, arrays and
		/// serializable classes are copied.</summary>
		private static object CloneValue(object value, Dictionary<Object, Object> copies) {
			if (value == null || value is string || value.GetType().IsValueType) {
				return value;
			}
			if (value is Object) {
				Object copy;
				return copies.TryGetValue((Object)value, out copy) ? copy : value;
			}
			if (value is Array) {
				Array array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++) {
					array.SetValue(CloneValue(array.GetValue(i), copies), i);
				}
				return array;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) {
					list.Add(CloneValue(item, copies));
				}
				return list;
			}
			if (value.GetType().IsDefined(typeof(SerializableAttribute), false)) {
				object copy = Activator.CreateInstance(value.GetType(), true);
				foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(IsSerialized)) {
					field.SetValue(copy, CloneValue(field.GetValue(value), copies));
				}
				return copy;
			}
			return value;
		}

		/// <summary>Serialized fields left null are filled as Unity's serializer fills them.</summary>
		internal static void FillSerializedDefaults(Component component) {
			if (IsEngineType(component.GetType())) {
				return;
			}
			foreach (FieldInfo field in CopiedFields(component.GetType())) {
				if (field.GetValue(component) != null) {
					continue;
				}
				Type type = field.FieldType;
				if (type == typeof(string)) {
					field.SetValue(component, string.Empty);
				} else if (type.IsArray) {
					field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
				} else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
					field.SetValue(component, Activator.CreateInstance(type));
				} else if (!typeof(Object).IsAssignableFrom(type) && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)) {
					field.SetValue(component, Activator.CreateInstance(type, true));
				}
			}
		}
	}
}
