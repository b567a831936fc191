// Stand-in for the Unity engine's scene objects: Object (with Unity's == and bool on destroyed
// objects), GameObject, Component, Behaviour, MonoBehaviour (coroutines, messages), Transform and
// RectTransform, and the script attributes. The lifecycle itself runs in EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int _lastId;
		internal readonly int id = ++_lastId;
		internal bool destroyed;

		private string _name;

		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static Object Instantiate(Object original) { return EngineHost.Instantiate(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object copy = EngineHost.Instantiate(original);
			GameObject copyObject = copy as GameObject ?? ((Component)copy).gameObject;
			copyObject.transform.position = position;
			copyObject.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) { EngineHost.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.persistent = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab;
		internal bool persistent;
		internal bool activeSelfField = true;

		/// <summary>
		/// Any string is accepted here, while Unity throws when the assigned tag is not defined in
		/// its tag manager.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components) {
			this.name = name;
			bool rect = components.Contains(typeof(RectTransform));
			Transform t = rect ? new RectTransform() : new Transform();
			t.owner = this;
			this.components.Add(t);
			EngineHost.Register(this);
			foreach (Type type in components) {
				if (type != typeof(RectTransform)) {
					AddComponent(type);
				}
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfField; } }

		public bool activeInHierarchy {
			get {
				Transform parent = transform.parent;
				return activeSelfField && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		/// <summary>Outside the scene: a prefab or a part of one.</summary>
		internal bool IsPrefab { get { return transform.root.gameObject.prefab; } }

		public void SetActive(bool value) {
			if (value == activeSelfField) {
				return;
			}
			List<GameObject> affected = new List<GameObject>();
			transform.CollectHierarchy(affected);
			List<GameObject> wasActive = affected.Where(go => go.activeInHierarchy).ToList();
			activeSelfField = value;
			EngineHost.ActivationChanged(affected, wasActive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type, true);
			component.owner = this;
			EngineHost.FillSerializedDefaults(component);
			components.Add(component);
			EngineHost.ComponentAdded(component);
			return component;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public Component GetComponent(string type) {
			return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		}

		public T[] GetComponents<T>() {
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() {
			List<GameObject> objects = new List<GameObject>();
			transform.CollectHierarchy(objects);
			return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
		}

		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				if (t.gameObject.activeInHierarchy) {
					T found = t.gameObject.GetComponent<T>();
					if (found != null) {
						return found;
					}
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value) {
			bool received = false;
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>()) {
				received |= EngineHost.Call(behaviour, methodName, value);
			}
			if (!received) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name) {
			return EngineHost.SceneObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>
		/// A tag that no object carries gives an empty array here, while Unity throws for a tag
		/// that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return EngineHost.SceneObjects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		/// <summary>The object's name.</summary>
		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		/// <summary>OnEnable has run and OnDisable not since.</summary>
		[NonSerialized] internal bool enableCalled;

		public bool enabled {
			get { return enabledField; }
			set {
				if (value != enabledField) {
					enabledField = value;
					EngineHost.EnabledChanged(this);
				}
			}
		}

		public bool isActiveAndEnabled { get { return enabledField && owner.activeInHierarchy; } }

		/// <summary>What the engine does for this component each frame.</summary>
		internal virtual void EngineUpdate() { }

		/// <summary>What the engine does when this component stops running.</summary>
		internal virtual void EngineDisable() { }
	}

	public class Coroutine
	{
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal float resumeTime;
		internal int lastFrame;
		internal bool finished;

		internal Coroutine(IEnumerator routine, string methodName) {
			this.routine = routine;
			this.methodName = methodName;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awakened;
		[NonSerialized] internal bool started;
		[NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

		public Coroutine StartCoroutine(string methodName) {
			MethodInfo method = EngineHost.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)method.Invoke(this, null), methodName);
		}

		private Coroutine StartCoroutine(IEnumerator routine, string methodName) {
			if (!owner.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(routine, methodName);
			coroutines.Add(coroutine);
			EngineHost.Advance(this, coroutine);
			return coroutine;
		}

		public void StopCoroutine(string methodName) {
			foreach (Coroutine coroutine in coroutines.Where(c => c.methodName == methodName)) {
				coroutine.finished = true;
			}
			coroutines.RemoveAll(c => c.finished);
		}

		public void StopAllCoroutines() {
			foreach (Coroutine coroutine in coroutines) {
				coroutine.finished = true;
			}
			coroutines.Clear();
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentField;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentField; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return parentField == null ? this : parentField.root; } }

		public Vector3 position {
			get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
			set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 lossyScale {
			get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public int childCount { get { return children.Count; } }

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 local = localRotation * Vector3.Scale(localScale, point) + localPosition;
			return parentField == null ? local : parentField.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 local = parentField == null ? point : parentField.InverseTransformPoint(point);
			Vector3 unrotated = Quaternion.Inverse(localRotation) * (local - localPosition);
			return new Vector3(unrotated.x / localScale.x, unrotated.y / localScale.y, unrotated.z / localScale.z);
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays) {
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if (parentField != null) {
				parentField.children.Remove(this);
			}
			parentField = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
			}
		}

		/// <summary>
		/// A root object keeps its place in this stub, while Unity also reorders root objects
		/// within the scene.
		/// </summary>
		public void SetAsFirstSibling() {
			if (parentField != null) {
				parentField.children.Remove(this);
				parentField.children.Insert(0, this);
			}
		}

		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name) {
			Transform current = this;
			foreach (string part in name.Split('/')) {
				current = current.children.FirstOrDefault(c => c.gameObject.name == part);
				if (current == null) {
					return null;
				}
			}
			return current;
		}

		public Transform FindChild(string name) { return Find(name); }

		/// <summary>
		/// Iterating a copy lets a loop reparent or remove children safely here. Unity's enumerator
		/// reads the live child list by index, so changing the children during a foreach there
		/// skips entries.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }

		public void Translate(Vector3 translation) { position += rotation * translation; }

		internal void CollectHierarchy(List<GameObject> into) {
			into.Add(gameObject);
			foreach (Transform child in children) {
				child.CollectHierarchy(into);
			}
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// Both are plain fields in this stub with no link to localPosition or anchors. In Unity,
		/// anchoredPosition3D moves the object and sizeDelta sets its rectangle relative to the
		/// anchors.
		/// </summary>
		public Vector2 sizeDelta;
		public Vector3 anchoredPosition3D;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type argument is discarded in this stub, while Unity's attribute keeps the required
		/// types.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}
