/*
 * Each test loads scenes through Program.Build, which the static constructor hooks into
 * SceneManager, steps them with Program.Run or Engine.Frame, and then reads back objects, statics
 * and captured console output such as the ad and analytics calls. The game's statics, PlayerPrefs
 * and the engine's scene list live for the whole process. Open therefore resets a few statics, and
 * each test sets any other value it depends on. Because the tests share that state and the
 * console, parallel runs are turned off.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// The game's jobs, played through the example's scenes on the stand-in engine.
public class GameTests {
	/// <summary>
	/// Runs before any test, so every LoadScene builds through Program.
	/// </summary>
	static GameTests () {
		SceneManager.build = Program.Build;
	}

	// Opens a scene with the game's statics as a new session has them, runs its first frame, and
	// gives what was printed.
	static string Open (string scene) {
		// A paused earlier test would leave timeScale at 0 and freeze this one; other statics,
		// such as level3Check and PlayerPrefs, carry over.
		Time.timeScale = 1;
		DestroyThritySecondCar.hitCount = 0;
		DestroyThritySecondCar.destroyCheck = false;
		CollisionWithCars.addForceCheck = false;
		EnemyAnimatorController.jumpStateCheck = false;
		EnemyAnimatorController.headButtCheck = false;
		return Output (() => {
			SceneManager.LoadScene (scene);
			// One frame lets the new objects' deferred Awake and Start run, so their output is
			// part of the result.
			Program.Run (Program.Frame);
		});
	}

	static string Output (Action act) {
		var console = Console.Out;
		var printed = new StringWriter ();
		Console.SetOut (printed);
		try {
			act ();
		} finally {
			// Restored even when act throws, so a failing test does not leave the console
			// captured.
			Console.SetOut (console);
		}
		return printed.ToString ();
	}

	static bool Shown (string name) {
		return GameObject.Find (name);
	}

	static Vector3 Velocity (string name) {
		return GameObject.Find (name).GetComponent<Rigidbody> ().velocity;
	}

	static void ArmedTouch (string target) {
		// Each armed hit clears the flag, so it is set again before every touch.
		CollisionWithCars.addForceCheck = true;
		Program.Touch (Program.limb, GameObject.Find (target));
	}

	// Ten armed hits on the target car, a frame each.
	static string Break () {
		return Output (() => {
			for (int i = 0; i < 10; i++) {
				ArmedTouch ("TargetCarBody");
				Program.Run (Program.Frame);
			}
		});
	}

	// Opens the main menu, clicks a level button, and gives the scene it loaded.
	static string Clicked (Action<CanvasController> button) {
		// Level buttons load their scene at once in this engine, so the active scene read right
		// after the click is the one chosen.
		Open ("MainMenu");
		button (Program.canvas);
		return SceneManager.GetActiveScene ().name;
	}

	[Fact]
	public void TutorialWalksFromStopToStop () {
		Open ("Level1");
		Assert.False (Shown ("Message"));
		Assert.Equal (1, PlayerPrefs.GetInt ("CountCheck"));
		Program.Run (0.2f);
		// Just over 0.2 s in, Button1's scale lies between 1.05 and 1.2.
		Assert.InRange (GameObject.Find ("Button1").transform.localScale.x, 1.05f, 1.2f);
		var hero = Program.hero;
		Program.Run (1.7f);
		// About 1.9 s in, the hero has not yet moved.
		Assert.Equal (0, hero.transform.position.z);
		Program.Run (0.4f);
		Assert.InRange (hero.transform.position.z, 3, 7);
		Assert.True (hero.GetComponent<AudioSource> ().isPlaying);
		Program.Run (11);
		// The hero ends at the fourth stop, at z 32.
		Assert.InRange (hero.transform.position.z, 31, 32);
		Assert.True (Velocity ("CivilCar").y > 0);
		// One hit, from the touch at stop 2.
		Assert.Equal (1, DestroyThritySecondCar.hitCount);
		var crack = GameObject.Find ("GroundCrack(Clone)").transform;
		// The crack lies turned about 90° around x, just short of the building at z 24.
		Assert.InRange (crack.eulerAngles.x, 89.9f, 90.1f);
		Assert.InRange (crack.position.z, 23, 24);
	}

	[Fact]
	public void TutorialEndsTurningAndLoadsLevel2 () {
		// Static and not reset by Open, so it is cleared here for the assertion below to test this
		// run.
		EnemyController.level3Check = false;
		Open ("Level1");
		Program.Run (14);
		var hero = Program.hero.transform;
		Assert.InRange (hero.eulerAngles.y, 28, 34);
		Assert.True (EnemyController.level3Check);
		Assert.False (Shown ("Message"));
		var z = hero.position.z;
		Program.Run (1);
		Assert.True (Shown ("Message"));
		// The hero stands still while the message shows.
		Assert.Equal (z, hero.position.z);
		Program.Run (3);
		// About 18 s in the scene is still Level1; a second later Level2 has been loaded.
		Assert.Equal ("Level1", SceneManager.GetActiveScene ().name);
		Program.Run (1);
		Assert.Equal ("Level2", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void MainMenuOpens () {
		// A value of 0 means not yet rated, so the panel is shown and moves from y 140 to 0.
		PlayerPrefs.SetInt ("RateUsPanelCheck", 0);
		var printed = Open ("MainMenu");
		Assert.False (Shown ("ExitPanel"));
		Assert.True (Shown ("RateUsPanel"));
		Assert.Contains ("MoPub: initBanner banner", printed);
		Assert.Contains ("MoPub: loadAd interstitialOnExit", printed);
		Assert.Contains ("MoPub: showAd interstitialOnSelection", printed);
		Assert.Contains ("GoogleAnalytics: LogEvent MyScene Shown MainMenu", printed);
		Program.Run (0.3f);
		Assert.Equal (0, Program.canvas.rateUspanel.transform.localPosition.y);
	}

	[Fact]
	public void RateUsPanelShowsUntilRated () {
		PlayerPrefs.SetInt ("RateUsPanelCheck", 0);
		Open ("MainMenu");
		// Rate Later hides the panel for this visit only; the next open shows it again.
		Program.canvas.RateLaterButton ();
		Assert.False (Shown ("RateUsPanel"));
		Open ("MainMenu");
		Assert.True (Shown ("RateUsPanel"));
		Assert.Contains ("opens https://play.google.com/store/apps/developer?id=melraren", Output (Program.canvas.MoreApps));
		// Rating stores RateUsPanelCheck as 1, after which the panel stays hidden and at y 140.
		Assert.Contains ("opens market://details?id=com.melraren", Output (Program.canvas.FeedBack));
		Assert.False (Shown ("RateUsPanel"));
		Assert.Equal (1, PlayerPrefs.GetInt ("RateUsPanelCheck"));
		Open ("MainMenu");
		Assert.False (Shown ("RateUsPanel"));
		Program.Run (0.3f);
		Assert.Equal (140, Program.canvas.rateUspanel.transform.localPosition.y);
	}

	[Fact]
	public void LevelButtons () {
		PlayerPrefs.SetInt ("CountCheck", 0);
		// A CountCheck of 0 sends the Level 2 button to Level3; a value of 2 sends it to Level2
		// and sets the count back to 1.
		Assert.Equal ("Level3", Clicked (menu => menu.LoadLevel2 ()));
		PlayerPrefs.SetInt ("CountCheck", 2);
		Assert.Equal ("Level2", Clicked (menu => menu.LoadLevel2 ()));
		Assert.Equal (1, PlayerPrefs.GetInt ("CountCheck"));
		Assert.Equal ("Level3", Clicked (menu => menu.LoadLevel3 ()));
		CanvasController clicked = null;
		// The lambda keeps the controller so its click sound can be checked after the scene has
		// changed.
		Assert.Equal ("Level1", Clicked (menu => (clicked = menu).LoadLevel1 ()));
		var sound = clicked.GetComponent<AudioSource> ();
		Assert.True (sound.isPlaying);
		Assert.Same (clicked.buttonClick, sound.clip);
	}

	[Fact]
	public void ExitPanelAsksFirst () {
		Open ("MainMenu");
		Assert.Contains ("MoPub: showAd interstitialOnExit", Output (Program.canvas.ExitButtonPressed));
		Assert.True (Shown ("ExitPanel"));
		Program.canvas.ExitNo ();
		Assert.False (Shown ("ExitPanel"));
		Assert.Contains ("the game quits", Output (Program.canvas.ExitYes));
	}

	[Fact]
	public void LevelOpensWithTheStartInterstitialOnce () {
		// onceCheck is private and static, so it is reset by reflection for the start ad to show;
		// Level3, opened right after, shows none because the flag is set again.
		typeof (CanvasController).GetField ("onceCheck", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, false);
		var printed = Open ("Level2");
		Assert.Contains ("MoPub: showAd interstitialOnGpEnd", printed);
		Assert.Contains ("MoPub: hideBanner", printed);
		Assert.False (GameObject.Find ("BackGroundSound").GetComponent<AudioSource> ().enabled);
		Assert.False (Shown ("PausePanel"));
		Assert.False (Shown ("TextBetween"));
		Assert.DoesNotContain ("showAd", Open ("Level3"));
	}

	[Fact]
	public void PauseFreezesUntilResumeRestartOrHome () {
		Open ("Level1");
		Assert.Contains ("MoPub: showAd interstitialOnSelection", Output (Program.canvas.PauseButtonPressed));
		Assert.True (Shown ("PausePanel"));
		Assert.Equal (0, Time.timeScale);
		// Three seconds at timeScale 0 give a deltaTime of zero, so the hero stays at z 0.
		Program.Run (3);
		Assert.Equal (0, Program.hero.transform.position.z);
		Program.canvas.ResumeButtonPressed ();
		Assert.False (Shown ("PausePanel"));
		Program.Run (2.3f);
		// 2.3 s after resuming is past the point, about 1.9 s in, where the hero starts to walk.
		Assert.True (Program.hero.transform.position.z > 0);
		Program.canvas.PauseButtonPressed ();
		Program.canvas.RestartButtonPressed ();
		Assert.Equal (1, Time.timeScale);
		Program.Run (Program.Frame);
		Assert.Equal ("Level1", SceneManager.GetActiveScene ().name);
		Assert.Equal (0, Program.hero.transform.position.z);
		Program.canvas.PauseButtonPressed ();
		Program.canvas.HomeButtonPressed ();
		Assert.Equal (1, Time.timeScale);
		Assert.Equal ("MainMenu", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void ArmedHitOnTheTargetCar () {
		Open ("Level2");
		ArmedTouch ("TargetCarBody");
		Assert.Equal (1, DestroyThritySecondCar.hitCount);
		Assert.False (CollisionWithCars.addForceCheck);
		// With this engine's AddForce (velocity += force × 0.02), these velocities come from
		// forces of −5,000,000 along z and 500,000 upward.
		Assert.Equal (-100000, Velocity ("TargetCar").z, 1);
		Assert.Equal (10000, Velocity ("TargetCar").y, 1);
		Assert.True (Shown ("Sparks(Clone)"));
		var car = GameObject.Find ("TargetCar").transform;
		Program.Run (1.5f);
		var spun = car.rotation;
		Assert.NotEqual (Quaternion.identity, spun);
		Program.Run (2.4f);
		// The spin has stopped by 1.5 s, and the car does not turn between then and 3.9 s.
		Assert.Equal (spun, car.rotation);
		Assert.True (Shown ("TargetCar"));
		Program.Run (0.3f);
		// The car is destroyed between 3.9 and 4.2 s after the hit and explodes at its own z of
		// 16.
		Assert.False (Shown ("TargetCar"));
		Assert.Equal (16, GameObject.Find ("CarExplosion(Clone)").transform.position.z);
		// Another trigger met during the spin leaves the spin on the car.
		Open ("Level1");
		ArmedTouch ("TargetCarBody");
		Program.Touch (Program.limb, GameObject.Find ("Building"));
		Program.Run (0.5f);
		Assert.NotEqual (Quaternion.identity, GameObject.Find ("TargetCar").transform.rotation);
		Assert.Equal (Quaternion.identity, GameObject.Find ("Building").transform.rotation);
	}

	[Fact]
	public void ArmedHitOnACivilCar () {
		Open ("Level1");
		ArmedTouch ("CivilCarDoor");
		Assert.False (CollisionWithCars.addForceCheck);
		Assert.Equal (-100000, Velocity ("CivilCar").z, 1);
		Assert.Equal (10000, Velocity ("CivilCar").y, 1);
	}

	[Fact]
	public void UnarmedTouchesDoNothing () {
		Open ("Level1");
		foreach (var target in new[] { "TargetCarBody", "CivilCarDoor", "Building" })
			Program.Touch (Program.limb, GameObject.Find (target));
		// A frame gives ClickOrTapToExplode the chance to act on any flag the touches set; none
		// was set.
		Program.Run (Program.Frame);
		Assert.Equal (0, DestroyThritySecondCar.hitCount);
		Assert.Equal (new Vector3 (), Velocity ("TargetCar"));
		Assert.Equal (new Vector3 (), Velocity ("CivilCar"));
		Assert.True (Shown ("Building"));
	}

	[Fact]
	public void TenthHitBreaksWithAdsByTurns () {
		Open ("Level2");
		var first = Break ();
		// The tenth hit sets the count back to 0, shows TextBetween and pauses the game.
		Assert.Equal (0, DestroyThritySecondCar.hitCount);
		Assert.True (Shown ("TextBetween"));
		Assert.Equal (0, Time.timeScale);
		// Further hits while paused print no ad calls.
		Assert.DoesNotContain ("MoPub", Break ());
		Program.canvas.ResumeButtonPressed ();
		Assert.False (Shown ("TextBetween"));
		Assert.Equal (1, Time.timeScale);
		Open ("Level2");
		var second = Break ();
		// Between them, the two sessions' breaks show the reward video and the end interstitial.
		Assert.Contains ("MoPub: showRewardVideo rewardVideo", first + second);
		Assert.Contains ("MoPub: showAd interstitialOnGpEnd", first + second);
		Open ("Level3");
		// A third break, in Level3, prints the same as the first.
		Assert.Equal (first, Break ());
	}

	[Fact]
	public void GroundBreakAndHeadButtExplodeBuildings () {
		Open ("Level1");
		// Set before a frame because EnemyAnimatorController.Update copies it into
		// groundDestructionCheck.
		EnemyAnimatorController.jumpStateCheck = true;
		Program.Run (Program.Frame);
		Program.Touch (Program.limb, GameObject.Find ("Building"));
		var sound = Program.limb.GetComponent<AudioSource> ();
		Assert.Same (Program.limb.GetComponent<CollisionWithCars> ().groundSound, sound.clip);
		Assert.True (sound.isPlaying);
		Program.Run (Program.Frame);
		// The building is gone in the next frame, when ClickOrTapToExplode.Update sees its flag.
		Assert.False (Shown ("Building"));
		Assert.Equal (24, GameObject.Find ("BuildingExplosion(Clone)").transform.position.z);
		Open ("Level1");
		EnemyAnimatorController.headButtCheck = true;
		// A head-butt needs no frame first; the touch plays the building sound and clears
		// headButtCheck.
		Program.Touch (Program.limb, GameObject.Find ("Building"));
		Assert.Same (Program.limb.GetComponent<CollisionWithCars> ().buildingSound, Program.limb.GetComponent<AudioSource> ().clip);
		Assert.False (EnemyAnimatorController.headButtCheck);
		Program.Run (Program.Frame);
		Assert.False (Shown ("Building"));
	}

	[Fact]
	public void DemoButtonsSpawnExplosions () {
		Open ("Demo");
		Engine.Frame (Program.Frame, new Vector3 (15, 45, 0));
		Assert.Contains ("button Explosion clicked", Output (() => Engine.Frame (Program.Frame, new Vector3 (15, 15, 0))));
		// The right column's second button, at y 45, spawns Smoke; no Fireball appears.
		Engine.Frame (Program.Frame, new Vector3 (Screen.width - 115, 45, 0));
		Assert.Equal (new Vector3 (0, 2, 0), GameObject.Find ("Explosion(Clone)").transform.position);
		Assert.True (Shown ("Smoke(Clone)"));
		Assert.False (Shown ("Fireball(Clone)"));
	}

	[Fact]
	public void AdSdkSetUpOncePerSession () {
		// Reset so the SDK setup runs in this test's first scene.
		SelteMex.TenlogixAds.tenlogixAdsSdk_initialized = false;
		Screen.sleepTimeout = 0;
		var printed = Open ("MainMenu");
		Assert.Equal (SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// The network handler here always fails, so init runs with no config.
		Assert.Contains ("with no config", printed);
		Assert.True (SelteMex.TenlogixAds.tenlogixAdsSdk_initialized);
		// The SDK is already initialized, so the next scene does not configure it again.
		Assert.DoesNotContain ("setConfig", Open ("Level2"));
		// A success callback initializes the SDK with the config it is given.
		Assert.Contains ("with ad config", Output (() => Program.canvas.NetworkCallSuccess ("ad config")));
	}

	[Fact]
	public void StopPointsCountOnlyInOrderAndOnce () {
		Open ("Level1");
		// The static flags are reset first, since earlier tests may leave them set.
		EnemyAnimatorController.leftHandHitStateCheck = false;
		EnemyAnimatorController.rightHandHitStateCheck = false;
		// Touching stop 2 before stop 1 raises nothing; stop 1 raises the left-hand hit once, and
		// only after that does stop 2 raise the right-hand hit.
		Program.Touch (Program.hero, GameObject.Find ("StopPoints2"));
		Assert.False (EnemyAnimatorController.rightHandHitStateCheck);
		Program.Touch (Program.hero, GameObject.Find ("StopPoints1"));
		Assert.True (EnemyAnimatorController.leftHandHitStateCheck);
		EnemyAnimatorController.leftHandHitStateCheck = false;
		Program.Touch (Program.hero, GameObject.Find ("StopPoints1"));
		Assert.False (EnemyAnimatorController.leftHandHitStateCheck);
		Program.Touch (Program.hero, GameObject.Find ("StopPoints2"));
		Assert.True (EnemyAnimatorController.rightHandHitStateCheck);
	}
}
