using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds the four scenes as the editor would, with the scripts of src/ on their
/// objects, opens "Menu" and runs frames on typed commands, printing the screen after each.
/// </summary>
public static class Program {

	const int ground = 8;
	const float gap = 1f;

	static void Main () {
		// Saved values are read from this file in the working folder and written back to it, so
		// coins, purchases and the tutorial flag carry over between runs.
		PlayerPrefs.UseFile ("PlayerPrefs.txt");
		Console.WriteLine (Open ());
		string line;
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			Console.WriteLine (Run (line.Trim ()));
		}
	}

	public static string Open () {
		// Scene loads look up this table by name, so loading a name that was never registered
		// throws KeyNotFoundException at the end of that frame.
		SceneManager.builders ["Menu"] = Menu;
		SceneManager.builders ["Game"] = Game;
		SceneManager.builders ["Tutorial"] = Tutorial;
		SceneManager.builders ["TemShop"] = TemShop;
		SceneManager.LoadScene ("Menu");
		// The first frame loads the menu, the second starts it.
		Engine.Frame ();
		Engine.Frame ();
		return Show ();
	}

	public static string Run (string command) {
		// Splitting into at most two parts keeps everything after the first space as one argument:
		// "tap Ad" gives ["tap", "Ad"], and a bare "tap" gives one word.
		var words = command.Split (' ', 2);
		float seconds = 0;
		switch (words [0]) {
		case "space":
			// Pressed keys are cleared at the end of each frame, so the press is seen only in the
			// first frame of the loop below.
			Input.Press (KeyCode.Space);
			break;
		case "return":
			Input.Press (KeyCode.Return);
			break;
		case "click":
			Input.Press (KeyCode.Mouse0);
			break;
		case "tap":
			// Find returns only active objects, so a hidden button counts as not shown; if two
			// shown objects share a name, the one created first wins.
			var shown = words.Length > 1 ? GameObject.Find (words [1]) : null;
			if (shown?.GetComponent<Button> () != null) {
				// The button's action is called directly, while a toggle goes through Click, which
				// does nothing while the toggle is disabled.
				shown.GetComponent<Button> ().onClick ();
			} else if (shown?.GetComponent<Toggle> () != null) {
				shown.GetComponent<Toggle> ().Click ();
			} else {
				return "no button is shown by that name";
			}
			break;
		case "wait":
			if (words.Length < 2 || !float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait takes a number of seconds";
			break;
		default:
			return "unknown command: " + command;
		}
		// The do-while always runs at least one frame, so key and tap commands also advance time.
		// It stops once less than half a frame remains, which absorbs float error: "wait 0.06"
		// leaves 0.04, then 0.02, then about 0, so it runs 3 frames; a zero wait runs one.
		do {
			Engine.Frame ();
			seconds -= Time.deltaTime;
		} while (seconds > Time.deltaTime / 2);
		return Show ();
	}

	// What a player sees: the scene, the fade, and each shown text, button, toggle and actor.
	static string Show () {
		// Objects come in creation order and components in the order they were added; Describe
		// gives null for kinds a player cannot see, and those are dropped.
		var seen = Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.GetComponents<Component> ()).Select (Describe).Where (part => part != null);
		return SceneManager.GetActiveScene ().name + " | fade " + GUI.color.a.ToString ("0.00") + string.Concat (seen.Select (part => " | " + part));
	}

	static string Describe (Component component) {
		var name = component.gameObject.name;
		switch (component) {
		case Text text:
			return name + " \"" + text.text + "\"";
		case Button:
			return "[" + name + "]";
		case Toggle toggle:
			return "[" + name + (toggle.isOn ? " on" : " off") + (toggle.enabled ? "" : ", disabled") + "]";
		case TemMoveScript runner:
			return "runner at (" + At (runner.transform) + ")" + (runner.transform.localScale.y < 0 ? " turned over" : "") + (runner.isDead ? " dead" : "");
		case TemInteractScript sprite:
			// Only accessories active in the hierarchy are listed, always in the order glasses,
			// top hat, colleg; with none active the sprite adds nothing.
			var worn = string.Join (", ", new[] { sprite.glassesObj, sprite.topHatObj, sprite.collegObj }.Where (o => o.activeInHierarchy).Select (o => o.name));
			return worn == "" ? null : "wears " + worn;
		case CursorScript cursor:
			return "cursor scale " + cursor.transform.localScale.x.ToString ("0.00");
		case TutorialScript panel:
			return "panel at (" + At (panel.transform) + ")";
		}
		return null;
	}

	static string At (Transform transform) {
		return transform.position.x.ToString ("0.00") + ", " + transform.position.y.ToString ("0.00");
	}

	static void Menu () {
		var gui = Gui ();
		gui.gameObject.AddComponent<MenuGuiScript> ();
		var ads = gui.gameObject.AddComponent<AdScript> ();
		ads.coinReward = 50;
		Clickable ("Start", gui.ClickStart);
		Clickable ("Shop", gui.ClickShop);
		Clickable ("Tutorial", gui.ClickTutorial);
		ads.adButton = Clickable ("Ad", ads.ShowAd);
	}

	static void Game () {
		var gui = Gui ();
		var coins = Label ("Coins");
		var score = Label ("Score");
		var camera = Make ("Camera", 7, 0, null);
		var music = camera.AddComponent<AudioSource> ();
		var generator = Make ("Generator", -6, 0, null).AddComponent<PlatformGeneratorScript> ();
		// The generation point and the deleter are children of the camera, so they follow it at 14
		// units ahead and 25 units behind.
		generator.generationPoint = Make ("GenerationPoint", 21, 0, camera).transform;
		Make ("Deleterx", -18, 0, camera);
		generator.distance = gap;
		generator.width = new float[] { 8, 11, 14 };
		generator.stages = new[] { Stage (0, 8, "Coin"), Stage (0, 11, "Spike"), Stage (0, 14, "Wall") };
		// The templates are taken out of the scene, so they run no scripts and collide with
		// nothing; they serve only to be copied by Instantiate.
		foreach (var stage in generator.stages) Engine.Prefab (stage);
		// The starting stage has no obstacle: its floor is centred at -6 + (11 + 1) / 2 = 0 and
		// spans -6 to 6, under the runner at -3.
		Stage (-6, 11, null);

		var mover = Runner (-3, 0.1f, 0.05f);
		var view = camera.AddComponent<CameraScript> ();
		view.temmie = mover;
		view.cam = camera.AddComponent<Camera> ();
		// The sprite box sits on the runner as its child. Its rigidbody lets its overlaps with the
		// coin and spike triggers reach TemInteractScript, because the physics skips pairs in
		// which neither box has one.
		var sprite = Box ("Sprite", -3, 0, 1, 1, mover).gameObject;
		sprite.AddComponent<Rigidbody2D> ();
		sprite.AddComponent<Animator> ();
		sprite.AddComponent<AudioSource> ();
		var runner = sprite.AddComponent<TemInteractScript> ();
		runner.mover = runner.temMoveObj = mover;
		runner.coinText = coins;
		runner.scoreText = score;
		runner.guiObject = gui.gameObject;
		runner.coinSound = Clip ("coin");
		runner.deadSound = Clip ("dead");
		runner.BGMSource = music;
		runner.adMax = 3;
		// 1 << 8 is 256, the bit of the layer that Ground gives to floors, ceilings and walls.
		runner.groundMask = 1 << ground;
		runner.glassesObj = Accessory ("Glasses", sprite);
		runner.topHatObj = Accessory ("TopHat", sprite);
		runner.collegObj = Accessory ("Colleg", sprite);
	}

	static void Tutorial () {
		Gui ();
		Ground (10, -2.5f, 60, 1, null);
		Ground (10, 2.5f, 60, 1, null);
		var cursor = Make ("Cursor", 0, -3, null).AddComponent<CursorScript> ();
		cursor.dampedPulse = 1;
		cursor.temmie = Runner (0, 0, 0);
		Make ("Panel", -3, 0, null).AddComponent<TutorialScript> ();
	}

	static void TemShop () {
		var gui = Gui ();
		var shop = Make ("Shop", 0, 0, null).AddComponent<ShopGuiScript> ();
		shop.CoinText = Label ("Coins");
		shop.glassesButton = Choice ("Glasses", shop.BuyDealWithItGlasses);
		shop.topHatButton = Choice ("TopHat", shop.BuyTopHat);
		shop.collegButton = Choice ("Colleg", shop.BuyColleg);
		Clickable ("Back", gui.BackToMenu);
	}

	static GameObject Make (string name, float x, float y, GameObject parent) {
		var made = new GameObject (name);
		made.transform.position = new Vector3 (x, y, 0);
		if (parent != null) made.transform.parent = parent.transform;
		return made;
	}

	static GuiScript Gui () {
		var gui = Make ("GUI", 0, 0, null).AddComponent<GuiScript> ();
		gui.FadeTexture = new Texture2D ();
		return gui;
	}

	static Text Label (string name) {
		return Make (name, 0, 0, null).AddComponent<Text> ();
	}

	static Button Clickable (string name, Action click) {
		var button = Make (name, 0, 0, null).AddComponent<Button> ();
		button.onClick = click;
		return button;
	}

	static Toggle Choice (string name, Action click) {
		var toggle = Make (name, 0, 0, null).AddComponent<Toggle> ();
		toggle.onValueChanged = click;
		return toggle;
	}

	static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}

	static BoxCollider2D Box (string name, float x, float y, float width, float height, GameObject parent) {
		var box = Make (name, x, y, parent).AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (width, height);
		return box;
	}

	static void Ground (float x, float y, float width, float height, GameObject parent) {
		// Only boxes on this layer are hit by rays cast with masks built from ground; coins and
		// spikes are not on it.
		Box ("Ground", x, y, width, height, parent).gameObject.layer = ground;
	}

	// A stage's floor and ceiling run on to where the next one starts. The coin and the spike lie on
	// the floor, the wall hangs from the ceiling.
	static GameObject Stage (float x, float width, string obstacle) {
		var stage = Make ("Stage", x, 0, null);
		stage.AddComponent<StageScript> ();
		// Trace for Stage(0, 8, "Coin"): the floor and ceiling are centred at (8 + 1) / 2 = 4.5
		// and are 9 wide, spanning 0 to 9, where the next stage begins; the coin sits at x 4.
		Ground (x + (width + gap) / 2, -2.5f, width + gap, 1, stage);
		Ground (x + (width + gap) / 2, 2.5f, width + gap, 1, stage);
		if (obstacle == "Wall") {
			// A wall is a solid ground box from y 0 to 2, so a runner on the floor passes under
			// it.
			Ground (x + width / 2, 1, 1, 2, stage);
		} else if (obstacle != null) {
			var thing = Box (obstacle, x + width / 2, -1.5f, 0.8f, 0.8f, stage);
			// Coins and spikes are triggers tagged with their own name, so a script can tell them
			// apart by tag.
			thing.isTrigger = true;
			thing.gameObject.tag = obstacle;
		}
		return stage;
	}

	// Walks on a floor at y = -2 under a ceiling at y = 2.
	static GameObject Runner (float x, float walkSpeed, float speedChangeValue) {
		var mover = Make ("Runner", x, 0, null);
		mover.AddComponent<AudioSource> ();
		var move = mover.AddComponent<TemMoveScript> ();
		move.walkSpeed = walkSpeed;
		move.gradualSpeedChange = true;
		move.speedChangeValue = speedChangeValue;
		move.gravity = 0.5f;
		move.leftRayX = -0.4f;
		move.rightRayX = 0.4f;
		move.groundMask = 1 << ground;
		move.jumpSound = Clip ("jump");
		return mover;
	}

	static GameObject Accessory (string name, GameObject sprite) {
		var accessory = Make (name, sprite.transform.position.x, 0.5f, sprite);
		accessory.AddComponent<Rigidbody2D> ().isKinematic = true;
		return accessory;
	}
}
