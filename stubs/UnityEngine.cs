// A stand-in for the Unity engine, which is not on these machines: only the UnityEngine members that
// the scripts in src/ call, the engine's frame loop (Engine.Frame) and the hooks a host needs. It
// draws nothing and detects no collisions: a host delivers contacts and clicks.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class SerializeField : System.Attribute {}

/// <summary>The engine's part: the objects in play, the frame loop and the destroys that are due.</summary>
public static class Engine {
	public static List<GameObject> objects = new List<GameObject>();
	public static Dictionary<string, float> axes = new Dictionary<string, float>();
	internal static List<(GameObject obj, float due)> s_due = new List<(GameObject, float)>();
	internal static HashSet<(int, int)> s_ignoredLayers = new HashSet<(int, int)>();

	public static void Reset() {
		objects.Clear();
		axes.Clear();
		s_due.Clear();
		s_ignoredLayers.Clear();
		Time.time = 0;
		Application.quitRequested = false;
	}

	/// <summary>
	/// Plays one frame of dt seconds. Contacts come after Start and before Update, as the physics
	/// step's do; a component updates only once it has started.
	/// </summary>
	public static void Frame(float dt, System.Action contacts = null) {
		Time.deltaTime = dt;
		Time.time += dt;
		foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.m_started)) {
			behaviour.m_started = true;
			Call(behaviour, "Start");
		}
		contacts?.Invoke();
		foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.m_started)) {
			Call(behaviour, "Update");
		}
		foreach (Rigidbody2D body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null)) {
			body.transform.position = body.transform.position + (Vector3)body.velocity * dt;
		}
		foreach (var destroy in s_due.Where(d => d.due <= Time.time).ToList()) {
			s_due.Remove(destroy);
			Remove(destroy.obj);
		}
	}

	static IEnumerable<MonoBehaviour> Behaviours() {
		return objects.ToList().Where(o => !o.m_destroyed && o.activeInHierarchy)
			.SelectMany(o => o.m_components.ToList()).OfType<MonoBehaviour>();
	}

	internal static void Remove(GameObject go) {
		go.m_destroyed = true;
		objects.Remove(go);
		go.transform.SetParent(null);
		foreach (Transform child in go.transform.m_children.ToList()) {
			Remove(child.gameObject);
		}
	}

	/// <summary>Calls a script's own handler by name, as the engine's messages do.</summary>
	internal static void Call(object target, string method, object arg = null) {
		MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		info?.Invoke(target, info.GetParameters().Length == 0 ? null : new[] { arg });
	}
}

public class Object {
	internal virtual bool destroyed => false;

	public static implicit operator bool(Object o) => o != null && !o.destroyed;

	/// <summary>
	/// Only a GameObject can be destroyed here, and a component fails the cast, unlike Unity, which
	/// removes just that component; no OnDestroy is sent either.
	/// </summary>
	public static void Destroy(Object obj, float t = 0) {
		Engine.s_due.Add(((GameObject)obj, Time.time + t));
	}

	public static void DontDestroyOnLoad(Object target) {
		((GameObject)target).m_keep = true;
	}

	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
		GameObject copy = new GameObject(original.name) { tag = original.tag };
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		// Components are copied shallowly and child objects are not copied at all, unlike Unity,
		// which clones serialized fields and the whole hierarchy.
		foreach (Component component in original.m_components) {
			Component clone = (Component)component.MemberwiseClone();
			clone.gameObject = copy;
			copy.m_components.Add(clone);
			Engine.Call(clone, "Awake");
		}
		return copy;
	}
}

public class GameObject : Object {
	public string name;
	public string tag = "Untagged";
	public Transform transform;
	internal bool m_active = true, m_destroyed, m_keep;
	internal List<Component> m_components = new List<Component>();

	public GameObject(string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		Engine.objects.Add(this);
	}

	internal override bool destroyed => m_destroyed;
	public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

	/// <summary>
	/// Only the flag changes; Unity also sends OnEnable or OnDisable.
	/// </summary>
	public void SetActive(bool value) => m_active = value;

	public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

	public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();

	public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();

	public T AddComponent<T>() where T : Component, new() {
		T component = new T { gameObject = this };
		m_components.Add(component);
		Engine.Call(component, "Awake");
		return component;
	}

	public void SendMessage(string methodName, object value) {
		foreach (Component component in m_components.ToList()) {
			Engine.Call(component, methodName, value);
		}
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	internal override bool destroyed => gameObject.m_destroyed;

	public T GetComponent<T>() => gameObject.GetComponent<T>();

	public T GetComponentInParent<T>() where T : class {
		return GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
	}

	public T GetComponentInChildren<T>() where T : class {
		return GetComponent<T>() ?? transform.m_children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
	}
}

public class MonoBehaviour : Component {
	internal bool m_started;
}

public class Transform : Component {
	/// <summary>
	/// Position is not tied to the parent here: moving a parent leaves its children where they are,
	/// unlike Unity, where position is in world space.
	/// </summary>
	public Vector3 position;
	public Vector3 eulerAngles;
	public Transform parent { get; private set; }
	internal List<Transform> m_children = new List<Transform>();

	public Quaternion rotation {
		get { return new Quaternion { m_eulerAngles = eulerAngles }; }
		set { eulerAngles = value.m_eulerAngles; }
	}

