/*
 * Drives the example host through its Open and Run methods, checking the screen strings they
 * return, the engine's objects and the saved values. The engine, the saved values and the ad stub
 * are static, so tests run one at a time. Each test begins by rebuilding a scene with an in-memory
 * set of saved values. The frame counter is never reset, so game time keeps rising across tests.
 * Sounds and logs go to the console, which each test captures.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/JOBS.md, then the rules they rest on, through the scenes that example/
/// builds and the commands that it runs.
/// </summary>
public class GameTests {

	// What the stand-in writes: logs and sounds.
	readonly StringWriter output = new StringWriter ();

	public GameTests () {
		// xUnit makes a new instance for each test, so each test's output starts empty.
		Console.SetOut (output);
	}

	// Fresh prefs with the tutorial done; the scene is built and starts on the next frame.
	static void Open (string scene) {
		// A null path empties the values and keeps them off the disk.
		PlayerPrefs.UseFile (null);
		PlayerPrefs.SetInt ("DidTutorial", 1);
		Advertisement.ready = true;
		Advertisement.result = ShowResult.Finished;
		// Program.Open still runs two menu frames first; the load requested next replaces the menu
		// when the frame below ends.
		Program.Open ();
		SceneManager.LoadScene (scene);
		Engine.Frame ();
	}

	static string Run (params string[] commands) {
		string screen = null;
		foreach (var command in commands) screen = Program.Run (command);
		return screen;
	}

	static TemMoveScript Mover { get { return GameObject.Find ("Runner").GetComponent<TemMoveScript> (); } }
	static TemInteractScript Sprite { get { return GameObject.Find ("Sprite").GetComponent<TemInteractScript> (); } }

	// Places the generator's stage so that its obstacle stands that far ahead of the runner.
	static GameObject Place (int stage, float ahead) {
		var generator = GameObject.Find ("Generator").GetComponent<PlatformGeneratorScript> ();
		// The root goes at runner x + ahead - width / 2, so the obstacle, centred in its stage,
		// stands ahead of the runner: for stage 1 (11 wide), with the runner at 5 and ahead 0.5,
		// the root is at 0 and the spike at 5.5.
		GameObject.Instantiate (generator.stages [stage], new Vector3 (Mover.transform.position.x + ahead - generator.width [stage] / 2, 0, 0), Quaternion.identity);
		// The obstacle is the copy's last object.
		return Engine.objects.Last ();
	}

	// Keeps the runner still for that long, then walks it into a spike.
	static void DieAfter (string seconds) {
		var move = Mover;
		// With walking and the gradual speed change off, the runner stays put while time passes.
		move.walkSpeed = 0;
		move.gradualSpeedChange = false;
		Run ("wait " + seconds);
		move.walkSpeed = 0.1f;
		Place (1, 0.5f);
		Run ("wait 0.1");
	}

	[Fact]
	public void FirstLaunchGoesToTheTutorialThenTheMenuStartsTheGame () {
		PlayerPrefs.UseFile (null);
		// With no DidTutorial saved, a first launch reaches the tutorial within Open's two frames
		// and the flag is saved.
		Assert.StartsWith ("Tutorial", Program.Open ());
		Assert.Equal (1, PlayerPrefs.GetInt ("DidTutorial"));
		Assert.StartsWith ("Menu", Program.Open ());
		// Return starts the same fade as a button: the menu still shows after 0.2 s, and the game
		// has loaded 0.1 s later.
		Assert.StartsWith ("Menu", Run ("return", "wait 0.2"));
		Assert.StartsWith ("Game", Run ("wait 0.1"));
		Program.Open ();
		Assert.StartsWith ("Game", Run ("space", "wait 0.3"));
	}

	[Theory]
	[InlineData ("Menu", "Start", "Game")]
	[InlineData ("Menu", "Shop", "TemShop")]
	[InlineData ("Menu", "Tutorial", "Tutorial")]
	[InlineData ("TemShop", "Back", "Menu")]
	public void ButtonsFadeOutAndLoadTheirScene (string scene, string button, string next) {
		Open (scene);
		Assert.StartsWith (scene + " | fade 0.00", Run ("wait 1"));
		Assert.StartsWith (scene + " | fade 0.04", Run ("tap " + button));
		// The tap's one frame raises the fade to 0.04; within 0.3 s the next scene has loaded and
		// shows the fade near full.
		Assert.StartsWith (next + " | fade 0.9", Run ("wait 0.3"));
	}

	[Fact]
	public void TheRunnerLandsAndATapFlipsGravityOnceItIsPastZero () {
		Open ("Game");
		Run ("wait 0.2", "click", "wait 0.2");
		// The runner lands at y -1.5, and this early click leaves it on the floor.
		Assert.Equal (-1.5f, Mover.transform.position.y);
		Run ("wait 0.6");
		Assert.True (Mover.walkSpeed > 0.1f);
		Assert.Equal (Mover.transform.position.x + 6, GameObject.Find ("Camera").transform.position.x, 0.5);
		// Flipped onto the ceiling, the runner rests at y 1.5 and is shown turned over; space
		// flips it back.
		Assert.Contains ("turned over", Run ("click", "wait 0.3"));
		Assert.Equal (1.5f, Mover.transform.position.y);
		Assert.DoesNotContain ("turned over", Run ("space", "wait 0.3"));
		Assert.Equal (-1.5f, Mover.transform.position.y);
	}

	[Fact]
	public void StagesArePlacedAheadEachUnlikeTheLastAndRemovedBehind () {
		Open ("Game");
		Sprite.inviFrames = 100000;
		var generator = GameObject.Find ("Generator").GetComponent<PlatformGeneratorScript> ();
		// With the generation point 250 out, the generator keeps placing stages far ahead during
		// the wait.
		generator.generationPoint.position = new Vector3 (250, 0, 0);
		Run ("wait 4");
		var stages = Engine.objects.Where (o => o.GetComponent<StageScript> () != null).Select (o => o.transform.position.x).OrderBy (x => x).ToList ();
		Assert.True (stages.Count > 15);
		Assert.True (stages [0] > GameObject.Find ("Deleterx").transform.position.x);
		Assert.True (stages.Last () > GameObject.Find ("Camera").transform.position.x);
		// Each step is the last stage's width plus the gap; the widths differ, so do the stages.
		var steps = stages.Skip (1).Zip (stages, (next, last) => MathF.Round (next - last)).ToList ();
		var widths = generator.width.Select (width => width + generator.distance);
		Assert.All (steps, step => Assert.Contains (step, widths));
		Assert.All (steps.Skip (1).Zip (steps), pair => Assert.NotEqual (pair.First, pair.Second));

		// With a single stage, that one is placed each time.
		Open ("Game");
		generator = GameObject.Find ("Generator").GetComponent<PlatformGeneratorScript> ();
		generator.stages = new[] { generator.stages [1] };
		generator.width = new[] { generator.width [1] };
		// The timeout makes a frame that never returns fail the test instead of hanging it.
		Assert.True (Task.Run (() => Run ("wait 0.1")).Wait (5000));
		stages = Engine.objects.Where (o => o.GetComponent<StageScript> () != null).Select (o => o.transform.position.x).ToList ();
		// The starting stage at -6 comes first, then a copy every 12 (width 11 plus gap 1) until
		// one lies beyond the generation point near 21.
		Assert.Equal (new float[] { -6, 6, 18, 30 }, stages);
	}

	[Fact]
	public void ACoinIsTakenAndTheScoreCountsSeconds () {
		Open ("Game");
		Run ("wait 0.2");
		var coin = Place (0, 2);
		// The coin count is shown with a leading space; taking the coin hides it and saves the
		// count.
		Assert.Contains ("Coins \" 1\"", Run ("wait 0.5"));
		Assert.False (coin.activeInHierarchy);
		Assert.Equal (1, PlayerPrefs.GetInt ("Coins"));
		Assert.Contains ("sound: coin", output.ToString ());
		// About 2.2 s of play have passed since the load, so the score reads 2.
		Assert.Contains ("Score \"2\"", Run ("wait 1.5"));
	}

	[Fact]
	public void ASpikeKillsAndTheMenuComesBack () {
		Open ("Game");
		DieAfter ("5");
		Assert.True (Mover.isDead);
		// On death the sprite is mirrored, the glasses stop being kinematic so they fall, and the
		// music stops before the death sound plays.
		Assert.Equal (-1, Sprite.transform.localScale.x);
		Assert.False (Sprite.glassesObj.GetComponent<Rigidbody2D> ().isKinematic);
		Assert.Contains ("music stopped\nsound: dead", output.ToString ());
		// A 5 s run earns one ad charge, while the 0.2 s run in a later test earns none.
		Assert.Equal (1, PlayerPrefs.GetInt ("AdsReady"));
		Assert.True (Mover.walkSpeed < 0.1f);
		Assert.StartsWith ("Game", Run ("wait 1.2"));
		Assert.StartsWith ("Menu", Run ("wait 0.4"));
	}

	[Theory]
	[InlineData (1, 1, 0, "wears Glasses, TopHat")]
	[InlineData (0, 1, 1, "wears Colleg")]
	public void OwnedAccessoriesShow (int glasses, int topHat, int colleg, string worn) {
		Open ("Game");
		// The values are set after the scene is built but before its first frame, so the scripts'
		// Start reads them.
		PlayerPrefs.SetInt ("DealWithItGlasses", glasses);
		PlayerPrefs.SetInt ("TopHat", topHat);
		PlayerPrefs.SetInt ("Colleg", colleg);
		Assert.EndsWith (worn, Run ("wait 0.1"));
	}

	[Fact]
	public void TheShopSellsGlassesAndTheCounterRolls () {
		Open ("TemShop");
		PlayerPrefs.SetInt ("Coins", 150);
		Assert.Contains ("Coins \" 150\" | [Glasses off] | [TopHat on, disabled]", Run ("wait 0.1"));
		// The price leaves the saved coins at once, 150 to 50, while the label rolls down: 145
		// after one frame and 50 within 1 s.
		Assert.Contains ("Coins \" 145\" | [Glasses on, disabled]", Run ("tap Glasses"));
		Assert.Equal (50, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (1, PlayerPrefs.GetInt ("DealWithItGlasses"));
		Assert.Contains ("Coins \" 50\"", Run ("wait 1"));
	}

	[Fact]
	public void AFinishedAdPaysTheRewardAndSpendsACharge () {
		Open ("Menu");
		PlayerPrefs.SetInt ("AdsReady", 1);
		Assert.Contains ("[Ad]", Run ("wait 0.1"));
		// A finished video pays coinReward (50) and spends the only charge, so the button is
		// hidden.
		Assert.DoesNotContain ("[Ad]", Run ("tap Ad"));
		Assert.Equal (50, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (0, PlayerPrefs.GetInt ("AdsReady"));
	}

	[Fact]
	public void FourTapsEndTheTutorialAndTheMenuLoads () {
		PlayerPrefs.UseFile (null);
		Program.Open ();
		Run ("wait 0.5");
		// After 0.5 s the panel has slid to about x 0 and the cursor pulses above scale 1; a click
		// sets its scale to 0.90.
		Assert.InRange (GameObject.Find ("Panel").transform.position.x, 0, 0.15f);
		Assert.True (GameObject.Find ("Cursor").transform.localScale.x > 1);
		Assert.Contains ("cursor scale 0.90", Run ("click"));
		Run ("click", "click", "click");
		Assert.Equal (0.2f, Mover.walkSpeed);
		Assert.StartsWith ("Tutorial", Run ("wait 1"));
		Assert.Equal (0, GameObject.Find ("Cursor").transform.localScale.x);
		Assert.True (GameObject.Find ("Panel").transform.position.x > 5);
		Assert.StartsWith ("Menu", Run ("wait 1.3"));
	}

	[Fact]
	public void AShortRunEarnsNoChargeAndChargesStopAtAdMax () {
		Open ("Game");
		DieAfter ("0.2");
		Assert.True (Mover.isDead);
		Assert.Equal (0, PlayerPrefs.GetInt ("AdsReady"));
		Open ("Game");
		// Starting at adMax (3), a long run adds no charge.
		PlayerPrefs.SetInt ("AdsReady", 3);
		DieAfter ("5");
		Assert.True (Mover.isDead);
		Assert.Equal (3, PlayerPrefs.GetInt ("AdsReady"));
	}

	[Fact]
	public void OnlyAReadyVideoShowsAndASkippedOrFailedOnePaysNothing () {
		Open ("Menu");
		PlayerPrefs.SetInt ("AdsReady", 2);
		Advertisement.ready = false;
		Assert.DoesNotContain ("[Ad]", Run ("wait 0.1"));
		Advertisement.ready = true;
		Advertisement.result = ShowResult.Skipped;
		// A skipped video pays nothing but spends a charge, leaving one, so the button stays; the
		// failed one spends the last, so the button goes.
		Assert.Contains ("[Ad]", Run ("wait 0.1", "tap Ad"));
		Advertisement.result = ShowResult.Failed;
		Assert.DoesNotContain ("[Ad]", Run ("tap Ad"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (0, PlayerPrefs.GetInt ("AdsReady"));
	}

	[Fact]
	public void NothingIsBoughtThatIsOwnedBlockedOrTooDear () {
		Open ("TemShop");
		PlayerPrefs.SetInt ("Coins", 500);
		PlayerPrefs.SetInt ("DealWithItGlasses", 1);
		PlayerPrefs.SetInt ("Colleg", 1);
		Assert.Contains ("[Glasses on, disabled] | [TopHat on, disabled]", Run ("wait 0.1", "tap Glasses", "tap TopHat"));
		PlayerPrefs.SetInt ("Colleg", 0);
		// Even with Colleg cleared, the tap buys nothing: the coins and every ownership value stay
		// as they were.
		Assert.Contains ("[Colleg on, disabled]", Run ("wait 0.1", "tap Colleg"));
		Assert.Equal (500, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (0, PlayerPrefs.GetInt ("TopHat"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Colleg"));
	}

	[Fact]
	public void AWallKillsOnlyARunnerPressedAgainstIt () {
		Open ("Game");
		Run ("wait 1");
		// The wall hangs from the ceiling, so a runner on the floor passes under it alive; after a
		// click flips the runner onto the ceiling, the next wall kills it.
		Place (2, 1.5f);
		Run ("wait 0.6");
		Assert.False (Sprite.isDead);
		Run ("click", "wait 0.3");
		Place (2, 1.5f);
		Run ("wait 0.3");
		Assert.True (Sprite.isDead);
	}
}
