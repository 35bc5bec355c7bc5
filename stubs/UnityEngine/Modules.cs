// Stand-in for the game engine's UI, scene loading and ad service modules, and the assertions
// namespace that one script names: only what the scripts and the host's part call. See
// shared/ENGINE.md.
namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	// The host wires onClick and clicks a shown button by calling it.
	public class Button : Component {
		public Action onClick;
	}

	public class Toggle : Behaviour {
		public bool isOn;
		public Action onValueChanged;

		// A click on an enabled toggle flips it and runs what the host wired to it.
		public void Click () {
			if (!enabled) return;
			isOn = !isOn;
			onValueChanged ();
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	// The host registers a builder for each scene name; a load takes effect at the end of the frame.
	public static class SceneManager {
		public static Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		internal static string pending;
		internal static Scene active;

		public static void LoadScene (string sceneName) { pending = sceneName; }
		public static Scene GetActiveScene () { return active; }
	}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	// The ad service is not rebuilt: a video is ready and plays to the end, unless a test sets
	// ready or result.
	public static class Advertisement {
		public static bool ready = true;
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady (string placementId) { return ready; }
		public static void Show (string placementId, ShowOptions showOptions) { showOptions.resultCallback (result); }
	}
}

namespace UnityEngine.Assertions.Must {
	static class MustExtensions {
	}
}
