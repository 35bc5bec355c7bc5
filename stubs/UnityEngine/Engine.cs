// Stand-in for the game engine's objects, scenes, frames and coroutines: not the engine, only what
// the game's scripts and the host's part (example/, tests/) call. See shared/ENGINE.md.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object {
	public string name;

	/// <summary>
	/// Unlike Unity, this stub ignores the rotation and calls no Awake on the copy's scripts. It
	/// also copies component fields as they are, so references to objects inside the original still
	/// point into the original instead of into the copy.
	/// </summary>
	public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
		var copy = Engine.Copy (original, null);
		copy.transform.position = position;
		return copy;
	}

	// Takes effect at the end of the frame.
	public static void Destroy (GameObject obj) {
		Engine.removals.Add (obj);
	}
}

public class Component : Object {
	public GameObject gameObject;

	public Transform transform { get { return gameObject.transform; } }

	public T GetComponent<T> () {
		return gameObject.GetComponent<T> ();
	}

	internal Component CopyTo (GameObject copy) {
		var component = (Component) MemberwiseClone ();
		component.gameObject = copy;
		return component;
	}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool started;

	public void StartCoroutine (IEnumerator routine) {
		var running = new Engine.Routine { owner = this, body = routine };
		Engine.routines.Add (running);
		Engine.Step (running);
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	public int layer;
	internal bool active = true, destroyed;
	internal List<Component> components = new List<Component> ();

	public Transform transform { get; }

	public GameObject (string name) {
		this.name = name;
		transform = AddComponent<Transform> ();
		Engine.objects.Add (this);
	}

	public bool activeInHierarchy {
		get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
	}

	public void SetActive (bool value) {
		// Unlike Unity, no OnEnable or OnDisable is sent here, and coroutines of a deactivated
		// object keep running.
		active = value;
	}

	public bool CompareTag (string tag) {
		return this.tag == tag;
	}

	public T GetComponent<T> () {
		return components.OfType<T> ().FirstOrDefault ();
	}

	public T[] GetComponents<T> () {
		return components.OfType<T> ().ToArray ();
	}

	public T AddComponent<T> () where T : Component, new () {
		// Unlike Unity, Awake and OnEnable are not called when the component is added; Start still
		// runs on the next frame.
		var component = new T { gameObject = this };
		components.Add (component);
		return component;
	}

	public static GameObject Find (string name) {
		return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
	}
}

// No rotation or scale is applied: a child's position is its parent's plus its own offset.
public class Transform : Component {
	Vector3 offset;
	Transform parentTransform;
	internal List<Transform> children = new List<Transform> ();
	public Vector3 localScale = new Vector3 (1, 1, 1);

	Vector3 origin { get { return parent == null ? new Vector3 (0, 0, 0) : parent.position; } }

	public Vector3 position {
		get { return new Vector3 (origin.x + offset.x, origin.y + offset.y, origin.z + offset.z); }
		set { offset = new Vector3 (value.x - origin.x, value.y - origin.y, value.z - origin.z); }
	}

	// Keeps the world position, as the editor does.
	public Transform parent {
		get { return parentTransform; }
		set {
			var keep = position;
			parentTransform?.children.Remove (this);
			parentTransform = value;
			value?.children.Add (this);
			position = keep;
		}
	}
}

public class WaitForSeconds {
	internal float seconds;

	public WaitForSeconds (float seconds) {
		this.seconds = seconds;
	}
}

public class WaitForEndOfFrame {
}

// The host's part: the current scene's objects, prefabs kept outside it, and the frame.
public static class Engine {
	public static List<GameObject> objects = new List<GameObject> ();
	internal static List<GameObject> removals = new List<GameObject> ();
	internal static List<Routine> routines = new List<Routine> ();
	internal static int frame;

	internal class Routine {
		public MonoBehaviour owner;
		public IEnumerator body;
		public float until;
		public int frame;
		public bool endOfFrame;
	}

	public static void Prefab (GameObject prefab) {
		foreach (var o in Family (prefab)) objects.Remove (o);
	}

	public static void Frame () {
		Send (objects, "Start");
		Send (objects, "FixedUpdate");
		Physics2D.Step ();
		Send (objects, "Update");
		Resume (false);
		Send (objects, "OnGUI");
		Resume (true);
		foreach (var o in removals.SelectMany (Family).ToList ()) {
			objects.Remove (o);
			o.destroyed = true;
		}
		removals.Clear ();
		frame++;
		Input.pressed.Clear ();
		if (SceneManager.pending != null) Load ();
	}

	static void Load () {
		foreach (var o in objects) o.destroyed = true;
		objects.Clear ();
		SceneManager.active = new Scene { name = SceneManager.pending };
		SceneManager.pending = null;
		Time.levelStart = Time.time;
		SceneManager.builders [SceneManager.active.name] ();
		Send (objects, "OnLevelWasLoaded");
	}

	// Messages go to enabled behaviours of active objects, found by name, public or not.
	internal static void Send (IEnumerable<GameObject> to, string message, params object[] args) {
		foreach (var behaviour in to.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ()) {
			if (!behaviour.enabled || !behaviour.gameObject.activeInHierarchy) continue;
			if (message == "Start") {
				if (behaviour.started) continue;
				behaviour.started = true;
			}
			behaviour.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (behaviour, args);
		}
	}

	internal static List<T> Live<T> () {
		return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToList ();
	}

	internal static void Step (Routine routine) {
		if (!routine.body.MoveNext ()) {
			routines.Remove (routine);
			return;
		}
		var wait = routine.body.Current;
		routine.frame = frame;
		routine.endOfFrame = wait is WaitForEndOfFrame;
		routine.until = wait is WaitForSeconds seconds ? Time.time + seconds.seconds : 0;
	}

	static void Resume (bool endOfFrame) {
		routines.RemoveAll (r => r.owner.gameObject.destroyed);
		foreach (var routine in routines.ToList ()) {
			if (routine.endOfFrame == endOfFrame && (endOfFrame || routine.frame < frame && Time.time >= routine.until)) Step (routine);
		}
	}

	static IEnumerable<GameObject> Family (GameObject root) {
		return root.transform.children.SelectMany (child => Family (child.gameObject)).Prepend (root);
	}

	internal static GameObject Copy (GameObject original, Transform parent) {
		var copy = new GameObject (original.name) { tag = original.tag, layer = original.layer, active = original.active };
		copy.transform.position = original.transform.position;
		copy.transform.localScale = original.transform.localScale;
		copy.transform.parent = parent;
		copy.components.AddRange (original.components.Skip (1).Select (c => c.CopyTo (copy)));
		foreach (var child in original.transform.children) Copy (child.gameObject, copy.transform);
		return copy;
	}
}
