// Stand-in for the game engine's values, time, input, saved values, log, drawing, sound and
// animation: no renderer, sound device or input device, only what the scripts call. See
// shared/ENGINE.md.
namespace UnityEngine;

public struct Vector3 {
	public float x, y, z;

	public Vector3 (float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
	public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
}

public struct Vector2 {
	public float x, y;

	public Vector2 (float x, float y) {
		this.x = x;
		this.y = y;
	}

	public static Vector2 right { get { return new Vector2 (1, 0); } }
	public static Vector2 up { get { return new Vector2 (0, 1); } }
	public static Vector2 down { get { return new Vector2 (0, -1); } }
}

public struct Quaternion {
	public static Quaternion identity;
}

public struct Color {
	public float r, g, b, a;

	public Color (float r, float g, float b, float a) {
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	public static Color red { get { return new Color (1, 0, 0, 1); } }
	public static Color green { get { return new Color (0, 1, 0, 1); } }
}

public struct Rect {
	public Rect (float x, float y, float width, float height) {
	}
}

public static class Mathf {
	public static float Floor (float f) { return MathF.Floor (f); }
	public static float Min (params float[] values) { return values.Min (); }
	// A half goes to the even neighbour.
	public static float Round (float f) { return MathF.Round (f); }
	public static float Clamp01 (float value) { return Math.Clamp (value, 0f, 1f); }
	public static float PingPong (float t, float length) { return length - MathF.Abs (t % (2 * length) - length); }

	// A critically damped spring toward target, stepped by one frame.
	public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime) {
		float omega = 2f / smoothTime, x = omega * Time.deltaTime;
		float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
		float change = current - target, step = (currentVelocity + omega * change) * Time.deltaTime;
		currentVelocity = (currentVelocity - omega * step) * decay;
		return target + (change + step) * decay;
	}
}

public static class Random {
	static System.Random generator = new System.Random ();

	public static int Range (int min, int max) { return generator.Next (min, max); }
}

// One fixed step a frame.
public static class Time {
	public const float deltaTime = 0.02f;
	internal static float levelStart;

	public static float time { get { return Engine.frame * deltaTime; } }
	public static float timeSinceLevelLoad { get { return time - levelStart; } }
}

public enum KeyCode { Space, Return, Mouse0 }

// The host presses a key or the mouse (Mouse0) for one frame.
public static class Input {
	internal static HashSet<KeyCode> pressed = new HashSet<KeyCode> ();

	public static void Press (KeyCode key) { pressed.Add (key); }
	public static bool GetKeyDown (KeyCode key) { return pressed.Contains (key); }
	public static bool GetKey (KeyCode key) { return pressed.Contains (key); }
	public static bool GetMouseButtonDown (int button) { return pressed.Contains (KeyCode.Mouse0 + button); }
	public static bool GetMouseButton (int button) { return pressed.Contains (KeyCode.Mouse0 + button); }
}

// Kept for the run, and in a file of key=value lines when the host gives one.
public static class PlayerPrefs {
	static Dictionary<string, int> values = new Dictionary<string, int> ();
	static string file;

	public static void UseFile (string path) {
		file = path;
		values = File.Exists (path) ? File.ReadLines (path).Select (line => line.Split ('=')).ToDictionary (pair => pair [0], pair => int.Parse (pair [1])) : new Dictionary<string, int> ();
	}

	public static int GetInt (string key) {
		values.TryGetValue (key, out var value);
		return value;
	}

	public static void SetInt (string key, int value) {
		values [key] = value;
		if (file != null) File.WriteAllLines (file, values.Select (pair => pair.Key + "=" + pair.Value));
	}
}

public static class Debug {
	public static void Log (object message) { Console.WriteLine (message); }
	public static void LogError (object message) { Console.WriteLine ("error: " + message); }
	public static void DrawRay (Vector2 start, Vector2 direction, Color color) { }
	public static void DrawRay (Vector3 start, Vector3 direction, Color color) { }
}

public static class Screen {
	public static int width = 800, height = 600;
}

public class Texture2D : Object {
}

public class Camera : Component {
}

// Draws nothing; color keeps the last alpha, so the host can show the fade.
public static class GUI {
	public static Color color = new Color (1, 1, 1, 1);
	public static int depth;

	public static void DrawTexture (Rect position, Texture2D image) { }
}

public class AudioClip : Object {
}

// No sound device: a played clip is written by its name.
public class AudioSource : Component {
	public void PlayOneShot (AudioClip clip) { Console.WriteLine ("sound: " + clip.name); }
	public void PlayOneShot (AudioClip clip, float volumeScale) { PlayOneShot (clip); }
	public void Stop () { Console.WriteLine ("music stopped"); }
}

public class Animator : Component {
	Dictionary<string, bool> values = new Dictionary<string, bool> ();

	public void SetBool (string name, bool value) { values [name] = value; }
}