	/// <summary>The x axis turned by the y and z angles (the 2D scripts turn nothing about x).</summary>
	public Vector3 right {
		get {
			double y = eulerAngles.y * System.Math.PI / 180, z = eulerAngles.z * System.Math.PI / 180;
			return new Vector3((float)(System.Math.Cos(z) * System.Math.Cos(y)), (float)System.Math.Sin(z), (float)(-System.Math.Cos(z) * System.Math.Sin(y)));
		}
		set { eulerAngles = new Vector3(0, 0, (float)(System.Math.Atan2(value.y, value.x) * 180 / System.Math.PI)); }
	}

	public void SetParent(Transform newParent) {
		parent?.m_children.Remove(this);
		parent = newParent;
		parent?.m_children.Add(this);
	}

	public Transform FindChild(string name) => m_children.FirstOrDefault(c => c.gameObject.name == name);
}

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero => new Vector2(0, 0);
	public float sqrMagnitude => x * x + y * y;
	public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
	/// <summary>
	/// Exact comparison, unlike Unity, whose == counts vectors closer than a tiny epsilon as equal.
	/// </summary>
	public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
	public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
	public override bool Equals(object o) => o is Vector2 v && v == this;
	public override int GetHashCode() => (x, y).GetHashCode();
	public override string ToString() => $"({x:0.00}, {y:0.00})";
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
	public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
}

/// <summary>Holds the Euler angles it stands for.</summary>
public struct Quaternion {
	internal Vector3 m_eulerAngles;
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color grey => new Color(0.5f, 0.5f, 0.5f);
}

public struct Bounds {
	public Vector3 min, max;
}

public struct Ray {}

public class Sprite : Object {
	public Bounds bounds;
}

public class SpriteRenderer : Component {
	public bool enabled = true;
	public Sprite sprite;
}

public class Rigidbody2D : Component {
	public Vector2 velocity;
}

public class Collider2D : Component {
	public bool isTrigger;
}

public class EdgeCollider2D : Collider2D {
	public Vector2[] points;
}

public class Collision2D {
	public GameObject gameObject;
}

public class Animator : Component {
	Dictionary<string, float> m_floats = new Dictionary<string, float>();
	public string state;
	public void SetFloat(string name, float value) => m_floats[name] = value;
	public float GetFloat(string name) => m_floats[name];
	public void Play(string stateName) => state = stateName;
}

public class Camera : Component {
	public Ray ViewportPointToRay(Vector3 position) => new Ray();
}

public static class Physics {
	/// <summary>There are no 3D colliders here, so nothing is hit.</summary>
	public static bool Raycast(Ray ray) => false;
}

public static class Physics2D {
	/// <summary>
	/// Stores the ordered pair, so (9, 8) is not ignored after (8, 9), unlike Unity, whose layer
	/// matrix is symmetric.
	/// </summary>
	public static void IgnoreLayerCollision(int layer1, int layer2) => Engine.s_ignoredLayers.Add((layer1, layer2));
	public static bool GetIgnoreLayerCollision(int layer1, int layer2) => Engine.s_ignoredLayers.Contains((layer1, layer2));
}

public static class Time {
	public static float time { get; internal set; }
	public static float deltaTime { get; internal set; }
}

public static class Input {
	/// <summary>
	/// Returns the set value at once, unlike Unity, which smooths axes bound to keys toward it.
	/// </summary>
	public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out float value) ? value : 0;
}

public static class Random {
	static System.Random s_random = new System.Random();
	public static int Range(int min, int max) => s_random.Next(min, max);
}

public static class Mathf {
	public static float Abs(float f) => System.Math.Abs(f);
	/// <summary>
	/// Throws when min is above max, unlike Unity's Mathf.Clamp.
	/// </summary>
	public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);
}

public static class Debug {
	public static void Log(object message) => System.Console.WriteLine(message);
}

public static class Application {
	/// <summary>Set by Quit; a host ends when it sees it.</summary>
	public static bool quitRequested { get; internal set; }
	public static void Quit() => quitRequested = true;
}
}

namespace UnityEngine.UI {

public class Text : Component {
	public string text = "";
	public Color color = new Color(1, 1, 1);
}

public class Image : Component {
	public float fillAmount = 1;
}

public class Button : Component {
	public bool interactable = true;
	public System.Action onClick;
}
}

namespace UnityEngine.SceneManagement {

public struct Scene {
	public string name;
}

public static class SceneManager {
	static Scene s_activeScene;

	/// <summary>The host builds the new scene's objects here.</summary>
	public static System.Action<Scene> sceneLoaded;

	public static Scene GetActiveScene() => s_activeScene;

	/// <summary>Removes the old scene's objects, all but those kept by DontDestroyOnLoad.</summary>
	public static void LoadScene(string sceneName) {
		// The new scene is built at once, inside this call, unlike Unity, which finishes loading
		// in the next frame.
		foreach (GameObject go in Engine.objects.Where(o => o.transform.parent == null && !o.m_keep).ToList()) {
			Engine.Remove(go);
		}
		s_activeScene = new Scene { name = sceneName };
		sceneLoaded?.Invoke(s_activeScene);
	}
}
}
