// Stand-in for the Unity engine's built-in components: Camera (a perspective projection),
// BoxCollider and Physics (raycasts, trigger messages), Rigidbody, NavMeshAgent (walks straight to
// its destination), NavMeshObstacle, Animator (parameters, and clip events that the host attaches),
// Animation, AudioSource (knows what it plays), and renderers, materials, shaders and sprites as
// plain values: nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in EngineHost.SceneObjects) {
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera camera = go.GetComponent<Camera>();
						if (camera != null && camera.enabled) {
							return camera;
						}
					}
				}
				return null;
			}
		}

		private float Tangent { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }
		private float Aspect { get { return Screen.width / (float)Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / (local.z * Tangent * Aspect) * 0.5f + 0.5f, local.y / (local.z * Tangent) * 0.5f + 0.5f, local.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position) {
			return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		public Ray ScreenPointToRay(Vector3 position) {
			// The ray starts at the camera's own position in this stub, while Unity starts it on
			// the near clip plane.
			Vector3 direction = new Vector3((position.x / Screen.width * 2f - 1f) * Tangent * Aspect, (position.y / Screen.height * 2f - 1f) * Tangent, 1f);
			return new Ray(transform.position, transform.rotation * direction);
		}
	}

	public struct Bounds
	{
		public Vector3 min;
		public Vector3 max;

		internal bool Intersects(Bounds other) {
			return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;
		}

		/// <summary>Where the ray enters the box, or -1 when it misses or starts inside.</summary>
		internal float Enter(Ray ray) {
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] low = { min.x, min.y, min.z };
			float[] high = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(direction[i]) < 1e-8f) {
					if (origin[i] < low[i] || origin[i] > high[i]) {
						return -1;
					}
					continue;
				}
				float a = (low[i] - origin[i]) / direction[i];
				float b = (high[i] - origin[i]) / direction[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			return near <= far && near > 0 ? near : -1;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The world box around the collider.</summary>
		public virtual Bounds bounds { get { return new Bounds { min = transform.position, max = transform.position }; } }

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.IsPrefab; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds {
			get {
				Vector3 half = size / 2f;
				Bounds box = new Bounds { min = Vector3.one * float.PositiveInfinity, max = Vector3.one * float.NegativeInfinity };
				for (int i = 0; i < 8; i++) {
					Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
					Vector3 world = transform.TransformPoint(corner);
					box.min = Vector3.Min(box.min, world);
					box.max = Vector3.Max(box.max, world);
				}
				return box;
			}
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>Layer 2, "Ignore Raycast", is left out of raycasts, as Unity's default mask does.</summary>
		private const int IGNORE_RAYCAST_LAYER = 2;

		internal static readonly HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

		private static List<Collider> LiveColliders() {
			return EngineHost.SceneObjects.SelectMany(go => go.GetComponents<Collider>()).Where(c => c.Live).ToList();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider collider in LiveColliders().Where(c => c.gameObject.layer != IGNORE_RAYCAST_LAYER)) {
				// Each collider is hit as its world axis-aligned box, so a rotated BoxCollider is
				// hit anywhere in that larger box; Unity tests the collider's own shape.
				float distance = collider.bounds.Enter(ray);
				if (distance >= 0 && distance <= maxDistance && distance < hitInfo.distance) {
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, distance = distance, collider = collider };
				}
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) {
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, maxDistance);
		}

		/// <summary>Each frame, overlaps with a trigger send OnTriggerEnter, OnTriggerStay and
		/// OnTriggerExit to both objects.</summary>
		internal static void Simulate() {
			List<Collider> colliders = LiveColliders();
			HashSet<Tuple<Collider, Collider>> current = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i];
					Collider b = colliders[j];
					// Trigger messages need no Rigidbody in this stub; Unity sends them only where
					// one of the two objects has a Rigidbody.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds)) {
						current.Add(a.id < b.id ? Tuple.Create(a, b) : Tuple.Create(b, a));
					}
				}
			}
			List<Tuple<Collider, Collider>> ended = contacts.Where(pair => !current.Contains(pair)).ToList();
			foreach (Tuple<Collider, Collider> pair in current.OrderBy(p => p.Item1.id).ThenBy(p => p.Item2.id)) {
				Send(pair, contacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			}
			foreach (Tuple<Collider, Collider> pair in ended) {
				if (pair.Item1.Live && pair.Item2.Live) {
					Send(pair, "OnTriggerExit");
				}
			}
			contacts.Clear();
			contacts.UnionWith(current);
		}

		private static void Send(Tuple<Collider, Collider> pair, string message) {
			foreach (MonoBehaviour script in pair.Item1.gameObject.GetComponents<MonoBehaviour>()) {
				EngineHost.Call(script, message, pair.Item2);
			}
			foreach (MonoBehaviour script in pair.Item2.gameObject.GetComponents<MonoBehaviour>()) {
				EngineHost.Call(script, message, pair.Item1);
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool detectCollisions = true;
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		[NonSerialized] private bool _hasPath;
		[NonSerialized] private bool _stopped;
		[NonSerialized] private Vector3 _destination;

		public bool SetDestination(Vector3 target) {
			if (!isActiveAndEnabled) {
				Debug.LogError("\"SetDestination\" can only be called on an active agent.");
				return false;
			}
			// It walks on the floor: the destination is taken at the agent's own height.
			_destination = new Vector3(target.x, transform.position.y, target.z);
			_hasPath = true;
			return true;
		}

		public void Stop() {
			if (!isActiveAndEnabled) {
				Debug.LogError("\"Stop\" can only be called on an active agent.");
			}
			_stopped = true;
		}

		public void Resume() { _stopped = false; }

		/// <summary>Walks in a straight line at its speed and stops within stoppingDistance.</summary>
		internal override void EngineUpdate() {
			if (!_hasPath || _stopped) {
				return;
			}
			// It walks straight at a steady speed, with no acceleration, turning or avoidance, and
			// passes through any geometry in the way; Unity's agent follows a path on the baked
			// NavMesh.
			transform.position = Vector3.MoveTowards(transform.position, _destination, speed * Time.deltaTime);
			float remaining = Vector3.Distance(transform.position, _destination);
			if (remaining < stoppingDistance || remaining < 1e-4f) {
				_hasPath = false;
			}
		}

		internal override void EngineDisable() { _hasPath = false; }
	}

	public class NavMeshObstacle : Behaviour
	{
	}

	public struct AnimatorStateInfo
	{
		private readonly string _name;

		internal AnimatorStateInfo(string name) { _name = name; }

		public bool IsName(string name) { return _name == name; }
	}

	public class Animator : Behaviour
	{
		private class ClipEvent
		{
			public string parameter;
			public bool value;
			public float delay;
			public string function;
		}

		public bool logWarnings = true;
		private List<ClipEvent> _clipEvents = new List<ClipEvent>();
		[NonSerialized] private Dictionary<string, bool> _parameters = new Dictionary<string, bool>();
		[NonSerialized] private List<KeyValuePair<float, string>> _pending = new List<KeyValuePair<float, string>>();
		[NonSerialized] private string _state = string.Empty;

		/// <summary>
		/// Fixed at one layer, named Base Layer, whatever the controller holds; Unity reads the
		/// layers from the controller.
		/// </summary>
		public int layerCount { get { return 1; } }

		public int GetLayerIndex(string layerName) { return layerName == "Base Layer" ? 0 : -1; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			if (layerIndex != 0) {
				throw new ArgumentOutOfRangeException("layerIndex");
			}
			// The state here is the name of the last trigger set, and no transitions run; Unity
			// reports the controller's current state.
			return new AnimatorStateInfo(_state);
		}

		public bool GetBool(string name) {
			bool value;
			return _parameters.TryGetValue(name, out value) && value;
		}

		public void SetBool(string name, bool value) {
			if (GetBool(name) != value) {
				_parameters[name] = value;
				Play(name, value);
			}
		}

		public void SetTrigger(string name) {
			_state = name;
			Play(name, true);
		}

		/// <summary>The host's: when the parameter takes the value, the function is sent to this
		/// object after the delay, as a clip's animation event is.</summary>
		public void AddClipEvent(string parameter, bool value, float delay, string function) {
			_clipEvents.Add(new ClipEvent { parameter = parameter, value = value, delay = delay, function = function });
		}

		private void Play(string parameter, bool value) {
			if (!isActiveAndEnabled) {
				return;
			}
			foreach (ClipEvent clipEvent in _clipEvents.Where(e => e.parameter == parameter && e.value == value)) {
				_pending.Add(new KeyValuePair<float, string>(Time.time + clipEvent.delay, clipEvent.function));
			}
		}

		internal override void EngineUpdate() {
			List<KeyValuePair<float, string>> due = _pending.Where(e => e.Key <= Time.time + 0.0001f).OrderBy(e => e.Key).ToList();
			foreach (KeyValuePair<float, string> clipEvent in due) {
				_pending.Remove(clipEvent);
				gameObject.SendMessage(clipEvent.Value);
			}
		}

		internal override void EngineDisable() { _pending.Clear(); }
	}

	public class AnimationClip : Object
	{
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		private List<AnimationClip> _clips = new List<AnimationClip>();

		public void AddClip(AnimationClip clip, string newName) {
			clip.name = newName;
			_clips.Add(clip);
		}

		public AnimationClip GetClip(string name) { return _clips.FirstOrDefault(c => c.name == name); }

		/// <summary>Nothing is animated; false when there is no clip.</summary>
		public bool Play() { return clip != null; }
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds.</summary>
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		[NonSerialized] private bool _playing;
		[NonSerialized] private float _endTime;

		public bool isPlaying { get { return _playing && (loop || Time.time < _endTime); } }

		public void Play() {
			if (clip != null) {
				_playing = true;
				_endTime = Time.time + clip.length;
				EngineHost.Sounds.Add(clip.name);
			}
		}

		public void PlayOneShot(AudioClip clip) {
			if (clip != null) {
				_playing = true;
				_endTime = Math.Max(_endTime, Time.time + clip.length);
				EngineHost.Sounds.Add(clip.name);
			}
		}

		public void Stop() { _playing = false; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, where Find gives null for a
		/// shader it does not know.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		private Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source) {
			shader = source.shader;
			color = source.color;
			_offsets = new Dictionary<string, Vector2>(source._offsets);
		}

		public void SetTextureOffset(string name, Vector2 offset) { _offsets[name] = offset; }

		public Vector2 GetTextureOffset(string name) {
			Vector2 offset;
			return _offsets.TryGetValue(name, out offset) ? offset : Vector2.zero;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] private Material _instance;

		/// <summary>Reading it makes the renderer's own copy of its material.</summary>
		public Material material {
			get {
				if (_instance == null) {
					_instance = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
					sharedMaterial = _instance;
				}
				return _instance;
			}
			set {
				_instance = value;
				sharedMaterial = value;
			}
		}

		/// <summary>
		/// True here whenever the renderer is enabled and its object active; Unity's isVisible is
		/// true only while some camera renders it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Sprite : Object
	{
	}
}
